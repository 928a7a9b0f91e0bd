/*
 * Wraps the Chartboost SDK so that each interstitial or rewarded-video request reports back
 * through one pair of done and error callbacks. Init subscribes the manager's handlers to the SDK
 * events once. Each show call then stores the new callbacks, replacing any that were still
 * pending. When the SDK reports success or failure, the matching callback runs and both are
 * cleared.
 */
using UnityEngine;
using ChartboostSDK;


namespace ChartboostSDK
{
    public enum CBClickError
    {
        UriInvalid					= 0,	 	
        UriUnrecognized				= 1,	
        AgeGateFailure				= 2,	
        Internal					= 3		
    }
	
    public enum CBLevelType
    {
        HIGHEST_LEVEL_REACHED		= 1,
        CURRENT_AREA				= 2,
        CHARACTER_LEVEL				= 3,
        OTHER_SEQUENTIAL			= 4,
        OTHER_NONSEQUENTIAL			= 5
    }
    public enum CBStatusBarBehavior 
    {
    	Ignore						= 0,
    	RespectButtons				= 1,
    	Respect						= 2
    };
}

internal class AdsManager : Singleton<AdsManager>
{
    /// <summary>
    /// Guards Init so the handlers are subscribed once per instance, even though every show call
    /// runs Init.
    /// </summary>
    private bool m_IsInit = false;
    private UnityEngine.Events.UnityAction m_OnDone;
    private UnityEngine.Events.UnityAction m_OnError;

    public AdsManager()
    {
    }

    public void Init()
    {
        if (m_IsInit)
        {
            return;
        }

        Chartboost.didCompleteRewardedVideo += OnAdDone;
        Chartboost.didFailToLoadRewardedVideo += OnAdError;
        // Closing an interstitial counts as done, the same as finishing a rewarded video.
        Chartboost.didDismissInterstitial += OnAdDone;
        Chartboost.didFailToLoadInterstitial += OnAdError;
        m_IsInit = true;
    }

    public void ShowIntertitial(UnityEngine.Events.UnityAction onDone, UnityEngine.Events.UnityAction onError, CBLocation location)
    {
        SetCallbacks(onDone, onError);
        Chartboost.showInterstitial(location);
    }

    public void ShowAd(UnityEngine.Events.UnityAction onDone, UnityEngine.Events.UnityAction onError, CBLocation location)
    {
        SetCallbacks(onDone, onError);
        Chartboost.showRewardedVideo(location);
    }

    public void ShowAd(UnityEngine.Events.UnityAction onDone, UnityEngine.Events.UnityAction onError, string placementName)
    {
        ShowAd(onDone, onError, new CBLocation(placementName));
    }

    public void DestroyBanner()
    {
        // No banner is ever shown: Chartboost only has interstitials and rewarded videos.
    }

    private void SetCallbacks(UnityEngine.Events.UnityAction onDone, UnityEngine.Events.UnityAction onError)
    {
        // Init runs first, so callers don't have to call it before showing an ad.
        Init();
        m_OnDone = onDone;
        m_OnError = onError;
    }

    private void OnAdDone(CBLocation location)
    {
        // The callback is copied and both fields are cleared before it runs, so a callback that
        // starts another ad keeps its new callbacks.
        UnityEngine.Events.UnityAction callback = m_OnDone;
        m_OnDone = null;
        m_OnError = null;
        if (callback != null)
        {
            callback();
        }
    }

    private void OnAdError(CBLocation location)
    {
        // The done callback is dropped here, so each request gets at most one of its two
        // callbacks.
        UnityEngine.Events.UnityAction callback = m_OnError;
        m_OnDone = null;
        m_OnError = null;
        if (callback != null)
        {
            callback();
        }
    }
}
