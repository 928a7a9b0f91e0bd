/// <summary>
/// Timed super-ball power-up. Start shows its HUD icon, plays pickup and super-ball sounds, records
/// the paddle ray's current material type in m_BallMaterial and enables the super-ball effect on
/// the ball. Stop disables the normal power-up, passing EPowerUpType.None.
/// </summary>
class powerUpSuperBall : PowerUpBase
{
    private EMaterialType m_BallMaterial;

	public powerUpSuperBall(int prob, float duration)
	{
		m_Prob = prob;
		m_PowerUpType = EPowerUpType.Super_Ball;
		m_PowerUpDuration = duration;
	}

	public override void OnStart()
	{
		base.OnStart();

		m_GameHudController.ShowPowerUp(EPowerUpType.Super_Ball, false);
		m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
		m_SoundManager.OnPlayOneShot(sfx_e.PoweUpSuperBall);
        m_BallMaterial = m_GameManager.m_PaddleComponent.m_PaddleRayComponent.GetMaterialType();
        m_GameManager.m_BallComponent.SetNormalPowerUp(true, EPowerUpType.Super_Ball);
    }

	public override void OnStop()
	{
		base.OnStop();

        m_GameManager.m_BallComponent.SetNormalPowerUp(false, EPowerUpType.None);
    }

	public override void OnUpdate(float deltaTime)
	{
		base.OnUpdate(deltaTime);
	}
}
