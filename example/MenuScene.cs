// The scene "menu", built in code as Unity's scene file held it.
using UnityEngine;
using static Build;

/// <summary>
/// The statics are set by Create and read later by Game.Describe.
/// </summary>
public static class MenuScene
{
	public static MainMenuManager s_Manager;
	public static MainMenuHudController s_Hud;
	public static SwitchWorldManager s_Worlds;
	public static StaminaHudController s_Stamina;
	public static GameObject[] s_Boxes;

	public static void Create()
	{
		// The objects kept across scenes; their duplicates destroy themselves in Awake.
		Add<PlayerControls>(Root("PlayerControls"));
		// lang is kept as the fallback language component for the Tapjoy box's OK label.
		LangComponent lang = Add<LangComponent>(Root("Lang"));
		GameObject loading = Root("LoadingScreen");
		GameObject screen = Child("Screen", loading);
		LoadingScreen loadingScreen = Add<LoadingScreen>(loading);
		loadingScreen.screen = screen;
		loadingScreen.tween = Scale(loading, 0.3f);
		Add<InitManager>(Root("InitManager"));
		Camera();

		GameObject managerGo = Root("MenuManager");
		// The manager is stored both in the static s_Manager and in the local used for wiring.
		MainMenuManager manager = s_Manager = Add<MainMenuManager>(managerGo);
		manager.m_LevelDataLoaderComponent = Add<LevelDataLoaderComponent>(managerGo);
		manager.m_SoundManager = Add<SoundManager>(managerGo);
		// The first AudioSource becomes the theme music; the second is added to the same object
		// but is not assigned to a field here.
		manager.m_AudioSourceThemeMusic = Add<AudioSource>(managerGo);
		Add<AudioSource>(managerGo);
		manager.m_SwitchWorldManager = s_Worlds = Add<SwitchWorldManager>(managerGo);
		manager.m_PlayServiceComponent = Add<PlayServiceComponent>(managerGo);
		manager.m_GameCenterComponent = Add<GameCenterComponent>(managerGo);

		GameObject hudGo = Root("Hud");
		MainMenuHudController hud = s_Hud = Add<MainMenuHudController>(hudGo);
		manager.m_mainMenuHudController = hud;
		hud.m_menuManager = manager;
		hud.m_darkScreen = Sprite("DarkScreen", hudGo);
		hud.m_Xp = Text("Xp", hudGo);
		hud.m_WatchToGain = Text("WatchToGain", hudGo);
		hud.m_fxXp = Scale(Child("XpFx", hudGo), 0.3f);
		Button("Options", hudGo, manager, "OnOptions");
		Add<AchivementsComponent>(Button("Achievements", hudGo, manager, "OnAchivements").gameObject);
		Button("Leaderboard", hudGo, manager, "OnLeaderBoard");
		Button("WatchVideo", hudGo, manager, "OnWatchVideo");
		Button("MoreGold", hudGo, manager, "OnMoreGoldPressed");

		GameObject staminaGo = Child("StaminaHud", hudGo);
		StaminaHudController stamina = s_Stamina = Add<StaminaHudController>(staminaGo);
		// These serialized fields are private, so they are set through Build.Set.
		Set(stamina, "m_Sprite", Add<tk2dClippedSprite>(Child("Hearts", staminaGo)));
		// The same text mesh is the HUD's m_StaminaTime and the stamina controller's m_Time, which
		// Game reads back by reflection.
		Set(stamina, "m_Time", hud.m_StaminaTime = Text("Time", staminaGo));
		// Six evenly spaced values run from 0 to 1.
		Set(stamina, "m_Steps", new float[] { 0, 0.2f, 0.4f, 0.6f, 0.8f, 1 });
		Set(stamina, "m_RefillButton", Button("RefillStamina", staminaGo, manager, "OnRefillStamina").gameObject);

		// Boxes
		GameObject errorGo = Child("ErrorBox", hudGo);
		MessageBoxErrorController error = hud.m_MessageBox = Add<MessageBoxErrorController>(errorGo);
		error.m_MainMenuManager = manager;
		error.m_TitleText = Text("Message", errorGo);
		error.m_ButtonOkDown = Text("OkLabel", errorGo);
		error.m_ButtonOkUp = Text("OkLabelUp", errorGo);
		Button("Ok", errorGo, error, "OnClose");

		GameObject optionsGo = Child("OptionsBox", hudGo);
		OptionMenuController options = hud.m_OptionsMenuController = manager.m_OptionMenuController = Add<OptionMenuController>(optionsGo);
		options.m_MainMenuManager = manager;
		options.m_MusicButton = Toggle("Music", optionsGo, options, "OnMusic");
		options.m_SfxButton = Toggle("Sfx", optionsGo, options, "OnSfx");
		Button("Credits", optionsGo, options, "OnCredit");
		Button("CloseOptions", optionsGo, options, "OnClose");

		GameObject creditsGo = Child("CreditsBox", hudGo);
		CreditsMenuController credits = hud.m_creditController = Add<CreditsMenuController>(creditsGo);
		credits.m_MainMenuManager = manager;
		Button("CloseCredits", creditsGo, credits, "OnClose");

		GameObject rateGo = Child("RateBox", hudGo);
		RateMenuController rate = hud.m_rateController = Add<RateMenuController>(rateGo);
		rate.m_MainMenuManager = manager;
		rate.m_darkScreen = hud.m_darkScreen;
		rate.m_textRate = Text("Message", rateGo);
		rate.m_buttonTextRate = Text("RateLabel", rateGo);
		Button("Rate", rateGo, rate, "Rate");
		Button("CloseRate", rateGo, rate, "OnClose");

		RefillStaminaController refill = hud.m_RefillStaminaBox = RefillBox(hudGo);
		refill.m_MenuManager = manager;
		Button("CloseRefill", refill.gameObject, refill, "OnExitFromMenu");

		GameObject tapjoyGo = Child("TapjoyBox", hudGo);
		MessageBoxTapjoy tapjoy = hud.m_TapJoy = Add<MessageBoxTapjoy>(tapjoyGo);
		tapjoy.controller = hud;
		tapjoy.contentLabel = Text("Message", tapjoyGo);
		tapjoy.tweenGold = Scale(Child("Gold", tapjoyGo), 0.3f);
		MutilangueTextComponent okLabel = Add<MutilangueTextComponent>(tapjoyGo);
		okLabel.m_Mesh = Text("OkLabel", tapjoyGo);
		// When LangComponent.control is already set, the label uses it instead of the language
		// component built just above.
		okLabel.m_LangComponent = LangComponent.control ? LangComponent.control : lang;
		okLabel.m_LangueKey = "MSG_OK";
		Button("Dismiss", tapjoyGo, tapjoy, "OnDismiss");

		// Game.Describe lists the boxes in this order.
		s_Boxes = new GameObject[] { errorGo, optionsGo, creditsGo, rateGo, refill.gameObject, tapjoyGo };

		// Four world frames of ten levels
		GameObject worldsGo = Root("Worlds");
		// There are four world frames with ids 0 to 3.
		s_Worlds.m_Worlds = new LevelFrameComponent[4];
		for (int w = 0; w < 4; w++)
		{
			GameObject frameGo = Child("World" + (w + 1), worldsGo);
			LevelFrameComponent frame = s_Worlds.m_Worlds[w] = Add<LevelFrameComponent>(frameGo);
			frame.m_WorldId = w;
			frame.m_MainMenuManager = manager;
			frame.m_SoundManager = manager.m_SoundManager;
			frame.m_WorldTitle = Text("Title", frameGo);
			frame.m_TextSubtitle = Text("Subtitle", frameGo);
			// Every world but the first gets a previous-world button, and every world but the last
			// gets a next-world button with a half-second scale tween.
			if (w > 0)
			{
				Button("PreviousWorld", frameGo, frame, "OnPreviousWorld");
			}
			if (w < 3)
			{
				frame.m_AnimationNextWorld = Scale(Button("NextWorld", frameGo, frame, "OnNextWorld").gameObject, 0.5f);
			}
			for (int l = 0; l < 10; l++)
			{
				// All ten level buttons call OnLoadLevel on their own frame, and m_LevelIndex (0
				// to 9) tells them apart.
				tk2dUIItem item = Button("Level" + (l + 1), frameGo, frame, "OnLoadLevel");
				ButtonLevelWorldComponent button = Add<ButtonLevelWorldComponent>(item.gameObject);
				button.m_LevelIndex = l;
				button.m_LevelFrameComponent = frame;
				button.m_LevelText = Text("Label", item.gameObject);
				button.m_PointsText = Text("Points", item.gameObject);
				button.m_LockSprite = Sprite("Lock", item.gameObject);
				GameObject stars = Child("Stars", item.gameObject);
				for (int s = 1; s <= 3; s++)
				{
					// The star sprites are named "01", "02" and "03".
					Sprite("0" + s, stars);
				}
			}
		}

		// The options, credits, rate, refill and Tapjoy boxes start hidden; the error box is not
		// in this list.
		Activate(optionsGo, creditsGo, rateGo, refill.gameObject, tapjoyGo);
	}

