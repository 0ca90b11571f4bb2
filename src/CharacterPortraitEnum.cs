/// <summary>
/// Index into Database.portraits; empty (0) shows no portrait.
/// </summary>
public enum CharacterPortraitEnum
{
	empty,
}
