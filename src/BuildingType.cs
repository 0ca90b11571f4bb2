/// <summary>
/// Building prefab index.
/// </summary>
public enum BuildingType
{
	saloon,
	settlement,
	steamworks,
	graveyard,
	total,
}
