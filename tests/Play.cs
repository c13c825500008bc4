// Test helper: starts the game as the host does, after resetting the engine stand-in, the SDK
// stand-ins and the game's static state, so that every test begins with a first launch.
using System;
using System.Linq;
using System.Reflection;
using AppodealAds.Unity.Api;
using EngineStandIn;
using Facebook.Unity;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    const BindingFlags Statics = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

    /// <summary>Forgets everything, as a new install: engine, PlayerPrefs, SDKs and the game's statics.</summary>
    public static void Reset(string lang = "en_US.UTF-8")
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        Runtime.Reset();
        Runtime.Output = null;
        Restart();
        Appodeal.Reset();
        AppMetrica.Reset();
        FB.Reset();
        OneSignal.Reset();
        FirebaseAnalytics.Reset();
        RewardBasedVideoAd.Reset();
        StandInStore.Reset();
    }

    /// <summary>
    /// Forgets the game's static state but keeps PlayerPrefs, as closing and opening the app again.
    /// </summary>
    public static void Restart()
    {
        foreach (var type in typeof(Toolbox).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType
                     && t.BaseType.GetGenericTypeDefinition() == typeof(BaseSingltone<>)))
        {
            type.BaseType.GetField("Instance_", Statics).SetValue(null, null);
        }
        typeof(SaveSystem).GetField("isInit", Statics).SetValue(null, false);
    }

    /// <summary>Starts the game on MainMenu as the host does.</summary>
    public static void Start(string lang = "en_US.UTF-8")
    {
        Reset(lang);
        Driver.Start("MainMenu", typeof(Toolbox).Assembly);
    }

    /// <summary>Starts the app again on the PlayerPrefs of the last run.</summary>
    public static void Relaunch()
    {
        var prefs = PlayerPrefs.GetString("Save");
        Reset(Environment.GetEnvironmentVariable("LANG"));
        PlayerPrefs.SetString("Save", prefs);
        Driver.Start("MainMenu", typeof(Toolbox).Assembly);
    }

    /// <summary>Starts the game and accepts the policy window.</summary>
    public static void StartAccepted()
    {
        Start();
        Driver.Click("Accept");
    }

    public static T Find<T>(string name) => Driver.Find(name).GetComponent<T>();

    public static T Private<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    public static void NoExceptions() => Assert.Empty(Runtime.Exceptions);
}
