/*
 * Sets a bonus label's localized text and font once at start, choosing the string key from the
 * bonus type.
 */
using UnityEngine;

public class BonusComponent : MonoBehaviour
{
	public BonusType m_Bonus;

	public tk2dTextMesh _name;

	private void Start()
	{
		switch (m_Bonus)
		{
		case BonusType.No_Colors:
			_name.text = LangComponent.control.GetString("BONUS_NOCOLOR");
			break;
		case BonusType.All_Block_Potion:
			_name.text = LangComponent.control.GetString("BONUS_POTIONS");
			break;
		case BonusType.Piercing_Ball:
			_name.text = LangComponent.control.GetString("BONUS_PIERCING");
			break;
		case BonusType.Missile:
			_name.text = LangComponent.control.GetString("BONUS_MISSILES");
			break;
		}
		// The font is applied for every bonus type, including ones with no case above, whose text
		// stays unchanged.
		_name.font = LangComponent.control.m_FontText;
	}
}
