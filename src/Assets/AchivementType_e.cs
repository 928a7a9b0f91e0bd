/*
 * The achievement kinds, in declared order from NoItems at 0.
 */
using UnityEngine;

public enum AchivementType_e
{
	NoItems,
	LifeKeeper,
	MedalCollector,
	MedalMaster,
	MeadowMaster,
	DesertMaster,
	RuinsMaster,
	VolcanoMaster,
	NoBallChange,
	GrandWizard
};
