/*
 * Drives the game from the menu through level play with Run commands and reads each outcome from
 * Screen, the log, the saved file or the current scene. The online flag switches the ad, video,
 * offer-wall and game-services paths between success and their error boxes. SeedRateBox and
 * SeedWhere steer random choices so that the rate box and the bonus come out as wanted. Most tests
 * end with NoErrors.
 */
using System;
using System.Linq;
using System.Reflection;
using Area730.Notifications;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;
using static GameManager.GameStates;

// One test for each job of the start, played through Game.Run and read from what the game shows.
public class StartTests : Play
{
	/// <summary>
	/// This is the value Application.lastOpenedUrl is expected to hold after the Rate button.
	/// </summary>
	const string StoreUrl = "market://details?id=com.calralio.magicbreaker";

	[Fact]
	public void MenuShowsWorldsLevelsLocksPointsStarsMedalsAndHearts()
	{
		Start(s =>
		{
			s.m_Xp = 25;
			s.m_StaminaCount = 3;
			s.m_LevelData[0].m_Points = 700;
			s.m_LevelData[0].m_Stars = 2;
			s.m_LevelData[1].m_IsLevelUnlocked = true;
		});
		// Level 1 shows its 700 points and two of its three stars. Level 2 is open but unplayed,
		// and level 3 is locked.
		Assert.Contains("world 1/4 \"Meadow\" | xp 25 | stamina 3/5", Screen);
		Assert.Contains("levels: 1[700 pts **.] 2[...] 3[locked]", Screen);
		Assert.True(Showing("RefillStamina"));

		Run("click NextWorld");
		// With 25 medals, world 2 is open because its threshold is 20, so its first level is
		// playable.
		Assert.Contains("world 2/4 \"Desert\" | xp 25", Screen);
		Assert.Contains("levels: 1[...] 2[locked]", Screen);
		Run("click NextWorld");
		Assert.Contains("world 3/4 \"Ruins\" \"Collect 50 medals to unlock this world\" | xp 25", Screen);
		Assert.Contains("levels: 1[locked] 2[locked]", Screen);
		Run("click NextWorld", "click NextWorld");
		Assert.Contains("world 4/4 \"Volcano\"", Screen);
		// There is no NextWorld button on the last world.
		Assert.False(Showing("NextWorld"));
		Run("click PreviousWorld");
		Assert.Contains("world 3/4", Screen);
		NoErrors();
	}

	[Fact]
	public void ChoosingALevelNeedsItUnlockedAndAHeart()
	{
		Start();
		// Clicking a locked level stays in the menu and opens no box.
		Run("click Level2");
		Assert.Equal("menu", Engine.currentScene);
		Assert.DoesNotContain("box ", Screen);

		SeedRateBox(false);
		Run("click Level1");
		Assert.Contains("Chartboost: interstitial shown at Level Start", Log.ToString());
		Assert.Contains("scene main | level 1-1 | state ObjectivesWait", Screen);
		// Starting a level costs one heart, so 5 becomes 4.
		Assert.Equal(4, Stamina.Count);

		Start(s => s.m_StaminaCount = 0);
		Run("click Level1");
		Assert.Equal("menu", Engine.currentScene);
		Assert.Contains("box RefillBox: \"Refill your hearts\"", Screen);
		NoErrors();
	}

	[Fact]
	public void OptionsToggleMusicAndSoundWhichAreSavedAndShowCredits()
	{
		Start();
		Run("click Options");
		Assert.Contains("box OptionsBox", Screen);
		Run("click Music", "click Sfx");
		Assert.Contains("music off, sfx off", Screen);
		Assert.False(MenuScene.s_Manager.m_AudioSourceThemeMusic.isPlaying);
		Assert.False(ReadSave().m_MusicThemeEnable);
		Assert.False(ReadSave().m_SfxEnable);
		Run("click Credits");
		Assert.Contains("box CreditsBox", Screen);
		Run("click CloseCredits", "click CloseOptions");
		Assert.DoesNotContain("box ", Screen);

		// The first restart must show the "off" choices saved above. The toggles then turn them
		// back on, and the second restart must show "on".
		foreach (bool on in new[] { false, true })
		{
			Restart();
			Assert.Contains(on ? "music on, sfx on" : "music off, sfx off", Screen);
			Assert.Equal(on, MenuScene.s_Manager.m_AudioSourceThemeMusic.isPlaying);
			Run("click Options");
			OptionMenuController options = Find<OptionMenuController>();
			Assert.Equal((on, on), (options.m_MusicButton.IsOn, options.m_SfxButton.IsOn));
			Run("click Music", "click Sfx", "click CloseOptions");
		}
		NoErrors();
	}

