using System.Linq;
using System.Collections.Generic;

class powerUpEasyMode : PowerUpBase
{
    public powerUpEasyMode(int prob, float duration)
    {
        m_Prob = prob;
        m_PowerUpType = EPowerUpType.Easy_Mode;
        m_PowerUpDuration = duration;
    }

    List<BlocComponent> m_ListBallIce = new List<BlocComponent>();

    List<BlocComponent> m_ListBallFire = new List<BlocComponent>();

    List<BlocComponent> m_ListBallEnergy = new List<BlocComponent>();

    public override void OnStart()
    {
        base.OnStart();

        m_GameHudController.ShowPowerUp(EPowerUpType.Easy_Mode, false);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpPickup);
        m_SoundManager.OnPlayOneShot(sfx_e.PoweUpEasySpell);

        m_ListBallIce = m_ListBallIce.Concat (m_BlockManager.GetBLocListByType(EMaterialType.Ice)).ToList ();
        m_ListBallFire = m_ListBallFire.Concat (m_BlockManager.GetBLocListByType(EMaterialType.Fire)).ToList ();
        m_ListBallEnergy = m_ListBallEnergy.Concat (m_BlockManager.GetBLocListByType(EMaterialType.Energy)).ToList ();

        foreach (BlocComponent _b in m_ListBallIce)
        {
            _b.SetMaterialType(EMaterialType.Normal);
        }

        foreach (BlocComponent _b in m_ListBallFire)
        {
            _b.SetMaterialType(EMaterialType.Normal);
        }

        foreach (BlocComponent _b in m_ListBallEnergy)
        {
            _b.SetMaterialType(EMaterialType.Normal);
        }
    }

    public override void OnStop()
    {
        base.OnStop();

        foreach (BlocComponent _b in m_ListBallIce)
        {
            _b.SetMaterialType (EMaterialType.Ice);
        }
        m_ListBallIce.Clear ();

        foreach (BlocComponent _b in m_ListBallFire)
        {
            _b.SetMaterialType (EMaterialType.Fire);
        }
        m_ListBallFire.Clear ();

        foreach (BlocComponent _b in m_ListBallEnergy)
        {
            _b.SetMaterialType (EMaterialType.Energy);
        }
        m_ListBallEnergy.Clear ();
    }

    public override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);
    }
}
