/*
 * Keeps two pools of pre-instantiated objects, built from prefab and prefab2 in Start. The get
 * methods hand out the first pooled object that is inactive in the hierarchy. The arrays are
 * static, so the most recent PyramidPool to run Start replaces the pools for every instance.
 */
using UnityEngine;

public class PyramidPool : MonoBehaviour {

    public GameObject prefab;
    public GameObject prefab2;
    public int numberOfObjects = 30;
    private static GameObject[] prefabs;
    private static GameObject[] prefabs2;

    void Start()
    {
        prefabs = new GameObject[numberOfObjects];
        prefabs2 = new GameObject[numberOfObjects];
        for (int i = 0; i < numberOfObjects; i++)
        {
            prefabs[i] = Instantiate(prefab, Vector3.zero, Quaternion.identity);
            prefabs[i].SetActive(false);
            prefabs2[i] = Instantiate(prefab2, Vector3.zero, Quaternion.identity);
            prefabs2[i].SetActive(false);
        }
    }

    public GameObject getObject1()
    {
        try
        {
            // This is a linear scan for the first inactive object. It returns null when all are
            // active, or when called before Start has filled the arrays, because the resulting
            // exception is caught.
            for (int i = 0; i < numberOfObjects; i++)
            {
                if (!prefabs[i].activeInHierarchy) { return prefabs[i]; }
            }
            return null;
        }
        catch (System.Exception)
        {
            return null;
        }
    }


    public GameObject getObject2()
    {
        try
        {
            for (int i = 0; i < numberOfObjects; i++)
            {
                if (!prefabs2[i].activeInHierarchy) { return prefabs2[i]; }
            }
            return null;
        }
        catch (System.Exception)
        {
            return null;
        }
    }

}
