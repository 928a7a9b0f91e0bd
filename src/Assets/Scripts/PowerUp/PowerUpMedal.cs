/*
 * Instant medal power-up whose constructor sets no duration. On start it only adds the pickup
 * sound.
 */
using UnityEngine;

class powerUpMedal : PowerUpBase
{
	public powerUpMedal(int prob)
	{
		m_Prob = prob;
		m_PowerUpType = EPowerUpType.Medal;
	}

	public override void OnStart()
	{
		base.OnStart();

		m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
	}

	public override void OnStop()
	{
		base.OnStop();
	}

	public override void OnUpdate(float deltaTime)
	{
		base.OnUpdate(deltaTime);
	}
}
