/*
 * The calls an ad network offers: its type, setup from JSON parameters, and requesting and showing
 * interstitials, rewarded videos and banners. The Show calls return a bool, and errors are
 * reported through OnError with two strings.
 */
using System;
using SimpleJSON;

public interface IAdNetwork
{
    Action<string, string> OnError { get; set; }

    AdNetworkType getType();
    void Init(JSONNode paramsJson);

    void RequestInterstitial(string title = null);
    bool ShowInterstitial(string title = null);
    void RequestRewardedVideo(string title = null);
    bool ShowRewardedVideo();
    void RequestAndShowBanner(string title = null);
    void ShowBanner(string title = null);
    void HideBanner(string title = null);
}
