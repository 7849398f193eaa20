using UnityEngine;

/// <summary>
/// A tutorial screen: the welcome screen in the menu, or the controls screen in a level.
/// </summary>
public class TutManager : MonoBehaviour
{
    public GameObject tutorial;
    public bool controlScreen;

    void Awake()
    {
        if (controlScreen)
            GameManager.instance.setControlScreen(gameObject, GameManager.instance.firstTime);
        else
            GameManager.instance.setWelcomeScreen(gameObject);
    }

    public void activate()
    {
        tutorial.SetActive(true);
    }
}
