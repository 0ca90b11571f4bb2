/*
 * Serializable conditional priority change tied to a unit type; totalUnitCountLessThan defaults to
 * -1.
 */
using UnityEngine;

[System.Serializable]
public class PriorityAdjustment
{
	public bool alreadyHave;
	public bool enemyHas;
	public UnitType whichUnit;
	public int totalUnitCountLessThan = -1;
	public int adjustment;
}
