/*
 * Drains a fuel bar over time and ends the run when it empties, offering a rewarded video that
 * refills it. Update shrinks child 0's x scale from 1 toward 0. When the bar reaches 0 and neither
 * the video offer nor the fuel game-over panel is active, CallGameOver pauses time and shows that
 * panel, which prevents further calls. A completed rewarded video hides the panel, resumes time
 * and sets the bar back to full.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fueling : MonoBehaviour {

	private float fuelAmount;
	private RectTransform fuelBar;
	public GameObject rewardedVideo;
    public GameObject video_not_available;
    public GameObject gameOver_fuelEnd;
    private bool isRewardedVideoLoaded = false;

    void Awake () {

	}
		
	void OnEnable(){
		ConsoliAds.onRewardedVideoAdCompletedEvent += OnRewardedVideoComplete;
	}

	void OnDisable(){
		ConsoliAds.onRewardedVideoAdCompletedEvent -= OnRewardedVideoComplete;
	}

	void Start () {
        SetFuelAmount(PlayerPrefs.GetInt("CarId"));
		fuelBar = transform.GetChild (0).GetComponent<RectTransform> ();
	}
		
	void Update () {
	
		if (fuelBar.localScale.x > 0) {
			// Subtracts deltaTime / fuelAmount each frame, so a full bar lasts fuelAmount seconds
			// at normal speed; car 2 gets 200 seconds. While timeScale is 0, deltaTime is 0 and
			// the bar holds.
			fuelBar.localScale = new Vector3 (fuelBar.localScale.x - 1/fuelAmount * Time.deltaTime, fuelBar.localScale.y, fuelBar.localScale.z);
        } else if (!rewardedVideo.activeSelf && !gameOver_fuelEnd.activeSelf)
        {
			CallGameOver ();
		}
	}

	private void SetFuelAmount(int carId){

		// A CarId outside 1 to 4 leaves fuelAmount at 0, which makes the drain per frame infinite,
		// so the bar empties on the first running frame.
		switch (carId) {
		case 1: fuelAmount = 150f; break;
		case 2: fuelAmount = 200f; break;
		case 3: fuelAmount = 250f; break;
		case 4: fuelAmount = 300f; break;
		}	
	}

	public void OnNotNow() {
		rewardedVideo.SetActive (false);
		Time.timeScale = 1f;
		CallGameOver ();
	}


	public void OnWatch(){
   }

    private void CallGameOver()
    {
        Time.timeScale = 0f;
        // GameOver only acts on values containing "LevelComplete", so this value skips its level
        // unlock and rate-us counting.
        PlayerPrefs.SetString("GameOver", "FuelEnd");
        gameOver_fuelEnd.SetActive(true);
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(4);
        }
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Progression_Normal:" + PlayerPrefs.GetInt("LevelId") + ":_Failed", 0f);
    }

    public void OnRewardedVideoLoaded()
    {
        isRewardedVideoLoaded = true;
    }

    public void OnRewardedVideoComplete()
    {
        gameOver_fuelEnd.SetActive(false);
        Time.timeScale = 1;
        fuelBar.localScale = new Vector3(1, fuelBar.localScale.y, fuelBar.localScale.z);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:GamePlay_Screen:ExtraFuel:VideoCompleted", 0f);
    }

    public void ShowExtraFuelRewarded()
    {

        if (ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            ConsoliAds.Instance.LoadRewarded(5);
            ConsoliAds.Instance.ShowRewardedVideo(5);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:GamePlay_Screen:ExtraFuel:VideoShown", 0f);
        }
        else
        {
            video_not_available.SetActive(true);
        }

    }

    

    public void OnRewardedVideoFailure()
    {
    }

    public void OnRewardedVideoFailedToShow()
    {
    }
}
