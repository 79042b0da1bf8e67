/*
 * Drives the level selection screen: it shows which levels are unlocked, lets the player pick one,
 * and offers more through an in-app purchase or a rewarded video. Unlock progress is the
 * UnlockedLevel count in PlayerPrefs. Each level button is named by its number, and child 1 of a
 * button is the lock overlay, which is hidden for unlocked levels. The chosen level is stored in
 * LevelId for the gameplay scene to read.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    public Text totalCash;
    public GameObject lockedDialog;

    public GameObject UnlockLevels_inapp_btn;
    public GameObject Unlock_levels_Rewarded_btn;
    public GameObject video_not_available;

    /// <summary>
    /// Level buttons in order: levels[i] is the button for level i + 1.
    /// </summary>
    public GameObject[] levels;

    // Use this for initialization
    void Awake()
    {

    }
    private void OnEnable()
    {

        // Subscribing here and removing the handler in OnDisable keeps the static event from
        // calling into this screen after it is disabled or destroyed.
        ConsoliAds.onRewardedVideoAdCompletedEvent += Unlock_Level_RewardedVideo;


    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= Unlock_Level_RewardedVideo;

    }

    void Start()
    {
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Screen_Open");

        totalCash.text = PlayerPrefs.GetInt("Cash").ToString();
        SetDefaultLevel();

        ConsoliAds.Instance.LoadRewarded(5);

    }
    // Update is called once per frame
    void Update()
    {
        // Once ten or more levels are unlocked, the unlock offers are hidden and every lock
        // overlay is cleared; this repeats every frame while the condition holds.
        if (PlayerPrefs.GetInt("UnlockedLevel") >= 10)
        {
            UnlockLevels_inapp_btn.SetActive(false);
            Unlock_levels_Rewarded_btn.SetActive(false);

            for (int index = 1; index <= PlayerPrefs.GetInt("UnlockedLevel"); index++)
            {
                GameObject.Find(index.ToString()).transform.GetChild(1).gameObject.SetActive(false);
            }

        }
    }

    void SetDefaultLevel()
    {
        // An unset key reads as 0, so the first visit starts with level 1 unlocked.
        if (PlayerPrefs.GetInt("UnlockedLevel") == 0)
        {
            PlayerPrefs.SetInt("UnlockedLevel", 1);
        }
        for (int index = 1; index <= PlayerPrefs.GetInt("UnlockedLevel"); index++)
        {
            GameObject.Find(index.ToString()).transform.GetChild(1).gameObject.SetActive(false);
        }
        // Preselects the highest unlocked level.
        PlayerPrefs.SetInt("LevelId", PlayerPrefs.GetInt("UnlockedLevel"));

    }

    public void SelectLevel(Button button)
    {
        if (!lockedDialog.activeSelf)
        {
            // The button name must parse as an integer, and an inactive lock overlay means the
            // level is playable.
            if (!GameObject.Find(button.name).transform.GetChild(1).gameObject.activeSelf)
            {
                PlayerPrefs.SetInt("LevelId", int.Parse(button.name));

                for (int i = 0; i < PlayerPrefs.GetInt("UnlockedLevel"); i++)
                {

                    levels[i].GetComponent<Image>().color = Color.white;
                }
                // Unlocked buttons are reset to white first, so only the newly chosen one stays
                // grey.
                levels[int.Parse(button.name) - 1].GetComponent<Image>().color = new Color32(146, 146, 146, 255);

                GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:" + PlayerPrefs.GetInt("LevelId") + ":Level_BtnClick");
            }
            else
            {
                lockedDialog.SetActive(true);
                // While the dialog is open, scrolling and the Select and Back buttons stop
                // receiving input; OnOk restores them.
                GameObject.Find("LevelScroller").GetComponent<ScrollRect>().enabled = false;
                GameObject.Find("Select").GetComponent<Image>().raycastTarget = false;
                GameObject.Find("Back").GetComponent<Image>().raycastTarget = false;

            }
        }
    }
    public void OnStore()
    {
        SceneManager.LoadScene("Store");
    }
    public void OnBack()
    {
        SceneManager.LoadScene("MainMenu");

    }
    public void OnSelect()
    {
        SceneManager.LoadScene("CarSelection");
    }
    public void OnOk()
    {
        lockedDialog.SetActive(false);
        GameObject.Find("LevelScroller").GetComponent<ScrollRect>().enabled = true;
        GameObject.Find("Select").GetComponent<Image>().raycastTarget = true;
        GameObject.Find("Back").GetComponent<Image>().raycastTarget = true;
    }

    public void Unlocklevels_Inapp(string str_unlock_levels)
    {
        IAPPlugin.BuyProduct(str_unlock_levels);
        GameAnalytics.NewDesignEvent("Inapp:Level_Selection_Screen:Unlocklevels_Inapp_BtnClick");
    }

    public void ShowLevelUnlockRewarded()
    {
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            ConsoliAds.Instance.LoadRewarded(5);
            ConsoliAds.Instance.ShowRewardedVideo(5);
            GameAnalytics.NewDesignEvent("RewardedVideo:Level_Unlock_Selection_Screen:VideoShown");
        }
        else
        {
            video_not_available.SetActive(true);
        }
    }
    public void Unlock_Level_RewardedVideo()
    {
        Debug.Log("---------------------ENTER--------------");
        // Each completed video unlocks exactly one more level. For example, UnlockedLevel 3
        // becomes 4, and levels[3], the button for level 4, loses its lock overlay.
        PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
        Debug.Log("Unlocked Level  = " + PlayerPrefs.GetInt("UnlockedLevel"));
        Debug.Log("Level Button Name :" + levels[PlayerPrefs.GetInt("UnlockedLevel") - 1].gameObject.name);

        levels[PlayerPrefs.GetInt("UnlockedLevel") - 1].gameObject.transform.GetChild(1).gameObject.SetActive(false);

        GameAnalytics.NewDesignEvent("RewardedVideo:Level_Unlock_Selection_Screen:VideoCompleted");
    }
}
