/// <summary>
/// Where a unit is in its AI turn.
/// </summary>
public enum AIState
{
	waiting,
	moving,
	acting,
}
