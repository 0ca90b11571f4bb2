/// <summary>
/// When a werewolf is in wolf form.
/// </summary>
public enum WerewolfMode
{
	normal,
	dayOnly,
	nightOnly,
}
