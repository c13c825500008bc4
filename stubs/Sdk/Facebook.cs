// Stand-in for the Facebook Unity SDK's app events: Init calls back at once, and each logged event
// is printed and kept in LoggedEvents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        public static readonly List<string> LoggedEvents = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete = null)
        {
            IsInitialized = true;
            UnityEngine.Debug.Log("[Facebook] Init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            // Only prints: the real ActivateApp logs an app activation event, but nothing is added
            // to LoggedEvents here.
            UnityEngine.Debug.Log("[Facebook] ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(logEvent);
            var line = "[Facebook] LogAppEvent " + logEvent;
            if (valueToSum.HasValue)
                line += " valueToSum=" + valueToSum.Value.ToString(CultureInfo.InvariantCulture);
            if (parameters != null)
                line += " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
            UnityEngine.Debug.Log(line);
        }

        public static void Reset()
        {
            LoggedEvents.Clear();
            IsInitialized = false;
        }
    }

    public static class AppEventName
    {
        public const string ActivatedApp = "fb_mobile_activate_app";
        public const string CompletedTutorial = "fb_mobile_tutorial_completion";
        public const string Purchased = "fb_mobile_purchase";
        public const string ViewedContent = "fb_mobile_content_view";
        public const string UnlockedAchievement = "fb_mobile_achievement_unlocked";
        public const string SpentCredits = "fb_mobile_spent_credits";
    }

    public static class AppEventParameterName
    {
        public const string ContentType = "fb_content_type";
        public const string ContentID = "fb_content_id";
    }
}