	[Theory]
	[InlineData("Rate", true)]
	[InlineData("CloseRate", false)]
	public void RateBoxOpensTheStoreOrClosesThenTheLevelLoads(string button, bool rated)
	{
		Start();
		SeedRateBox(true);
		Run("click Level1");
		Assert.Contains("box RateBox: \"Do you enjoy Magic Breaker? Please rate it!\" \"Rate\"", Screen);
		Run("click " + button);
		Assert.Equal("main", Engine.currentScene);
		// Only Rate opens the store, and either button goes on to the main scene.
		Assert.Equal(rated ? StoreUrl : null, Application.lastOpenedUrl);

		Restart();
		SeedRateBox(true);
		Run("click Level1");
		// After rating, the box is not offered again. After closing it, the box comes back.
		Assert.Equal(!rated, Showing("RateBox"));
		NoErrors();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void VideoAndOfferWallGiveMedalsOrShowTheirError(bool online)
	{
		Start(online: online);
		Run("click WatchVideo");
		Assert.Contains(online ? "xp 5 |" : "box ErrorBox: \"No video is available right now. Try again later.\"", Screen);
		Run(online ? "wait 0" : "click Ok");

		// The offer-wall reward of 7 is shown in a box and added only on Dismiss, so the count
		// goes from 5 to 12.
		Tapjoy.OfferWall.AwardCurrency(7);
		Run("click MoreGold");
		if (online)
		{
			Assert.Contains("box TapjoyBox: \"You earned 7 medals!\"", Screen);
			Assert.Contains("xp 5 |", Screen);
			Run("click Dismiss");
			Assert.Contains("xp 12 |", Screen);
			Assert.Equal(12, ReadSave().m_Xp);
		}
		else
		{
			Assert.Contains("box ErrorBox: \"The offers could not be shown. Check your internet connection.\"", Screen);
			Assert.Contains("xp 0 |", Screen);
		}
		NoErrors();
	}

	[Fact]
	public void RefillBoxSellsHeartsForMedalsAndHeartsComeBackWithTime()
	{
		Start(s => { s.m_Xp = 25; s.m_StaminaCount = 2; });
		Run("click RefillStamina");
		Assert.Contains("box RefillBox: \"Refill your hearts\" \"Next heart in\"", Screen);
		// Each heart costs 10 medals, so 25 becomes 15 and then 5. The third purchase is short by
		// 5.
		Run("click Heart5", "wait 1");
		Assert.Contains("xp 15 | stamina 3/5", Screen);
		Run("click Heart5", "click CloseRefill");
		Assert.Contains("xp 5 | stamina 4/5", Screen);

		Run("click RefillStamina", "click Heart5");
		Assert.Contains("box ErrorBox: \"You need 5 more medals\"", Screen);
		Assert.Equal(4, Stamina.Count);

		SaveGame save = ReadSave();
		// Moving the last loss 31 minutes back gives one heart on restart, which fills 4 up to 5
		// and hides the refill button.
		save.m_LastLostStamina = DateTime.Now.AddMinutes(-31).Ticks;
		WriteSave(save);
		Restart();
		Assert.Contains("xp 5 | stamina 5/5 (Full)", Screen);
		Assert.False(Showing("RefillStamina"));
		NoErrors();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AchievementsAndLeaderboardsShowOrTellTheyAreOffline(bool online)
	{
		Start(online: online);
		foreach (var (button, shown) in new[] { ("Achievements", "achievements"), ("Leaderboard", "leaderboards") })
		{
			Run("click " + button);
			if (online)
			{
				Assert.Contains("PlayGameServices: show " + shown + " (signed in: True)", Log.ToString());
			}
			else
			{
				Assert.Contains("box ErrorBox: \"Could not reach Google Play Games. Check your internet connection.\"", Screen);
				Run("click Ok");
			}
		}
		NoErrors();
	}

	[Fact]
	public void PlayingALevelGoesFromObjectivesToAWin()
	{
		Start(s => s.m_hasAlreadyRate = true);
		Run("click Level1");
		Assert.Contains("box ObjectivesBox: \"Objectives\" \"Score 500 points to unlock the next level\" \"Collect 20 medals to unlock the next world\"", Screen);
		Run("tap 320 480");
		Assert.Contains("box TutoBox: \"Touch the screen to change the colour of the ball", Screen);
		Run("tap 320 480");
		Assert.Contains("box BonusAskBox: \"Watch a video to get a bonus?\" [Accept Decline Debug]", Screen);
		Run("click Decline");
		Assert.Contains("state WaitUserToLaunchLoop | points 0pts | xp 0 | lives 3 | blocs 7", Screen);

		// The blocs' root is expected to have moved down during play.
		float top = Blocs.m_BlocksRoot.transform.position.y;
		Run("tap 320 480");
		Assert.Equal(Playing, State);
		PlayToEnd();
		Run("wait 1");
		Assert.True(Blocs.m_BlocksRoot.transform.position.y < top);

		LevelSaveGameData level = Save.m_LevelData[0];
		// Stars are counted against 400, 650 and 950 points.
		int stars = new[] { 400, 650, 950 }.Count(p => level.m_Points >= p);
		Assert.True(level.m_IsLevelWin);
		Assert.Equal(stars, level.m_Stars);
		Assert.Contains("box WinBox: \"Level 1\" \"x" + Save.m_Xp + "\" \"" + level.m_Points + " pts\"", Screen);
		Assert.Contains(stars > 0 ? "stars " + stars : "[", Screen);
		// The heart spent when the level was chosen is expected back after the win.
		Assert.Equal(5, Stamina.Count);
		Assert.Contains("PlayGameServices: unlock achievement", Log.ToString());
		Assert.Contains("PlayGameServices: submit score " + level.m_Points + " to leaderboard leaderboard_meadow", Log.ToString());
		NoErrors();
	}

	[Theory]
	[InlineData("Accept", BonusType.Missile, "Missiles", "Mitraillette(infinite)")]
	[InlineData("Accept", BonusType.Piercing_Ball, "Piercing ball", "Piercing_Ball(infinite)")]
	[InlineData("Accept", BonusType.All_Block_Potion, "Potions everywhere", "")]
	[InlineData("Debug", BonusType.No_Colors, "No colours", "Easy_Mode(infinite)")]
	public void BonusOfferGivesOneOfFourBonusesAfterAVideo(string button, BonusType bonus, string name, string powerUp)
	{
		Start(s => s.m_LevelData[1].m_IsLevelUnlocked = true);
		ToBonusOffer(2);
		// The seed is chosen so that Random.Range(1, 5), which returns 1 to 4, gives this bonus's
		// value when ChoosePowerUp draws it.
		SeedWhere(() => Random.Range(1, 5) == (int)bonus);
		Manager.m_HudManager.m_GetBonusBoxUI.ChoosePowerUp();
		Run("click " + button);
		// Only Accept shows the rewarded video, while Debug grants the bonus without it.
		Assert.Equal(button == "Accept", Log.ToString().Contains("Chartboost: rewarded video shown at Game Screen"));
		Assert.Contains("box BonusGetBox: \"You got a bonus!\" \"Touch to continue\" \"" + name + "\" []", Screen);

		Run("tap 320 480");
		Assert.Contains("state WaitUserToLaunchLoop", Screen);
		Assert.Contains("power-ups on: " + powerUp + " |", Screen);
		BlocComponent[] blocs = Blocs.m_BlocksRoot.GetComponentsInChildren<BlocComponent>();
		// All_Block_Potion gives every bloc a known power-up, and No_Colors turns every bloc
		// Normal.
		Assert.Equal(bonus == BonusType.All_Block_Potion, blocs.All(b => Manager.m_PowerUpManager.GetPowerUpByType(b.powerUpType) != null));
		Assert.Equal(bonus == BonusType.No_Colors, blocs.All(b => b.GetMaterialType() == EMaterialType.Normal));
		NoErrors();
	}

	[Fact]
	public void PauseResumesTogglesSoundRestartsAndQuitsAfterConfirming()
	{
		Start(s => s.m_StaminaCount = 2);
		ToLaunch();
		Run("tap 320 480", "click Pause");
		Assert.Contains("state Paused", Screen);
		Assert.Contains("box PauseBox: [Music Sfx Resume Restart Menu]", Screen);
		Vector3 ball = Manager.m_BallComponent.transform.position;
		Run("wait 1");
		// The ball stays where it was during a second spent in the pause.
		Assert.Equal(ball, Manager.m_BallComponent.transform.position);
		Run("click Music", "click Sfx");
		Assert.False(ReadSave().m_MusicThemeEnable);
		Assert.False(ReadSave().m_SfxEnable);
		Run("click Resume");
		Assert.Contains("state Playing", Screen);

		Run("click Pause", "click Restart");
		Assert.Contains("box RestartBox: \"Restart the level? It costs one heart.\"", Screen);
		Run("click RestartNo");
		Assert.Contains("box PauseBox", Screen);
		Run("click Restart", "click RestartYes");
		Assert.Contains("state ObjectivesWait", Screen);
		// Two hearts: one for entering the level and one for the restart.
		Assert.Equal(0, Stamina.Count);

		Run("tap 320 480", "tap 320 480", "click Decline", "click Pause", "click Restart", "click RestartYes");
		Assert.Contains("box RefillBox", Screen);
		Run("click CloseRefill");
		Assert.Contains("box PauseBox", Screen);
		Run("click Menu");
		Assert.Contains("box QuitBox: \"Quit the level?\"", Screen);
		Run("click QuitYes");
		Assert.Equal("menu", Engine.currentScene);
		// Each handler still attached to the private onTapPointSpent event must belong to a
		// MessageBoxTapjoy that is not destroyed. A handler of any other type would make the cast
		// throw.
		Delegate spent = (Delegate)typeof(TapjoyMagicBreaker).GetField("onTapPointSpent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TapjoyMagicBreaker.Instance);
		Assert.All(spent.GetInvocationList(), call => Assert.True((MessageBoxTapjoy)call.Target));
		NoErrors();
	}

	[Fact]
	public void LosingAllBallsOrLettingBlocsReachThePaddleShowsTheLoseBox()
	{
		Start(s => s.m_StaminaCount = 2);
		ToLaunch();
		LoseLevel();
		Assert.Contains("box LoseBox: \"Level 1\"", Screen);
		Assert.Contains("[LosePay LoseRestart LoseMenu]", Screen);
		// The loss is counted against the level in the save.
		Assert.Equal(1, Save.m_LevelData[0].m_LostBeforeWin);

		Run("click LoseRestart");
		Assert.Contains("state ObjectivesWait", Screen);
		Run("tap 320 480", "tap 320 480", "click Decline");
		// An extra bloc placed low enough to reach the paddle ends the level with all 3 lives left
		// and 8 blocs.
		Bloc(EMaterialType.Normal, false, -3, 0);
		Relaunch();
		Assert.Contains("lives 3 | blocs 8", Screen);
		Assert.Contains("box LoseBox", Screen);
		// That first restart used the second heart, so this one opens the refill box, and closing
		// it returns to the lose box.
		Run("click LoseRestart");
		Assert.Contains("box RefillBox", Screen);
		Run("click CloseRefill");
		Assert.Contains("box LoseBox", Screen);
		Run("click LoseMenu");
		Assert.Equal("menu", Engine.currentScene);
		NoErrors();
	}

	[Fact]
	public void WinBoxGoesToTheNextLevelOrRestarts()
	{
		Start(s => s.m_LevelData[1].m_IsLevelUnlocked = true);
		ToLaunch();
		Run("tap 320 480");
		PlayToEnd();
		Run("wait 1");
		Assert.Contains("[WinNext WinRestart WinMenu]", Screen);
		Run("click WinRestart");
		Assert.Contains("level 1-1 | state ObjectivesWait", Screen);
		Run("tap 320 480", "tap 320 480", "click Decline", "tap 320 480");
		PlayToEnd();
		Run("wait 1", "click WinNext");
		Assert.Contains("level 1-2 | state ObjectivesWait", Screen);
		NoErrors();
	}

	[Fact]
	public void SaveSurvivesARestartAndLeavingSchedulesTheHeartsNotification()
	{
		Start(s => { s.m_StaminaCount = 3; });
		ToLaunch();
		Run("tap 320 480");
		PlayToEnd();
		// The heart spent on entering is back after the win, leaving 3.
		Assert.Equal(3, Stamina.Count);

		Run("background");
		Assert.True(AndroidNotifications.Scheduled.ContainsKey(1));
		Assert.Equal("Magic Breaker", AndroidNotifications.Scheduled[1].title);
		// Two missing hearts at 30 minutes each put the notification about 60 minutes (3600000 ms)
		// ahead.
		Assert.InRange(AndroidNotifications.Scheduled[1].delay, 59 * 60000, 60 * 60000);
		Run("foreground");
		// Coming back to the foreground removes the scheduled notification.
		Assert.False(AndroidNotifications.Scheduled.ContainsKey(1));

		LevelSaveGameData level = Save.m_LevelData[0];
		// The stars string fills with "*" and pads with "." to three, so two stars become "**.".
		string stars = new string('*', level.m_Stars) + new string('.', 3 - level.m_Stars);
		Restart();
		Assert.Contains("xp " + Save.m_Xp + " | stamina 3/5", Screen);
		Assert.Contains("levels: 1[" + level.m_Points + " pts " + stars + "]", Screen);
		NoErrors();
	}
}
