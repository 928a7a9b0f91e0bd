/*
 * Timed power-up that, while enabled, spawns a convert-shot prefab at the paddle ray every
 * m_TimeDeltaSpawn seconds, with no game-state check. Spawned shots are tracked in m_Sprites so
 * DestroyProjectile and CleanUp can remove them.
 */
using UnityEngine;
using System.Collections.Generic;

class powerUpConvertShoot : PowerUpBase
{
    float m_Time;
    List<GameObject> m_Sprites = new List<GameObject>();
    public float m_TimeDeltaSpawn = 0.5f;

    public powerUpConvertShoot(int prob, float timeDelta, float duration)
    {
        m_Prob = prob;
        m_TimeDeltaSpawn = timeDelta;
        m_PowerUpType = EPowerUpType.Convert_Shots;
        m_PowerUpDuration = duration;
    }

    void LaunchProjectile()
    {
        GameObject shoot =
            (GameObject)GameObject.Instantiate(Resources.Load("powerup/powerUpShoot/powerUpConvertShot"));
        shoot.transform.position = m_GameManager.m_PaddleComponent.m_PaddleRayComponent.transform.position;
        m_Sprites.Add(shoot);
    }

    public void DestroyProjectile (GameObject obj)
    {
        m_Sprites.Remove(obj);
        GameObject.Destroy(obj);
    }

    public override void OnStart()
    {
        base.OnStart();

        m_GameHudController.ShowPowerUp(EPowerUpType.Convert_Shots, false);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpConvertShot);
        // The timer is reset, so the first shot comes a full interval after pickup.
        m_Time = 0;
    }

    public override void OnStop()
    {
        base.OnStop();
    }

    public override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);

        if (m_IsEnable == false)
        {
            return;
        }

        // Update
        m_Time += deltaTime;
        if (m_Time > m_TimeDeltaSpawn)
        {
            // The overshoot is kept. With a 0.5 s interval and 0.2 s frames, the timer goes 0.2,
            // 0.4, then 0.6, fires once and keeps 0.1.
            m_Time = m_Time - m_TimeDeltaSpawn;
            LaunchProjectile();
        }
    }

    public override void CleanUp ()
    {
        while (m_Sprites.Count > 0)
        {
            DestroyProjectile (m_Sprites [0]);
        }
    }
}
