using UnityEngine;

// Values start at 1: BonusGetController draws Random.Range(1, n + 1).
public enum BonusType
{
	Missile = 1,
	Piercing_Ball = 2,
	All_Block_Potion = 3,
	No_Colors = 4
};
