/*
 * Serializable row of a Grid, holding its tiles in the column array.
 */
using UnityEngine;

[System.Serializable]
public class Row
{
	public Tile[] column;
}
