/*
 * Lists sound effects as enum members whose values count up from zero in declaration order, so
 * inserting a member shifts every later value.
 */
using UnityEngine;

public enum sfx_e 
{
	BallLost,
	BallLostAll,
	BallMagician,
	BallToggle,
	BallWall,
	BrickMiss,
	BrickHit,
	GameOverLoose,
	GameOverMedal,
	GameOverMedals,
	GameOverScore,
	GameOverWin,
	GameStart,
	GuiButton,
	GuiError,
	MedalPickUp,
	PoweUpBigShot,
	PoweUpConvertShot,
	PoweUpEasySpell,
	PoweUpLargeBeam,
	PoweUpNormalShot, 
	PoweUpPickup,
	PoweUpShield,
	PoweUpSlowDown,
	PoweUpSuperBall,
	PoweUpExtraLife
	
};
