using UnityEngine;

// A convert shot: turns the first bloc it reaches to the ball's colour.
public class powerUpConvertShotComponent : APowerUpShot
{
	public float m_Radius = 0.1f;

	protected override void CheckCollision()
	{
		BlocComponent bloc;
		Vector3 point;
		if (PowerUpShotHit.IsDone(this, m_Radius, out bloc, out point))
		{
			if (bloc != null)
			{
				bloc.SetMaterialType(m_PowerUpManager.m_GameManager.m_BallComponent.GetMaterialType());
			}
			((powerUpConvertShoot)m_PowerUpManager.GetPowerUpByType(EPowerUpType.Convert_Shots)).DestroyProjectile(gameObject);
		}
	}
}
