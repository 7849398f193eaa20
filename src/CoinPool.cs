using UnityEngine;

/// <summary>
/// A pool of coins in the manner of PyramidPool; a coin handed out stays beingUsed until the
/// plane that placed it resets.
/// </summary>
public class CoinPool : MonoBehaviour {

    public GameObject prefab;
    public int numberOfObjects = 100;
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
            Coins coin = prefabs[i].GetComponent<Coins>();
            if (!prefabs[i].activeInHierarchy && !coin.beingUsed)
            {
                coin.beingUsed = true;
                return prefabs[i];
            }
        }
        return null;
    }
}
