/*
 * Drives the main menu scene. Awake loads the save, the level data and an XML config. Update runs
 * a small integer state machine that goes from None through Init to Menu, and it turns
 * next/previous-world presses into one-frame states that return to Menu. Button handlers usually
 * act only in Menu. Starting a level stores the selection in the save, then shows either a rate
 * prompt or an interstitial that loads the "main" scene. Achievements, leaderboards, offers and
 * rewarded videos go to their services, with a localized error when the network is missing. Lock
 * checks read the save and may also update it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Linq;
using System.Xml.Linq;

public class MainMenuManager : MonoBehaviour
{
    
    /// <summary>
    /// Values stored in m_MenuState. Update acts on None, Init, PreviousWorld and NextWorld; in
    /// Menu it does nothing and waits for the button handlers.
    /// </summary>
    public struct MenuStates
    {
        public const int None               = 0;
        public const int Init               = 1;
        public const int Menu               = 2;
        public const int OptionShow         = 3;
        public const int OptionWait         = 4;
        public const int OptionClose        = 5;
        public const int Error              = 6;

        /// <summary>
        /// One-frame states: set by OnNextWorld or OnPreviousWorld and consumed by the next Update,
        /// which switches the world and returns to Menu.
        /// </summary>
        public const int NextWorld          = 7;
        public const int PreviousWorld      = 8;

    }

    //########################################################################################

    public InternetReachabilityVerifier         netTester;
    
    public MainMenuHudController                m_mainMenuHudController;
    public OptionMenuController                 m_OptionMenuController;

    public AudioSource                          m_AudioSourceThemeMusic;

    public GameCenterComponent                  m_GameCenterComponent;
    public PlayServiceComponent                 m_PlayServiceComponent;
    
    public SoundManager                         m_SoundManager;
    public SwitchWorldManager                   m_SwitchWorldManager;
    public LevelDataLoaderComponent             m_LevelDataLoaderComponent;

    /// <summary>
    /// Level frames that are refreshed after a rewarded video, so they show the new XP total.
    /// </summary>
    internal List<LevelFrameComponent>          m_Frames = new List<LevelFrameComponent>();

    public PropertiesContainer                  m_ConfigSettings;

    // Public var
    public int m_MenuState;

    // ########################################################################

    internal static bool IsFirstInit = false;
    
    /// <summary>
    /// Calcul le point à avoir pour débloquer le premier level verrouillé de l'univers.
    /// </summary>
    public int GetPointsToUnlockLevel(int worldId)
    {
        // Scans levels 1 to 9 of the world and returns the "unlock" value of the first locked one,
        // or -1 when none is locked; level 0 is never checked. Each IsLevelLocked call may write
        // the save through IsWorldLocked.
        for (int level = 1; level < 10; level++)
        {
            if (IsLevelLocked(level, worldId))
            {
                LevelDefinition definition = m_LevelDataLoaderComponent.GetLevelById(level, worldId);
                return definition.GetConfigValue<int>("unlock");
            }
        }   
        return -1;
    }
    
    
    public bool IsWorldLocked(int worldId)
    {
        // A world id with no definition counts as locked.
        UniversDefinition universDefinition = m_LevelDataLoaderComponent.GetUniversById(worldId);
        if (universDefinition == null)
        {
            return true;
        }
	
        // Unlocking is lazy and permanent: when the stored flag is false but XP has reached the
        // world's "unlock" value, the flag is set and the save written, so a lock check also
        // unlocks. Example: unlock 500, XP 520 → flag set, method returns false.
        if (!PlayerControls.control.GetSaveGame().m_IsUniversUnlocked[worldId] && PlayerControls.control.GetSaveGame().m_Xp >= universDefinition.GetConfigValue<int>("unlock"))
        {
			PlayerControls.control.GetSaveGame().m_IsUniversUnlocked[worldId] = true;
			PlayerControls.control.WriteSaveGame();
        }
        return !PlayerControls.control.GetSaveGame().m_IsUniversUnlocked[worldId];
    }

    private void LoadConfigSettings()
    {
        // Reads the "config" text asset from Resources and parses it as XML. Every "property"
        // element, at any depth, goes to a new PropertiesContainer, which replaces whatever
        // m_ConfigSettings held before.
        m_ConfigSettings = new PropertiesContainer();
        TextAsset textAsset = (TextAsset)Resources.Load("config");  
        XDocument xml = XDocument.Parse(textAsset.text);
        IEnumerable<XElement> properties = from ele in xml.Descendants("property")  
                                           select ele;
        m_ConfigSettings.Load(properties);
    }

    /// <summary>
    /// Called When press previous page.
    /// </summary>
    public void OnPreviousWorld()
    {
        // Honoured only in Menu. Once the state is PreviousWorld, further presses are ignored
        // until Update has switched the world and returned to Menu.
        if (GetState() == MenuStates.Menu)
        {
            SetState(MenuStates.PreviousWorld);
        }
    }

    /// <summary>
    /// Called When press next page.
    /// </summary>
    public void OnNextWorld()
    {
        // Same gating as OnPreviousWorld: a second press before the next Update is ignored.
        if (GetState() == MenuStates.Menu)
        {
            SetState(MenuStates.NextWorld);
        }
    }
 
    /// <summary>
    /// Ici, on charge les differents datas du Save.
    /// Par exemple: Level, stamina, succes, xp, son, music.
    /// </summary>
    void Awake()
    {
    	Area730.Notifications.AndroidNotifications.clear(1);
		// The save is loaded first because lock checks, Update and the HUD read it; level data and
		// config follow.
		PlayerControls.control.Load();
		
		m_LevelDataLoaderComponent.LoadLevels();
		LoadConfigSettings();
    }

    void Start()
    {
		// Subscribed here and removed in OnDestroy, so the event on
		// PlayerControls.control.tapjoyMb stops calling this component once it is destroyed.
		PlayerControls.control.tapjoyMb.onShowOfferWallFailed += OnShowOfferFailed;
    }

    void OnDestroy()
    {
		PlayerControls.control.tapjoyMb.onShowOfferWallFailed -= OnShowOfferFailed;
        AdsManager.Instance.DestroyBanner();
    }
    
    private void ComputeSpace()
    {
        float spaceFactor = 0.0f;
        
        // Screen height scaled by dpi/160. Example: 1920 px at 480 dpi gives 640, the middle band
        // (factor 50), so translate = 50/640 ≈ 0.078 and the tk2d camera viewport starts 7.8% up
        // with height 0.922. If Screen.dpi reports 0, the division yields infinity, the top band
        // is chosen and translate becomes 0, leaving the full viewport.
        float vPixels36 = ((float)Screen.height) / (((float)Screen.dpi) / 160.0f);
        if (vPixels36 <= 400)
        {
            spaceFactor = 32.0f;
        }
        else if (vPixels36 > 720)
        {
            spaceFactor = 90.0f;
        }
        else
        {
            spaceFactor = 50.0f;
        }
        float translate = spaceFactor/vPixels36;
        
        tk2dCamera cameraMain = Camera.main.GetComponent<tk2dCamera>();
        cameraMain.CameraSettings.rect = new Rect(0.0f, translate, 1.0f, 1 - translate);
    }
    
    public void OnLoadLevel(int levelId, int worldId)
    {
        // Locked levels are ignored silently, with no sound or message.
        if(IsLevelLocked(levelId, worldId))
        {
            return;
        }

        PlayerControls.control.GetSaveGame().m_SelectedLevelId = levelId;
        PlayerControls.control.GetSaveGame().m_SelectedWorldId = worldId;
        m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);


        // Random.Range with int arguments returns 0–99, so a player who has never rated gets the
        // rate prompt 46% of the time (values 0–45). That branch does not load the level here.
        float value = UnityEngine.Random.Range(0, 100);
        if (!PlayerControls.control.GetSaveGame().m_hasAlreadyRate && value <= 45)
        {
            m_mainMenuHudController.ShowRate(true);
        }
        else
        {
            // LoadLevel is passed as both callbacks, so the "main" scene loads whether the
            // interstitial completes or fails.
            AdsManager.Instance.ShowIntertitial(LoadLevel, LoadLevel, ChartboostSDK.CBLocation.LevelStart);
        }

        // Logged on both branches; world 2, level 5 gives "world_2_level_5_onStart".
        Prime31.FlurryAnalytics.logEvent("world_" + worldId + "_level_" + levelId + "_onStart");
    }
    
    
    public void LoadLevel()
    {
        LoadLevelAsync();
    }
    
    public void LoadLevelAsync()
    {
        Application.LoadLevelAsync("main");
    }

    void Update()
    {
        switch (m_MenuState)
        {
            case MenuStates.None:
				// IsFirstInit is static and survives scene reloads, so the play-service init runs
				// once per app run even though each new menu starts again in None.
				if (!IsFirstInit)
				{
                	m_PlayServiceComponent.OnInit();
					IsFirstInit = true;
				}
                SetState(MenuStates.Init);
                break;
            case MenuStates.Init:
                // Init lasts one frame: it hides all UI, applies the saved music setting,
                // refreshes the HUD with the current XP, enters Menu and hides the loading screen.
                m_mainMenuHudController.HideAllUI();
                if (PlayerControls.control.GetSaveGame().m_MusicThemeEnable)
                {
                    m_AudioSourceThemeMusic.Play();
                }
                else
                {
                    m_AudioSourceThemeMusic.Stop();
                }
                                
                m_mainMenuHudController.RefreshUI(PlayerControls.control.GetXp());
                SetState(MenuStates.Menu);
                LoadingScreen.instance.HideLoading(null);
                break;
                
            case MenuStates.PreviousWorld:   
                m_SoundManager.OnPlayOneShot(sfx_e.GuiButton); 
                m_SwitchWorldManager.OnPreviousWorld();
                SetState(MenuStates.Menu);
                break;
                
            case MenuStates.NextWorld:
                m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
                m_SwitchWorldManager.OnNextWorld();
                SetState(MenuStates.Menu);
                break;
        }
    }
    
    
    public bool IsLevelLocked(int levelId, int worldId)
    {
        // World 0 level 0 is always open, and level 0 of any other world is open whenever that
        // world is. Otherwise a locked world locks all its levels. In an open world the save's
        // per-level flag decides, indexed levelId + worldId * 10 (level 3 of world 2 → entry 23).
        if (levelId == 0 && worldId == 0) 
        {
            return false;
        }
        
        if (levelId == 0 && !IsWorldLocked(worldId))
        {
            return false;
        }

        if (IsWorldLocked(worldId))
        {
            return true;
        }
        
        if (!PlayerControls.control.GetSaveGame().m_LevelData[levelId + worldId * 10].m_IsLevelUnlocked)
        {
            return true;
        }
        return false;
    }
    
    public int GetState()
    {
        return m_MenuState;
    }
    
    public void SetState(int state)
    {
        m_MenuState = state;
    }
    
    public void OnRefillStamina()
    {
        m_mainMenuHudController.ShowRefillStaminaBox(true);
    }
    
    public void OnOptions()
    {
        m_OptionMenuController.Show(true);
        m_mainMenuHudController.ShowOptions(true);
    }
    
    public void OnAchivements()
    {                      
        // Ignored outside Menu, for example while a world switch is still pending.
        if (GetState() != MenuStates.Menu)
        {
            return;
        }
        
        m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
        
        // Requires the verifier's NetVerified status. When not signed in, authenticate is called
        // and showAchievements follows at once in the same call.
        if (InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified)
        {   
            if (!Prime31.PlayGameServices.isSignedIn())
            {     
                Prime31.PlayGameServices.authenticate();    
                Prime31.PlayGameServices.showAchievements();       
            }
            else
            {
                Prime31.PlayGameServices.showAchievements();
            }  
        }
        else
        {
            m_mainMenuHudController.ShowErrorMsg(true, LangComponent.control.GetString("MSG_ERROR_GS"));
        } 
    }
    
    public void OnMoreGoldPressed()
    {
        // Uses Unity's reachability flag rather than InternetReachabilityVerifier. Without a
        // connection it takes the same error path as a failed offer wall.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            TapjoyMagicBreaker.Instance.ShowOffers();
        }
        else
        {
            OnShowOfferFailed();
        }
    }
	
	protected void OnShowOfferFailed()
	{
            m_mainMenuHudController.ShowErrorMsg(true, LangComponent.control.GetString("MSG_ERROR_TJ"));
	}
    
    public void OnWatchVideo()
    {
        // Random.Range(0,100) gives 0–99, so each placement is chosen half the time; both use the
        // same success and error callbacks.
        float value = UnityEngine.Random.Range(0, 100);
        if (value < 50)
        {
            AdsManager.Instance.ShowAd(OnFinishedVideo, OnErrorWhileVideo, ChartboostSDK.CBLocation.MainMenu);
        }
        else
        {
            AdsManager.Instance.ShowAd(OnFinishedVideo, OnErrorWhileVideo, "rewardedVideo");
        }
       
    }
    
    public void OnFinishedVideo()
    {        
        // The feedback gets the XP from before the reward is added. The save is written after
        // AddXp and the last-video mark, then the HUD and every frame in m_Frames are refreshed
        // with the new total.
        m_mainMenuHudController.ShowFeedBackXp(PlayerControls.control.GetXp());
        PlayerControls.control.AddXp(m_LevelDataLoaderComponent.m_VideoGainOnXp);
        
        PlayerControls.control.SetLastMenuVideoWatched();
        PlayerControls.control.WriteSaveGame();
        
        m_mainMenuHudController.RefreshUI(PlayerControls.control.GetXp());
        
        foreach (LevelFrameComponent frame in m_Frames)
        {
            frame.Refresh();
        }
    }
    
    public void OnErrorWhileVideo()
    {
        m_mainMenuHudController.ShowErrorMsg(true, LangComponent.control.GetString("WATCH_VIDEO_ERROR_MENU"));
    }
    
    public void OnLeaderBoard()
    {                      
        // Same gating as OnAchivements: Menu state and a verified network, signing in first when
        // needed.
        if (GetState() != MenuStates.Menu)
        {
            return;
        }
        
        m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
        
        if (InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified)
        {  
            if (!Prime31.PlayGameServices.isSignedIn())
            {     
                Prime31.PlayGameServices.authenticate();    
                Prime31.PlayGameServices.showLeaderboards();    
            }
            else
            {
                Prime31.PlayGameServices.showLeaderboards();
            } 
        }
        else
        {
            m_mainMenuHudController.ShowErrorMsg(true, LangComponent.control.GetString("MSG_ERROR_GS"));
        } 
    }
}
