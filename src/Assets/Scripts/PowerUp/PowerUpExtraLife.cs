/*
 * Extra-life power-up whose constructor sets no duration. On start it only adds the pickup sound
 * to the base behaviour.
 */
using UnityEngine;

public class powerUpExtraLife : PowerUpBase
{
	public powerUpExtraLife(int prob)
	{
		m_Prob = prob;
		m_PowerUpType = EPowerUpType.Extra_Life;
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
