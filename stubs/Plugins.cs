// Plain stand-ins of the plug-ins and services that can't be had here: the encrypted prefs, the
// sign-in and leaderboard service, the sharing plug-in and the ad service. Each logs what it does.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Stand-in of the encrypted-prefs plug-in.</summary>
public static class ZPlayerPrefs
{
    public static void Initialize(string password, string salt) => Debug.Log("encrypted prefs initialized");
}

/// <summary>Stand-in of the ad service: an interstitial that was loaded shows once.</summary>
public static class AdEngine
{
    private static bool loaded;

    public static void Initialize() => Debug.Log("ads initialized");

    public static void LoadInterstitialAd()
    {
        loaded = true;
        Debug.Log("interstitial ad loaded");
    }

    public static void ShowInterstitialAd(bool rewarded)
    {
        Debug.Log(loaded ? "interstitial ad shown" : "no interstitial ad loaded");
        loaded = false;
    }
}

namespace AppAdvisory.social
{
    /// <summary>Stand-in of the sign-in and leaderboard service.</summary>
    public static class LeaderboardManager
    {
        public static bool signedIn;

        public static bool IsInitialized() => signedIn;

        public static void AuthAndroid()
        {
            signedIn = true;
            Debug.Log("signed in to the leaderboard");
        }

        public static void ShowLeaderboardUI() => Debug.Log("leaderboard shown");
    }
}

namespace AppAdvisory.SharingSystem
{
    /// <summary>Stand-in of the sharing plug-in, on the scene's VSSHARE object: the screenshot holds
    /// the texts on the screen.</summary>
    public class VSSHARE : MonoBehaviour
    {
        private string screenshot;

        private static VSSHARE Instance => Engine.Objects.Select(o => o.GetComponent<VSSHARE>()).First(v => v != null);

        public static void DOTakeScreenShot()
        {
            Instance.screenshot = string.Join(" | ", Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Text>()).Select(t => t.text));
            Debug.Log("screenshot taken");
        }

        public static bool DOOpenScreenshotButton()
        {
            if (Instance.screenshot != null)
                Debug.Log("share button opened");
            return Instance.screenshot != null;
        }
    }
}
