/*
 * When PowerUpShotHit.IsDone reports the shot finished, any bloc it returned is hit, and the
 * Missile power-up then destroys the projectile either way.
 */
using UnityEngine;

// A missile: breaks the first bloc it reaches.
public class powerUpMissileComponent : APowerUpShot
{
	public float m_Radius = 0.2f;

	protected override void CheckCollision()
	{
		BlocComponent bloc;
		Vector3 point;
		if (PowerUpShotHit.IsDone(this, m_Radius, out bloc, out point))
		{
			if (bloc != null)
			{
				PowerUpShotHit.HitBloc(m_PowerUpManager.m_GameManager, bloc, point);
			}
			((powerUpMissile)m_PowerUpManager.GetPowerUpByType(EPowerUpType.Missile)).DestroyProjectile(gameObject);
		}
	}
}
