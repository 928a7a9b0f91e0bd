// Stand-in for the Chartboost ads SDK: while the network is reachable an ad "shows" at once and is
// reported as watched; without the network it fails to load. Events are raised synchronously.
// (CBClickError, CBLevelType, CBStatusBarBehavior are defined in src/Assets/GameScripts/AdsManager.cs.)
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation GameScreen = new CBLocation("Game Screen");
        public static readonly CBLocation LevelStart = new CBLocation("Level Start");
        public static readonly CBLocation MainMenu = new CBLocation("Main Menu");

        private readonly string m_Name;

        public CBLocation(string name)
        {
            m_Name = name;
        }

        public override string ToString()
        {
            return m_Name;
        }
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didCompleteRewardedVideo;
        public static event Action<CBLocation> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didFailToLoadInterstitial;

        private static bool IsReachable
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// Unlike the SDK, no ad is ever loaded or cached here. The result depends only on network
        /// reachability, and each event carries only the location, not the reward amount or error
        /// that the SDK passes.
        /// </summary>
        public static void showRewardedVideo(CBLocation location)
        {
            if (IsReachable)
            {
                Debug.Log("Chartboost: rewarded video shown at " + location + ", watched to the end");
                if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location);
            }
            else
            {
                Debug.Log("Chartboost: rewarded video at " + location + " failed to load, no network");
                if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location);
            }
        }

        public static void showInterstitial(CBLocation location)
        {
            if (IsReachable)
            {
                Debug.Log("Chartboost: interstitial shown at " + location + ", dismissed");
                if (didDismissInterstitial != null) didDismissInterstitial(location);
            }
            else
            {
                Debug.Log("Chartboost: interstitial at " + location + " failed to load, no network");
                if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location);
            }
        }
    }
}
