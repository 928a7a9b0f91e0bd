/*
 * Holds inspector-tuned weights, durations and point values for in-game power-ups and bonus
 * pickups, and builds one PowerUpBase per power-up type in Start. Callers draw a type with
 * GetPowerUpDefinitionByDistribution or GetBonusByDistribution and drop it with SpawnPowerUp; the
 * falling object is tracked until DestroyOne or DestroyAll. OnSpawn activates a power-up, and
 * Update advances enabled power-ups only while the game is Playing or Sticky. Power-ups started as
 * infinite are recorded so that timed spawns of the same type do not restart them, and StopAll
 * decides whether they survive. Start must run first, since it fills m_PowerUps and creates the
 * infinite list.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class PowerUpManager: MonoBehaviour 
{
    /// <summary>
    /// Filled in Start; list order is also the order of the weight intervals in
    /// GetPowerUpDefinitionByDistribution.
    /// </summary>
    public List<PowerUpBase> m_PowerUps = new List<PowerUpBase>();
    /// <summary>
    /// Falling pickup objects created by SpawnPowerUp, kept so DestroyAll can remove every one
    /// still on screen.
    /// </summary>
    private List<GameObject> m_FallingPowerUp = new List<GameObject>();

    public GameManager m_GameManager;
    /// <summary>
    /// Relative weights, not percentages: a power-up's chance is its weight divided by the sum of
    /// the weights still allowed, and a weight of 0 is never chosen.
    /// </summary>
    [HeaderAttribute("PowerUp probabilities")]
    public int m_LargeBeamProb;
    public int m_MedalRainProb;
    public int m_SlowDownProb;
    public int m_SuperBallProb;
    public int m_ShieldProb;
    [TooltipAttribute("Fire balls")]
    public int m_MitrailletteProb;
    public int m_ConvertShootProb;
    public int m_MissileProb;
	
	[TooltipAttribute("No color")]
	public int m_EasyModeProb;
    public int m_ExtraLifeProb;
	
	public int m_SpeedUpProb;
	public int m_StickyBallProb;
	public int m_PiercingBallProb;
	public int m_LaserProb;
	
    /// <summary>
    /// m_BonusProb is a percentage gate checked before any bonus is picked; the six weights after
    /// it are relative, like the power-up weights.
    /// </summary>
    [TooltipAttribute("Probabilité pour qu'un bloc sans powerUp porte un des bonus ci-dessous.")]
    [HeaderAttribute("Bonus point/xp probabilities")]
    [RangeAttribute(0,100)]
    public int m_BonusProb;
	public int m_MedalProb;
    public int m_GrimoireProb;
    public int m_DiamantProb;
    public int m_CoffreProb;
    public int m_YellowStarProb;
    public int m_BlueStarProb;

    [HeaderAttribute("Durations")]
    public float m_LargeBeamDuration;
    public float m_MedalRainDuration;
    public float m_SlowDownDuration;
    public float m_SuperBallDuration;
    public float m_ShieldDuration;
    public float m_MitrailletteDuration;
    public float m_ConvertShootDuration;
    public float m_MissileDuration;
    public float m_EasyModeDuration;
    public float m_SpeedUpDuration;
    public float m_StickyBallDuration;
    public float m_PiercingBallDuration;
    public float m_LaserDuration;
    
    /// <summary>
    /// Passed as the second constructor argument of the Mitraillette, ConvertShoot and Missile
    /// power-ups.
    /// </summary>
    [HeaderAttribute("Spawn time")]
    public float ConvertShootTimeSpawn = 0.5f;
    public float MitrailletteTimeSpawn = 0.5f;
    public float MissileTimeSpawn = 0.5f;

    /// <summary>
    /// Returned by GetPowerUpPoints; Medal has no entry there and scores 0.
    /// </summary>
    [HeaderAttribute("Points")]
    public int m_GrimoirePoints;
    public int m_DiamantPoints;
    public int m_CoffrePoints;
    public int m_YellowStarPoints;
    public int m_BlueStarPoints;

    [HeaderAttribute("Others")]
    public GameObject m_PowerUpShieldSpell;
    public float m_FallingSpeed;
	
    /// <summary>
    /// Types started as infinite. It is null until Start runs and is replaced by an empty list in
    /// StopAll(true). A type appears again each time OnSpawn marks it infinite.
    /// </summary>
    private List<EPowerUpType> m_InifnitePowerUp;
    internal List<EPowerUpType> InfinitePowerUp
    {
        get { return m_InifnitePowerUp; }
    }

    /** Ici additionne les defaults PowerUp for spawn to display the probability to particular powerup.
     */
    void Start()
    {   
        // Entries are appended to whatever m_PowerUps already holds. ExtraLife gets only a weight,
        // while the three shooting types also get their spawn time.
        m_PowerUps.Add(new powerUpLargeBeam(m_LargeBeamProb, m_LargeBeamDuration));
        m_PowerUps.Add(new powerUpMedalRain(m_MedalRainProb, m_MedalRainDuration));
        m_PowerUps.Add(new powerUpSlowDown(m_SlowDownProb, m_SlowDownDuration));
        m_PowerUps.Add(new powerUpSuperBall(m_SuperBallProb, m_SuperBallDuration));
        m_PowerUps.Add(new powerUpShield(m_ShieldProb, m_ShieldDuration));
        
        m_PowerUps.Add(new powerUpMitraillette(m_MitrailletteProb, MitrailletteTimeSpawn, m_MitrailletteDuration));
        m_PowerUps.Add(new powerUpConvertShoot(m_ConvertShootProb, ConvertShootTimeSpawn, m_ConvertShootDuration));
        m_PowerUps.Add(new powerUpMissile(m_MissileProb, MissileTimeSpawn, m_MissileDuration));

        m_PowerUps.Add(new powerUpEasyMode(m_EasyModeProb, m_EasyModeDuration));
        m_PowerUps.Add(new powerUpExtraLife(m_ExtraLifeProb));

        m_PowerUps.Add(new PowerUpSpeedUp(m_SpeedUpProb, m_SpeedUpDuration));
        m_PowerUps.Add(new powerUpStickyBall(m_StickyBallProb, m_StickyBallDuration));
        m_PowerUps.Add(new PowerUpPiercingBall(m_PiercingBallProb, m_PiercingBallDuration));
        m_PowerUps.Add(new PowerUpLaser(m_LaserProb, m_LaserDuration));
    
		// Created here, so OnSpawn and StopAll(false) depend on Start having run.
		m_InifnitePowerUp = new List<EPowerUpType>();
    }
	
	/** Call to this method in the manager after Awake() method.
	 */
	internal void Init()
	{
		// Hides the shield spell object at level setup.
		PlayerControls.ActiveGO(m_PowerUpShieldSpell, false);
	}

    /// <summary>
    /// Get The PowerUp definition by Distribution Prob.
    /// </summary>
    /// <returns>EPowerUpType.</returns>
    public EPowerUpType GetPowerUpDefinitionByDistribution(float value, List<PowerUpBase> forbiddenPowerUp = null)
    {
        EPowerUpType type = EPowerUpType.None;

        // Sums the weights of every power-up into prob and works on a copy of the list, so
        // exclusions never touch m_PowerUps.
        float prob = 0;
        List<PowerUpBase> powerUps = new List<PowerUpBase>();
        
        foreach (PowerUpBase powerUp in m_PowerUps)
        {
            powerUps.Add(powerUp);
            prob += powerUp.m_Prob;
        }

        // Calcul les powerUp pris ou non en fonction des tentatives 
 		if (forbiddenPowerUp != null)
        {
            // Exclusions match by runtime class: an entry of the same class is dropped and its
            // weight subtracted from the total.
            foreach (PowerUpBase powerUpForbidden in forbiddenPowerUp)
            {
                for (int i = 0; i < powerUps.Count(); i++)
                {
                    if (powerUps[i].GetType() == powerUpForbidden.GetType())
                    {
                        prob -= powerUps[i].m_Prob;
                        powerUps.RemoveAt(i);
                    }
                }
            }
        }
		
        int total = 0;
        // value is expected in [0,1) and is scaled to the remaining total. Example: weights
        // LargeBeam 10, MedalRain 5, SlowDown 5, others 0 give a total of 20; value 0.6 scales to
        // 12, skips [0,10) and lands in [10,15), the MedalRain entry. Zero-weight entries have
        // empty intervals. A scaled value at or past the total, or a total of 0, returns None.
        value *= prob;
        
        foreach (PowerUpBase powerUp in powerUps)
        {
            if (value >= total && value < total + powerUp.m_Prob)
            {   
                type = powerUp.m_PowerUpType;
                break;
            }
            total += powerUp.m_Prob;
        }
        
        return type;
    }

    /// <summary>
    /// Get Bonus by ditribution.
    /// </summary>
    /// <returns>EPowerUpType.</returns>
    public EPowerUpType GetBonusByDistribution(float value)
    {
        EPowerUpType type = EPowerUpType.None;

        // First gate: value * 100 against m_BonusProb. With m_BonusProb 30, value 0.25 gives 25
        // and continues, while 0.4 gives 40 and returns None; with m_BonusProb 0 only a value of 0
        // or less passes.
        if (value * 100 > m_BonusProb)
        {
            return type;
        }
        
        // A fresh random number picks the bonus, so the gate value does not bias which bonus is
        // chosen.
        value = UnityEngine.Random.value;

        List<EPowerUpType> powerUpsBonus = new List<EPowerUpType>();
        
        powerUpsBonus.Add(EPowerUpType.Grimoire);
        powerUpsBonus.Add(EPowerUpType.Diamant);
        powerUpsBonus.Add(EPowerUpType.Coffre);
        powerUpsBonus.Add(EPowerUpType.YellowStar);
        powerUpsBonus.Add(EPowerUpType.BlueStar);
		powerUpsBonus.Add(EPowerUpType.Medal);

        // Same cumulative walk as for power-ups, over Grimoire, Diamant, Coffre, YellowStar,
        // BlueStar, Medal in that order. Example: weights 1, 1, 2, 0, 0, 4 give a total of 8; a
        // draw of 0.5 scales to 4, passes [0,1), [1,2), [2,4) and lands in Medal's [4,8). If every
        // weight is 0, None is returned.
        float prob = 0;
        prob += GetProbBonus(EPowerUpType.Grimoire);
        prob += GetProbBonus(EPowerUpType.Diamant);
        prob += GetProbBonus(EPowerUpType.Coffre);
        prob += GetProbBonus(EPowerUpType.YellowStar);
        prob += GetProbBonus(EPowerUpType.BlueStar);
		prob += GetProbBonus(EPowerUpType.Medal);
		
        int total = 0;
        value *= prob;
        
        foreach (EPowerUpType powerUp in powerUpsBonus)
        {
            if (value >= total && value < total + GetProbBonus(powerUp))
            {   
                type = powerUp;
                break;
            }
            total += GetProbBonus(powerUp);
        }

        return type;
    }
    
    /// <summary>
    /// Get Prob Bonus by EPowerUpType.
    /// </summary>
    /// <returns>int.</returns>
    private int GetProbBonus(EPowerUpType powerUpType)
    {
        // Maps each of the six bonus types to its weight; any other type weighs 0.
        switch(powerUpType)
        {
            case EPowerUpType.Grimoire:
                return m_GrimoireProb;
            case EPowerUpType.Diamant:
                return m_DiamantProb;
            case EPowerUpType.Coffre:
                return m_CoffreProb;
            case EPowerUpType.YellowStar:
                return m_YellowStarProb;
			case EPowerUpType.Medal:
				return m_MedalProb;
            case EPowerUpType.BlueStar:
                return m_BlueStarProb;
            default :
                return 0;
        }
    }

    /// <summary>
    /// Get Points for the current EPowerUpType.
    /// </summary>
    /// <returns>int.</returns>
    public int GetPowerUpPoints(EPowerUpType powerUpType)
    {
        // Medal is not listed, so it and every power-up type score 0.
        switch(powerUpType)
        {
            case EPowerUpType.Grimoire:
                return m_GrimoirePoints;
            case EPowerUpType.Diamant:
                return m_DiamantPoints;
            case EPowerUpType.Coffre:
                return m_CoffrePoints;
            case EPowerUpType.YellowStar:
                return m_YellowStarPoints;
            case EPowerUpType.BlueStar:
                return m_BlueStarPoints;
            default :
                return 0;
        }
    }


    /// <summary>
    /// Spawn the powerUp to the current ball.
    /// </summary>
    /// <returns>void.</returns>
    public void SpawnPowerUp(EPowerUpType powerUpType, Vector3 position)
    {
        GameObject powerUp = null;
        
        // Each type loads its prefab from Resources by path. A type with no case, such as None,
        // leaves powerUp null, and nothing is spawned or tracked.
        switch (powerUpType)
        {
            case EPowerUpType.Missile:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpMissile"));
                break;
            case EPowerUpType.Convert_Shots:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpConvertShoot"));
                break;
			case EPowerUpType.Easy_Mode:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpEasyMode"));
                break;
            case EPowerUpType.Extra_Life:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpExtraLife"));
                break;                
            case EPowerUpType.Large_Beam:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpLargeBeam"));
                break;
            case EPowerUpType.Medal:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpMedal"));
                break;
            case EPowerUpType.Medals_Rain:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpMedalRain"));
                break;
            case EPowerUpType.Shield:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpShield"));
                break;
            case EPowerUpType.Mitraillette:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpMitraillette"));
                break;
            case EPowerUpType.Slow_Down:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpSlowDown"));
                break;
            case EPowerUpType.Super_Ball:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpSuperBall"));
                break;
			case EPowerUpType.Speed_Up:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpSpeedUp"));
                break;
			case EPowerUpType.Sticky_Ball:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpStickyBall"));
                break;
			case EPowerUpType.Piercing_Ball:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpPiercingBall"));
                break;				
			case EPowerUpType.Laser:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpLaser"));
                break;
            case EPowerUpType.Grimoire:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpGrimoire"));
                break;
            case EPowerUpType.Diamant:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpDiamant"));
                break;
            case EPowerUpType.Coffre:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpCoffre"));
                break;
            case EPowerUpType.YellowStar:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpYellowStar"));
                break;
            case EPowerUpType.BlueStar:
                powerUp = (GameObject)Instantiate(Resources.Load("powerup/powerUpFalling/powerUpBlueStar"));
                break;
        }
        
        if (powerUp)
        {
            m_FallingPowerUp.Add(powerUp);
            // Keeps x and y and places the object one unit lower on z than the given position.
            powerUp.transform.position = new Vector3(position.x, position.y, position.z - 1);
        }
    }

    /// <summary>
    /// Destroy One.
    /// </summary>
    public void DestroyOne(GameObject obj)
    {
        // Removed from the list before it is destroyed, so DestroyAll's loop shrinks on every
        // pass.
        m_FallingPowerUp.Remove(obj);
        Destroy(obj);
    }
    
    /// <summary>
    /// Stop The PowerUp at the end of the level.
    /// We can checked that powerUp is infinite, if true we isn't stop.
    /// </summary>
    public void StopAll(bool evenInfiniteOnes)
    {
        // With evenInfiniteOnes, the infinite list is reset and every enabled power-up is stopped.
        // Without it, enabled infinite power-ups keep running and the list is kept, so later timed
        // spawns of those types still do not restart them.
        if (evenInfiniteOnes)
        {
            m_InifnitePowerUp = new List<EPowerUpType>();
        }
		foreach (PowerUpBase powerUp in m_PowerUps)
        {
            if (evenInfiniteOnes)
            {
                if (powerUp.m_IsEnable)
                {
                    powerUp.OnStop();
                }
            }
            else
            {
                if (powerUp.m_IsEnable && powerUp.m_IsInfinite == false)
                {
                    powerUp.OnStop();
                }
            }
		}
    }
	
	/// <summary>
	/// Destroy All object that fall on the screen.
	/// </summary>
	public void DestroyAll()
	{
		// Each DestroyOne removes index 0, so the loop ends after Count passes.
		while (m_FallingPowerUp.Count > 0)
		{
			DestroyOne(m_FallingPowerUp[0]);
		}
	}

    /// <summary>
    /// Call whene the user touch in 
    /// </summary>
    public void OnSpawn(EPowerUpType powerUpType, bool isInifinite = false)
    {
		// The type must be one created in Start; for any other, GetPowerUpByType returns null and
		// the next line throws.
		PowerUpBase powerUpSelected = GetPowerUpByType(powerUpType);
        // OR-assignment: once a power-up is marked infinite, a later timed spawn does not clear
        // the flag.
        powerUpSelected.m_IsInfinite |= isInifinite;
        
        // An infinite spawn is recorded and always started. A timed spawn starts only if its type
        // is not in the infinite list, so it cannot restart an infinite one.
        if (isInifinite)
        {
            m_InifnitePowerUp.Add(powerUpSelected.m_PowerUpType);
            powerUpSelected.OnStart();
        }
        else if (!m_InifnitePowerUp.Contains(powerUpSelected.m_PowerUpType))
        {
            powerUpSelected.OnStart();
        }
    }

    /// <summary>
    /// Call When the Unity do update().
    /// </summary>
	void Update()
	{
        // Timers advance only while Playing or Sticky, so enabled power-ups are frozen in any
        // other game state; disabled ones are skipped.
        if (m_GameManager.GetGameState() == GameManager.GameStates.Playing || m_GameManager.GetGameState() == GameManager.GameStates.Sticky)
        {
			float deltatime = Time.deltaTime;
	        foreach (PowerUpBase powerUp in m_PowerUps)
	        {
	            if (powerUp.m_IsEnable)
	            {
	                powerUp.OnUpdate(deltatime);
	            }
	        }
		}
	}

	/// <summary>
	/// Call when you want to clean up all the power up.
	/// </summary>
	public void CleanUp()
	{
		// Called on every power-up, enabled or not.
		foreach (PowerUpBase powerUp in m_PowerUps)
		{
			powerUp.CleanUp();
		}
	}
	
	/// <summary>
	/// Get the power up by type.
	/// </summary>
	/// <returns>The power up by type.</returns>
	/// <param name="powerUpType">Power up type.</param>
	public PowerUpBase GetPowerUpByType(EPowerUpType powerUpType)
	{
		// Linear search returning the first entry of that type, or null when none matches.
		foreach (PowerUpBase powerUp in m_PowerUps)
		{
			if (powerUp.m_PowerUpType == powerUpType)
			{
				return powerUp;
			}
		}
		return null;
	}
}
