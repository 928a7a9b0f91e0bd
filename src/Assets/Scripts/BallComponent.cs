/*
 * Moves the ball each physics step and resolves its collisions with blocs, the paddle, the shield
 * zone and the lose zone. It also keeps the ball's look in step with its material and any active
 * power-up. FixedUpdate sweeps a sphere of radius 0.13 along the current direction for this step's
 * distance, then routes each hit through CheckHit or CheckHitWithPiercing. Those hand-offs change
 * the direction, report hits to the game manager and its managers, spawn effects and play sounds.
 * After the move, Border clamps the ball inside the side and top walls. Material and power-up
 * setters both end in SetSprite, so the visuals are recomputed from m_IsUnderPowerUp,
 * m_PowerUpType and m_MaterialType together.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallComponent : MonoBehaviour
{
	public float m_BallTouchRadius;

	public GameManager m_GameManager;

	public SoundManager m_SoundManager;

	private EMaterialType m_MaterialType;

	private Vector3 m_Direction;

	private bool m_IsUnderPowerUp;

	private EPowerUpType m_PowerUpType;

	public tk2dSprite m_BallSprite;

	private tk2dSpriteAnimator m_tk2dSpriteAnimator;

	public ParticleFixComponent m_TransitionParticleSystem;

	public ParticleFixComponent m_FireParticleSystem;

	public ParticleFixComponent m_IceParticleSystem;

	public ParticleFixComponent m_EnergyParticleSystem;

	public ParticleFixComponent m_SuperBallParticleSystem;

	public GameObject stickyFx;

	public GameObject m_Piercing;

	public BoxCollider2D m_ChangeColorCollider;

	/// <summary>
	/// Reset to 0 on every paddle hit.
	/// </summary>
	internal int hitCount;

	private bool m_Sticky;

	[SerializeField]
	private float baseSpeed = 1f;

	[SerializeField]
	private float speedUp = 0.1f;

	[SerializeField]
	private float speedDown = 0.1f;

	/// <summary>
	/// Signed number of speed steps applied to baseSpeed by GetSpeed: positive values add speedUp
	/// per step, negative values subtract speedDown per step.
	/// </summary>
	internal int boostCount;

	private bool m_HasInfinitePowerup;

	public EPowerUpType PowerUpType
	{
		get
		{
			return m_PowerUpType;
		}
	}

	public bool IsSticky
	{
		get
		{
			return m_Sticky;
		}
	}

	public bool HasInfinitePowerup
	{
		get
		{
			return m_HasInfinitePowerup;
		}
	}

	public float GetBallTouchRadius()
	{
		return m_BallTouchRadius;
	}

	/// <summary>
	/// Ignored while an infinite power-up is held, so a timed power-up cannot replace or clear it.
	/// </summary>
	public void SetNormalPowerUp(bool state, EPowerUpType powerType)
	{
		if (!m_HasInfinitePowerup)
		{
			SetPowerUp(state, powerType);
		}
	}

	/// <summary>
	/// Sets or clears the lock that SetNormalPowerUp checks before applying the power-up itself.
	/// </summary>
	public void SetInfinitePowerUp(bool state, EPowerUpType powerType)
	{
		m_HasInfinitePowerup = state;
		SetPowerUp(state, powerType);
	}

	/// <summary>
	/// Only Piercing_Ball toggles an extra object here. The type is stored even when state is
	/// false, so SetSprite then falls back to the material look.
	/// </summary>
	private void SetPowerUp(bool state, EPowerUpType powerType)
	{
		if (powerType == EPowerUpType.Piercing_Ball || powerType == EPowerUpType.Super_Ball)
		{
			if (powerType == EPowerUpType.Piercing_Ball)
			{
				PlayerControls.ActiveGO(m_Piercing, state);
			}
		}
		m_IsUnderPowerUp = state;
		m_PowerUpType = powerType;
		SetSprite();
	}

	/// <summary>
	/// With the default field values, boostCount 3 gives 1 + 3 × 0.1 = 1.3 and boostCount -2 gives
	/// 1 - 2 × 0.1 = 0.8. Nothing bounds the result, so boostCount -10 gives 0 and lower values
	/// give a negative speed.
	/// </summary>
	internal float GetSpeed()
	{
		float speed = baseSpeed;
		if (boostCount < 0)
		{
			speed -= Mathf.Abs(boostCount) * speedDown;
		}
		else if (boostCount > 0)
		{
			speed += boostCount * speedUp;
		}
		return speed;
	}

	/// <summary>
	/// Each spawned effect is destroyed after 3 seconds. A Normal material spawns nothing.
	/// </summary>
	public void SpawnParticles(Vector3 hitPoint)
	{
		switch (m_MaterialType)
		{
		case EMaterialType.Fire:
		{
			GameObject particles = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Particles/Hitball_Fire"));
			particles.transform.position = hitPoint;
			UnityEngine.Object.Destroy(particles, 3f);
			break;
		}
		case EMaterialType.Energy:
		{
			GameObject particles = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Particles/Hitball_Energy"));
			particles.transform.position = hitPoint;
			UnityEngine.Object.Destroy(particles, 3f);
			break;
		}
		case EMaterialType.Ice:
		{
			GameObject particles = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Particles/Hitball_Ice"));
			particles.transform.position = hitPoint;
			UnityEngine.Object.Destroy(particles, 3f);
			break;
		}
		}
	}

	private void PlayParticuleTransition()
	{
		m_TransitionParticleSystem.SetState(GameManager.ParticulesStates.Play);
	}

	/// <summary>
	/// Cycles Fire → Ice → Energy → Fire. Any other material stays as it is, but the transition
	/// effect still plays when no power-up is active.
	/// </summary>
	public void SwitchToNextMaterial()
	{
		switch (GetMaterialType())
		{
		case EMaterialType.Fire:
			SetMaterialType(EMaterialType.Ice);
			break;
		case EMaterialType.Energy:
			SetMaterialType(EMaterialType.Fire);
			break;
		case EMaterialType.Ice:
			SetMaterialType(EMaterialType.Energy);
			break;
		}
		if (!m_IsUnderPowerUp)
		{
			PlayParticuleTransition();
		}
	}

	public EMaterialType GetMaterialType()
	{
		return m_MaterialType;
	}

	public void SetMaterialType(EMaterialType type)
	{
		m_MaterialType = type;
		SetSprite();
	}

	public void ResetParticule()
	{
		m_SuperBallParticleSystem.Reset();
		m_EnergyParticleSystem.Reset();
		m_FireParticleSystem.Reset();
		m_IceParticleSystem.Reset();
	}

	/// <summary>
	/// Clears power-up, boost and sticky state, then loads the animation library before the first
	/// SetSprite call, because SetSprite plays clips by name.
	/// </summary>
	private void Start()
	{
		m_IsUnderPowerUp = false;
		boostCount = 0;
		SetSticky(false);
		PlayerControls.ActiveGO(m_Piercing, false);
		m_tk2dSpriteAnimator = base.gameObject.GetComponent<tk2dSpriteAnimator>();
		m_tk2dSpriteAnimator.Library = Resources.Load("commonSpriteAnimation", typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
		SetSprite();
	}

	public Vector3 GetDirection()
	{
		return m_Direction.normalized;
	}

	public void SetDirection(Vector3 d)
	{
		// Drops z and normalizes, so the ball only moves in the XY plane and speed comes only from
		// GetSpeed.
		m_Direction = new Vector3(d.x, d.y, 0f).normalized;
	}

	public void SetSticky(bool value)
	{
		m_Sticky = value;
		PlayerControls.ActiveGO(stickyFx, value);
	}

	/// <summary>
	/// Reflecting about up flips the vertical component, for example (0.6, -0.8) becomes (0.6,
	/// 0.8). Stopping the shield power-up afterwards lets it absorb just this one bounce.
	/// </summary>
	private void BallHitsShieldZone()
	{
		m_GameManager.m_BallComponent.SetDirection(Vector3.Reflect(m_GameManager.m_BallComponent.GetDirection(), Vector3.up).normalized);
		m_GameManager.m_PowerUpManager.GetPowerUpByType(EPowerUpType.Shield).OnStop();
	}

	private void BallHitsLoseZone()
	{
		m_GameManager.SetGameState(GameManager.GameStates.LostBall);
	}

	/// <summary>
	/// Bounces off the bloc unless piercing is active, then reports the collision and picks a hit
	/// or miss result from the materials and active power-ups.
	/// </summary>
	private void BallHitBloc(RaycastHit hit)
	{
		Vector3 normal = hit.normal.normalized;
		Vector3 direction = Vector3.Reflect(m_GameManager.m_BallComponent.GetDirection(), normal);
		// Keeps the bounce from going nearly horizontal. A reflected (0.98, 0.05) becomes (0.98,
		// 0.2), and SetDirection then normalizes it to about (0.980, 0.196). A y of exactly 0 is
		// pushed up to 0.2, because the second test fails once y is 0.2.
		if (direction.y < 0.2f && direction.y >= 0f)
		{
			direction.y = 0.2f;
		}
		if (direction.y > -0.2f && direction.y <= 0f)
		{
			direction.y = -0.2f;
		}
		// With piercing the direction is left unchanged, so the ball keeps travelling through the
		// bloc.
		if (m_PowerUpType != EPowerUpType.Piercing_Ball)
		{
			m_GameManager.m_BallComponent.SetDirection(direction);
		}
		BlocComponent bloc = hit.collider.gameObject.GetComponent<BlocComponent>();
		// Effect position is the bloc's centre moved 1 unit toward negative z.
		Vector3 position = new Vector3(bloc.gameObject.transform.position.x, bloc.gameObject.transform.position.y, bloc.gameObject.transform.position.z - 1f);
		m_GameManager.m_FxManager.SpawnBallHit(position);
		m_GameManager.CollisionWithBloc(bloc.transform.position, bloc.GetMaterialType(), m_GameManager.m_BallComponent.GetMaterialType());
		m_GameManager.m_FxManager.BallBlocCollisionParticulesSpawn(hit.point);
		// While Medals_Rain is on and Super_Ball is off, a counted hit spawns a Medal at the bloc
		// instead of the bloc's own power-up. In this branch, Super_Ball does not make a hit
		// count.
		if (m_GameManager.m_PowerUpManager.GetPowerUpByType(EPowerUpType.Medals_Rain).m_IsEnable && !m_GameManager.m_PowerUpManager.GetPowerUpByType(EPowerUpType.Super_Ball).m_IsEnable)
		{
			if (bloc.GetMaterialType() == EMaterialType.Normal || bloc.GetMaterialType() == m_GameManager.m_BallComponent.GetMaterialType() || m_GameManager.m_PowerUpManager.GetPowerUpByType(EPowerUpType.Piercing_Ball).m_IsEnable)
			{
				m_GameManager.m_PowerUpManager.SpawnPowerUp(EPowerUpType.Medal, hit.collider.gameObject.transform.position);
				if (m_GameManager.m_BlocManager.HasBennCollided(bloc))
				{
					m_GameManager.m_FxManager.SpawnHitParticules(bloc);
				}
				m_SoundManager.OnPlayOneShot(sfx_e.BrickHit);
			}
			else
			{
				m_SoundManager.OnPlayOneShot(sfx_e.BrickMiss);
			}
		}
		else if (bloc.GetMaterialType() == EMaterialType.Normal || bloc.GetMaterialType() == m_GameManager.m_BallComponent.GetMaterialType() || m_GameManager.m_PowerUpManager.GetPowerUpByType(EPowerUpType.Super_Ball).m_IsEnable || m_PowerUpType == EPowerUpType.Piercing_Ball)
		{
			EPowerUpType powerUpType = bloc.powerUpType;
			if (powerUpType != EPowerUpType.None)
			{
				// If lives already equal the number of life icons, an Extra_Life drop is redrawn
				// from the distribution with Extra_Life forbidden. The result is written back to
				// the bloc, so later reads see the replacement.
				if (m_GameManager.m_LifeCount == m_GameManager.m_HudManager.m_LifesUI.Length && powerUpType == EPowerUpType.Extra_Life)
				{
					List<PowerUpBase> forbidden = new List<PowerUpBase>();
					forbidden.Add(new powerUpExtraLife(0));
					bloc.powerUpType = m_GameManager.m_PowerUpManager.GetPowerUpDefinitionByDistribution(UnityEngine.Random.value, forbidden);
					powerUpType = bloc.powerUpType;
				}
				m_GameManager.m_PowerUpManager.SpawnPowerUp(powerUpType, hit.collider.gameObject.transform.position);
			}
			m_SoundManager.OnPlayOneShot(sfx_e.BrickHit);
			if (m_GameManager.m_BlocManager.HasBennCollided(bloc))
			{
				m_GameManager.m_FxManager.SpawnHitParticules(bloc);
			}
		}
		else
		{
			m_SoundManager.OnPlayOneShot(sfx_e.BrickMiss);
		}
	}

	/// <summary>
	/// Steers the ball by where it struck the paddle, unless sticky, in which case it hands control
	/// to the Sticky game state and leaves the direction alone.
	/// </summary>
	private void BallHitPaddle(RaycastHit hit)
	{
		m_SoundManager.OnPlayOneShot(sfx_e.BallMagician);
		hitCount = 0;
		if (m_Sticky)
		{
			m_GameManager.SetGameState(GameManager.GameStates.Sticky);
			return;
		}
		Vector3 direction = m_GameManager.m_BallComponent.GetDirection();
		// x is the hit's offset from the paddle centre divided by half the paddle width. For a
		// paddle at x 0 that is 2 wide, a hit at 0.5 gives 0.5 and the edges give ±1. With an
		// incoming y of -0.6, the new direction (0.5, 0.6) is then normalized.
		direction.x = -(hit.collider.gameObject.transform.position.x - hit.point.x) / (hit.collider.bounds.size.x / 2f);
		direction.y = -direction.y;
		direction.z = 0f;
		m_GameManager.m_BallComponent.SetDirection(direction.normalized);
	}

	/// <summary>
	/// Runs only in the Playing state, so the ball freezes in every other state, including Sticky
	/// and Paused.
	/// </summary>
	private void FixedUpdate()
	{
		if (m_GameManager.GetGameState() != GameManager.GameStates.Playing)
		{
			return;
		}
		Vector3 position = m_GameManager.m_BallComponent.gameObject.transform.position;
		// Distance for this physics step. At speed 1.3 and a 0.02 s fixed step, that is 0.026
		// units, which is also the cast length.
		Vector3 step = m_GameManager.m_BallComponent.GetDirection() * Time.fixedDeltaTime * GetSpeed();
		float magnitude = step.magnitude;
		Ray ray = new Ray(position, m_GameManager.m_BallComponent.GetDirection());
		RaycastHit hitInfo;
		bool ballInPlay = true;
		if (m_GameManager.m_PowerUpManager.GetPowerUpByType(EPowerUpType.Piercing_Ball).m_IsEnable)
		{
			// Piercing handles every collider along the path in one step. Otherwise only the
			// nearest hit is handled.
			ballInPlay = CheckHitWithPiercing(Physics.SphereCastAll(ray, 0.13f, magnitude));
		}
		else if (Physics.SphereCast(ray, 0.13f, out hitInfo, magnitude))
		{
			ballInPlay = CheckHit(hitInfo);
		}
		if (ballInPlay)
		{
			// Skipped once a cast has already reported the lose zone, so the lost-ball state is
			// not set twice in the same step.
			CheckLowerZone();
		}
		// Reads the direction again, so any bounce from this step's hits already applies to the
		// move.
		m_GameManager.m_BallComponent.gameObject.transform.Translate(m_GameManager.m_BallComponent.GetDirection() * magnitude);
		Border();
	}

	/// <summary>
	/// Every hit is processed, even after the lose zone, so blocs further along the path still
	/// register. A hit on the active shield skips the lose-zone test for that collider. Returns
	/// false if any hit was the lose zone.
	/// </summary>
	private bool CheckHitWithPiercing(RaycastHit[] hits)
	{
		bool lost = false;
		foreach (RaycastHit hit in hits)
		{
			GameObject hitObject = hit.collider.gameObject;
			if (m_GameManager.m_PowerUpManager.GetPowerUpByType(EPowerUpType.Shield).m_IsEnable && hitObject == m_GameManager.m_shieldZone.gameObject)
			{
				BallHitsShieldZone();
			}
			else if (hitObject == m_GameManager.m_LoseZone.gameObject)
			{
				lost = true;
				BallHitsLoseZone();
			}
			// Independent of the zone checks above, so one collider can count as a zone and also
			// as a bloc or the paddle.
			if (hitObject.GetComponent<BlocComponent>())
			{
				BallHitBloc(hit);
			}
			else if (hitObject == m_GameManager.m_PaddleComponent.m_PaddleRayComponent.gameObject)
			{
				BallHitPaddle(hit);
			}
		}
		return !lost;
	}

	/// <summary>
	/// Returns false right after reporting the lose zone, and true for every other outcome,
	/// including the shield.
	/// </summary>
	private bool CheckHit(RaycastHit hit)
	{
		GameObject hitObject = hit.collider.gameObject;
		if (m_GameManager.m_PowerUpManager.GetPowerUpByType(EPowerUpType.Shield).m_IsEnable && hitObject == m_GameManager.m_shieldZone.gameObject)
		{
			BallHitsShieldZone();
		}
		else
		{
			if (hitObject == m_GameManager.m_LoseZone.gameObject)
			{
				BallHitsLoseZone();
				return false;
			}
			if (hitObject.GetComponent<BlocComponent>())
			{
				BallHitBloc(hit);
			}
			else if (hitObject == m_GameManager.m_PaddleComponent.m_PaddleRayComponent.gameObject)
			{
				BallHitPaddle(hit);
			}
		}
		return true;
	}

	/// <summary>
	/// Overlap test that also catches the ball already sitting inside the lose zone, which a sphere
	/// cast starting inside a collider does not report.
	/// </summary>
	private void CheckLowerZone()
	{
		BoxCollider loseZone = m_GameManager.m_LoseZone;
		if (GetComponent<BoxCollider>().bounds.Intersects(loseZone.bounds))
		{
			BallHitsLoseZone();
		}
	}

	/// <summary>
	/// Under a power-up, the three material effects are stopped. Piercing and Super_Ball show the
	/// ball sprite, while the shooting-type power-ups hide it and play the super ball effect.
	/// Without a power-up, one material effect plays for Fire, Energy and Ice. A Normal material
	/// only stops the animator and hides the sprite, leaving all effects as they were.
	/// </summary>
	private void SetSprite()
	{
		if (m_IsUnderPowerUp)
		{
			m_EnergyParticleSystem.SetState(GameManager.ParticulesStates.Stop);
			m_FireParticleSystem.SetState(GameManager.ParticulesStates.Stop);
			m_IceParticleSystem.SetState(GameManager.ParticulesStates.Stop);
			switch (m_PowerUpType)
			{
			case EPowerUpType.Piercing_Ball:
				m_BallSprite.enabled = true;
				PlayerControls.ActiveGO(m_Piercing, true);
				break;
			case EPowerUpType.Super_Ball:
				m_BallSprite.enabled = true;
				m_tk2dSpriteAnimator.Play("SuperBall");
				m_SuperBallParticleSystem.SetState(GameManager.ParticulesStates.Play);
				break;
			case EPowerUpType.Mitraillette:
				m_tk2dSpriteAnimator.Stop();
				m_BallSprite.enabled = false;
				m_SuperBallParticleSystem.SetState(GameManager.ParticulesStates.Play);
				break;
			case EPowerUpType.Convert_Shots:
				m_tk2dSpriteAnimator.Stop();
				m_BallSprite.enabled = false;
				m_SuperBallParticleSystem.SetState(GameManager.ParticulesStates.Play);
				break;
			case EPowerUpType.Missile:
				m_tk2dSpriteAnimator.Stop();
				m_BallSprite.enabled = false;
				m_SuperBallParticleSystem.SetState(GameManager.ParticulesStates.Play);
				break;
			}
		}
		else
		{
			m_tk2dSpriteAnimator.Stop();
			m_BallSprite.enabled = false;
			switch (m_MaterialType)
			{
			case EMaterialType.Energy:
				m_tk2dSpriteAnimator.Play("Ball_Energy");
				m_EnergyParticleSystem.SetState(GameManager.ParticulesStates.Play);
				m_FireParticleSystem.SetState(GameManager.ParticulesStates.Stop);
				m_IceParticleSystem.SetState(GameManager.ParticulesStates.Stop);
				m_SuperBallParticleSystem.SetState(GameManager.ParticulesStates.Stop);
				break;
			case EMaterialType.Fire:
				m_tk2dSpriteAnimator.Play("Ball_Fire");
				m_EnergyParticleSystem.SetState(GameManager.ParticulesStates.Stop);
				m_FireParticleSystem.SetState(GameManager.ParticulesStates.Play);
				m_IceParticleSystem.SetState(GameManager.ParticulesStates.Stop);
				m_SuperBallParticleSystem.SetState(GameManager.ParticulesStates.Stop);
				break;
			case EMaterialType.Ice:
				m_tk2dSpriteAnimator.Play("Ball_Ice");
				m_EnergyParticleSystem.SetState(GameManager.ParticulesStates.Stop);
				m_FireParticleSystem.SetState(GameManager.ParticulesStates.Stop);
				m_IceParticleSystem.SetState(GameManager.ParticulesStates.Play);
				m_SuperBallParticleSystem.SetState(GameManager.ParticulesStates.Stop);
				break;
			}
		}
	}

	private void Border()
	{
		// Top edge of the view at depth 1. The ceiling sits 0.7 below it, while the side walls are
		// fixed at ±3.1. There is no floor, so the ball leaves only through the lose zone.
		Vector3 top = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1f, 1f));
		Vector2 max = new Vector2(3.1f, top.y - 0.7f);
		Vector3 position = base.transform.position;
		// Each wall both reflects the direction and snaps the position back onto the wall, so the
		// next step does not hit the same wall again.
		if (position.x < -3.1f)
		{
			Reflect(Vector3.right);
			position.x = -3.1f;
			m_SoundManager.OnPlayOneShot(sfx_e.BallWall);
		}
		if (position.x > max.x)
		{
			Reflect(Vector3.left);
			position.x = max.x;
			m_SoundManager.OnPlayOneShot(sfx_e.BallWall);
		}
		if (position.y > max.y)
		{
			Reflect(Vector3.down);
			position.y = max.y;
			m_SoundManager.OnPlayOneShot(sfx_e.BallWall);
		}
		position.z = 0f;
		base.transform.position = position;
	}

	/// <summary>
	/// For example, (0.6, 0.8) hitting the ceiling with the down normal becomes (0.6, -0.8).
	/// </summary>
	private void Reflect(Vector3 normal)
	{
		Vector3 direction = Vector3.Reflect(GetDirection(), normal);
		direction.z = 0f;
		SetDirection(direction.normalized);
	}
}
