using System;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using Area730.Notifications;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;
using static GameManager.GameStates;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program afresh as a player would find it, and drives it with the example's commands.
public abstract class Play : IDisposable
{
	/// <summary>
	/// Taken when the class loads, before any test redirects the console, so Dispose restores the
	/// real output and not an earlier test's log.
	/// </summary>
	static readonly TextWriter s_Out = Console.Out;
	protected StringWriter Log = new StringWriter();
	protected string Dir = Path.Combine(Path.GetTempPath(), "mb-tests", Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		Console.SetOut(s_Out);
		if (Directory.Exists(Dir))
		{
			Directory.Delete(Dir, true);
		}
	}

	protected static SaveGame Save => PlayerControls.control.GetSaveGame();
	protected static StaminaManager Stamina => PlayerControls.control.GetStamina();
	protected static GameManager Manager => GameScene.s_Manager;
	protected static BlocManager Blocs => Manager.m_BlocManager;
	protected static int State => Manager.GetGameState();
	protected static string Screen => Game.Describe();

	// A fresh program: what survives Engine.Reset is reset too. The save, when given, is written first.
	protected void Start(Action<SaveGame> save = null, bool online = true, SystemLanguage language = SystemLanguage.English)
	{
		Engine.Reset();
		MainMenuManager.IsFirstInit = false;
		foreach (string name in new[] { "onTapPointSpent", "onShowOfferWallFailed" })
		{
			// These private handlers on the Tapjoy singleton outlive Engine.Reset, so they are
			// cleared to keep one test's callbacks out of the next.
			typeof(TapjoyMagicBreaker).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(TapjoyMagicBreaker.Instance, null);
		}
		foreach (int id in AndroidNotifications.Scheduled.Keys.ToList())
		{
			AndroidNotifications.cancelNotification(id);
		}
		Application.persistentDataPath = Dir;
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Application.systemLanguage = language;
		Console.SetOut(Log);
		// Spends any offer-wall currency left by an earlier test, so every test starts at a
		// balance of zero.
		if (Tapjoy.OfferWall.CurrencyBalance != 0)
		{
			Tapjoy.OfferWall.SpendCurrency(Tapjoy.OfferWall.CurrencyBalance);
		}
		if (save != null)
		{
			SaveGame game = new SaveGame();
			save(game);
			WriteSave(game);
		}
		// A fixed seed makes the game's draws, such as whether the rate box shows, repeat on every
		// run.
		Random.InitState(1);
		Game.Start();
	}

	/// <summary>
	/// Nothing is set up again and Dir keeps its files, so the program loads the save it wrote
	/// before.
	/// </summary>
	protected void Restart()
	{
		Engine.Reset();
		Game.Start();
	}

	protected void WriteSave(SaveGame game)
	{
		Directory.CreateDirectory(Dir);
		using (FileStream file = File.Create(Path.Combine(Dir, "savegame.xml")))
		{
			new XmlSerializer(typeof(SaveGame)).Serialize(file, game);
		}
	}

