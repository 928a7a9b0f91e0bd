// The scene "main", built in code as Unity's scene file held it.
// World layout: x within ±3.2, the paddle near the bottom, the blocs from the top down.
using UnityEngine;
using static Build;

/// <summary>
/// Builds the play scene in code. Create makes the camera and one GameManager object that carries
/// every manager. It then adds the paddle, ball, zones, bloc root and HUD boxes, wiring each
/// component's fields to the others.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Set by Create to the GameManager it adds, so other code can reach the built scene.
	/// </summary>
	public static GameManager s_Manager;
	/// <summary>
	/// After Create, holds the root of each of the thirteen HUD boxes, in the order listed near the
	/// end of Create.
	/// </summary>
	public static GameObject[] s_Boxes;

	public static void Create()
	{
		Camera();

		// The root must be named GameManager, because FXManager and PowerUpLaserComponent find it
		// with GameObject.Find("GameManager"). BlocManager.Init also takes GameManager with
		// GetComponent, so the two must sit on this one object.
		GameObject managerGo = Root("GameManager");
		GameManager manager = s_Manager = Add<GameManager>(managerGo);
		manager.m_BlocManager = Add<BlocManager>(managerGo);
		manager.m_SoundManager = Add<SoundManager>(managerGo);
		Add<AudioSource>(managerGo);
		Add<AudioSource>(managerGo);
		GameHudController hud = manager.m_HudManager = Add<GameHudController>(managerGo);
		PowerUpManager powerUps = manager.m_PowerUpManager = Add<PowerUpManager>(managerGo);
		manager.m_FxManager = Add<FXManager>(managerGo);
		manager.m_LevelDataLoaderComponent = Add<LevelDataLoaderComponent>(managerGo);
		SoundManager sound = manager.m_SoundManager;

		// Inspector values of the power-ups
		powerUps.m_GameManager = manager;
		// The fourteen power-up weights on these four lines add up to 100: 10+8+8+8+10+8 and then
		// eight 6s. The seven on the next two lines add up to 140.
		powerUps.m_LargeBeamProb = 10; powerUps.m_MedalRainProb = 8; powerUps.m_SlowDownProb = 8; powerUps.m_SuperBallProb = 8;
		powerUps.m_ShieldProb = 10; powerUps.m_MitrailletteProb = 8; powerUps.m_ConvertShootProb = 6; powerUps.m_MissileProb = 6;
		powerUps.m_EasyModeProb = 6; powerUps.m_ExtraLifeProb = 6; powerUps.m_SpeedUpProb = 6; powerUps.m_StickyBallProb = 6;
		powerUps.m_PiercingBallProb = 6; powerUps.m_LaserProb = 6;
		powerUps.m_BonusProb = 40; powerUps.m_MedalProb = 40; powerUps.m_GrimoireProb = 15; powerUps.m_DiamantProb = 15;
		powerUps.m_CoffreProb = 10; powerUps.m_YellowStarProb = 10; powerUps.m_BlueStarProb = 10;
		// ExtraLife is the only weighted power-up above that gets no duration here.
		powerUps.m_LargeBeamDuration = 10; powerUps.m_MedalRainDuration = 8; powerUps.m_SlowDownDuration = 10; powerUps.m_SuperBallDuration = 8;
		powerUps.m_ShieldDuration = 15; powerUps.m_MitrailletteDuration = 8; powerUps.m_ConvertShootDuration = 8; powerUps.m_MissileDuration = 8;
		powerUps.m_EasyModeDuration = 10; powerUps.m_SpeedUpDuration = 10; powerUps.m_StickyBallDuration = 10; powerUps.m_PiercingBallDuration = 8;
		powerUps.m_LaserDuration = 6;
		powerUps.m_GrimoirePoints = 100; powerUps.m_DiamantPoints = 200; powerUps.m_CoffrePoints = 300;
		powerUps.m_YellowStarPoints = 50; powerUps.m_BlueStarPoints = 150;
		powerUps.m_FallingSpeed = 1.5f;

		// The paddle (the wizard) and its ray, which the ball bounces on
		GameObject paddleGo = Root("Paddle", 0, -3.9f);
		Add<tk2dSprite>(paddleGo);
		Add<tk2dSpriteAnimator>(paddleGo);
		PaddleComponent paddle = manager.m_PaddleComponent = Add<PaddleComponent>(paddleGo);
		// BlocManager.IsBlocCollidLowerScreen compares each bloc's bottom with this ray's y, not
		// the paddle's. Moving this child changes when the blocs count as having reached the
		// paddle.
		GameObject rayGo = Child("Ray", paddleGo, 0, 0.7f);
		Add<tk2dSprite>(rayGo);
		Add<tk2dSpriteAnimator>(rayGo);
		Box(rayGo, 1.3f, 0.15f);
		paddle.m_PaddleRayComponent = Add<PaddleRayComponent>(rayGo);
		paddle.m_PaddleLeftShoot = Child("LeftShoot", paddleGo, -0.6f, 0.8f);
		paddle.m_PaddleRightShoot = Child("RightShoot", paddleGo, 0.6f, 0.8f);

		// The ball
		GameObject ballGo = Root("Ball", 0, -2.9f);
		BallComponent ball = manager.m_BallComponent = Add<BallComponent>(ballGo);
		ball.m_GameManager = manager;
		ball.m_SoundManager = sound;
		ball.m_BallTouchRadius = 0.5f;
		ball.m_BallSprite = Add<tk2dSprite>(ballGo);
		Add<tk2dSpriteAnimator>(ballGo);
		// This 0.26 square is the ball's body. BlocManager.IsBlocCollidBall reads the ball's
		// BoxCollider bounds.
		Box(ballGo, 0.26f, 0.26f);
		// These three ball fields are given by name through Set, not by plain assignment like the
		// fields around them.
		Set(ball, "baseSpeed", 5f);
		Set(ball, "speedUp", 1.5f);
		Set(ball, "speedDown", 1.5f);
		// Each of the five effects gets its own child holding a ParticleSystem, a TrailRenderer
		// and a ParticleFixComponent, and the ball keeps the ParticleFixComponent.
		ball.m_TransitionParticleSystem = Particles("Transition", ballGo);
		ball.m_FireParticleSystem = Particles("Fire", ballGo);
		ball.m_IceParticleSystem = Particles("Ice", ballGo);
		ball.m_EnergyParticleSystem = Particles("Energy", ballGo);
		ball.m_SuperBallParticleSystem = Particles("SuperBall", ballGo);
		ball.stickyFx = Child("StickyFx", ballGo);
		ball.m_Piercing = Child("Piercing", ballGo);
		// At 0.6 a side, the colour zone is wider than the ball's own 0.26 box.
		ball.m_ChangeColorCollider = Box2D(Child("ColorZone", ballGo), 0.6f, 0.6f);

		// Zones
		GameObject loseGo = Root("LoseZone", 0, -4.6f);
		// At 8 wide, the lose zone is wider than the 6.4 field (x within ±3.2) and sits at -4.6,
		// below the paddle at -3.9. The shield at -3.5 lies between the paddle and the ball's
		// start at -2.9.
		manager.m_LoseZone = Box(loseGo, 8, 0.4f);
		GameObject shieldGo = Root("ShieldSpell", 0, -3.5f);
		manager.m_shieldZone = Box(shieldGo, 8, 0.2f);
		powerUps.m_PowerUpShieldSpell = shieldGo;

		GameObject launchGo = Root("LaunchZone", 0, 0);
		// A 6.4 by 9.6 box at the origin covers x from -3.2 to 3.2 and y from -4.8 to 4.8, the
		// whole field. The user touch zone gets the same box.
		Box2D(launchGo, 6.4f, 9.6f);
		LaunchZoneComponent launch = manager.m_LaunchZone = Add<LaunchZoneComponent>(launchGo);
		launch.m_GameManager = manager;
		launch.m_TopMaxGameobject = Child("TopMax", launchGo, 0, 3);

		GameObject lowerGo = Root("LowerTouchZone", 0, -4.2f);
		// With its box centred on -4.2, the lower zone spans y -4.8 to -3.6 and overlaps the
		// full-field user zone. They don't compete: TouchZoneComponent acts on ended taps, and
		// userPlayTouchZoneComponent acts on moved or stationary touches.
		Box2D(lowerGo, 6.4f, 1.2f);
		manager.m_LowerTouchZone = Add<TouchZoneComponent>(lowerGo);
		// Both touch zones call m_GameManager.GetGameState in every Update, so this field must be
		// set before their first frame.
		manager.m_LowerTouchZone.m_GameManager = manager;
		GameObject userGo = Root("UserTouchZone", 0, 0);
		Box2D(userGo, 6.4f, 9.6f);
		manager.m_UserTouchZone = Add<userPlayTouchZoneComponent>(userGo);
		manager.m_UserTouchZone.m_GameManager = manager;

		GameObject blocsGo = Root("Blocs", 0, 3.6f);
		// BlocManager.Init records this root's position (y 3.6) so that BlockRootReset can put it
		// back. CreateBlocInstance parents each new bloc under it.
		manager.m_BlocManager.m_BlocksRoot = blocsGo;
		// In world units per second, this replaces the class default of 0.02, so the blocs take 20
		// seconds to come down one unit.
		manager.m_BlocManager.m_MoveDownSpeed = 0.05f;

		// The HUD and its boxes
		GameObject hudGo = Root("Hud");
		hud.m_gameManager = manager;
		hud.m_darkScreen = Sprite("DarkScreen", hudGo);
		hud.m_hud_text_xp = Text("Xp", hudGo);
		hud.m_hud_text_points = Text("Points", hudGo);
		hud.m_MedalUI = Sprite("Medal", hudGo);
		GameObject powerUpIcon = Child("PowerUpIcon", hudGo);
		Add<tk2dSprite>(powerUpIcon);
		hud.m_PowerUp = Add<tk2dSpriteAnimator>(powerUpIcon);
		Button("Pause", hudGo, manager, "OnPause");
		Button("QuitGame", hudGo, manager, "OnQuitGame");
		// Five life icons, Life1 to Life5.
		hud.m_LifesUI = new GameObject[5];
		for (int i = 0; i < hud.m_LifesUI.Length; i++)
		{
			hud.m_LifesUI[i] = Child("Life" + (i + 1), hudGo);
		}
		// m_BackGrounds is not allocated here, so GameHudController must already hold the array.
		// Its length sets how many Background children are made.
		for (int i = 0; i < hud.m_BackGrounds.Length; i++)
		{
			hud.m_BackGrounds[i] = Child("Background" + (i + 1), hudGo);
		}

		GameObject starsGo = Child("Stars", hudGo);
		StarsHudController stars = hud.m_StarsController = Add<StarsHudController>(starsGo);
		stars.m_GameManager = manager;
		stars.m_StarsSprite = Add<tk2dClippedSprite>(Child("Gauge", starsGo));
		// The gauge splits into three equal steps: star 1 covers 0 to 1/3, star 2 covers 1/3 to
		// 2/3, and star 3 covers 2/3 to 1. m_StarsSteps and m_Tweens must already have three
		// slots.
		for (int i = 0; i < 3; i++)
		{
			// This copy is needed because a for loop's i is one variable shared by every pass. A
			// lambda that used i would see 3 for every star by the time it runs.
			int index = i;
			stars.m_StarsSteps[i] = new StarsHudController.FromTo { from = i / 3f, to = (i + 1) / 3f };
			GameObject starGo = Child("Star" + (i + 1), starsGo);
			stars.m_Tweens[i] = new StarsHudController.Tweens { scale = Scale(starGo, 0.4f), tween = Add<PositionTween>(starGo) };
			// Once played, PositionTween writes localPosition, so each star rises from 0.5 below
			// its parent's origin to the origin in 0.4 seconds.
			stars.m_Tweens[i].tween.m_From = new Vector3(0, -0.5f, 0);
			stars.m_Tweens[i].tween.m_To = Vector3.zero;
			stars.m_Tweens[i].tween.m_Duration = 0.4f;
			// ATweener.Finish invokes m_OnFinished before the one-shot action given to Play, so
			// OnTweenFinished runs first.
			stars.m_Tweens[i].scale.m_OnFinished.AddListener(() => stars.OnTweenFinished(index));
		}

		GameObject pauseGo = Child("PauseBox", hudGo);
		PauseMenuController pause = hud.m_PauseUI = Add<PauseMenuController>(pauseGo);
		pause.m_GameManager = manager;
		pause.m_SoundManager = sound;
		pause.m_MusicButton = Toggle("Music", pauseGo, pause, "OnMusic");
		pause.m_SfxButton = Toggle("Sfx", pauseGo, pause, "OnSfx");
		Button("Resume", pauseGo, pause, "OnClose");
		Button("Restart", pauseGo, pause, "OnRestart");
		Button("Menu", pauseGo, pause, "OnLevelMenu");

		// With a null target, the lose box's next button calls the box's own OnNextLevel. The win
		// box passes the manager, so its next button calls GameManager.OnLoadNextLevel.
		hud.m_GameOverUI = GameOverBox<GameLostController>("Lose", hudGo, manager, null);
		hud.m_GameWinUI = GameOverBox<GameWinController>("Win", hudGo, manager, manager);
		// Only the win box gets a Body text.
		hud.m_GameWinUI.m_BodyText = Text("Body", hud.m_GameWinUI.gameObject);

		MessageBoxRestartController restart = YesNoBox<MessageBoxRestartController>("Restart", hudGo);
		restart.m_GameManager = manager;
		// The HUD keeps the box's GameObject, not its controller.
		hud.m_MessageBoxRestartUI = restart.gameObject;
		MessageBoxQuitteController quit = YesNoBox<MessageBoxQuitteController>("Quit", hudGo);
		quit.m_GameManager = manager;
		quit.m_SoundManager = sound;
		hud.m_MessageBoxQuittertUI = quit.gameObject;

		GameObject objectivesGo = Child("ObjectivesBox", hudGo);
		ObjectivesBoxController objectives = hud.m_ObjectivesBoxUI = Add<ObjectivesBoxController>(objectivesGo);
		objectives.m_TextTitle = Text("Title", objectivesGo);
		objectives.m_TextUnlockLevel = Text("UnlockLevel", objectivesGo);
		objectives.m_TextUnlockWorld = Text("UnlockWorld", objectivesGo);
		objectives.m_TextPlay = Text("Continue", objectivesGo);

		GameObject tutoGo = Child("TutoBox", hudGo);
		TutoBoxController tuto = hud.m_TutoBoxUI = Add<TutoBoxController>(tutoGo);
		tuto.m_TextHelp = Text("Help", tutoGo);
		tuto.m_TextPlay = Text("Continue", tutoGo);

		GameObject payGo = Child("PayBox", hudGo);
		Pay2UnlockController pay = hud.m_pay2UnlockUI = Add<Pay2UnlockController>(payGo);
		pay.m_GameManager = manager;
		pay.m_SoundManager = sound;
		pay.m_Msg = Text("Message", payGo);
		pay.m_PayButton = Button("Pay", payGo, pay, "OnPay");
		pay.m_PayLabel = Text("PayLabel", pay.m_PayButton.gameObject);
		pay.m_QuitButton = Button("ClosePay", payGo, pay, "OnClose");

		GameObject askGo = Child("BonusAskBox", hudGo);
		BonusAskController ask = hud.m_AskBonusBoxUI = Add<BonusAskController>(askGo);
		ask.m_Manager = manager;
		ask.m_Title = Text("Title", askGo);
		Button("Accept", askGo, ask, "OnAccept");
		Button("Decline", askGo, ask, "OnDecline");
		Button("Debug", askGo, ask, "OnDebugButton");

		GameObject getGo = Child("BonusGetBox", hudGo);
		BonusGetController get = hud.m_GetBonusBoxUI = Add<BonusGetController>(getGo);
		get.m_Manager = manager;
		get.m_Title = Text("Title", getGo);
		get.m_TextPlay = Text("Continue", getGo);
		// These are listed in BonusType order, values 1 to 4, so m_AllBonus[i] holds the bonus
		// whose value is i + 1. Each child is named by the enum name, for example Piercing_Ball.
		BonusType[] bonuses = { BonusType.Missile, BonusType.Piercing_Ball, BonusType.All_Block_Potion, BonusType.No_Colors };
		get.m_AllBonus = new BonusComponent[bonuses.Length];
		for (int i = 0; i < bonuses.Length; i++)
		{
			BonusComponent bonus = get.m_AllBonus[i] = Add<BonusComponent>(Child(bonuses[i].ToString(), getGo));
			bonus.m_Bonus = bonuses[i];
			bonus._name = Text("Name", bonus.gameObject);
		}

		GameObject messageGo = Child("MessageBox", hudGo);
		MessageBoxSimple message = hud.m_SimpleMessageBoxUI = Add<MessageBoxSimple>(messageGo);
		message.m_Message = Text("Message", messageGo);

		// The refill box comes from MenuScene's builder, and here it gets an extra close button
		// that calls OnExitFromGame.
		RefillStaminaController refill = hud.m_RefillStaminaUI = MenuScene.RefillBox(hudGo);
		refill.m_GameManager = manager;
		Button("CloseRefill", refill.gameObject, refill, "OnExitFromGame");

		GameObject tapjoyGo = Child("TapjoyBox", hudGo);
		MessageBoxTapjoy tapjoy = hud.m_TapJoy = Add<MessageBoxTapjoy>(tapjoyGo);
		tapjoy.hudController = hud;
		tapjoy.contentLabel = Text("Message", tapjoyGo);
		Button("Dismiss", tapjoyGo, tapjoy, "OnDismiss");

		// Thirteen box roots in all. The restart, quit, lose, win and refill boxes are reached
		// through their controllers' gameObject.
		s_Boxes = new GameObject[] { objectivesGo, tutoGo, askGo, getGo, messageGo, pauseGo, restart.gameObject, quit.gameObject,
			hud.m_GameOverUI.gameObject, hud.m_GameWinUI.gameObject, payGo, refill.gameObject, tapjoyGo };

		// Only five of the thirteen boxes are passed to Activate.
		Activate(askGo, getGo, messageGo, refill.gameObject, tapjoyGo);
	}

	// The win box has no OnNextLevel of its own: its next button goes to the GameManager.
	static T GameOverBox<T>(string name, GameObject parent, GameManager manager, Component nextTarget) where T : AGameOverController
	{
		// The box is named name + "Box", for example WinBox. Every button's name also starts with
		// name, such as LoseNext or WinRestart.
		GameObject go = Child(name + "Box", parent);
		T box = Add<T>(go);
		box.m_GameManager = manager;
		box.m_SoundManager = manager.m_SoundManager;
		box.m_TitleText = Text("Title", go);
		box.m_XpText = Text("Xp", go);
		box.m_PointsText = Text("Points", go);
		box.m_Stars = new ScaleTween[3];
		for (int i = 0; i < 3; i++)
		{
			int index = i;
			box.m_Stars[i] = Scale(Child("Star" + (i + 1), go), 0.4f);
			// index is copied for the same reason as in the HUD stars loop: each listener must
			// keep its own star number.
			box.m_Stars[i].m_OnFinished.AddListener(() => box.OnTweenStarFinished(index));
		}
		// A Unity Object converts to false when null, so a null nextTarget picks the box's own
		// OnNextLevel.
		box.m_ButtonNext = nextTarget ? Button(name + "Next", go, nextTarget, "OnLoadNextLevel") : Button(name + "Next", go, box, "OnNextLevel");
		box.m_ButtonPay2Unlock = Button(name + "Pay", go, box, "OnPay2Unlock");
		Button(name + "Restart", go, box, "OnRestart");
		Button(name + "Menu", go, box, "OnLevelMenu");
		return box;
	}

	// The restart and quit confirmations: the same texts and buttons, on two classes.
	static T YesNoBox<T>(string name, GameObject parent) where T : MonoBehaviour
	{
		// T is only known as a MonoBehaviour, so the two classes' shared text fields are assigned
		// by name through Set.
		GameObject go = Child(name + "Box", parent);
		T box = Add<T>(go);
		Set(box, "m_BodyText", Text("Message", go));
		Set(box, "m_ButtonYesText", Text("YesLabel", go));
		Set(box, "m_ButtonNoText", Text("NoLabel", go));
		Set(box, "m_ButtonYes2Text", Text("YesLabel2", go));
		Set(box, "m_ButtonNo2Text", Text("NoLabel2", go));
		Button(name + "Yes", go, box, "OnYes");
		Button(name + "No", go, box, "OnNo");
		return box;
	}

	/// <summary>
	/// Puts a ParticleSystem, a TrailRenderer and a ParticleFixComponent on a new child of parent
	/// and returns the ParticleFixComponent.
	/// </summary>
	static ParticleFixComponent Particles(string name, GameObject parent)
	{
		GameObject go = Child(name, parent);
		Add<ParticleSystem>(go);
		Add<TrailRenderer>(go);
		return Add<ParticleFixComponent>(go);
	}
}
