// Stand-in for the ad service's SDK (global Yodo1U3dAds, Yodo1U3dSDK, Yodo1U3dConstants; the
// namespace Yodo1.MAS): no ads are fetched or shown. It is ready once initialised, and a shown ad
// at once sends the events a completed one sends to the delegate the game set. The host or a
// test can make it not ready.
using System;

namespace Yodo1.MAS
{
    // The scripts import this namespace; the SDK's classes they call are global.
    internal static class MasNamespace
    {
    }
}

public static class Yodo1U3dConstants
{
    public enum AdEvent
    {
        AdEventClick,
        AdEventClose,
        AdEventShowSuccess,
        AdEventShowFail,
        AdEventFinish
    }
}

public static class Yodo1U3dSDK
{
    internal static Action<Yodo1U3dConstants.AdEvent, string> interstitialDelegate;
    internal static Action<Yodo1U3dConstants.AdEvent, string> rewardVideoDelegate;

    public static void setInterstitialAdDelegate(Action<Yodo1U3dConstants.AdEvent, string> callback) =>
        interstitialDelegate = callback;

    public static void setRewardVideoDelegate(Action<Yodo1U3dConstants.AdEvent, string> callback) =>
        rewardVideoDelegate = callback;
}

public static class Yodo1U3dAds
{
    private static bool initialised;

    /// <summary>
    /// Set false by the host or a test to stand for an ad network with nothing to show.
    /// </summary>
    public static bool available = true;

    internal static void Reset()
    {
        initialised = false;
        available = true;
        Yodo1U3dSDK.interstitialDelegate = null;
        Yodo1U3dSDK.rewardVideoDelegate = null;
    }

    public static void InitializeSdk() => initialised = true;

    public static bool InterstitialIsReady() => initialised && available;

    public static bool VideoIsReady() => initialised && available;

    public static void ShowInterstitial()
    {
        if (InterstitialIsReady())
        {
            Yodo1U3dSDK.interstitialDelegate?.Invoke(Yodo1U3dConstants.AdEvent.AdEventShowSuccess, string.Empty);
            Yodo1U3dSDK.interstitialDelegate?.Invoke(Yodo1U3dConstants.AdEvent.AdEventClose, string.Empty);
        }
    }

    public static void ShowVideo()
    {
        if (VideoIsReady())
        {
            Yodo1U3dSDK.rewardVideoDelegate?.Invoke(Yodo1U3dConstants.AdEvent.AdEventShowSuccess, string.Empty);
            Yodo1U3dSDK.rewardVideoDelegate?.Invoke(Yodo1U3dConstants.AdEvent.AdEventFinish, string.Empty);
            Yodo1U3dSDK.rewardVideoDelegate?.Invoke(Yodo1U3dConstants.AdEvent.AdEventClose, string.Empty);
        }
    }
}
