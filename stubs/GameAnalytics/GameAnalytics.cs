// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK), the analytics service the game reports to.
// Plain stand-in of an outside service: it prints each event and sends nothing.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity { Undefined, Debug, Info, Warning, Error, Critical }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            UnityEngine.Debug.Log("GameAnalytics: design event " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            UnityEngine.Debug.Log("GameAnalytics: design event " + eventName + " = " + eventValue);
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            UnityEngine.Debug.Log("GameAnalytics: " + severity + " error " + message);
        }
    }
}
