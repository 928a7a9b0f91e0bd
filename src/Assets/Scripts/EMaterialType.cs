/*
 * The four material types, with Normal as the default value 0.
 */
using UnityEngine;

public enum EMaterialType
{
	Normal,
	Energy,
	Fire,
	Ice
};
