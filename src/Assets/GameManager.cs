/*
 * Runs one level of a block-breaking game as a per-frame state machine held in an int, from
 * loading and intro screens through play, lost balls, win or game over, and on to a restart or the
 * next level. Awake loads the save, level data and XML config, then queues the LoadLevel state so
 * the first Update builds the level. UI buttons, the ball, paddle and touch zones call the public
 * handlers, which mostly just set a new state for Update to act on. Score, medals, lives and
 * per-level stats live in fields here and are copied into the save, leaderboard and achievements
 * when a level ends. Levels are keyed in the save as level + world * 10, with ten levels per world
 * and four worlds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Xml.Linq;
using Tapjoy;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Creates the stat holder so m_LevelStats is non-null before Awake; Reset and the achievement
	/// checks read it.
	/// </summary>
	private GameManager()
	{
		m_LevelStats = new LevelStat ();
	}

    #region Class
	/// <summary>
	/// Game states as int constants rather than an enum, so m_GameState and m_PreviousGameState
	/// hold plain ints and the Update switch matches on these values.
	/// </summary>
	public struct GameStates
	{
		public const int None = 0;
		public const int WaitUserToLaunch = 2;
		public const int WaitUserToLaunchLoop = 3;
		public const int GameOver = 4;
		public const int Win = 5;
		public const int Playing = 6;
		public const int Paused = 7;
		public const int LostBall = 8;
		public const int Restart = 9;
		public const int ShowObjectives = 10;
		public const int ObjectivesWait = 11;
		public const int ShowTut = 12;
		public const int TutoWait = 13;
		public const int LoadLevel = 14;
		public const int WaitUI = 15;
		public const int LoadNextLevel = 16;
		public const int Sticky = 17;
		public const int BonusBegin = 19;
	}

	public struct ParticulesStates
	{
		public const int Play = 0;
		public const int Stop = 1;
		public const int Pause = 2;
	}
    #endregion

    #region Var
    //Component
    public FXManager m_FxManager = null;
    public SoundManager m_SoundManager = null;
    public GameHudController m_HudManager = null;
    public LevelDataLoaderComponent m_LevelDataLoaderComponent = null;
    public BallComponent m_BallComponent = null;
    public PaddleComponent m_PaddleComponent = null;
	public TouchZoneComponent m_LowerTouchZone = null;
	public BoxCollider m_LoseZone = null;
    public BoxCollider m_shieldZone = null;
    public userPlayTouchZoneComponent m_UserTouchZone = null;
    public LaunchZoneComponent m_LaunchZone = null;
    public PowerUpManager m_PowerUpManager = null;
    public BlocManager m_BlocManager = null;
    
    /// <summary>
    /// Level being played; set by LoadLevel and read for save keys, star thresholds and the
    /// next-level computation.
    /// </summary>
    internal LevelDefinition m_CurrentLevel = null;
    /// <summary>
    /// Global settings parsed from the config XML; holds the achievement ids and XP thresholds used
    /// by ProcessAchivement.
    /// </summary>
    internal PropertiesContainer m_ConfigSettings = null; 

	private int m_GameState = GameStates.None;
	/// <summary>
	/// State before the last SetGameState call; OnPause uses it to resume the exact state that was
	/// paused.
	/// </summary>
	private int m_PreviousGameState = GameStates.None;

	public List<KeyValuePair<string, object>> m_Levels = new List<KeyValuePair<string, object>>();

	/// <summary>
	/// Per-level counters (balls lost, power-ups, medal XP, ball colour swaps) read by the
	/// achievement checks at win time and cleared in Reset.
	/// </summary>
	private LevelStat m_LevelStats = null;

	/// <summary>
	/// Medal XP and score earned in the current level only; zeroed in ResetGamePlay and added to
	/// the save on a win or a loss.
	/// </summary>
	private int m_xp = 0;
	private int m_points = 0;

    /// <summary>
    /// Remaining lives, kept between 0 and the number of life icons; set to 3 at each level start.
    /// </summary>
    internal int m_LifeCount;
	
    #endregion

    #region Unity Lifecycle


    void Awake()
    {
        // The save is loaded first because the LoadLevel state later reads the selected level from
        // it; the level itself is built by the first Update, not here.
        PlayerControls.control.Load();

        m_LevelDataLoaderComponent.LoadLevels();

        LoadConfigSettings();
        Init();
		SetGameState(GameStates.LoadLevel);
    }

    private void LoadConfigSettings()
    {
        m_ConfigSettings = new PropertiesContainer();

        TextAsset asset = (TextAsset)Resources.Load("config");
        XDocument doc = XDocument.Parse(asset.text);
        // Descendants matches property elements at any depth, not only direct children of the
        // root.
        IEnumerable<XElement> element = doc.Descendants("property").Select(ele => ele);
        m_ConfigSettings.Load(element);
    }

    private void Init()
    {
        m_PowerUpManager.Init();

        m_BlocManager.Init();

        m_HudManager.HideAllUI();
    }

    /// <summary>
    /// Picks the level from the save's selection and builds its blocks; called only from the
    /// LoadLevel state, after Reset has cleared the previous level.
    /// </summary>
    private void LoadLevel()
    {
        m_CurrentLevel = GetSaveGameCurrentLevel();
        CreateLevel(m_CurrentLevel);
    }

	/// <summary>
	/// Drives the level through its states once per frame. Transient states do their work once and
	/// move on in the same frame; ObjectivesWait, TutoWait and BonusBegin poll for a finished
	/// touch, while WaitUserToLaunchLoop, WaitUI and Paused do nothing until an outside handler
	/// sets a new state.
	/// </summary>
	void Update()
	{
		switch (GetGameState())
		{
		#region State Start Of Level
		// Runs once per level start or restart: clears the old level, builds the new one, resets
		// ball and paddle to the Energy material and refreshes the score.
		case GameStates.LoadLevel:
                m_SoundManager.OnPlayOneShot(sfx_e.GameStart);
                Reset();
                LoadLevel();
                SetGameState(GameStates.ShowObjectives);

                m_BallComponent.SetMaterialType(EMaterialType.Energy);
                m_PaddleComponent.m_PaddleRayComponent.SetMaterialType(EMaterialType.Energy);
                
                m_HudManager.UpdateScore(m_xp, m_points);
                // Stamina is spent on every load, including restarts and next-level loads; a win
                // gives one back.
                PlayerControls.control.GetStamina().LoseOne();
			break;
		case GameStates.ShowObjectives:
				LoadingScreen.instance.HideLoading();
				//Show objectives UI
                m_HudManager.ShowObjectivesBoxUI(true);
                SetGameState(GameStates.ObjectivesWait);
			break;

		// Each finished touch advances one screen: objectives, then tutorial, then the bonus
		// offer, whose buttons call BonusUI.
		case GameStates.ObjectivesWait:
				if (WaitUserTouchScreen()){
					//Hide Objectives UI
                    m_HudManager.ShowObjectivesBoxUI(false);

					//Show Tuto UI
                    m_HudManager.ShowTutoBoxUI(true);

                    SetGameState(GameStates.TutoWait);
				}
			break;

		case GameStates.TutoWait:
				if (WaitUserTouchScreen())
				{
					//Hide Tuto UI
                    m_HudManager.ShowTutoBoxUI(false);

                    //Show Bonus UI
                    m_HudManager.ShowAskBonusBoxUI(true);
                    

					// WaitUI parks the machine until BonusUI or a video callback sets the next
					// state.
					SetGameState(GameStates.WaitUI);
				}
			break;
			#endregion State Start Of Level

		// Reached after the bonus video finished or failed; a finished touch closes whichever box
		// is showing and goes to launch.
		case GameStates.BonusBegin:
			if (WaitUserTouchScreen())
			{
				//Hide Message UI
                m_HudManager.ShowMessageBoxUI(false, string.Empty);

                //Hide get bonus UI
                m_HudManager.ShowGetBonusBoxUI(false);

                SetGameState(GameStates.WaitUserToLaunch);
			}
			break;

		#region Wait For Paddle Launch
		case GameStates.WaitUserToLaunch:
                // Puts the ball back on the paddle once, then idles in the loop state until
                // LaunchBall schedules Launch.
                AttachBallAsPaddleChild();
                SetGameState(GameStates.WaitUserToLaunchLoop);
			break;
            case GameStates.WaitUserToLaunchLoop:
                break;
        #endregion

            case GameStates.Sticky:

                // Same per-frame work as Playing, except the ball stays attached to the paddle.
                m_HudManager.UpdateScore(m_xp, m_points);
                m_BlocManager.BlockRootMoveDown();

                AttachBallAsPaddleChild();
                //Collid lower screen
                if (m_BlocManager.IsBlocCollidLowerScreen())
                {
                    SetGameState(GameStates.GameOver);
                }


                //Win
                if (m_BlocManager.GetBlockCount() == 0)
                {
                    // Win is checked after game over, so if the last block goes in the same frame
                    // the blocks reach the bottom, Win is the state kept and GameOver becomes the
                    // previous state.
                    SetGameState(GameStates.Win);
                }
                break;

            #region When ball is alive
            case GameStates.Playing:
                // Each frame while the ball is free: refresh the HUD, move the block field down,
                // and check for loss or win.
                m_HudManager.UpdateScore(m_xp, m_points);
                m_BlocManager.BlockRootMoveDown();

                // Frees the ball from the paddle so it moves in world space.
                DetachBallAdPaddleChild();
                //Collid lower screen
                if (m_BlocManager.IsBlocCollidLowerScreen())
                {
                    SetGameState(GameStates.GameOver);
                }


                //Win
                if (m_BlocManager.GetBlockCount() == 0)
                {
                    SetGameState(GameStates.Win);
                }
                
                break;
            #endregion

            #region When lost one ball
            case GameStates.LostBall:
                // Runs for one frame when the ball is lost: power-ups are stopped and cleared,
                // then one life is taken; with none left the level ends, otherwise the ball goes
                // back on the paddle.
                m_LevelStats.m_BallLost++;
                // Losing the ball breaks the combo.
                m_BallComponent.hitCount = 0;
                m_PowerUpManager.StopAll(false);
                m_PowerUpManager.CleanUp();
                m_HudManager.UpdateScore(m_xp, m_points);
                if(LostOneLife() == 0)
                {
                    SetGameState(GameStates.GameOver);                    
                }
                else
                {                    
				    SetGameState(GameStates.WaitUserToLaunch);
                }                        
                break;
            #endregion

            #region Restart Level            
            case GameStates.Restart:
                m_PowerUpManager.StopAll(true);
                // Logs a replay event, then passes through None back to LoadLevel, so the next
                // frame rebuilds the same level.
                Prime31.FlurryAnalytics.logEvent("world_" + m_CurrentLevel.m_UniversID + "_level_" + m_CurrentLevel.m_ID + "_onReplay");
				LoadingRestart();
                break;
            #endregion            

            #region Lost
            case GameStates.GameOver:
                // Runs one frame: ball to paddle, the level's XP is kept even on a loss, the level
                // is marked lost in the save, the game-over screen shows the star count, all
                // power-ups are removed, then the machine waits for a UI button.
                AttachBallAsPaddleChild();

                m_SoundManager.OnPlayOneShot(sfx_e.GameOverLoose);
                PlayerControls.control.AddXp(m_xp);
                // Save key is level + world * 10, e.g. world 2 level 3 gives 23.
                PlayerControls.control.SetLevelIsLost(m_CurrentLevel.m_ID + (m_CurrentLevel.m_UniversID * 10));
                PlayerControls.control.WriteSaveGame();
                m_HudManager.ShowGameOverUI(true, m_xp, m_points, GetStars());
                m_PowerUpManager.StopAll(true);
                m_PowerUpManager.DestroyAll();
                m_PowerUpManager.CleanUp();

                m_HudManager.UpdateScore(m_xp, m_points);

                SetGameState(GameStates.WaitUI);
                break;
            #endregion

            #region Win
            case GameStates.Win:
                AttachBallAsPaddleChild();

                m_SoundManager.OnPlayOneShot(sfx_e.GameOverWin);
                PlayerControls.control.AddXp(m_xp);
                PlayerControls.control.SetLevelPoints(m_CurrentLevel.m_ID + (m_CurrentLevel.m_UniversID * 10), m_points);
                PlayerControls.control.SetLevelStars(m_CurrentLevel.m_ID + (m_CurrentLevel.m_UniversID * 10), GetStars());

                // The win analytics event is sent only when SetLevelIsWin returns true.
                if (PlayerControls.control.SetLevelIsWin(m_CurrentLevel.m_ID + (m_CurrentLevel.m_UniversID * 10)))
                {
                    SendWinToFlurry(m_CurrentLevel.m_ID + (m_CurrentLevel.m_UniversID * 10));
                }

                // Unlocks the next level of the same world when this score reaches that level's
                // unlock value; level 9 is last in its world and is skipped. Example: world 1
                // level 4 with 3000 points against an unlock of 2500 unlocks key 15.
                if (m_CurrentLevel.m_ID < 9 && m_points >= m_LevelDataLoaderComponent.GetLevelById(m_CurrentLevel.m_ID + 1, m_CurrentLevel.m_UniversID).GetConfigValue<int>("unlock"))
                {                    
                    PlayerControls.control.SetLevelUnlocked(m_CurrentLevel.m_ID + 1 + (m_CurrentLevel.m_UniversID * 10));
                }
            
                // A win refunds the stamina spent when the level was loaded.
                PlayerControls.control.GetStamina().GetOne();
                PlayerControls.control.WriteSaveGame();

                m_HudManager.ShowGameWinUI(true, m_xp, m_points, GetStars());

                UpdateAchivement();
                // The leaderboard gets the saved total for the whole world, not this level's
                // score.
                SendScoreToLeaderBoard(PlayerControls.control.GetTotalScoreByWorldId(m_CurrentLevel.m_UniversID));

                m_PowerUpManager.StopAll(true);
                m_PowerUpManager.DestroyAll();
                m_PowerUpManager.CleanUp();
                
                m_HudManager.UpdateScore(m_xp, m_points);
                
                SetGameState(GameStates.WaitUI);
                break;
            #endregion

            #region WaitUserInput
            case GameStates.WaitUI:
                break;
            #endregion

            #region Load Next Level
            case GameStates.LoadNextLevel:                
                // Moves the saved selection to the level after this one and reloads. Example:
                // world 1 level 9 gives key 20, so world 2 level 0; world 3 level 9 wraps to world
                // 0 level 0.
                if (m_CurrentLevel.m_ID == 9 && m_CurrentLevel.m_UniversID == 3)
                {
                    SetSaveGameCurrentLevel(0, 0);
                }
                else
                {
                    SetSaveGameCurrentLevel((m_CurrentLevel.m_ID + 1) % 10, (m_CurrentLevel.m_ID + 1 + (m_CurrentLevel.m_UniversID * 10)) / 10);
                }

                Prime31.FlurryAnalytics.logEvent("world_" + (m_CurrentLevel.m_ID + 1 + (m_CurrentLevel.m_UniversID * 10)) / 10 + "_level_" + (m_CurrentLevel.m_ID + 1) % 10 + "_onStart");
				LoadingNextLevel();
                break;
            #endregion
        }
        
	}

	/// <summary>
	/// Clears the previous level before a new one is built: block field position, score, lives and
	/// power-ups, block objects, stats and all UI.
	/// </summary>
	private void Reset()
	{
		m_BlocManager.BlockRootReset();

		ResetGamePlay();
		DestroyLevel();		

        m_LevelStats.Reset();
		m_HudManager.HideAllUI();
	}

	/// <summary>
	/// Every change records the old state, so after two changes in one frame only the
	/// second-to-last state is kept as previous.
	/// </summary>
	public void SetGameState(int state)
	{
		m_PreviousGameState = m_GameState;
		m_GameState = state;
	}

	public int GetGameState()
	{
		return m_GameState;
	}

    /// <summary>
    /// Turns the paddle's large beam on or off and plays the matching start or end animation.
    /// </summary>
    public void SetPaddleSetDoubleSize(bool state)
    {
        if (state)
        {
            m_PaddleComponent.m_PaddleRayComponent.SetDoubleSize(true);
            m_PaddleComponent.SetAnim(WizardAnim_e.largeBeamStart);
        }
        else
        {
            m_PaddleComponent.m_PaddleRayComponent.SetDoubleSize(false);
            m_PaddleComponent.SetAnim(WizardAnim_e.largeBeamEnd);
        }
    }

    /// <summary>
    /// Background objects are indexed by world id, so m_BackGrounds needs one entry per world in
    /// world-id order.
    /// </summary>
    private void ShowBackound(UniversDefinition univers, bool a_hideOthersBackground = true)
    {
        if (a_hideOthersBackground)
        {
            foreach (GameObject backGround in m_HudManager.m_BackGrounds)
            {
                backGround.SetActive(false);
            }
        }

        m_HudManager.m_BackGrounds[univers.m_ID].SetActive(true);
    }

    public void LevelStatAddPowerUp()
    {
        m_LevelStats.m_PowerUpTotal++;
    }

    public void LevelStatAddXP(int value)
    {
         m_LevelStats.m_TotalXp += value;
    }

    #region SaveGame
    /// <summary>
    /// Writes the selection and saves at once so the next LoadLevel state reads it back through
    /// GetSaveGameCurrentLevel.
    /// </summary>
    private void SetSaveGameCurrentLevel(int levelId, int worldId)
    {
        PlayerControls.control.GetSaveGame().m_SelectedLevelId = levelId;
        PlayerControls.control.GetSaveGame().m_SelectedWorldId = worldId;
        PlayerControls.control.WriteSaveGame();
    }

    #endregion

    /// <summary>
    /// Medal pickup: adds to the level XP, to the level stats used by the NoItems achievement, and
    /// to the save's party XP checked by MedalCollector.
    /// </summary>
    public void AddXp(int value)
    {
        m_SoundManager.OnPlayOneShot(sfx_e.MedalPickUp);
        m_xp += value;
        LevelStatAddXP(value);
        m_HudManager.AddMedal();

        PlayerControls.control.AddPartyStatsXP(value);
    }

    #region Play Game Services
    /// <summary>
    /// The leaderboard id comes from the current world's definition.
    /// </summary>
    public void SendScoreToLeaderBoard(int score)
    {
        Prime31.PlayGameServices.submitScore(m_LevelDataLoaderComponent.GetUniversById(m_CurrentLevel.m_UniversID).GetConfigValue<string>("GS_Leaderboard"), score, string.Empty);
    }
    
    public void UnlockAchivement(string achivementId)
    {
        Debug.Log("UnlockAchivement " + achivementId);

        Prime31.PlayGameServices.unlockAchievement(achivementId, true);
    }

    /// <summary>
    /// Checks all ten achievements after a win; each check unlocks its configured id when its
    /// condition holds.
    /// </summary>
    private void UpdateAchivement()
    {
        ProcessAchivement(AchivementType_e.NoItems);
        ProcessAchivement(AchivementType_e.LifeKeeper);
        ProcessAchivement(AchivementType_e.MedalCollector);
        ProcessAchivement(AchivementType_e.MedalMaster);
        ProcessAchivement(AchivementType_e.MeadowMaster);
        ProcessAchivement(AchivementType_e.DesertMaster);
        ProcessAchivement(AchivementType_e.RuinsMaster);
        ProcessAchivement(AchivementType_e.VolcanoMaster);        
        ProcessAchivement(AchivementType_e.NoBallChange);
        ProcessAchivement(AchivementType_e.GrandWizard);
    }

    public void ProcessAchivement(AchivementType_e achivementType)
    {
        switch (achivementType)
        {
        case AchivementType_e.NoItems:
            // Needs no medal XP and no power-ups counted in this level.
            if (m_LevelStats.m_TotalXp == 0 && m_LevelStats.m_PowerUpTotal == 0)
            {
                UnlockAchivement(m_ConfigSettings.GetConfigValue<string>("GS_Achivement_1"));
            }
            break;

        case AchivementType_e.LifeKeeper:
            if (m_LevelStats.m_BallLost == 0)
            {
                UnlockAchivement(m_ConfigSettings.GetConfigValue<string>("GS_Achivement_2"));
            }
            break;

        case AchivementType_e.MedalCollector:
            // Compares the saved party XP against a config threshold; strictly greater is needed.
            if (PlayerControls.control.GetPartyStatsXP() > m_ConfigSettings.GetConfigValue<int>("Achivement_MedalCollectorXp"))
            {
                UnlockAchivement(m_ConfigSettings.GetConfigValue<string>("GS_Achivement_3"));
            }
            break;

        case AchivementType_e.MedalMaster:
            if (PlayerControls.control.GetSaveGame().m_Xp > m_ConfigSettings.GetConfigValue<int>("Achivement_MedalMasterXp"))
            {
                UnlockAchivement(m_ConfigSettings.GetConfigValue<string>("GS_Achivement_4"));
            }
            break;        

        case AchivementType_e.MeadowMaster:
            // A world counts when all ten of its levels are unlocked and the save records no lost
            // balls for it.
            if (IsWorldFinishedById(0) && PlayerControls.control.GetBallLostByWorldId(0) == 0)
            {
                UnlockAchivement(m_ConfigSettings.GetConfigValue<string>("GS_Achivement_5"));
            }
            break;

        case AchivementType_e.DesertMaster:
            if (IsWorldFinishedById(1) && PlayerControls.control.GetBallLostByWorldId(1) == 0)
            {
                UnlockAchivement(m_ConfigSettings.GetConfigValue<string>("GS_Achivement_6"));
            }
            break;

        case AchivementType_e.RuinsMaster:
            if (IsWorldFinishedById(2) && PlayerControls.control.GetBallLostByWorldId(2) == 0)
            {
                UnlockAchivement(m_ConfigSettings.GetConfigValue<string>("GS_Achivement_7"));
            }
            break;

        case AchivementType_e.VolcanoMaster:
            if (IsWorldFinishedById(3) && PlayerControls.control.GetBallLostByWorldId(3) == 0)
            {
                UnlockAchivement(m_ConfigSettings.GetConfigValue<string>("GS_Achivement_8"));
            }
            break;

        case AchivementType_e.NoBallChange:
            if (m_LevelStats.m_SwapBallMaterial == 0)
            {
                UnlockAchivement(m_ConfigSettings.GetConfigValue<string>("GS_Achivement_9"));
            }
            break;

        case AchivementType_e.GrandWizard:
            // Needs all four world conditions above at once.
            if (IsWorldFinishedById(0) && PlayerControls.control.GetBallLostByWorldId(0) == 0 &&
                IsWorldFinishedById(1) && PlayerControls.control.GetBallLostByWorldId(1) == 0 &&
                IsWorldFinishedById(2) && PlayerControls.control.GetBallLostByWorldId(2) == 0 &&
                IsWorldFinishedById(3) && PlayerControls.control.GetBallLostByWorldId(3) == 0)
            {
                UnlockAchivement(m_ConfigSettings.GetConfigValue<string>("GS_Achivement_10"));
            }
            break;
        }
    }
    #endregion

    #region Level Lock

    /// <summary>
    /// True only if all ten levels of the world are unlocked; it checks lock state, not whether
    /// each level was won.
    /// </summary>
    public bool IsWorldFinishedById(int worldId)
    {
        for (int i = 0; i < 10; i++)
		{
			if (IsLevelLocked(i, worldId))
			{
				return false;
			}
		}

        return true;
    }

    /// <summary>
    /// Unlocks the world in the save, and writes it, the first time the saved XP reaches the
    /// world's unlock value; an unknown world id is reported as locked. Once set, the flag is not
    /// cleared here.
    /// </summary>
    public bool IsWorldLocked(int worldId)
    {
		UniversDefinition univers = m_LevelDataLoaderComponent.GetUniversById(worldId);

		if (univers == null)
        {
            return true;
        }

        if (!PlayerControls.control.GetSaveGame().m_IsUniversUnlocked[worldId] 
            && PlayerControls.control.GetSaveGame().m_Xp >= univers.GetConfigValue<int>("unlock"))
        {
            PlayerControls.control.GetSaveGame().m_IsUniversUnlocked[worldId] = true;
            PlayerControls.control.WriteSaveGame();
        }

        return (!PlayerControls.control.GetSaveGame().m_IsUniversUnlocked[worldId]);
    }
    
	public bool IsLevelLocked(int levelId, int worldId)
	{		
		{
			// Checks in order: world 0 level 0 is always open; level 0 of any unlocked world is
			// open; every level of a locked world is locked; otherwise the save flag for key level
			// + world * 10 decides. Each call can unlock a world as a side effect through
			// IsWorldLocked.
			if(levelId == 0 && worldId == 0 )
			{
				return false;
			}
			
			if(levelId == 0 && !IsWorldLocked(worldId))
			{
				return false;
			}
			
			if(IsWorldLocked(worldId))
			{
				return true;
			}
			
		    if (!PlayerControls.control.GetSaveGame().m_LevelData[levelId + (worldId * 10)].m_IsLevelUnlocked)
		    {
			    return true;
		    }

		    return false;
        }
	}

    #endregion

    private LevelDefinition GetSaveGameCurrentLevel()
    {
        LevelDefinition level = null;

        // A selection of -1 in either field means none was saved, so play starts at world 0 level
        // 0.
        if (PlayerControls.control.GetSaveGame().m_SelectedLevelId == -1 ||
            PlayerControls.control.GetSaveGame().m_SelectedWorldId == -1)
        {
            level = m_LevelDataLoaderComponent.GetLevelById(0, 0);
        }
        else
        {
            level = m_LevelDataLoaderComponent.GetLevelById(PlayerControls.control.GetSaveGame().m_SelectedLevelId,
                                                                     PlayerControls.control.GetSaveGame().m_SelectedWorldId);
        }

        return level;
    }

	internal int GetPointsToUnlockLevel(int worldId, int levelId)
	{
		// Returns -1 when the ids fall outside ten levels by four worlds or the level is already
		// open; otherwise the level's unlock score.
		if(levelId >= 10 || worldId >= 4)
		{
			return -1;
		}
		if (!IsLevelLocked(levelId, worldId))
		{
			return -1;
		}
		
		LevelDefinition lvl = m_LevelDataLoaderComponent.GetLevelById(levelId, worldId);
		
		return lvl.GetConfigValue<int>("unlock");
	}

    internal bool IsMaxLevel(int levelId)
    {
        // Level 9 is the last of each world.
        return levelId >= 9;
    }

    public bool IsNextLevelUnlocked()
    {
        // Combined key of the following level; above 39 there is no level after world 3 level 9.
        // Example: world 0 level 9 gives 10, i.e. world 1 level 0.
        int NextLevelId = 1 + m_CurrentLevel.m_ID + (m_CurrentLevel.m_UniversID * 10);
        if (NextLevelId > 39) {
            return false;
        }

        int lvlId = NextLevelId % 10;
        int worldId = NextLevelId / 10;

        return (!IsLevelLocked(lvlId, worldId));
    }

	/// <summary>
	/// Counts how many of the thresholds star1 to star3 the score reaches. Example: 1200 points
	/// against 500, 1000 and 1500 gives 2.
	/// </summary>
	private int GetStars()
	{
		int value = 0;
		for (int i = 1; i <= 3; ++i)
		{
			if (m_points >= m_CurrentLevel.GetConfigValue<int>("star" + i))
			{
				++value;
			}
		}
		return value;
	}

    /// <summary>
    /// Builds a new object with a tk2d sprite taken by name from a collection loaded from
    /// Resources.
    /// </summary>
    private GameObject InstanciateSprite(string instanceName, string spriteToInstanciateName, string collectionPathName)
    {
        GameObject toReturnSprite = new GameObject();
        toReturnSprite.name = instanceName;

        tk2dSprite sprite = toReturnSprite.AddComponent<tk2dSprite>();

        tk2dSpriteCollectionData collection = Resources.Load(collectionPathName, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
        sprite.Collection = collection;


        int spriteId = sprite.GetSpriteIdByName(spriteToInstanciateName);
        sprite.spriteId = spriteId;
        sprite.Build();

        return toReturnSprite;
    }

    #region Event Handler
	public void OnLevelMenu()
	{
		LoadMenu();
	}

	public void LoadMenu()
	{
		// Loads the menu scene asynchronously.
		Application.LoadLevelAsync("menu");
	}

    /// <summary>
    /// Toggles pause from the launch-wait, playing and sticky states; other states ignore the
    /// button. Pausing stores the active state as previous, so unpausing restores it.
    /// </summary>
    public void OnPause(tk2dUIItem item)
    {
		m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
        switch (GetGameState())
        {
            // Play & stick states
            case GameStates.WaitUserToLaunchLoop:
            case GameStates.Playing:
            case GameStates.Sticky:
                SetGameState(GameStates.Paused);
                m_HudManager.ShowPauseUI(true);
                break;

            // Paused states
            case GameStates.Paused:
                //restore the state before the pause
                SetGameState(m_PreviousGameState);
                m_HudManager.ShowPauseUI(false);
                break;

            default:
                break;
        }
    }

    public void OnRestart()
    {
        SetGameState(GameStates.Restart);
    }

    public void OnLoadNextLevel()
    {
        SetGameState(GameStates.LoadNextLevel);
    }

    /// <summary>
    /// Spends the level-unlock XP cost from the save to open the next level, keeps this level's
    /// score, saves and loads the next level; with too little XP nothing happens.
    /// </summary>
    public void OnPay2UnlockNextLevel()
    {
        if (PlayerControls.control.GetXp() >= m_LevelDataLoaderComponent.m_UnlockLevelWithXp)
        {
            PlayerControls.control.AddXp(-m_LevelDataLoaderComponent.m_UnlockLevelWithXp);
            PlayerControls.control.SetLevelUnlocked( m_CurrentLevel.m_ID + 1 + (m_CurrentLevel.m_UniversID * 10));
            PlayerControls.control.SetLevelPoints(m_CurrentLevel.m_ID + (m_CurrentLevel.m_UniversID * 10), m_points);
            PlayerControls.control.WriteSaveGame();
            SetGameState(GameStates.LoadNextLevel);
        }        
    }

    public void OnQuitGame()
    {
        Application.Quit();
    }
    #endregion
	
	private void DestroyLevel()
	{
        m_BlocManager.DestroyAll();
	}

    /// <summary>
    /// Chooses the bonus offer and background, then creates every block of the level. Exactly
    /// powerCount blocks, chosen at random, draw from the power-up distribution; all others draw
    /// from the bonus distribution.
    /// </summary>
    private void CreateLevel(LevelDefinition level)
	{
        m_HudManager.m_GetBonusBoxUI.ChoosePowerUp();
        UniversDefinition univers = m_LevelDataLoaderComponent.GetUniversById(level.m_UniversID);
        ShowBackound(univers);

		//information
		List<int> indices = new List<int>();
        // Counts the blocks in i and lists their positions 0 to i-1; the power-up count is then a
        // random float between the level's x and y+1, truncated and capped at i, e.g. a range of 2
        // to 4 drawing 3.6 gives 3.
        int i = 0;
        foreach (var row in level.m_Rows)
        {
            foreach (var blocDef in row.m_Blocs)
            {
				indices.Add(i);
                i++;
            }
        }

        // randomize amout of power ups
        int powerCount = Mathf.Min(i, (int)UnityEngine.Random.Range(level.m_PowerUpCount.x, level.m_PowerUpCount.y + 1f));

        //shuffle indices
        for(int x = 0; x < i; ++x)
		{
            // Swaps position x with a random position from x to the end, giving a uniform random
            // order of block positions.
            int j = indices[x];
            int k = UnityEngine.Random.Range(x, i);
			
			indices[x] = indices[k];
			indices[k] = j;
		}
		
        // Keeps the first powerCount shuffled positions as the blocks that carry a power-up.
        indices.RemoveRange(powerCount, i - powerCount);

		//create frames		
        i = 0;
        foreach (var row in level.m_Rows)
        {
            foreach (var blocDef in row.m_Blocs)
            {
                // The second argument is true for blocks whose config life is 2.
                BlocComponent temp = m_BlocManager.CreateBlocInstance(blocDef.GetMaterialType(), blocDef.GetConfigValue<int>("life") == 2);

                //position local by block manage
				float vecX = (blocDef.m_Index - 7 + 0.5f) * 51f / 100f;
				// Columns are 0.51 apart and centred on index 7, which sits at 0.255 while index 0
				// sits at -3.315; each row is 0.51 lower than the one before.
				float vecY = (-row.m_Index) * 51f / 100f;
				Vector3 position = new Vector3(vecX, vecY, 0);
                temp.transform.parent = m_BlocManager.m_BlocksRoot.transform;
                temp.transform.localPosition = position;

                // place power ups
				if (indices.Contains(i))
                {
					// The distribution lookups take a random value between 0 and 1.
					temp.powerUpType = m_PowerUpManager.GetPowerUpDefinitionByDistribution(UnityEngine.Random.value);
                }
				else
				{
                    temp.powerUpType = m_PowerUpManager.GetBonusByDistribution(UnityEngine.Random.value);
				}

				i ++;
            }
        }

        
    }

    /// <summary>
    /// Zeroes score and XP, restores three lives and their icons, removes power-ups, breaks the
    /// combo and returns ball and paddle to Energy with no infinite power-up.
    /// </summary>
    public void ResetGamePlay()
	{
		m_points = 0;
        m_xp = 0;

        m_LifeCount = 3;
        SetLifeCount(m_LifeCount);

		m_PowerUpManager.DestroyAll();
        m_PowerUpManager.CleanUp();

        m_BallComponent.hitCount = 0;
        m_PaddleComponent.m_PaddleRayComponent.SetMaterialType(EMaterialType.Energy);
        m_BallComponent.SetMaterialType(EMaterialType.Energy);
        m_BallComponent.SetInfinitePowerUp(false, EPowerUpType.None);
    }

    public void LoadingNextLevel()
    {
        // Passes through None before LoadLevel; both calls happen in the same frame, so Update
        // next sees LoadLevel.
        SetGameState(GameStates.None);
        LoadNextLevel();
    }

    public void LoadNextLevel()
    {
        SetGameState(GameStates.LoadLevel);
    }

    public void LoadingRestart()
    {
        SetGameState(GameStates.None);
        RestartLevel();
    }

    public void RestartLevel()
    {
        SetGameState(GameStates.LoadLevel);
    }

    void SendWinToFlurry(int levelID)
    {
        Dictionary<string, string> eventParameter = new Dictionary<string, string>();
        // Attaches the count of losses before this win, read from the save for key levelID.
        eventParameter.Add("nb_game_before_win", PlayerControls.control.GetLevelLostBeforWin(levelID).ToString());
        Prime31.FlurryAnalytics.logEvent("world_" + m_CurrentLevel.m_UniversID + "_level_" + m_CurrentLevel.m_ID + "_onReplay", eventParameter);
    }
    
    /// <summary>
    /// Shows the first lifeCount icons and hides the rest; lifeCount must not exceed the number of
    /// icons.
    /// </summary>
    public void SetLifeCount(int lifeCount)
    {
        for (int i = 0; i < lifeCount; i++)
        {
            m_HudManager.m_LifesUI[i].SetActive(true);
        }

        for (int j = lifeCount; j < m_HudManager.m_LifesUI.Count(); j++)
        {
            m_HudManager.m_LifesUI[j].SetActive(false);
        }
    }

    public void EnablePermanentPowerUp(BonusType bonus)
    {
        // For Missile, Piercing_Ball and No_Colors, zeroes both probability fields of that
        // power-up and spawns it with the true flag; All_Block_Potion gives every block a random
        // power-up.
        switch (bonus)
        {
            case BonusType.Missile:
                m_PowerUpManager.m_MitrailletteProb = 0;
                m_PowerUpManager.GetPowerUpByType(EPowerUpType.Mitraillette).m_Prob = 0;
                m_PowerUpManager.OnSpawn(EPowerUpType.Mitraillette, true);
                break;
            case BonusType.Piercing_Ball:
                m_PowerUpManager.m_PiercingBallProb = 0;
                m_PowerUpManager.GetPowerUpByType(EPowerUpType.Piercing_Ball).m_Prob = 0;
                m_PowerUpManager.OnSpawn(EPowerUpType.Piercing_Ball, true);
                break;
            case BonusType.All_Block_Potion:
                m_BlocManager.SetRandomPowerupToAll(m_PowerUpManager);
                break;
            case BonusType.No_Colors:
                m_PowerUpManager.m_EasyModeProb = 0;
                m_PowerUpManager.GetPowerUpByType(EPowerUpType.Easy_Mode).m_Prob = 0;
                m_PowerUpManager.OnSpawn(EPowerUpType.Easy_Mode, true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Accepting shows a rewarded ad whose finish and error callbacks both lead to BonusBegin;
    /// declining goes straight to launch.
    /// </summary>
    public void BonusUI(bool accepted)
    {
        //Hide get bonus UI
        m_HudManager.ShowAskBonusBoxUI(false);
  
        if (accepted)
        {
            AdsManager.Instance.ShowAd(OnFinishedVideo, OnErrorWhileVideo, ChartboostSDK.CBLocation.GameScreen);
        }
        else
        {
            //Wait User to launch
            SetGameState(GameStates.WaitUserToLaunch);
        }
    }

    /// <summary>
    /// Grants the bonus as if the video had finished, without showing the ad.
    /// </summary>
    public void DebugVideoReward()
    {
        //Hide get bonus UI
        m_HudManager.ShowAskBonusBoxUI(false);

        OnFinishedVideo();
    }

    public void OnFinishedVideo()
    {
        m_HudManager.ShowGetBonusBoxUI(true);
        SetGameState(GameStates.BonusBegin);
    }

    /// <summary>
    /// On error the player still reaches BonusBegin, but with a message box instead of the bonus
    /// box.
    /// </summary>
    public void OnErrorWhileVideo()
    {
        m_HudManager.ShowMessageBoxUI(true, LangComponent.control.GetString("WATCH_VIDEO_ERROR_GAME"));
        SetGameState(GameStates.BonusBegin);
    }

    /// <summary>
    /// Adds a life, capped at the number of life icons. Example: 3 lives with 5 icons gives 4; at 5
    /// it stays 5.
    /// </summary>
    public void WinOneLife()
    {
        m_LifeCount = Mathf.Min(m_HudManager.m_LifesUI.Count(), m_LifeCount + 1);
        m_LifeCount = Mathf.Max(0, m_LifeCount);
        SetLifeCount(m_LifeCount);
    }

    /// <summary>
    /// Takes a life, not below 0, updates the icons, plays the last-ball sound when none remain and
    /// returns the lives left for the LostBall state.
    /// </summary>
    private int LostOneLife()
    {
        m_LifeCount = Mathf.Max(0, m_LifeCount - 1);
        SetLifeCount(m_LifeCount);

        if (m_LifeCount == 0)
        {
            m_SoundManager.OnPlayOneShot(sfx_e.BallLostAll);
        }
        else
        {
            m_SoundManager.OnPlayOneShot(sfx_e.BallLost);
        }

        return m_LifeCount;
    }

    /// <summary>
    /// Parents the ball one unit above the paddle so it follows the paddle, and resets its
    /// particles.
    /// </summary>
    internal void AttachBallAsPaddleChild()
    {
        if (m_BallComponent)
        {
            m_BallComponent.gameObject.transform.parent = m_PaddleComponent.gameObject.transform;
            m_BallComponent.gameObject.transform.localPosition = new Vector3(0, 1, 0);
            m_BallComponent.ResetParticule();
        }
    }

    internal void DetachBallAdPaddleChild()
    {
        m_BallComponent.gameObject.transform.parent = null;
    }

    public void CollisionWithBloc(Vector3 position, EMaterialType blocMaterialType, EMaterialType ballMaterialType)
    {	    
        // A hit scores when the block is Normal, matches the ball's current material, or the
        // piercing power-up is enabled: the combo grows and the hit is worth 50 times it, so the
        // third hit in a row gives 150. Otherwise the combo resets when the block differs from the
        // passed ball material.
        if (blocMaterialType == EMaterialType.Normal
            || blocMaterialType == m_BallComponent.GetMaterialType() ||
            m_PowerUpManager.GetPowerUpByType(EPowerUpType.Piercing_Ball).m_IsEnable)
        {
			// combo ok: add to score and pulse score UI
			m_BallComponent.hitCount ++;
			int value = 50 * m_BallComponent.hitCount;
			AddPoint(value);
            m_FxManager.SpawnScore(position, value);
        }
		else if (blocMaterialType != ballMaterialType)
		{
			// combo break
			m_BallComponent.hitCount = 0;
		}
    }

	public void AddPoint(int a_value)
	{
		m_points += a_value;
	}
	
	public int AddPointWithHitMultiplier(int a_basePointsToAdd)
	{
		// Scales the base by combo plus one and returns the amount added. Example: base 10 with
		// hitCount 2 adds 30.
		int value = a_basePointsToAdd * (m_BallComponent.hitCount + 1);
        AddPoint(value);
		return value;
	}	

    public void LaunchBall(Vector3 a_direction)
    {
		// Ignores directions 87 degrees or more from straight up, so the ball is not launched flat
		// or downward.
		if (Vector3.Angle(Vector3.up, a_direction) < 87)
		{
			direction = a_direction;
			// Launch runs through Unity's Invoke after the tiny delay rather than inside this
			// call, reading the direction kept in the field below.
			Invoke("Launch", 0.00001f);
		}
    }
	
	Vector3 direction;
	/// <summary>
	/// Sets the ball moving along the stored direction and enters Playing.
	/// </summary>
	public void Launch()
	{
		
        m_BallComponent.SetDirection(direction.normalized);
        SetGameState(GameStates.Playing);
    }

	/// <summary>
	/// True only in the frame where the first touch ends, so one tap advances one wait state.
	/// </summary>
	private bool WaitUserTouchScreen()
	{
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				return true;
			}
		}
		
		return false;
	}

    public void UserTouchScreenWhilePlaying()
    {
		// Switches colour only when the lower touch zone allows it, deferred through Invoke like
		// Launch.
		if (m_LowerTouchZone.CanChangeColor())
		{
			Invoke("Touch", 0.00001f);
		}
    }

    /// <summary>
    /// Advances the ball and paddle ray to the next material and counts the swap for NoBallChange;
    /// the toggle sound is skipped for Piercing_Ball and Super_Ball.
    /// </summary>
    public void Touch()
    {
		if (m_BallComponent.PowerUpType != EPowerUpType.Piercing_Ball 
		    && m_BallComponent.PowerUpType != EPowerUpType.Super_Ball)
		{
			m_SoundManager.OnPlayOneShot(sfx_e.BallToggle);
		}
		m_BallComponent.SwitchToNextMaterial();
		m_PaddleComponent.m_PaddleRayComponent.PaddleRaySwitchType();
		m_LevelStats.m_SwapBallMaterial ++;
    }
    #endregion
}
