/*
 * Serializable pairing of a unit type with the tiles listed for it.
 */
using UnityEngine;

[System.Serializable]
public class BuildPositions
{
	public UnitType unitType;
	public Tile[] validTiles;
}
