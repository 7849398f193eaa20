using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Shows coins and total distance each frame, grants the one-time 1 km bonus with a review prompt,
/// and tracks the daily 1 km bonus in PlayerPrefs.
/// </summary>
public class ReadCoins : MonoBehaviour
{
    private GameManager manager;
    public Text text;
    public TextMeshProUGUI distanceText;
    /// <summary>
    /// DOR_SAVE holds the date the daily reward is next counted against; MTB_SAVE holds the overall
    /// distance in metres at which that day's count starts.
    /// </summary>
    public const string DOR_SAVE = "dateOfRewardSave";
    public const string MTB_SAVE = "metersToBonusSave";
    public bool infoIssued, initiated;
    private AudioSource rewardSound;
    public CheckMenu checkMenu;

    private void LateUpdate()
    {
        // The manager is looked up lazily, so every other line here assumes the tagged object
        // exists by the first LateUpdate.
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<GameManager>();
            rewardSound = GetComponent<AudioSource>();
        }
        text.text = string.Format("{0:N0}", StaticVariables.coins);
        distanceText.text = string.Format("Distance Traveled: {0:N0}m", StaticVariables.overall);
        // Only on the component's first frame: if the stored date has passed, counting restarts
        // from today at the current distance.
        if(!initiated)
        {
            initiated = true;
            if (PlayerPrefs.HasKey(DOR_SAVE))
            {
                // DateTime.Parse reads the string back with the current culture, matching how
                // ToShortDateString wrote it.
                if(System.DateTime.Today.CompareTo(System.DateTime.Parse(PlayerPrefs.GetString(DOR_SAVE))) > 0)
                {
                    PlayerPrefs.SetString(DOR_SAVE, System.DateTime.Today.ToShortDateString());
                    PlayerPrefs.SetInt(MTB_SAVE, Mathf.RoundToInt(StaticVariables.overall));
                }
            }
        }
        // The one-time bonus sets the review flag and saves immediately, so it cannot be granted
        // twice.
        if (!CloudOnce.CloudVariables.review)
        {
            if (StaticVariables.overall >= 1000)
            {
                StaticVariables.coins += 50000;
                rewardSound.Play();
                requestReview();
                CloudOnce.CloudVariables.review = true;
                manager.saveData();
            }
        } else
        {
            // infoIssued limits the popup check to once per component life, and it waits until the
            // check menu is closed so the two popups never overlap.
            if (!checkMenu.isActiveAndEnabled && !infoIssued)
            {
                if (PlayerPrefs.HasKey(DOR_SAVE))
                {
                    if(System.DateTime.Today.CompareTo(System.DateTime.Parse(PlayerPrefs.GetString(DOR_SAVE))) == 0)
                    {
                        // Example: overall 5,400, stored 4,300, so extraDistance is 1,100 and the
                        // bonus is paid.
                        int extraDistance = Mathf.RoundToInt(StaticVariables.overall) - PlayerPrefs.GetInt(MTB_SAVE);
                        if (extraDistance >= 1000)
                        {
                            checkMenu.setHeader("Daily Reward!");
                            checkMenu.setDescription("Awesome job passing 1KM today here's your 30,000 coins bonus ☺\n\nPress any button to dismiss this");
                            StaticVariables.coins += 30000;
                            checkMenu.setObjectActive(true);
                            rewardSound.Play();
                            StartCoroutine(dailyRewardResponse());

                            // Resetting the baseline and moving the date to tomorrow stop the same
                            // kilometre paying again today.
                            PlayerPrefs.SetInt(MTB_SAVE, Mathf.RoundToInt(StaticVariables.overall));
                            System.DateTime tmrw = System.DateTime.Today.AddDays(1d);
                            PlayerPrefs.SetString(DOR_SAVE, tmrw.ToShortDateString());
                            distanceText.text += "\nDaily reward earned!";
                        }
                        else
                        {
                            distanceText.text += string.Format("\nUntil daily reward: {0:N0}m", (1000 - extraDistance));
                        }
                    } else
                    {
                        distanceText.text += "\nDaily reward earned!";
                    }
                } else
                {
                    // No stored date yet: counting starts now from the current distance, and the
                    // rules popup is shown instead of a reward.
                    PlayerPrefs.SetString(DOR_SAVE, System.DateTime.Today.ToShortDateString());
                    PlayerPrefs.SetInt(MTB_SAVE, Mathf.RoundToInt(StaticVariables.overall));
                    checkMenu.setHeader("New Daily Rewards!");
                    checkMenu.setDescription("From here on out, for passing 1KM each day you can earn a 30,000 coins bonus ☺\nThis starts now, so get driving!\nPress any button to dismiss this");
                    checkMenu.setObjectActive(true);
                }
                infoIssued = true;
            }
        }
        // Runs every frame to rebuild the status line, because the text is reset at the top of
        // each frame.
        if (CloudOnce.CloudVariables.review)
        {
            if (PlayerPrefs.HasKey(DOR_SAVE))
            {
                if(System.DateTime.Today.CompareTo(System.DateTime.Parse(PlayerPrefs.GetString(DOR_SAVE))) == 0)
                {
                    int extraDistance = Mathf.RoundToInt(StaticVariables.overall) - PlayerPrefs.GetInt(MTB_SAVE);
                    if (extraDistance >= 1000)
                    {
                        distanceText.text += "\nDaily reward earned!";
                        // Lets the check above run again, so it pays the bonus once the check menu
                        // is closed.
                        infoIssued = false;
                    }
                    else
                    {
                        distanceText.text += string.Format("\nUntil daily reward: {0:N0}m", (1000 - extraDistance));
                    }
                } else
                {
                    distanceText.text += "\nDaily reward earned!";
                    // Once the date is no longer today, the baseline keeps following the distance,
                    // so the next count starts from wherever the player is when it begins.
                    PlayerPrefs.SetInt(MTB_SAVE, Mathf.RoundToInt(StaticVariables.overall));
                }
            }
            else
            {
                distanceText.text += string.Format("\nUntil daily reward: {0:N0}m", 1000);
            }
        }
    }
    public void requestReview()
    {
        checkMenu.setHeader("Thank you!");
        checkMenu.setDescription("Congrats on passing 1KM! In reward here's 50,000 coins ☺\n\nWould you like to leave a review after making it this far?");
        checkMenu.setObjectActive(true);
#if UNITY_IOS || UNITY_IPHONE
        StartCoroutine(iosResponse());
#else
        StartCoroutine(androidResponse());
#endif
        rewardSound.Play();
    }
    IEnumerator dailyRewardResponse()
    {
        // Waits for any button on the check menu, then stops the reward sound.
        yield return new WaitUntil(() => checkMenu.buttonPressed);
        rewardSound.Stop();
    }
    IEnumerator androidResponse()
    {
        yield return new WaitUntil(() => checkMenu.buttonPressed);
        rewardSound.Stop();
        if (checkMenu.isConfirmed)
        {
            Application.OpenURL("market://details?id=com.example.drivinggame");
        }
    }
    IEnumerator iosResponse()
    {
        yield return new WaitUntil(() => checkMenu.buttonPressed);
        rewardSound.Stop();
        if (checkMenu.isConfirmed)
        {
            Application.OpenURL("itms://itunes.apple.com/us/app/apple-store/0000000000?mt=8");
        }
    }
}
