/*
 * Serializable pairing of a unit type with its base price.
 */
using UnityEngine;

[System.Serializable]
public class BasePrice
{
	public UnitType whichUnit;
	public int price;
}