	protected SaveGame ReadSave()
	{
		using (FileStream file = File.OpenRead(Path.Combine(Dir, "savegame.xml")))
		{
			return (SaveGame)new XmlSerializer(typeof(SaveGame)).Deserialize(file);
		}
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Game.Run(command);
		}
	}

	protected static bool Showing(string name) => Engine.allObjects.Any(go => go.name == name && go.activeInHierarchy);

	protected static T Find<T>() where T : Component => Engine.allObjects.Select(go => go.GetComponent<T>()).First(c => c != null);

	// Chooses a level (closing the rate box if it shows), past the objectives and the tutorial.
	protected static void ToBonusOffer(int level = 1)
	{
		Run("click Level" + level);
		if (Showing("RateBox"))
		{
			Run("click CloseRate");
		}
		Run("tap 320 480", "tap 320 480");
	}

	protected static void ToLaunch(int level = 1)
	{
		ToBonusOffer(level);
		Run("click Decline");
	}

	// Seeds UnityEngine.Random so that its next draws make the condition true.
	protected static void SeedWhere(Func<bool> condition)
	{
		// Tries seeds 0, 1, 2 and so on. The condition uses up draws, so the seed it found is set
		// again.
		int seed = -1;
		do
		{
			Random.InitState(++seed);
		}
		while (!condition());
		Random.InitState(seed);
	}

	/// <summary>
	/// Draws of 0 to 45 count as showing, which is 46 of the 100 values.
	/// </summary>
	protected static void SeedRateBox(bool shows) => SeedWhere(() => Random.Range(0, 100) <= 45 == shows);

	protected void NoErrors() => Assert.DoesNotContain("Error:", Log.ToString());

	// A bloc of the level at (x, y), x under the ball by default.
	protected static BlocComponent Bloc(EMaterialType type, bool strong = false, float y = -1, float? x = null)
	{
		BlocComponent bloc = Blocs.CreateBlocInstance(type, strong);
		bloc.transform.position = new Vector3(x ?? Manager.m_BallComponent.transform.position.x, y, 0);
		return bloc;
	}

	// Before the launch: the level's blocs give way to one bloc in a corner, out of the ball's straight way.
	protected static void Arena()
	{
		Blocs.DestroyAll();
		Bloc(EMaterialType.Normal, false, 3.3f, -1.5f);
	}

	// Keeps the paddle under the ball, frame by frame.
	protected static void Follow(float seconds, Func<bool> until = null)
	{
		// Follow(1.5f) runs 90 frames, and until is checked before each one.
		for (int frame = 0; frame < seconds * 60 && (until == null || !until()); frame++)
		{
			DragPaddle(Manager.m_BallComponent.transform.position.x);
		}
	}

	/// <summary>
	/// The screen has 100 pixels per world unit around x 320, and the paddle row is at y 90. For
	/// example, x -1.5 gives "drag 170.00 90".
	/// </summary>
	static void DragPaddle(float x) => Game.Run(string.Format(CultureInfo.InvariantCulture, "drag {0:0.00} 90", x * 100 + 320));

	// Launches the ball straight up from the paddle.
	protected static void Relaunch() => Run(string.Format(CultureInfo.InvariantCulture, "tap {0:0} 480", Manager.m_PaddleComponent.transform.position.x * 100 + 320));

	// Moves the paddle away from the ball until the ball is lost.
	protected static void LoseBall()
	{
		if (State == WaitUserToLaunchLoop)
		{
			Relaunch();
		}
		// The paddle is kept 2.7 units out on the side away from the ball, for at most 600 frames.
		for (int frame = 0; frame < 600 && State == Playing; frame++)
		{
			DragPaddle(Manager.m_BallComponent.transform.position.x > 0 ? -2.7f : 2.7f);
		}
		Run("wait 0.1");
	}

	protected static void LoseLevel()
	{
		for (int ball = 0; ball < 10 && State != WaitUI; ball++)
		{
			LoseBall();
		}
		Run("wait 1");
	}

	// Plays until the level is over, aiming each bounce off the paddle at a bloc (of a level of neutral blocs).
	protected static void PlayToEnd()
	{
		BallComponent ball = Manager.m_BallComponent;
		// 7200 frames is two minutes at 60 frames a second.
		for (int frame = 0; frame < 7200 && State != WaitUI; frame++)
		{
			BlocComponent target = Blocs.GetBLocListByType(EMaterialType.Normal).FirstOrDefault();
			Vector3 aim = target ? target.transform.position : Vector3.up, b = ball.transform.position;
			if (State == WaitUserToLaunchLoop || State == Sticky)
			{
				// The tap point lies toward the target, at most 2 units above the ball. With the
				// ball at (0, -3) and the target at (1, 3), the factor is 1/3 and the result is
				// "tap 353 380".
				Vector3 point = b + (aim - b) * Mathf.Min(1, 2f / Mathf.Max(0.01f, aim.y - b.y));
				Game.Run(string.Format(CultureInfo.InvariantCulture, "tap {0:0} {1:0}", point.x * 100 + 320, point.y * 100 + 480));
				continue;
			}
			float x = b.x, dy = ball.GetDirection().y;
			if (dy < 0 && b.y < -2f)
			{
				// This applies only while the ball falls below y -2, and the offset is capped at
				// 0.55. With dy -1 and the target 1 unit right and 4 up, the paddle moves 0.16 to
				// the left.
				x -= Mathf.Clamp(0.65f * -dy * (aim.x - b.x) / Mathf.Max(0.5f, aim.y - b.y), -0.55f, 0.55f);
			}
			DragPaddle(x);
		}
	}
}
