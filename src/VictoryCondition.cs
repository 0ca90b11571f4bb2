/// <summary>
/// How a battle is won.
/// </summary>
public enum VictoryCondition
{
	lastTeamStanding,
	soloMission,
	defeat2and4,
	defeatAll,
}
