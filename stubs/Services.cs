// Stand-ins for the ad services (Vungle, AdHelper, VungleHelper, ChartBoostHelper), the sound
// device (Audios) and the renderer (StaticRenderer). They log what they would do.
using System;
using UnityEngine;

public static class Vungle
{
    public static void setSoundEnabled(bool isEnabled)
    {
        Debug.Log("Ad sound " + (isEnabled ? "on" : "off"));
    }
}

namespace Assets.Helpers
{
    public static class AdHelper
    {
        private static bool _loaded;

        /// <summary>Loads one interstitial.</summary>
        public static void PrepareAds()
        {
            _loaded = true;
            Debug.Log("Ads prepared");
        }

        /// <summary>Shows the loaded interstitial and uses it up; false when none was loaded.</summary>
        public static bool ShowInterstitial()
        {
            var shown = _loaded;
            _loaded = false;
            Debug.Log(shown ? "Interstitial shown" : "No interstitial loaded");
            return shown;
        }
    }

    public static class VungleHelper
    {
        /// <summary>The last video view; DateTime.MinValue until one.</summary>
        public static DateTime LastViewTime = DateTime.MinValue;

        public static bool IsVideoLoaded()
        {
            return true;
        }
    }

    public static class ChartBoostHelper
    {
        public static void ShowMoreApps()
        {
            Debug.Log("More apps shown");
        }
    }
}

namespace Assets.Game.World
{
    public static class Audios
    {
        public static void PlayNoMoney()
        {
            Debug.Log("Sound: no money");
        }

        public static void PlaySplashIntro()
        {
            Debug.Log("Music: splash intro plays");
        }

        public static void StopSplashIntro(bool immediately)
        {
            Debug.Log("Music: splash intro stops");
        }
    }

    public static class StaticRenderer
    {
        public static readonly System.Random Rand = new System.Random();

        public static void DisableNextBalls()
        {
            Debug.Log("Next balls hidden");
        }
    }
}
