/// <summary>
/// Which of a hero's perks apply in a custom game.
/// </summary>
public enum LegendPowerSetting
{
	normal,
	off,
	all,
}
