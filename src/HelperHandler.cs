/*
 * Destroys this helper at start when GameManager.firstTime is set, and clears that flag. setFirst
 * sets the flag again, so the next helper to start is removed.
 */
using UnityEngine;

public class HelperHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (GameObject.FindGameObjectWithTag("AudioManager").GetComponent<GameManager>().firstTime)
        {
            Destroy(gameObject);
            GameObject.FindGameObjectWithTag("AudioManager").GetComponent<GameManager>().firstTime = false;
        }
    }

    public void setFirst()
    {
        GameObject.FindGameObjectWithTag("AudioManager").GetComponent<GameManager>().firstTime = true;
    }
}
