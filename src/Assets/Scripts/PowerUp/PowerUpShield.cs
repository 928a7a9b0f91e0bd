/// <summary>
/// Timed shield power-up. Start shows its HUD icon, plays pickup and shield sounds and activates
/// the shield object held by the power-up manager. Stop deactivates that object after the base stop
/// has run.
/// </summary>
class powerUpShield : PowerUpBase
{
	public powerUpShield(int prob, float duration)
	{
		m_Prob = prob;
		m_PowerUpType = EPowerUpType.Shield;
		m_PowerUpDuration = duration;
	}

	public override void OnStart()
	{
		base.OnStart();

		m_GameHudController.ShowPowerUp(EPowerUpType.Shield, false);
		m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
		m_SoundManager.OnPlayOneShot(sfx_e.PoweUpShield);

        m_GameManager.m_PowerUpManager.m_PowerUpShieldSpell.SetActive(true);
    }

	public override void OnStop()
	{
		base.OnStop();
        m_GameManager.m_PowerUpManager.m_PowerUpShieldSpell.SetActive(false);
    }

	public override void OnUpdate(float deltaTime)
	{
		base.OnUpdate(deltaTime);

	}
}
