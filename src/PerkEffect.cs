/*
 * Serializable perk effect: which units it targets, its buff type and its power.
 */
using UnityEngine;

[System.Serializable]
public class PerkEffect
{
	public bool effectAllUnits;
	public bool effectAllHumans;
	public bool globalEffect;
	public UnitType unitType;
	public BuffType buffType;
	public float power;
}
