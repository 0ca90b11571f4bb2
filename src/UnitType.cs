/// <summary>
/// Unit prefab index; the values between the named units and LEGEND are the heroes' own units, LEGEND the slot a faction's hero fills.
/// </summary>
public enum UnitType
{
	gunslinger,
	rifleman,
	posse,
	slayer,
	snakeoil,
	wagon,
	werewolf,
	biplane,
	gyrocopter,
	zeppelin,
	ghoul,
	ghoulpack,
	ghast,
	warlock,
	vampire,
	mcgraw,
	romanov,
	dutch,
	LEGEND = 30,
	total,
}