	// The refill-stamina box, the same in both scenes.
	public static RefillStaminaController RefillBox(GameObject parent)
	{
		// The caller sets m_MenuManager and adds the close button.
		GameObject refillGo = Child("RefillBox", parent);
		RefillStaminaController refill = Add<RefillStaminaController>(refillGo);
		refill.m_TitleText = Text("Title", refillGo);
		refill.m_TimeObject = Child("Time", refillGo);
		refill.m_TimeText = Text("Label", refill.m_TimeObject);
		refill.m_TimeValue = Text("Value", refill.m_TimeObject);
		refill.m_PriceText = Text("Price", refillGo);
		// The curve rises from 0 to 1 by time 0.8 and stays at 1 until time 1.
		refill.m_FillingCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.8f, 1), new Keyframe(1, 1));
		refill.m_Staminas = new StaminaHeart[StaminaManager.MAX];
		for (int i = 0; i < StaminaManager.MAX; i++)
		{
			// There is one heart per StaminaManager.MAX, each with a child button of the same name
			// ("Heart1" and so on).
			StaminaHeart heart = refill.m_Staminas[i] = Add<StaminaHeart>(Child("Heart" + (i + 1), refillGo));
			Set(heart, "m_Heart", Add<tk2dClippedSprite>(heart.gameObject));
			Set(heart, "m_Tween", Scale(heart.gameObject, 0.2f));
			Button("Heart" + (i + 1), heart.gameObject, heart, "OnSelect");
		}
		Button("TapJoy", refillGo, refill, "OnTapJoy");
		return refill;
	}
}
