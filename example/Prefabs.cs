// The prefabs that the game loads with Resources.Load, built in code as Unity's prefab files held them.
// The art is blank; the components and their inspector values are real.
using UnityEngine;

/// <summary>
/// Registers one factory with Engine.RegisterPrefab for each Resources path the game loads: the
/// bloc, twenty falling pickups, four shots and three effects. Each factory returns a new
/// GameObject with its components and values set.
/// </summary>
public static class Prefabs
{
	// The 20 falling pickups: "powerup/powerUpFalling/powerUp" + name.
	static readonly (string name, EPowerUpType type)[] s_Falling =
	{
		("Missile", EPowerUpType.Missile), ("ConvertShoot", EPowerUpType.Convert_Shots), ("EasyMode", EPowerUpType.Easy_Mode),
		("ExtraLife", EPowerUpType.Extra_Life), ("LargeBeam", EPowerUpType.Large_Beam), ("Medal", EPowerUpType.Medal),
		("MedalRain", EPowerUpType.Medals_Rain), ("Shield", EPowerUpType.Shield), ("Mitraillette", EPowerUpType.Mitraillette),
		("SlowDown", EPowerUpType.Slow_Down), ("SuperBall", EPowerUpType.Super_Ball), ("SpeedUp", EPowerUpType.Speed_Up),
		("StickyBall", EPowerUpType.Sticky_Ball), ("PiercingBall", EPowerUpType.Piercing_Ball), ("Laser", EPowerUpType.Laser),
		("Grimoire", EPowerUpType.Grimoire), ("Diamant", EPowerUpType.Diamant), ("Coffre", EPowerUpType.Coffre),
		("YellowStar", EPowerUpType.YellowStar), ("BlueStar", EPowerUpType.BlueStar),
	};

	public static void Register()
	{
		// The bloc: BlocComponent sets its sprite and its collider's size in Start.
		Engine.RegisterPrefab("bloc", () =>
		{
			GameObject go = new GameObject("Bloc");
			go.AddComponent<tk2dSprite>();
			// The collider is 3 deep on z. BlocManager.IsBlocCollidLowerScreen halves its 0.65
			// height to find a bloc's bottom, so a bloc at y -2.8 bottoms out at -3.125 until
			// Start resizes it.
			go.AddComponent<BoxCollider>().size = new Vector3(0.65f, 0.65f, 3f);
			BlocComponent bloc = go.AddComponent<BlocComponent>();
			bloc.m_NoStrong = new GameObject[0];
			bloc.m_Strong = new GameObject[0];
			// FXManager.SpawnHitParticules tints the break burst with bloc.BreakColor.
			bloc.m_NoStrongBreak = new Color(1f, 1f, 1f, 1f);
			bloc.m_StrongBreak = new Color(0.6f, 0.6f, 0.7f, 1f);
			return go;
		});

		// Each pass gets its own foreach variable, so every factory keeps its own name and type.
		// For example, Missile registers powerup/powerUpFalling/powerUpMissile.
		foreach (var falling in s_Falling)
		{
			Engine.RegisterPrefab("powerup/powerUpFalling/powerUp" + falling.name, () =>
			{
				GameObject go = new GameObject("powerUp" + falling.name);
				go.AddComponent<tk2dSprite>();
				go.AddComponent<PowerUpFallingComponent>().m_PowerUpType = falling.type;
				return go;
			});
		}

		// The shots, going up at m_Speed world units per second.
		Engine.RegisterPrefab("powerup/powerUpShoot/powerUpMitraillette", () =>
		{
			GameObject go = new GameObject("powerUpMitraillette");
			go.AddComponent<tk2dSprite>();
			// PowerUpShotHit.IsDone sweeps m_Speed × deltaTime each frame. At 60 frames per
			// second, a speed-6 shot looks 0.1 units ahead and the speed-5 missile about 0.083.
			go.AddComponent<powerUpMitrailletteComponent>().m_Speed = 6f;
			return go;
		});
		Engine.RegisterPrefab("powerup/powerUpShoot/powerUpMissile", () =>
		{
			GameObject go = new GameObject("powerUpMissile");
			go.AddComponent<tk2dSprite>();
			go.AddComponent<powerUpMissileComponent>().m_Speed = 5f;
			return go;
		});
		Engine.RegisterPrefab("powerup/powerUpShoot/powerUpConvertShot", () =>
		{
			GameObject go = new GameObject("powerUpConvertShot");
			go.AddComponent<tk2dSprite>();
			go.AddComponent<powerUpConvertShotComponent>().m_Speed = 6f;
			return go;
		});
		Engine.RegisterPrefab("powerup/powerUpShoot/powerUpLaser", () =>
		{
			GameObject go = new GameObject("powerUpLaser");
			// No sprite is added here, because PowerUpLaserComponent.Start makes its own LaserBeam
			// child with one.
			go.AddComponent<PowerUpLaserComponent>();
			return go;
		});

		// The effects.
		Engine.RegisterPrefab("fx/score", () =>
		{
			GameObject go = new GameObject("Score");
			go.AddComponent<tk2dTextMesh>();
			// FXManager.SpawnScore sets the tween's ends and plays it, so the text takes 0.8
			// seconds to rise m_ScoreRise.
			go.AddComponent<PositionTween>().m_Duration = 0.8f;
			go.AddComponent<AutoDestroy>();
			return go;
		});
		Engine.RegisterPrefab("fx/ballHit", () =>
		{
			GameObject go = new GameObject("BallHit");
			go.AddComponent<tk2dSprite>();
			go.AddComponent<tk2dSpriteAnimator>();
			// AnimBaseComponent destroys this object when its animation ends, after
			// FXManager.SpawnBallHit plays it.
			go.AddComponent<AnimBaseComponent>().m_DestroyAtEnd = true;
			return go;
		});
		Engine.RegisterPrefab("fx/blocBreak", () =>
		{
			// Nothing here removes the burst: FXManager.SpawnHitParticules destroys it after
			// m_BreakDuration, 0.5 seconds by default.
			GameObject go = new GameObject("BlocBreak");
			go.AddComponent<tk2dSprite>();
			return go;
		});
	}
}
