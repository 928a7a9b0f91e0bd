/*
 * Timed laser power-up. Start loads the laser prefab from Resources once and parents it to the
 * paddle ray at local origin. If a laser already exists and is ending, start restarts it instead.
 * While less than 1.5 s remain, update tells the laser component to stop, and stop destroys the
 * laser object. CleanUp lets the component clean up, then runs OnStop.
 */
using UnityEngine;

public class PowerUpLaser : PowerUpBase
{
    GameObject m_Laser;
    PowerUpLaserComponent m_Component;
    float m_TimeEndingOffset = 1.5f;

    public PowerUpLaser(int prob, float duration)
    {
        m_Prob = prob;
        m_PowerUpType = EPowerUpType.Laser;
        m_PowerUpDuration = duration;
    }

    public override void OnStart()
    {
        base.OnStart();

        // Unity's overloaded == treats a destroyed object as null, so after OnStop has destroyed
        // the laser the next start builds a new one.
        if (m_Laser == null)
        {
            m_Laser = (GameObject)GameObject.Instantiate(Resources.Load("powerup/powerUpShoot/powerUpLaser"));
            m_Component = m_Laser.GetComponent<PowerUpLaserComponent>();
            m_Laser.transform.SetParent(m_GameManager.m_PaddleComponent.m_PaddleRayComponent.transform);
            m_Laser.transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (m_Component.IsEnding)
        {
            m_Component.Restart();
        }

        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
    }

    public override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);

        if (m_PowerUpEndTime - m_PowerUpCurrentTime < m_TimeEndingOffset && m_Laser != null)
        {
            // This runs on every update inside the final window, not just once.
            m_Laser.GetComponent<PowerUpLaserComponent>().Stop();
        }
    }

    public override void OnStop()
    {
        base.OnStop();

        if (m_Laser != null)
        {
            GameObject.Destroy(m_Laser);
        }
    }

    public override void CleanUp()
    {
        if (m_Component != null)
        {
            m_Component.CleanUp();
        }

        OnStop();
    }
}
