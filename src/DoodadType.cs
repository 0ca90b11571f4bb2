/// <summary>
/// Doodad prefab index.
/// </summary>
public enum DoodadType
{
	dust_large,
	total,
}
