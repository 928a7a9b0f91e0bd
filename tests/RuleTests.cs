/*
 * Checks the game's scoring, unlocking, colour, power-up, stamina, save, level-file and
 * localisation rules. Each test seeds a save through a Start lambda or drives the game with Run
 * commands and manager calls, then reads the result back from the save file, the HUD text, Screen
 * or component fields. ToPlaying and Points are the two helpers the tests share. ToPlaying brings
 * a level to the point where the ball is in play, and Points reads the score from the HUD.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;
using static GameManager.GameStates;
using static EMaterialType;
using static EPowerUpType;

// The rules the jobs rest on.
public class RuleTests : Play
{
	/// <summary>
	/// The optional hook runs after Arena but before the frame and the launching tap, so anything
	/// it places, such as the strong bloc below, is already there when play starts.
	/// </summary>
	void ToPlaying(Action before = null)
	{
		Start();
		ToLaunch();
		Arena();
		before?.Invoke();
		Engine.Frame();
		Run("tap 320 480");
	}

	static int Points
	{
		get
		{
			// One frame runs first so that the HUD shows points added by direct manager calls.
			// Then "300pts" becomes "300" and parses to 300. Any other leftover text makes
			// int.Parse throw.
			Engine.Frame();
			return int.Parse(Manager.m_HudManager.m_hud_text_points.text.Replace("pts", ""));
		}
	}

	[Fact]
	public void LevelsUnlockOneByOneAndWorldsWithMedalsForGood()
	{
		// The expected table reads the save's level slots as world * 10 + level. So slot 12 is
		// level 2 of world 1, and slot 21 is level 1 of world 2.
		Start(s =>
		{
			s.m_hasAlreadyRate = true;
			s.m_Xp = 20;
			s.m_LevelData[1].m_IsLevelUnlocked = true;
			s.m_LevelData[12].m_IsLevelUnlocked = true;
			s.m_LevelData[21].m_IsLevelUnlocked = true;
		});
		// With the medals back at 0, world 1 is still expected to be open while world 2 stays
		// shut. Level (1, 2) is therefore locked even though its save flag was set.
		PlayerControls.control.AddXp(-20);
		Func<int, int, bool> menu = MenuScene.s_Manager.IsLevelLocked;
		Run("click Level1");
		// The game scene's check is taken only after Level1 has loaded it, and the same table is
		// asserted against the menu's check and the game's check so that the two agree.
		Func<int, int, bool> game = Manager.IsLevelLocked;
		var levels = new[] { (0, 0, false), (1, 0, false), (2, 0, true), (0, 1, false), (1, 1, true), (2, 1, false), (0, 2, true), (1, 2, true) };
		foreach (Func<int, int, bool> locked in new[] { menu, game })
		{
			Assert.Equal(levels.Select(l => l.Item3), levels.Select(l => locked(l.Item1, l.Item2)));
		}
		Assert.Equal(new[] { true, true, false, false }, ReadSave().m_IsUniversUnlocked);
	}

	[Theory]
	[InlineData(399, 0, false)]
	[InlineData(500, 1, true)]
	[InlineData(950, 3, true)]
	public void WinGivesAStarPerThresholdKeepsTheBestAndUnlocksTheNextLevelFromItsScore(int points, int stars, bool unlocked)
	{
		// The stored best is 450 points and 1 star. For 399 the save keeps 450 and 1 star, but the
		// HUD shows the 0 stars of this run.
		Start(s => { s.m_LevelData[0].m_Points = 450; s.m_LevelData[0].m_Stars = 1; });
		ToLaunch();
		Manager.AddPoint(points);
		// Clearing every bloc after adding the points leads to the win box. The saved points are
		// expected to be the added amount, or 450 when that is higher.
		Blocs.DestroyAll();
		Run("tap 320 480", "wait 1");
		Assert.Equal(Math.Max(1, stars), ReadSave().m_LevelData[0].m_Stars);
		Assert.Equal(Math.Max(450, points), ReadSave().m_LevelData[0].m_Points);
		// Only the 500 and 950 runs unlock the next level, and the win box then shows WinNext
		// instead of WinPay.
		Assert.Equal(unlocked, ReadSave().m_LevelData[1].m_IsLevelUnlocked);
		Assert.Equal(unlocked, Showing("WinNext"));
		Assert.Equal(!unlocked, Showing("WinPay"));
		Assert.Equal(stars, Manager.m_HudManager.m_GameWinUI.m_Stars.Count(star => star.gameObject.activeSelf));
	}

	[Fact]
	public void CombosAddFiftyPerHitInTheChainUntilAnotherColourBreaksIt()
	{
		ToPlaying();
		Vector3 at = Vector3.zero;
		// Each hit in an unbroken chain is worth 50 times its place in it. The three hits give 50,
		// 100 and 150, which is 300.
		Manager.CollisionWithBloc(at, Normal, Energy);
		Manager.CollisionWithBloc(at, Energy, Energy);
		Manager.CollisionWithBloc(at, Normal, Energy);
		Assert.Equal(50 + 100 + 150, Points);
		// After three hits the multiplier is 4, so 100 becomes 400. The call also adds those
		// points, which the next total includes.
		Assert.Equal(400, Manager.AddPointWithHitMultiplier(100));
		// A Fire bloc hit by the Energy ball scores nothing and resets the chain, so the Normal
		// hit after it is worth 50 again: 300 + 400 + 50 = 750.
		Manager.CollisionWithBloc(at, Fire, Energy);
		Manager.CollisionWithBloc(at, Normal, Energy);
		Assert.Equal(300 + 400 + 50, Points);
		// With Piercing_Ball on, the Ice bloc counts as the second hit of a new chain, worth 100,
		// instead of breaking the chain.
		Manager.m_PowerUpManager.OnSpawn(Piercing_Ball);
		Manager.CollisionWithBloc(at, Ice, Energy);
		Assert.Equal(750 + 100, Points);
		// The chain counter is expected to fall back to 0 during the following play.
		Follow(5, () => Manager.m_BallComponent.hitCount == 0);
		Assert.Equal(0, Manager.m_BallComponent.hitCount);
	}

	[Fact]
	public void TapsCycleTheColourAndTheBallBreaksOnlyNeutralBlocsAndBlocsOfItsColour()
	{
		ToPlaying();
		BallComponent ball = Manager.m_BallComponent;
		PaddleRayComponent ray = Manager.m_PaddleComponent.m_PaddleRayComponent;
		// The ball and the paddle ray always change together. Each tap moves them one step through
		// Fire, Ice and Energy.
		foreach (EMaterialType colour in new[] { Fire, Ice, Energy })
		{
			Run("tap 320 40");
			Assert.Equal(colour, ball.GetMaterialType());
			Assert.Equal(colour, ray.GetMaterialType());
		}

		// The ball is now Energy, so the Fire bloc survives. The count stays at 2 and the score at
		// 0.
		Bloc(Fire, false, 1);
		Follow(6);
		Assert.Equal(2, Blocs.GetBlockCount());
		Assert.Equal(0, Points);
		// The next tap wraps around to Fire, the bloc's own colour, so the bloc breaks for 50.
		Run("tap 320 40");
		Follow(6, () => Blocs.GetBlockCount() == 1);
		Assert.Equal(50, Points);

		// A tap after the finger left the paddle, and a tap while another finger holds the paddle.
		Run("drag 420 90", "tap 320 40");
		// A drag followed by a tap still counts as a single colour step, Fire to Ice.
		Assert.Equal(Ice, ball.GetMaterialType());
		// Finger 0 keeps moving while finger 1 begins and then ends a touch, and this counts as
		// one step, Ice to Energy.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Engine.SetTouches(new Touch { position = new Vector2(420, 300), phase = TouchPhase.Moved }, new Touch { fingerId = 1, position = new Vector2(320, 40), phase = phase });
			Engine.Frame();
		}
		Run("wait 0.1");
		Assert.Equal(Energy, ball.GetMaterialType());
	}

	[Fact]
	public void LaserHitsTheNearestBlocInItsWay()
	{
		ToPlaying();
		BlocComponent far = Bloc(Normal, false, 2, 2), near = Bloc(Normal, false, 0, 2);
		Run("drag 520 300");
		Manager.m_PowerUpManager.OnSpawn(Laser);
		Run("wait 0.3");
		// The assertions rely on UnityEngine.Object's bool conversion, which turns false once the
		// object is destroyed. The near bloc is destroyed and the far one survives.
		Assert.False(near);
		Assert.True(far);
	}

	[Fact]
	public void StrongBlocTakesTwoHits()
	{
		BlocComponent bloc = null;
		ToPlaying(() => bloc = Bloc(Energy, true, 1));
		// The sprite name shows the bloc's state: it loses its "_Strong" suffix after the first
		// hit, while the bloc itself is still there.
		Assert.Equal("Brick_Energy_Strong", bloc.GetComponent<tk2dSprite>().spriteName);
		Follow(3, () => !bloc.m_IsStrong);
		Follow(0.1f);
		Assert.Equal(2, Blocs.GetBlockCount());
		Assert.Equal("Brick_Energy", bloc.GetComponent<tk2dSprite>().spriteName);
		Follow(5, () => Blocs.GetBlockCount() == 1);
		// The two hits together are expected to bring the score to 100.
		Assert.Contains("points 100pts", Screen);
	}

	[Fact]
	public void PowerUpsAndPointsBonusesFollowTheirProbabilities()
	{
		ToPlaying();
		PowerUpManager manager = Manager.m_PowerUpManager;
		// The sweep samples the distribution at n evenly spaced midpoints, (i + 0.5) / n, and
		// counts how many samples land on each type. The result is therefore exact and does not
		// depend on chance.
		Func<List<PowerUpBase>, int, Dictionary<EPowerUpType, int>> sweep = (forbidden, n) => Enumerable.Range(0, n)
			.GroupBy(i => manager.GetPowerUpDefinitionByDistribution((i + 0.5f) / n, forbidden)).ToDictionary(g => g.Key, g => g.Count());
		Dictionary<EPowerUpType, int> all = sweep(null, 1000);
		// With 1000 points, a type whose m_Prob is 6 must take exactly 60 of them.
		Assert.All(manager.m_PowerUps, p => Assert.Equal(p.m_Prob * 10, all[p.m_PowerUpType]));
		// The Extra_Life entry in the forbidden list removes its share. Over 940 points, every
		// other type is still expected to get m_Prob * 10, the same counts as before.
		Dictionary<EPowerUpType, int> noLife = sweep(new List<PowerUpBase> { new powerUpExtraLife(0) }, 940);
		Assert.False(noLife.ContainsKey(Extra_Life));
		Assert.All(manager.m_PowerUps.Where(p => p.m_PowerUpType != Extra_Life), p => Assert.Equal(p.m_Prob * 10, noLife[p.m_PowerUpType]));

		// A value of 0.41 is expected to give no bonus. 0.39 gives a bonus drawn by weight, so the
		// cut-off lies somewhere between the two.
		Assert.Equal(EPowerUpType.None, manager.GetBonusByDistribution(0.41f));
		// Seeding UnityEngine.Random makes the 20000 draws repeat from run to run.
		Random.InitState(7);
		Dictionary<EPowerUpType, int> bonuses = Enumerable.Range(0, 20000).GroupBy(i => manager.GetBonusByDistribution(0.39f)).ToDictionary(g => g.Key, g => g.Count());
		var weights = new Dictionary<EPowerUpType, int>
		{
			[Medal] = manager.m_MedalProb, [Grimoire] = manager.m_GrimoireProb, [Diamant] = manager.m_DiamantProb,
			[Coffre] = manager.m_CoffreProb, [YellowStar] = manager.m_YellowStarProb, [BlueStar] = manager.m_BlueStarProb,
		};
		Assert.Equal(weights.Keys.OrderBy(k => k), bonuses.Keys.OrderBy(k => k));
		// Dividing a count by 200 turns it into a percent of 20000. A weight of 10 therefore
		// expects 2000 draws, with anything from 1700 to 2300 accepted.
		Assert.All(weights, w => Assert.InRange(bonuses[w.Key] / 200f, w.Value - 1.5f, w.Value + 1.5f));
	}

	[Fact]
	public void PickupsGiveLivesUpToFiveMedalsAndPointsAndAFullLifeBlocDropsSomethingElse()
	{
		ToPlaying();
		PowerUpManager manager = Manager.m_PowerUpManager;
		Func<EPowerUpType, string> catchOne = type =>
		{
			// The pickup starts 1.5 units above the paddle, and 1.5 of play is followed before the
			// screen text is read.
			manager.SpawnPowerUp(type, Manager.m_PaddleComponent.transform.position + new Vector3(0, 1.5f, 0));
			Follow(1.5f);
			return Screen;
		};
		Assert.Contains("lives 4", catchOne(Extra_Life));
		catchOne(Extra_Life);
		// Lives go 3, 4, 5 and then stay at 5 on the third pickup.
		Assert.Contains("lives 5", catchOne(Extra_Life));
		Assert.Contains("xp 1 |", catchOne(Medal));
		Assert.Contains("points 200pts", catchOne(Diamant));

		// A bloc carrying Extra_Life is broken while lives are full. The drop it gives is expected
		// to be another type that the manager knows.
		Bloc(Normal, false, 1).powerUpType = Extra_Life;
		Follow(3, () => Blocs.GetBlockCount() == 1);
		PowerUpFallingComponent falling = Find<PowerUpFallingComponent>();
		Assert.NotEqual(Extra_Life, falling.m_PowerUpType);
		Assert.NotNull(manager.GetPowerUpByType(falling.m_PowerUpType));
		// Falling power-ups are cleared so that none is caught during the lost ball that follows.
		manager.DestroyAll();

		LoseBall();
		// The 250 points are the 200 from Diamant plus 50 for the broken bloc. Losing the ball
		// costs one of the five lives.
		Assert.Contains("state WaitUserToLaunchLoop | points 250pts | xp 1 | lives 4", Screen);
	}

	[Fact]
	public void PowerUpsLastTheirDurationAddUpStandStillInPauseAndEndWithTheBall()
	{
		ToPlaying();
		PowerUpManager manager = Manager.m_PowerUpManager;
		PowerUpBase beam = manager.GetPowerUpByType(Large_Beam);
		manager.OnSpawn(Large_Beam);
		Follow(6);
		Assert.True(beam.m_IsEnable);
		// A second pickup extends the running time instead of restarting it. The beam is still on
		// 19 after the first pickup and off by 21.
		manager.OnSpawn(Large_Beam);
		Follow(13);
		Assert.True(beam.m_IsEnable);
		Follow(2);
		Assert.False(beam.m_IsEnable);

		PowerUpBase slow = manager.GetPowerUpByType(Slow_Down);
		manager.OnSpawn(Slow_Down);
		// Slow_Down takes the ball from its normal 5 down to 3.5.
		Assert.Equal(3.5f, Manager.m_BallComponent.GetSpeed());
		// Twenty seconds spent in the pause do not use up the power-up's time.
		Run("click Pause", "wait 20", "click Resume");
		Assert.True(slow.m_IsEnable);
		// Losing the ball ends the timed power-up and brings the speed back to 5, leaving the
		// active list empty.
		LoseBall();
		Assert.False(slow.m_IsEnable);
		Assert.Equal(5f, Manager.m_BallComponent.GetSpeed());
		Assert.Contains("power-ups on:  |", Screen);
	}

	[Fact]
	public void InfinitePowerUpOutlastsTimeLostBallsAndCatchingAnotherOfItsKind()
	{
		ToPlaying();
		PowerUpManager manager = Manager.m_PowerUpManager;
		PowerUpBase piercing = manager.GetPowerUpByType(Piercing_Ball);
		// The true argument makes this pickup infinite. It survives 20 of play and a lost ball,
		// and a later timed pickup of the same kind leaves it listed as infinite.
		manager.OnSpawn(Piercing_Ball, true);
		Follow(20);
		LoseBall();
		Assert.True(piercing.m_IsEnable);
		Relaunch();
		manager.OnSpawn(Piercing_Ball);
		Follow(10);
		Assert.Contains("power-ups on: Piercing_Ball(infinite) |", Screen);
	}

	[Fact]
	public void StaminaComesBackEveryHalfHourUpToFiveAndStaysWithinZeroAndFive()
	{
		// Sixty-five minutes since the last loss gives two hearts, so 1 becomes 3. The next heart
		// is 30 - 5 = 25 minutes away, and full is 25 + 30 = 55 minutes away.
		Start(s => { s.m_StaminaCount = 1; s.m_LastLostStamina = DateTime.Now.AddMinutes(-65).Ticks; });
		Assert.Equal(3, Stamina.Count);
		Assert.Equal(3, ReadSave().m_StaminaCount);
		Assert.InRange(Stamina.TimeToNext.TotalMinutes, 24, 25.01);
		Assert.InRange(Stamina.TimeUntilFull.TotalMinutes, 54, 55.01);
		// Losing a heart while the count is not full leaves the running timer alone, so the next
		// heart is still about 25 minutes away.
		Stamina.LoseOne();
		Assert.Equal(2, ReadSave().m_StaminaCount);
		Assert.InRange(Stamina.TimeToNext.TotalMinutes, 24, 25.01);

		Start(s => { s.m_StaminaCount = 2; s.m_LastLostStamina = DateTime.Now.AddHours(-10).Ticks; });
		Assert.Equal(5, Stamina.Count);
		Assert.Equal(TimeSpan.Zero, Stamina.TimeToNext);
		// Losing a heart from full starts a fresh 30-minute timer.
		Stamina.LoseOne();
		Assert.InRange(Stamina.TimeToNext.TotalMinutes, 29.9, 30);
		// Six losses from 4 stop at 0, and the six gains after them stop at 5.
		for (int i = 0; i < 6; i++)
		{
			Stamina.LoseOne();
		}
		Assert.True(Stamina.IsEmpty);
		Assert.Equal(0, ReadSave().m_StaminaCount);
		for (int i = 0; i < 6; i++)
		{
			Stamina.GetOne();
		}
		Assert.True(Stamina.IsFull);
		Assert.Equal(5, ReadSave().m_StaminaCount);
	}

	[Fact]
	public void SaveRoundTripKeepsEveryField()
	{
		Start();
		SaveGame save = Save;
		save.m_Xp = 42;
		save.m_LevelData[13] = new LevelSaveGameData { m_IsLevelUnlocked = true, m_Points = 777, m_Stars = 2, m_IsLevelWin = true, m_LostBeforeWin = 3 };
		save.m_SelectedLevelId = 3;
		save.m_SelectedWorldId = 1;
		save.m_SfxEnable = false;
		save.m_MusicThemeEnable = false;
		save.m_IsUniversUnlocked[1] = true;
		save.m_IsUniversUnlocked[2] = true;
		save.m_hasAlreadyRate = true;
		save.m_StaminaCount = 4;
		save.m_LastLostStamina = DateTime.Now.AddMinutes(-5).Ticks;
		save.m_LastMenuVideoWatched = 123;
		// The written XML is kept so that a second write can be compared with it byte for byte.
		PlayerControls.control.WriteSaveGame();
		string written = File.ReadAllText(Path.Combine(Dir, "savegame.xml"));

		// After the restart, Save is expected to be a new object whose values match the ones that
		// were set.
		Restart();
		Assert.NotSame(save, Save);
		Assert.Equal((42, 3, 1, false, false, true, true, 4, 123L, save.m_LastLostStamina),
			(Save.m_Xp, Save.m_SelectedLevelId, Save.m_SelectedWorldId, Save.m_SfxEnable, Save.m_MusicThemeEnable, Save.m_IsUniversUnlocked[2],
			Save.m_hasAlreadyRate, Save.m_StaminaCount, Save.m_LastMenuVideoWatched, Save.m_LastLostStamina));
		LevelSaveGameData level = Save.m_LevelData[13];
		Assert.Equal((true, 777, 2, true, 3), (level.m_IsLevelUnlocked, level.m_Points, level.m_Stars, level.m_IsLevelWin, level.m_LostBeforeWin));
		PlayerControls.control.WriteSaveGame();
		// Writing the loaded data again must give the same file, so reading and writing lose and
		// reorder nothing.
		Assert.Equal(written, File.ReadAllText(Path.Combine(Dir, "savegame.xml")));
	}

	[Fact]
	public void LevelFileGivesFourWorldsOfTenLevelsTheirBlocsAndPrices()
	{
		Start();
		LevelDataLoaderComponent data = MenuScene.s_Manager.m_LevelDataLoaderComponent;
		Assert.Equal(new[] { "Meadow", "Desert", "Ruins", "Volcano" }, data.m_UniversDefList.OrderBy(u => u.m_ID).Select(u => u.m_Name));
		// Worlds unlock at 0, 20, 50 and 100 medals, matching the texts the menu shows.
		Assert.Equal(new[] { 0, 20, 50, 100 }, Enumerable.Range(0, 4).Select(w => data.GetUniversById(w).GetConfigValue<int>("unlock")));
		Assert.Equal((20, 5, 30, 10), (data.m_UnlockLevelWithXp, data.m_VideoGainOnXp, data.m_MagicWandPrinceOnXp, data.m_StaminaPriceOnXp));
		Assert.Equal(500, MenuScene.s_Manager.m_ConfigSettings.GetConfigValue<int>("Achivement_MedalMasterXp"));
		Assert.Equal(40, data.m_LevelsDefList.Count);
		Assert.All(data.m_LevelsDefList, level =>
		{
			Assert.True(level.GetConfigValue<int>("star1") < level.GetConfigValue<int>("star2"));
			Assert.True(level.GetConfigValue<int>("star2") < level.GetConfigValue<int>("star3"));
		});
		// Each world holds level ids 0 to 9 in order, which together with the count gives the 40
		// levels.
		Assert.All(Enumerable.Range(0, 4), w => Assert.Equal(Enumerable.Range(0, 10), data.m_LevelsDefList.Where(l => l.m_UniversID == w).Select(l => l.m_ID)));

		LevelDefinition first = data.GetLevelById(0, 0);
		Assert.Equal("Meadow 1", first.m_Name);
		Assert.Equal(new Vector2(1, 2), first.m_PowerUpCount);
		Assert.Equal(new[] { 6, 7, 8 }, first.m_Rows[0].m_Blocs.Select(b => b.m_Index));
		Assert.Equal(new[] { 1, 1, 2, 1 }, first.m_Rows[1].m_Blocs.Select(b => b.GetConfigValue<int>("life")));
		var colours = new Dictionary<string, EMaterialType>
		{
			{ "all", Normal }, { "OBJ_Ball_Fire", Fire }, { "OBJ_Ball_Ice", Ice }, { "OBJ_Ball_Energy", Energy },
		};
		BlocDefinition[] blocs = data.m_LevelsDefList.SelectMany(l => l.m_Rows).SelectMany(r => r.m_Blocs).ToArray();
		// Each bloc's hit_ball value maps to its material, and "all" means Normal. The next check
		// requires that all four colours occur.
		Assert.All(blocs, b => Assert.Equal(colours[b.GetConfigValue<string>("hit_ball")], b.GetMaterialType()));
		Assert.Equal(colours.Values.OrderBy(c => c), blocs.Select(b => b.GetMaterialType()).Distinct().OrderBy(c => c));
	}

	[Fact]
	public void PropertiesKeepTheirType()
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		// Under de-DE the decimal separator is a comma. "1.5" must still read as 1.5, so float
		// parsing may not follow the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			PropertiesContainer properties = new PropertiesContainer();
			properties.Load(XElement.Parse(@"<c>
				<property key='s' type='string' value='text'/><property key='i' type='integer' value='-3'/>
				<property key='f' type='float' value='1.5'/><property key='b' type='bool' value='true'/>
				<property key='d' type='date' value='1'/><property type='integer' value='1'/><property key='n' type='integer'/><property key='t' value='1'/>
				</c>").Elements());
			// An unknown type, a missing key, a missing value and a missing type each drop their
			// property. The four valid ones stay in document order.
			Assert.Equal(new[] { "s", "i", "f", "b" }, properties.m_Properties.Select(p => p.Key));
			Assert.Equal("text", properties.GetConfigValue<string>("s"));
			Assert.Equal(-3, properties.GetConfigValue<int>("i"));
			Assert.True(properties.GetConfigValue<bool>("b"));
			Assert.Equal(1.5f, properties.GetConfigValue<float>("f"));
		}
		finally
		{
			// The culture is restored even if an assertion fails, so that later tests are not run
			// under de-DE.
			CultureInfo.CurrentCulture = before;
		}
	}

	[Fact]
	public void LangFallsBackOnEnglishAndGivesNothingForAnUnknownKey()
	{
		Start(language: SystemLanguage.French);
		// The French start is expected to show the English world name.
		Assert.Contains("world 1/4 \"Meadow\"", Screen);
		Assert.Equal(string.Empty, LangComponent.control.GetString("NO_SUCH_KEY"));
		Assert.Contains("Crash when getting localization : NO_SUCH_KEY", Log.ToString());
		// The bare Lang throws for an unknown key, while LangComponent is expected to log the key
		// and return an empty string.
		Assert.Throws<KeyNotFoundException>(() => new Lang("lang", "English").GetString("NO_SUCH_KEY"));
	}

	[Fact]
	public void OfflineAdsAndOfferWallFailWithoutStoppingTheGame()
	{
		Start(s => { s.m_StaminaCount = 2; s.m_hasAlreadyRate = true; }, online: false);
		// Offline, the offer wall from the refill box shows an error and the menu stays usable.
		Run("click RefillStamina", "click TapJoy");
		Assert.Contains("box ErrorBox: \"The offers could not be shown. Check your internet connection.\"", Screen);
		Run("click Ok", "click CloseRefill");

		Run("click Level1");
		Assert.Contains("Chartboost: interstitial at Level Start failed to load", Log.ToString());
		Assert.Contains("state ObjectivesWait", Screen);
		// The two taps pass the objectives and the tutorial. Accepting the bonus video offline
		// shows a message, and one more tap still reaches the launch with no power-up.
		Run("tap 320 480", "tap 320 480", "click Accept");
		Assert.Contains("box MessageBox: \"No video is available right now.\"", Screen);
		Run("tap 320 480");
		Assert.Contains("state WaitUserToLaunchLoop", Screen);
		Assert.Contains("power-ups on:  |", Screen);
		Assert.DoesNotContain("box ", Screen);

		// Starting with 2 hearts, entering the level spends one and the first restart spends the
		// other. The second restart therefore finds none and opens the refill box.
		Run("click Pause", "click Restart", "click RestartYes", "tap 320 480", "tap 320 480", "click Decline", "click Pause", "click Restart", "click RestartYes");
		Assert.Contains("box RefillBox", Screen);
		Run("click TapJoy");
		Assert.Contains("box MessageBox: \"The offers could not be shown. Check your internet connection.\"", Screen);
		NoErrors();
	}

	[Theory]
	[InlineData(20, true)]
	[InlineData(5, false)]
	public void PayingMedalsUnlocksTheNextLevelOnlyWithEnoughOfThem(int xp, bool enough)
	{
		Start(s => s.m_Xp = xp);
		ToLaunch();
		LoseLevel();
		// The medal count is read after the loss, so the expected shortfall is 20 minus what is
		// left. With 5 medals the box asks for 15 more.
		int medals = Save.m_Xp;
		Run("click LosePay");
		Assert.Contains(enough ? "box PayBox: \"Unlock the next level for 20 medals?\" \"Unlock\" [Pay ClosePay]"
			: "box PayBox: \"You need " + (20 - medals) + " more medals to unlock the next level\" [ClosePay]", Screen);
		Run(enough ? "click Pay" : "click ClosePay");
		Assert.Equal(enough, ReadSave().m_LevelData[1].m_IsLevelUnlocked);
		// Paying takes exactly 20 medals and moves straight on to level 1-2.
		Assert.Equal(enough ? medals - 20 : medals, ReadSave().m_Xp);
		Assert.Contains(enough ? "level 1-2 | state ObjectivesWait" : "box LoseBox", Screen);
		NoErrors();
	}
}
