/// <summary>
/// Who plays a seat; a number in the map string.
/// </summary>
public enum PlayerStatus
{
	player,
	AI,
	empty,
	defeated,
}
