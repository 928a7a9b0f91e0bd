/*
 * Easy-mode power-up. On start it records every Ice, Fire and Energy block the block manager
 * returns in a per-type list and turns each one Normal. On stop it gives each recorded block its
 * old type back and empties the lists. Duration and expiry come from PowerUpBase, which calls
 * OnStop when the window ends.
 */
using System.Linq;
using System.Collections.Generic;

class powerUpEasyMode : PowerUpBase
{
    /// <summary>
    /// prob and duration come from the caller; the type is fixed to Easy_Mode.
    /// </summary>
    public powerUpEasyMode(int prob, float duration)
    {
        m_Prob = prob;
        m_PowerUpType = EPowerUpType.Easy_Mode;
        m_PowerUpDuration = duration;
    }

    List<BlocComponent> m_IceBlocs = new List<BlocComponent>();

    List<BlocComponent> m_FireBlocs = new List<BlocComponent>();

    List<BlocComponent> m_EnergyBlocs = new List<BlocComponent>();

    public override void OnStart()
    {
        base.OnStart();

        m_GameHudController.ShowPowerUp(EPowerUpType.Easy_Mode, false);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpEasySpell);

        // Concat appends to the existing lists, so blocks converted by an earlier pickup in the
        // same window stay recorded and are still restored on stop.
        m_IceBlocs = m_IceBlocs.Concat (m_BlockManager.GetBLocListByType(EMaterialType.Ice)).ToList ();
        m_FireBlocs = m_FireBlocs.Concat (m_BlockManager.GetBLocListByType(EMaterialType.Fire)).ToList ();
        m_EnergyBlocs = m_EnergyBlocs.Concat (m_BlockManager.GetBLocListByType(EMaterialType.Energy)).ToList ();

        foreach (BlocComponent bloc in m_IceBlocs)
        {
            bloc.SetMaterialType(EMaterialType.Normal);
        }

        foreach (BlocComponent bloc in m_FireBlocs)
        {
            bloc.SetMaterialType(EMaterialType.Normal);
        }

        foreach (BlocComponent bloc in m_EnergyBlocs)
        {
            bloc.SetMaterialType(EMaterialType.Normal);
        }
    }

    public override void OnStop()
    {
        base.OnStop();

        foreach (BlocComponent bloc in m_IceBlocs)
        {
            bloc.SetMaterialType (EMaterialType.Ice);
        }
        // Emptied so the next activation records only the blocks present at that time.
        m_IceBlocs.Clear ();

        foreach (BlocComponent bloc in m_FireBlocs)
        {
            bloc.SetMaterialType (EMaterialType.Fire);
        }
        m_FireBlocs.Clear ();

        foreach (BlocComponent bloc in m_EnergyBlocs)
        {
            bloc.SetMaterialType (EMaterialType.Energy);
        }
        m_EnergyBlocs.Clear ();
    }

    /// <summary>
    /// Adds nothing to the base timing.
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);
    }
}
