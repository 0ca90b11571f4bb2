/// <summary>
/// Terrain of a tile; one digit in the map string.
/// </summary>
public enum TerrainType
{
	desert,
	road,
	cover,
	water,
	cliffs,
	rubble,
	total,
}
