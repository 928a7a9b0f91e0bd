/// <summary>
/// Timed power-up. On start it shows its HUD icon, plays pickup and beam sounds and sets the paddle
/// set to double size. On stop it turns double size off again.
/// </summary>
class powerUpLargeBeam : PowerUpBase
{

	public powerUpLargeBeam(int prob, float duration)
	{
		m_Prob = prob;
		m_PowerUpType = EPowerUpType.Large_Beam;
		m_PowerUpDuration = duration;
	}

	public override void OnStart()
	{
		base.OnStart();

		m_GameHudController.ShowPowerUp(EPowerUpType.Large_Beam, false);
		m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
		m_SoundManager.OnPlayOneShot(sfx_e.PoweUpLargeBeam);

		m_GameManager.SetPaddleSetDoubleSize(true);
	}

	public override void OnStop()
	{
		base.OnStop();

		m_GameManager.SetPaddleSetDoubleSize(false);
	}

	public override void OnUpdate(float deltaTime)
	{
		base.OnUpdate(deltaTime);

	}
}
