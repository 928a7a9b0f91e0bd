/*
 * Timed machine-gun power-up. While it is enabled, it spawns a bullet prefab every
 * m_TimeDeltaSpawn seconds, alternating between the paddle's right and left shoot points. Spawned
 * bullets are kept in m_Sprites so DestroyProjectile and CleanUp can remove them.
 */
using UnityEngine;
using System.Collections.Generic;

class powerUpMitraillette : PowerUpBase
{
    float m_Time;
    List<GameObject> m_Sprites = new List<GameObject>();
    public float m_TimeDeltaSpawn = 0.5f;
    /// <summary>
    /// Starting at true makes the first bullet come from the right shoot point.
    /// </summary>
    bool m_InstanceSide = true;

    public powerUpMitraillette(int prob, float timeDelta, float duration)
    {
        m_Prob = prob;
        m_TimeDeltaSpawn = timeDelta;
        m_PowerUpType = EPowerUpType.Mitraillette;
        m_PowerUpDuration = duration;
    }

    void LaunchProjectile()
    {
        GameObject shoot =
            (GameObject)GameObject.Instantiate(Resources.Load("powerup/powerUpShoot/powerUpMitraillette"));

        if (m_InstanceSide == false)
        {
            shoot.transform.position = m_GameManager.m_PaddleComponent.m_PaddleLeftShoot.transform.position;
        }
        else
        {
			shoot.transform.position = m_GameManager.m_PaddleComponent.m_PaddleRightShoot.transform.position;
        }

        // The side flag is passed before it is flipped, so right-side bullets get true and
        // left-side bullets get false.
        shoot.GetComponent<powerUpMitrailletteComponent> ().SetInversed (m_InstanceSide);
        m_Sprites.Add(shoot);

        m_InstanceSide = !m_InstanceSide;
    }

    public void DestroyProjectile(GameObject obj)
    {
        m_Sprites.Remove(obj);
        GameObject.Destroy(obj);
    }

    public override void OnStart()
    {
        base.OnStart();

        m_GameHudController.ShowPowerUp(EPowerUpType.Mitraillette, false);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpNormalShot);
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
            // The remainder is carried over. With a 0.5 s interval and 0.3 s frames, the timer
            // goes 0.3, then 0.6, fires, and keeps 0.1. Only one bullet can spawn per frame,
            // however large deltaTime is.
            m_Time = m_Time - m_TimeDeltaSpawn;
            LaunchProjectile();
        }
    }

    public override void CleanUp()
    {
        while (m_Sprites.Count > 0)
        {
            // Each call removes the first entry, so the loop always ends with an empty list.
            DestroyProjectile(m_Sprites[0]);
        }
    }
}
