/*
 * Makes numberOfObjects inactive copies of prefab in Start. getObject hands back the first copy
 * that is inactive in the hierarchy without activating it, and returns null before Start or when
 * every copy is active.
 */
using UnityEngine;

/// <summary>
/// A pool of cacti in the manner of PyramidPool.
/// </summary>
public class CactusPool : MonoBehaviour {

    public GameObject prefab;
    public int numberOfObjects = 30;
    private GameObject[] prefabs;

    void Start()
    {
        prefabs = new GameObject[numberOfObjects];
        for (int i = 0; i < numberOfObjects; i++)
        {
            prefabs[i] = Instantiate(prefab, Vector3.zero, Quaternion.identity);
            prefabs[i].SetActive(false);
        }
    }

    public GameObject getObject()
    {
        if (prefabs == null)
            return null;
        for (int i = 0; i < numberOfObjects; i++)
        {
            if (!prefabs[i].activeInHierarchy) { return prefabs[i]; }
        }
        return null;
    }
}
