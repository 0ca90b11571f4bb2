/// <summary>
/// The map editor's brush, cycled with Tab.
/// </summary>
public enum PaintMode
{
	terrain,
	doodads,
	buildings,
	units,
	cinematicTiles,
	defend,
}
