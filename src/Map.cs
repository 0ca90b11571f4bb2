/*
 * Serializable settings for one map: its text, allowed units, cinematic hooks, players, teams and
 * limits.
 */
using UnityEngine;

[System.Serializable]
public class Map
{
	public string mapName;
	public string mapDescription;
	public string terrain;
	public UnitPermission[] unitPermissions;
	public int storyCinematic;
	public int firstCinematic;
	public CinematicTrigger[] cinematics;
	public LegendEnum[] activeLegends;
	public PlayerStatus[] activePlayers;
	public int[] activeTeams;
	public LegendPowerSetting[] legendPowers;
	public int allowedDeaths;
	public int allowedTurns;
	
	public Map()
	{
		// -1 means there is no story or opening cinematic, and allowedTurns defaults to 3.
		this.storyCinematic = -1;
		this.firstCinematic = -1;
		this.allowedTurns = 3;
	}
}
