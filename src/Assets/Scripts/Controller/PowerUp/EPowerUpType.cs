/*
 * The power-up kinds: None at 0, followed by twenty more in declared order.
 */
using UnityEngine;

public enum EPowerUpType
{
	None,
	Large_Beam,
	Medals_Rain,
	Slow_Down,
	Super_Ball,
	Shield,
	Mitraillette,
	Convert_Shots,
	Missile,
	Easy_Mode,
	Extra_Life,
	Speed_Up,
	Sticky_Ball,
	Piercing_Ball,
	Laser,
	Medal,
	Grimoire,
	Diamant,
	Coffre,
	YellowStar,
	BlueStar
};
