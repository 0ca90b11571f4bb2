/// <summary>
/// Index into Database.legends; empty marks a seat without a hero.
/// </summary>
public enum LegendEnum
{
	Johnny = 0,
	Undertaker = 3,
	empty = 999,
}
