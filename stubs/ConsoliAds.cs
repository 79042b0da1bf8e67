// Stand-in for the ConsoliAds ad network SDK: it logs banners and interstitials, and keeps the
// rewarded videos that were loaded until one is played to its end.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds
{
    readonly HashSet<int> loadedRewarded = new HashSet<int>();

    public static ConsoliAds Instance { get; internal set; } = new ConsoliAds();

    public static event Action onRewardedVideoAdCompletedEvent;

    public void ShowBanner(int placement) => Player.Log("ad: banner " + placement);

    public void ShowInterstitial(int placement) => Player.Log("ad: interstitial " + placement);

    public void LoadRewarded(int placement) => loadedRewarded.Add(placement);

    public bool IsRewardedVideoAvailable(int placement) => loadedRewarded.Contains(placement);

    /// <summary>Plays an available video to its end, takes it out and raises the completion event.</summary>
    public void ShowRewardedVideo(int placement)
    {
        if (!loadedRewarded.Remove(placement)) return;
        Player.Log("ad: rewarded video " + placement + " watched");
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}
