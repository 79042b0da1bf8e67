/*
 * Offers a revive for a rewarded video on ad slot 5. ShowextrahealthRewarded plays the video when
 * one is available and otherwise shows a notice. The completion event is subscribed only while
 * this object is enabled; it resumes time, hides the crash panel, adds 20 to LifeCounter.totalHits
 * and refills the life bar. Fueling subscribes to the same static event, so if both are enabled,
 * one completed video grants both rewards.
 */
using UnityEngine;

public class Extra_time_rewarded : MonoBehaviour
{
    public GameObject Crashed;
    public GameObject video_not_available;
    public RectTransform lifeBar;

    // Start is called before the first frame update
    void Start()
    {
        ConsoliAds.Instance.LoadRewarded(5);
    }

    private void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += extrahealthRewarded;
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= extrahealthRewarded;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ShowextrahealthRewarded()
    {

        if (ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            ConsoliAds.Instance.LoadRewarded(5);
            ConsoliAds.Instance.ShowRewardedVideo(5);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:GamePlay_Screen:Revive:VideoShown", 0f);
        }
        else
        {
            video_not_available.SetActive(true);
        }

    }

    public void extrahealthRewarded()
    {
        Time.timeScale = 1;

        Crashed.SetActive(false);
        LifeCounter.totalHits += 20;
        Debug.Log("Total hits on rewarded func " + LifeCounter.totalHits);
        lifeBar.localScale = new Vector3(1, lifeBar.localScale.y, lifeBar.localScale.z);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedVideo:GamePlay_Screen:Revive:VideoCompleted", 0f);
    }
}
