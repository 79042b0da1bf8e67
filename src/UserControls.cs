/*
 * Connects on-screen game controls to gameplay. The RaceBrake and LeftRight methods store the
 * latest button values in public fields for other scripts to read. The pause, resume, home,
 * restart and store handlers toggle the pause dialog, audio and Time.timeScale, and load scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using EVP;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class UserControls : MonoBehaviour
{
    [HideInInspector]
    public int raceBrake;
    [HideInInspector]
    public int leftRight;
    public GameObject pauseDialog;
    public AudioSource audioSource;
    bool pause_once;
    
    void Awake()
    {
        pause_once = false;
    }
    
    public void RaceBrake(int val)
    {
        raceBrake = val;
    }

    public void LeftRight(int val)
    {
        leftRight = val;
    }

    public void OnPause()
    {
        // GameObject.Find only returns active objects, so pausing is refused while a rewarded
        // video, game over or rate-us screen is showing.
        if ((GameObject.Find("RewardedVideo") == null) && (GameObject.Find("GameOver") == null) && (GameObject.Find("RateUs") == null))
        {
            pauseDialog.SetActive(true);
            audioSource.enabled = false;
            GameObject.FindWithTag("Player").GetComponent<VehicleAudio>().enabled = false;
            Time.timeScale = 0f;
            // pause_once is reset in Awake, so the interstitial appears at most once per load of
            // this scene, and only when ads have not been removed.
            if (pause_once != true)
            {
                if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
                {
                    ConsoliAds.Instance.ShowInterstitial(2);
                }
                pause_once = true;
            }           
        }
    }

    public void OnResume()
    {
         // Resume reverses each step of OnPause, restoring the level music, the player car's
         // VehicleAudio and normal time.
         pauseDialog.SetActive(false);
         audioSource.enabled = true;
         GameObject.FindWithTag("Player").GetComponent<VehicleAudio>().enabled=true;
         Time.timeScale=1;
    }

    public void OnHome()
    {
        SceneManager.LoadScene("MainMenu");
         // The time scale is reset as well, because a pause may have left it at 0, and the new
         // scene would otherwise start frozen.
         Time.timeScale=1;
    }

    public void OnRestart()
    {
        SceneManager.LoadScene("GamePlay");
        Time.timeScale=1;
    }
     
    public void OnStore()
    {
        // The store opens only when no overlay is active, and that includes the pause background.
        if (((GameObject.Find("RewardedVideo") == null) && (GameObject.Find("PauseBG") == null) && (GameObject.Find("GameOver") == null) && (GameObject.Find("RateUs") == null)))
        {
            SceneManager.LoadScene("Store");
        }        
    }
}
