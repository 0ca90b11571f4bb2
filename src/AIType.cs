/// <summary>
/// The AI routine that drives a unit.
/// </summary>
public enum AIType
{
	standard,
	doctor,
	snakeoil,
	wagon,
	engineer,
}
