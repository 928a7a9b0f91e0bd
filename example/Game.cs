// The engine's part: registers the scenes and prefabs, runs the frames, feeds the player's
// commands as touches and clicks, and describes what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Game
{
	/// <summary>
	/// Seconds of game time run after a tap, click or start, so that tweens and delayed steps
	/// finish before the state is described.
	/// </summary>
	const float Settle = 0.35f;

	public static void Start()
	{
		// Scenes are registered by name before LoadScene("menu") looks one up.
		Engine.RegisterScene("menu", MenuScene.Create);
		Engine.RegisterScene("main", GameScene.Create);
		Prefabs.Register();
		Engine.LoadScene("menu");
		Engine.Run(Settle);
	}

	// Runs one command; returns false on quit.
	public static bool Run(string line)
	{
		// Runs of spaces collapse, so "  tap  1 2 " gives ["tap", "1", "2"]; a blank line does
		// nothing.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words[0])
		{
			case "tap":
				// A tap is a Began frame and then an Ended frame at the same point, followed by
				// the settle time.
				Vector2 point = Point(words);
				Engine.SetTouches(new Touch { position = point, phase = TouchPhase.Began });
				Engine.Frame();
				Engine.SetTouches(new Touch { position = point, phase = TouchPhase.Ended });
				Engine.Frame();
				Engine.Run(Settle);
				break;
			case "drag":
				// A drag is a single Moved touch for one frame, with no settle time after it.
				Engine.SetTouches(new Touch { position = Point(words), phase = TouchPhase.Moved });
				Engine.Frame();
				break;
			case "click":
				// Names repeat (Level1 in each world frame; Heart1 for both the heart and its
				// button child), so only active objects that carry a tk2dUIItem match, and the
				// first of them wins.
				tk2dUIItem item = Engine.allObjects.Where(go => go.activeInHierarchy && go.name == words[1])
					.Select(go => go.GetComponent<tk2dUIItem>()).FirstOrDefault(i => i != null);
				if (item == null)
				{
					Console.WriteLine("no button " + words[1] + " is showing");
					break;
				}
				item.Click();
				Engine.Run(Settle);
				break;
			case "wait":
				// Invariant culture makes "0.5" parse the same in every locale.
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "background":
			case "foreground":
				Engine.ApplicationPause(words[0] == "background");
				Engine.Frame();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("commands: tap X Y, drag X Y, click NAME, wait SECONDS, background, foreground, quit");
				break;
		}
		return true;
	}

	/// <summary>
	/// A missing coordinate throws IndexOutOfRangeException, and a word that is not a number throws
	/// FormatException.
	/// </summary>
	static Vector2 Point(string[] words)
	{
		return new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
	}

	public static string Describe()
	{
		StringBuilder text = new StringBuilder();
		GameObject[] boxes;
		// Any scene other than "menu" is described as the game scene.
		if (Engine.currentScene == "menu")
		{
			DescribeMenu(text);
			boxes = MenuScene.s_Boxes;
		}
		else
		{
			DescribeGame(text);
			boxes = GameScene.s_Boxes;
		}
		List<GameObject> inBoxes = new List<GameObject>();
		// The b check drops boxes that have been destroyed.
		foreach (GameObject box in boxes.Where(b => b && b.activeInHierarchy))
		{
			text.Append("box " + box.name + ":");
			foreach (tk2dTextMesh mesh in box.GetComponentsInChildren<tk2dTextMesh>().Where(m => !string.IsNullOrEmpty(m.text)))
			{
				text.Append(" \"" + mesh.text + "\"");
			}
			// Only ScaleTweens on objects whose names start with "Star" count, and the count is
			// printed only when it is above zero.
			int stars = box.GetComponentsInChildren<ScaleTween>().Count(t => t.name.StartsWith("Star"));
			if (stars > 0)
			{
				text.Append(" stars " + stars);
			}
			text.AppendLine(" [" + Buttons(box) + "]");
			inBoxes.AddRange(box.GetComponentsInChildren<tk2dUIItem>().Select(i => i.gameObject));
		}
		// Remaining buttons are those outside the listed boxes, minus the level buttons, which the
		// levels line already shows.
		IEnumerable<string> others = Engine.allObjects.Where(go => go.activeInHierarchy && go.GetComponent<tk2dUIItem>() != null
			&& go.GetComponent<ButtonLevelWorldComponent>() == null && !inBoxes.Contains(go)).Select(go => go.name);
		text.AppendLine("buttons: " + string.Join(" ", others));
		return text.ToString();
	}

	static string Buttons(GameObject box)
	{
		return string.Join(" ", box.GetComponentsInChildren<tk2dUIItem>().Select(i => i.name));
	}

	static void DescribeMenu(StringBuilder text)
	{
		StaminaManager stamina = PlayerControls.control.GetStamina();
		// Only the frame of the world shown is described.
		LevelFrameComponent frame = MenuScene.s_Worlds.m_Worlds[MenuScene.s_Worlds.m_CurrentWorld];
		// The world number is 1-based, and the subtitle, with its trailing space, appears only
		// when it is not empty.
		text.AppendLine(string.Format("scene menu | world {0}/4 \"{1}\" {2}| xp {3} | stamina {4}/{5} ({6}) | {7}",
			frame.m_WorldId + 1, frame.m_WorldTitle.text, frame.m_TextSubtitle.text == "" ? "" : "\"" + frame.m_TextSubtitle.text + "\" ",
			MenuScene.s_Hud.m_Xp.text, stamina.Count, StaminaManager.MAX, GetText(MenuScene.s_Stamina, "m_Time"),
			Sound()));
		text.Append("levels:");
		foreach (ButtonLevelWorldComponent level in frame.GetComponentsInChildren<ButtonLevelWorldComponent>())
		{
			text.Append(" " + (level.m_LevelIndex + 1) + "[");
			if (level.m_LockSprite.gameObject.activeSelf)
			{
				text.Append("locked");
			}
			else
			{
				// The star sprites whose spriteName is MenuLvlStarFull fill three slots: for
				// example, 2 gives "**." and 0 gives "...".
				int stars = level.GetComponentsInChildren<tk2dSprite>().Count(s => s.spriteName == "MenuLvlStarFull");
				text.Append((level.m_PointsText.text == "" ? "" : level.m_PointsText.text + " ") + new string('*', stars) + new string('.', 3 - stars));
			}
			text.Append("]");
		}
		text.AppendLine();
	}

	static void DescribeGame(StringBuilder text)
	{
		GameManager manager = GameScene.s_Manager;
		GameHudController hud = manager.m_HudManager;
		string state = typeof(GameManager.GameStates).GetFields().First(f => (int)f.GetValue(null) == manager.GetGameState()).Name;
		// Each enabled power-up shows either "(infinite)" or its remaining time clamped at 0; for
		// example, an end time of 10 and a current time of 7.5 give "(2.5s)".
		IEnumerable<string> powerUps = manager.m_PowerUpManager.m_PowerUps.Where(p => p.m_IsEnable)
			.Select(p => p.m_PowerUpType + (p.m_IsInfinite ? "(infinite)" : "(" + Math.Max(0, p.m_PowerUpEndTime - p.m_PowerUpCurrentTime).ToString("0.0", CultureInfo.InvariantCulture) + "s)"));
		// Falling power-ups are gathered from all objects, whether active or not.
		IEnumerable<string> falling = Engine.allObjects.Select(go => go.GetComponent<PowerUpFallingComponent>()).Where(f => f != null)
			.Select(f => f.m_PowerUpType.ToString());
		// The level appears as world-level, both 1-based, or as 0-0 when no level is loaded; lives
		// is the number of active life icons.
		text.AppendLine(string.Format("scene main | level {0}-{1} | state {2} | points {3} | xp {4} | lives {5} | blocs {6} | ball {7} at ({8}) | paddle x {9}",
			manager.m_CurrentLevel == null ? 0 : manager.m_CurrentLevel.m_UniversID + 1, manager.m_CurrentLevel == null ? 0 : manager.m_CurrentLevel.m_ID + 1,
			state, hud.m_hud_text_points.text, hud.m_hud_text_xp.text, hud.m_LifesUI.Count(l => l.activeSelf), manager.m_BlocManager.GetBlockCount(),
			manager.m_BallComponent.GetMaterialType(), Format(manager.m_BallComponent.transform.position),
			manager.m_PaddleComponent.transform.position.x.ToString("0.00", CultureInfo.InvariantCulture)));
		text.AppendLine("power-ups on: " + string.Join(" ", powerUps) + " | falling: " + string.Join(" ", falling) + " | " + Sound());
	}

	static string Sound()
	{
		SaveGame save = PlayerControls.control.GetSaveGame();
		return "music " + (save.m_MusicThemeEnable ? "on" : "off") + ", sfx " + (save.m_SfxEnable ? "on" : "off");
	}

	static string Format(Vector3 v)
	{
		return v.x.ToString("0.00", CultureInfo.InvariantCulture) + ", " + v.y.ToString("0.00", CultureInfo.InvariantCulture);
	}

	static string GetText(object obj, string field)
	{
		// The private instance field is read by reflection, so it must be declared on obj's own
		// type and hold a tk2dTextMesh.
		return ((tk2dTextMesh)obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj)).text;
	}
}
