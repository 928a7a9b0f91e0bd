using UnityEngine;

// A machine-gun shot: breaks the first bloc it reaches.
public class powerUpMitrailletteComponent : APowerUpShot
{
	public float m_Radius = 0.1f;

	// The right-hand shot is the mirror of the left one.
	public void SetInversed(bool inversed)
	{
		transform.localScale = new Vector3(inversed ? -1f : 1f, 1f, 1f);
	}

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
			((powerUpMitraillette)m_PowerUpManager.GetPowerUpByType(EPowerUpType.Mitraillette)).DestroyProjectile(gameObject);
		}
	}
}
