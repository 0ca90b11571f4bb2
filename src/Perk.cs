/*
 * Serializable perk holding a name, description, unlock flag and effects.
 */
using UnityEngine;

[System.Serializable]
public class Perk
{
	public string name;
	public string description;
	public bool unlocked;
	public PerkEffect[] effects;
}
