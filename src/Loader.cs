/*
 * Loads GameManager.sceneToLoad asynchronously. Each frame until the load is done, it updates the
 * progress slider, sets the handle's rotation and redraws a "Loading" banner with cycling dots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour
{
    private GameManager manager;
    public Text banner;
    public float timer;
    public int numberOfDots = 3;
    public float betweenDots = .5f;
    public Slider slider;
    public GameObject handle;
    
    // Start is called before the first frame update
    void Start()
    {
        manager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<GameManager>();
        StartCoroutine(LoadAsync());
    }

    IEnumerator LoadAsync()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(manager.sceneToLoad);

        while (!operation.isDone)
        {
 
            // moves progress so that above .9 is also able to fill. 
            slider.value = Mathf.Clamp01(operation.progress / .9f);
            handle.transform.rotation = new Quaternion(0, 0, 1, Time.timeSinceLevelLoad);
            banner.text = "Loading";
            // Dots cycle every (numberOfDots+1)*betweenDots seconds. With 3 and 0.5, a timer of
            // 1.3 shows two dots and 2.1 wraps to none. timer is refreshed only after use, so the
            // dots trail by one frame.
            timer %= ((numberOfDots + 1) * betweenDots);
            for (int i = 0; i < (int)(timer / betweenDots); ++i) { banner.text += "."; }
            timer = Time.timeSinceLevelLoad;
            yield return null;
        }

    }
}
