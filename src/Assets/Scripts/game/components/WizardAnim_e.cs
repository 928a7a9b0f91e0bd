/*
 * Four wizard animations: idle, and the large beam's start, end and idle.
 */
using UnityEngine;

public enum WizardAnim_e
{
	idle,
	largeBeamStart,
	largeBeamEnd,
	largeBeamIdle
};
