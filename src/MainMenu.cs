/*
 * Runs the main menu: it shows a banner and interstitials unless ads were removed, handles the
 * Escape-key exit dialog, and starts purchases and restore through IAPPlugin. The RemoveAds and
 * MegaBundle keys are read every frame, and their buttons are hidden once a key is set to 1.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    public GameObject exitDialog;


    public GameObject RemoveAdsBtn;
    public GameObject MegaBundleBtn;

    // Use this for initialization
    void Awake()
    {

    }
    void Start()
    {
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowBanner(0);
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Sceen_Opened");

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            // Escape pauses the game. The activeSelf check shows the dialog, ad and event only
            // once while the key is held, and OnNo resumes time.
            Time.timeScale = 0;

            if (!exitDialog.activeSelf)
            {
                exitDialog.SetActive(true);
                if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
                {
                    ConsoliAds.Instance.ShowInterstitial(0);
                }
                GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Exit_BtnClick");
            }
        }

        // Checked every frame, so the buttons disappear as soon as a purchase writes the key.
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            RemoveAdsBtn.SetActive(false);
        }
        if (PlayerPrefs.GetInt("MegaBundle") == 1)
        {
            MegaBundleBtn.SetActive(false);
        }
    }


    public void OnPlay()
    {
        // LoadScene switches scenes on the next frame, so the ad and analytics calls below still
        // run.
        SceneManager.LoadScene("LevelSelection");
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Play_BtnClick");
    }

    public void OnMoreApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games+Studio");
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:MoreApps_BtnClick");
    }

    public void OnYes()
    {
        Application.Quit();
    }

    public void OnNo()
    {
        Time.timeScale = 1;
        exitDialog.SetActive(false);

    }

    public void OnRemoveAds(string str_remove_ads)
    {
        IAPPlugin.BuyProduct(str_remove_ads);
        GameAnalytics.NewDesignEvent("Inapp:Main_Menu_Screen:Remove_Ads_Inapp_BtnClick");
    }
    public void OnRestore()
    {
        IAPPlugin.RestorePurchases();
        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Restore_BtnClick");
    }
    public void OnMegaBundle(string str_mega_bundle)
    {
        IAPPlugin.BuyProduct(str_mega_bundle);
        GameAnalytics.NewDesignEvent("Inapp:Main_Menu_Screen:Mega_Bundle_Inapp_BtnClick");
    }

}
