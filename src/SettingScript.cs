/*
 * Shows the assigned settings panel when enablePanel is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingScript : MonoBehaviour
{
    public GameObject settingsPanel;
    public void enablePanel()
    {
        settingsPanel.SetActive(true);
    }
}
