/*
 * Piercing-ball power-up. Depending on m_IsInfinite, start turns the piercing effect on through
 * either the infinite or the normal ball setter, and stop turns it off through the same setter.
 */
using UnityEngine;

public class PowerUpPiercingBall : PowerUpBase
{
    public PowerUpPiercingBall(int prob, float duration)
    {
        m_Prob = prob;
        m_PowerUpType = EPowerUpType.Piercing_Ball;
        m_PowerUpDuration = duration;
    }

    public override void OnStart()
    {
        base.OnStart();

        if (m_IsInfinite)
        {
            m_GameManager.m_BallComponent.SetInfinitePowerUp(true, EPowerUpType.Piercing_Ball);
        }
        else
        {
            m_GameManager.m_BallComponent.SetNormalPowerUp(true, EPowerUpType.Piercing_Ball);
        }
    }

    public override void OnStop()
    {
        if (m_IsInfinite)
        {
            m_GameManager.m_BallComponent.SetInfinitePowerUp(false, EPowerUpType.Piercing_Ball);
        }
        else
        {
            m_GameManager.m_BallComponent.SetNormalPowerUp(false, EPowerUpType.Piercing_Ball);
        }

        // The ball effect is cleared before base.OnStop runs, reversing the order used in OnStart.
        base.OnStop();
    }
}
