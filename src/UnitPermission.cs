/*
 * Serializable array of allowed flags for one unit type.
 */
using UnityEngine;

[System.Serializable]
public class UnitPermission
{
	public UnitType whichUnit;
	public bool[] allowed;
}
