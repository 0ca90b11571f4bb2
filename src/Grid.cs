/*
 * Serializable two-level tile layout: an array of Row, each holding its Tile objects in column.
 */
using UnityEngine;

[System.Serializable]
public class Grid
{
	public Row[] row;
}
