/*
 * Picks a random bonus number, shows only the matching BonusComponent while the panel is enabled,
 * and grants that bonus as a permanent power-up when the panel is disabled.
 */
using UnityEngine;

public class BonusGetController : MonoBehaviour 
{
    public GameManager m_Manager;
	
	public tk2dTextMesh m_Title;
	public BonusComponent[] m_AllBonus;
	
	public tk2dTextMesh m_TextPlay;
		
	private int m_ChoosenBonus;
	public void ChoosePowerUp()
	{
        // The integer Random.Range excludes its upper bound, so with three bonuses the result is
        // 1, 2 or 3, which is compared against each component's m_Bonus value.
        m_ChoosenBonus = Random.Range(1, m_AllBonus.Length + 1);
	}
    void Start()
    {
		m_Title.font = LangComponent.control.m_FontText;
		m_TextPlay.font = LangComponent.control.m_FontText;
		
        m_Title.text = LangComponent.control.GetString("BONUS_GET");
		m_TextPlay.text = LangComponent.control.GetString("OBJECTIVE_CONTINUE");
    }
	
	void OnEnable()
	{
		// Uses whatever ChoosePowerUp last stored, so it has to be called before the panel is
		// enabled.
		for(int i = 0; i<m_AllBonus.Length; i++)
		{
		    PlayerControls.ActiveGO(m_AllBonus[i].gameObject, (int)m_AllBonus[i].m_Bonus == m_ChoosenBonus); 
		}
	}
	
	
	void OnDisable()
	{
		// Disabling the panel is what applies the bonus.
		m_Manager.EnablePermanentPowerUp((BonusType)m_ChoosenBonus);
	}
}
