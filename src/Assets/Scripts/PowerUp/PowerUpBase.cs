/*
 * Base for timed power-ups. It takes the shared managers from the scene object named "GameManager"
 * and keeps its own active window. OnStart opens or extends the window. OnUpdate advances a
 * private clock by the delta it is given and calls OnStop once that clock passes the end time.
 * OnStop puts the HUD back to the latest infinite power-up, or hides it. Subclasses override these
 * hooks and call the base versions.
 */
using UnityEngine;

public class PowerUpBase
{
    protected GameManager m_GameManager;
    protected BlocManager m_BlockManager;
    protected SoundManager m_SoundManager;
    protected GameHudController m_GameHudController;

    public EPowerUpType m_PowerUpType;
    public bool m_IsEnable;

    public float m_PowerUpStartTime;
    public float m_PowerUpCurrentTime;
    public float m_PowerUpEndTime;
    public float m_PowerUpDuration;
    public int m_Prob;
    public bool m_IsInfinite;
    
    /// <summary>
    /// Needs an object named "GameManager" in the scene at construction time; otherwise Find
    /// returns null and GetComponent throws.
    /// </summary>
    public PowerUpBase()
    {
        m_IsEnable = false;

        GameObject gameManagerObject = GameObject.Find("GameManager");

        m_GameManager = gameManagerObject.GetComponent<GameManager>();
        m_BlockManager = gameManagerObject.GetComponent<BlocManager>();
        m_SoundManager = gameManagerObject.GetComponent<SoundManager>();
        m_GameHudController = gameManagerObject.GetComponent<GameHudController>();
    }

    public virtual void OnStart()
    {
        m_GameHudController.m_PowerUp.Stop();

        if (m_IsEnable)
        {
            // Picking up again while active extends the end by one duration without resetting the
            // start. For example, with duration 10 active since t=0, a pickup at t=4 moves the end
            // from 10 to 20.
            m_PowerUpEndTime += m_PowerUpDuration;
        }
        else
        {
            // Time.time only seeds the clock; after that m_PowerUpCurrentTime advances by the
            // deltas passed to OnUpdate.
            m_PowerUpStartTime = Time.time;
            m_PowerUpEndTime = m_PowerUpStartTime + m_PowerUpDuration;
            m_PowerUpCurrentTime = m_PowerUpStartTime;

            m_IsEnable = true;
        }

        switch (m_PowerUpType)
        {
            // These two types get no HUD icon here.
            case EPowerUpType.Shield:
            case EPowerUpType.Extra_Life:
                break;
            default:
                m_GameHudController.ShowPowerUp(m_PowerUpType, false);
                break;
        }
    }

    public virtual void OnStop()
    {
        m_IsEnable = false;
        m_IsInfinite = false;
        if (m_GameManager.m_PowerUpManager.InfinitePowerUp.Count != 0)
        {
            // The last entry of InfinitePowerUp is shown in place of this one.
            m_GameHudController.ShowPowerUp(m_GameManager.m_PowerUpManager.InfinitePowerUp[m_GameManager.m_PowerUpManager.InfinitePowerUp.Count-1], false);

        }
        else
        {
            m_GameHudController.HidePowerUp();

        }

    }

    public virtual void OnUpdate(float deltaTime)
    {
        // Infinite power-ups never expire through this method.
        if (m_IsEnable==false || m_IsInfinite== true)
        {
            return;
        }

        if (m_PowerUpCurrentTime > m_PowerUpEndTime)
        {
            OnStop();
        }
        else
        {
            // In the final second the icon is re-shown with true, but only while the HUD's
            // m_PowerUp isn't already playing, so it isn't restarted every frame.
            if (m_PowerUpEndTime - m_PowerUpCurrentTime < 1 && !m_GameHudController.m_PowerUp.Playing)
            {
                m_GameHudController.ShowPowerUp(m_PowerUpType, true);
            }

            // The clock advances after the check, so the stop happens on the first update after it
            // exceeds the end.
            m_PowerUpCurrentTime += deltaTime;
        }


    }

    public virtual void CleanUp ()
    {
    }
}
