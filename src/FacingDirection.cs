/// <summary>
/// Which way a unit faces; facings holds south, north, side and special art.
/// </summary>
public enum FacingDirection
{
	south,
	north,
	east,
	west,
	special,
}
