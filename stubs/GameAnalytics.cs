// Stand-in for the GameAnalytics SDK: each design event is logged.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Player.Log("analytics: " + eventName);

        public static void NewDesignEvent(string eventName, float eventValue) => Player.Log("analytics: " + eventName + " " + eventValue);
    }
}
