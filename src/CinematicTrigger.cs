/*
 * Serializable rule that selects a cinematic by round, faction or victory.
 */
using UnityEngine;

[System.Serializable]
public class CinematicTrigger
{
	public int whichCinematic;
	public int round;
	public int faction;
	public bool onVictory;
	
	public CinematicTrigger()
	{
		// -1 is the default for round and faction.
		this.round = -1;
		this.faction = -1;
	}
}
