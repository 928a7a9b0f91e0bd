/*
 * Timed missile power-up. While it is enabled and the game is in the Sticky state, it spawns a
 * missile prefab at the paddle ray every m_TimeDeltaSpawn seconds. Spawned objects are tracked in
 * m_Sprites so DestroyProjectile and CleanUp can remove them.
 */
using UnityEngine;
using System.Collections.Generic;

class powerUpMissile : PowerUpBase
{
    protected float m_Time;
    protected List<GameObject> m_Sprites = new List<GameObject> ();
    public float m_TimeDeltaSpawn = 0.3f;

	public powerUpMissile(int prob, float timeDelta, float duration)
	{
		m_Prob = prob;
        m_TimeDeltaSpawn = timeDelta;
		m_PowerUpType = EPowerUpType.Missile;
		m_PowerUpDuration = duration;
	}

    protected void LaunchProjectile()
	{
		GameObject shoot = 
			(GameObject)GameObject.Instantiate(Resources.Load("powerup/powerUpShoot/powerUpMissile"));
        shoot.transform.position = m_GameManager.m_PaddleComponent.m_PaddleRayComponent.transform.position;
        m_Sprites.Add(shoot);
	}

    public void DestroyProjectile(GameObject obj)
    {
        m_Sprites.Remove(obj);
        GameObject.Destroy(obj);
    }

	public override void OnStart()
	{
		base.OnStart();

        m_GameHudController.ShowPowerUp(EPowerUpType.Missile, false);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpBigShot);
        // The timer is reset here, so the first missile waits a full interval after pickup.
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
		if (m_GameManager.GetGameState() == GameManager.GameStates.Sticky)
		{
			m_Time += deltaTime;
			if (m_Time > m_TimeDeltaSpawn)
			{
				// The overshoot is carried over. With a 0.3 s interval and 0.2 s frames, the
				// second frame reaches 0.4, fires once and keeps 0.1. At most one missile spawns
				// per frame.
				m_Time = m_Time - m_TimeDeltaSpawn;
				LaunchProjectile();
			}
		}
	}

    public override void CleanUp ()
    {
        while (m_Sprites.Count > 0)
        {
            // DestroyProjectile removes the head entry from the list, so this loop ends once the
            // list is empty.
            DestroyProjectile (m_Sprites [0]);
        }
    }
}
