/*
 * Timed medal-rain power-up. On start it shows its HUD icon and plays the pickup sound. Stop and
 * update leave everything to the base class.
 */
using UnityEngine;

class powerUpMedalRain : PowerUpBase
{
	public powerUpMedalRain(int prob, float duration)
	{
		m_Prob = prob;
		m_PowerUpType = EPowerUpType.Medals_Rain;
		m_PowerUpDuration = duration;
	}

	public override void OnStart()
	{
		base.OnStart();

		m_GameHudController.ShowPowerUp(EPowerUpType.Medals_Rain, false);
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
