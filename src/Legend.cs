/*
 * Serializable record for one playable legend: fixed data such as names, music and perks, plus
 * level, xp, last-played missions and mission scores, which Database saves and loads.
 */
using UnityEngine;

[System.Serializable]
public class Legend
{
	public string name;
	public string shortName;
	public int level;
	public int xp;
	public bool storyUnlocked;
	public StoryMission[] storyMissions;
	public StoryMission[] challengeMissions;
	public int lastPlayedStoryMission;
	public int lastPlayedChallengeMission;
	public int unitPrefab;
	public string description;
	public CharacterPortraitEnum portrait;
	public string music;
	public float musicVolumeAdjust;
	public Perk[] perkList;
	/// <summary>
	/// Perk indices in unlock order, read by Database.unlockPerks.
	/// </summary>
	public int[] perkOrder;
	public string productID;
	
	public Legend()
	{
		this.storyUnlocked = true;
		this.musicVolumeAdjust = (float)0.35;
	}
}
