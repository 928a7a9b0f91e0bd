/*
 * Sticky-ball power-up that makes the ball sticky on start. On stop, a ball that is still sticky
 * and has a parent transform is launched along (0,1,0) before stickiness is cleared. CleanUp
 * clears stickiness without launching.
 */
using UnityEngine;

public class powerUpStickyBall : PowerUpBase
{
    public powerUpStickyBall(int prob, float duration)
    {
        m_Prob = prob;
        m_PowerUpType = EPowerUpType.Sticky_Ball;
        m_PowerUpDuration = duration;
    }

    public override void OnStart()
    {
        base.OnStart();

        m_GameHudController.ShowPowerUp(EPowerUpType.Sticky_Ball, false);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpSlowDown);
        m_GameManager.m_BallComponent.SetSticky(true);
    }

    public override void OnStop()
    {
        base.OnStop();
        // If stickiness was already cleared, stop does nothing more, so no launch happens.
        if (m_GameManager.m_BallComponent.IsSticky == false)
        {
            return;
        }

        if (m_GameManager.m_BallComponent.transform.parent != null)
        {
            m_GameManager.LaunchBall(new Vector3(0.0f, 1.0f, 0.0f));
        }
        m_GameManager.m_BallComponent.SetSticky(false);
    }

    public override void CleanUp()
    {
        base.CleanUp();
        m_GameManager.m_BallComponent.SetSticky(false);
    }
}
