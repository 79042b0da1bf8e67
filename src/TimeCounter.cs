/*
 * Runs a level's countdown timer, kept entirely as "M:SS" text in a child Text component. Start
 * writes the level's starting time into that text and splits it into minute and second strings.
 * Counter then runs once a second, steps the strings down and writes them back. When the text
 * reads "0:00" the game is paused and the time-up screen is shown. The timer can be doubled
 * through a "DoubleTime" PlayerPrefs flag, which can be bought through Doubletime_Inapp.
 */
using UnityEngine;
using EVP;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using GameAnalyticsSDK;

public class TimeCounter : MonoBehaviour {

    private Text timeText;
    private String minutesString;
    private String secondsString;
    private int levelId;
    public GameObject TimeUp;
    public GameObject double_time_btn;

    void OnEnable()
    {
        // The first tick comes one second after enabling, so Start has already filled timeText and
        // the minute and second strings by the time Counter first runs.
        InvokeRepeating("Counter", 1, 1);
    }

    void OnDisable()
    {
        CancelInvoke("Counter");
    }

    private void Update()
    {
        // This is checked every frame, so the button is hidden as soon as the flag is set,
        // including right after a purchase made during play.
        if (PlayerPrefs.GetInt("DoubleTime") == 1)
        {
            double_time_btn.SetActive(false);
        }
    }
    // Use this for initialization
    void Start () {
        levelId = PlayerPrefs.GetInt("LevelId", 0);
        timeText = transform.GetChild(0).GetComponent<Text>();
        // Levels 1 to 10 get a start time here. For any other id the text keeps whatever it
        // already held, and the split below depends on that text having a colon.
        SetLevelTime(PlayerPrefs.GetInt("LevelId"));
        String[] timeTextSplit;
        char[] charToBeSeperate = { ':' };
        // For "9:00" this gives minutesString "9" and secondsString "00".
        timeTextSplit = timeText.text.Split(charToBeSeperate);
        minutesString = timeTextSplit[0];
        secondsString = timeTextSplit[1];
    }

    void Counter()
    {
        // Each tick either counts down one second or, once the text has reached "0:00", stops the
        // repeating call so that game over runs only once.
        if (timeText.text != "0:00")
        {
            MinutesSeconds(minutesString, secondsString);
        }else if(timeText.text == "0:00")
        {
            CancelInvoke("Counter");
            CallGameOver();
        }
    }

    /// <summary>
    /// The parameters are the current field values. When the seconds are "00" it rolls over and
    /// takes one from the minutes, so "9:00" becomes "8:59". Otherwise it subtracts one from the
    /// seconds only, so "8:10" becomes "8:9", and the padding below turns that into "8:09".
    /// </summary>
    void MinutesSeconds(String minutes, String seconds)
    {
        if (seconds.Contains("00"))
        {
            seconds = "59";
            minutes = (int.Parse(minutes) - 1).ToString();
            minutesString = minutes;
            secondsString = seconds;
        }else
        {
            secondsString = (int.Parse(seconds) - 1).ToString();
        }

        // "01" minus one gives "0", which is padded to "00". That value makes the next tick take
        // the rollover branch, or, at "0:00", end the timer.
        if(secondsString.Length == 1)
        {
            secondsString = "0" + secondsString;
        }

        timeText.text = minutesString + ":" + secondsString;
    } 

    /// <summary>
    /// Every case from 1 to 10 behaves the same: 9:00 normally, or 18:00 when DoubleTime is set.
    /// </summary>
    void SetLevelTime(int levelId)
    {
        switch (levelId)
        {
            case 1:
                if(PlayerPrefs.GetInt("DoubleTime", 0) == 0)
                {
                    timeText.text = "9:00";
                }
                else
                {
                    timeText.text = "18:00";
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("DoubleTime", 0) == 0)
                {
                    timeText.text = "9:00";
                }
                else
                {
                    timeText.text = "18:00";
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("DoubleTime", 0) == 0)
                {
                    timeText.text = "9:00";
                }
                else
                {
                    timeText.text = "18:00";
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("DoubleTime", 0) == 0)
                {
                    timeText.text = "9:00";
                }
                else
                {
                    timeText.text = "18:00";
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("DoubleTime", 0) == 0)
                {
                    timeText.text = "9:00";
                }
                else
                {
                    timeText.text = "18:00";
                }
                break;
            case 6:
                if (PlayerPrefs.GetInt("DoubleTime", 0) == 0)
                {
                    timeText.text = "9:00";
                }
                else
                {
                    timeText.text = "18:00";
                }
                break;
            case 7:
                if (PlayerPrefs.GetInt("DoubleTime", 0) == 0)
                {
                    timeText.text = "9:00";
                }
                else
                {
                    timeText.text = "18:00";
                }
                break;
            case 8:
                if (PlayerPrefs.GetInt("DoubleTime", 0) == 0)
                {
                    timeText.text = "9:00";
                }
                else
                {
                    timeText.text = "18:00";
                }
                break;
            case 9:
                if (PlayerPrefs.GetInt("DoubleTime", 0) == 0)
                {
                    timeText.text = "9:00";
                }
                else
                {
                    timeText.text = "18:00";
                }
                break;
            case 10:
                if (PlayerPrefs.GetInt("DoubleTime", 0) == 0)
                {
                    timeText.text = "9:00";
                }
                else
                {
                    timeText.text = "18:00";
                }
                break;
        }
    }

    /// <summary>
    /// A timeScale of 0 freezes scaled-time gameplay behind the TimeUp panel. The "GameOver" key
    /// records why the run ended. With level 3, for example, the analytics event is
    /// "Progression_Normal:3:_Failed".
    /// </summary>
    void CallGameOver()
    {
        Time.timeScale = 0f;
        PlayerPrefs.SetString("GameOver", "TimeUp");
        TimeUp.SetActive(true);
        if(PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(4);
        }
        GameAnalytics.NewDesignEvent("Progression_Normal:" + PlayerPrefs.GetInt("LevelId") + ":_Failed");
    }

    /// <summary>
    /// Takes the store product id from the caller, normally a UI button, hands it to
    /// IAPPlugin.BuyProduct, and logs the button click.
    /// </summary>
    public void Doubletime_Inapp(string str_double_time)
    {
        IAPPlugin.BuyProduct(str_double_time);
        GameAnalytics.NewDesignEvent("Inapp:GamePlay_Screen:Doubletime_Inapp_BtnClick");
    }
}
