/*
 * Slow-down power-up. It lowers the ball's boostCount by one on start unless the count is already
 * negative. Stop and CleanUp raise it by one only while it is negative.
 */
using UnityEngine;

internal class powerUpSlowDown : PowerUpBase
{
    public powerUpSlowDown(int prob, float duration)
    {
        m_Prob = prob;
        m_PowerUpType = EPowerUpType.Slow_Down;
        m_PowerUpDuration = duration;
    }

    public override void OnStart()
    {
        base.OnStart();

        m_GameHudController.ShowPowerUp(EPowerUpType.Slow_Down, false);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpSlowDown);
        // Worked cases: 0 becomes -1 and stop restores 0. A count of 1 becomes 0, and stop then
        // leaves 0. A count of -1 stays -1.
        if (m_GameManager.m_BallComponent.boostCount >= 0)
        {
            m_GameManager.m_BallComponent.boostCount--;
        }
    }

    public override void OnStop()
    {
        base.OnStop();

        if (m_GameManager.m_BallComponent.boostCount < 0)
        {
            m_GameManager.m_BallComponent.boostCount++;
        }
    }

    public override void CleanUp()
    {
        base.CleanUp();

        if (m_GameManager.m_BallComponent.boostCount < 0)
        {
            m_GameManager.m_BallComponent.boostCount++;
        }
    }
}
