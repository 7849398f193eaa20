/*
 * Saves game data through the GameManager on the AudioManager-tagged object, skipping when none
 * exists.
 */
using UnityEngine;

public class SavePrefScript : MonoBehaviour
{
    public void savePrefs()
    {
        GameObject tmp = GameObject.FindGameObjectWithTag("AudioManager");
        if(tmp != null)
        {
            tmp.GetComponent<GameManager>().saveData();
        }
    }
}
