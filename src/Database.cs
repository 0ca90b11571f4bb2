/*
 * Game-wide store that survives scene loads. On Awake it loads legend progress and audio settings,
 * then unlocks perks according to each legend's level. save turns every legend into one delimited
 * string, which goes to PlayerPrefs or is held in cloudData, and load parses the same format from
 * PlayerPrefs or from a supplied string. The last saved string is also mirrored into
 * androidCloudString, which AndroidCloudPrintout displays.
 */
using UnityEngine;

[System.Serializable]
public class Database : MonoBehaviour
{
	/// <summary>
	/// Holds a copy of the latest save string and is set on every save call.
	/// </summary>
	public string androidCloudString;
	public int levelsGained;
	public int unlockLegend;
	public bool cloudReady;
	public int maxLevel;
	public int activeChallengeChapter;
	public int activeStoryChapter;
	public bool returningFromStoryMode;
	public bool returningFromChallengeMode;
	public bool loadingSuspendedMap;
	public string suspendedMap;
	public bool firstClear;
	public int levelToLoad;
	public int lastStoryLegendSelected;
	public int lastChallengeLegendSelected;
	public float masterVolume;
	public float musicVolume;
	public float SFXVolume;
	public bool allUpgradesActive;
	public bool tabletMode;
	public LegendEnum soloLegend;
	public LegendEnum[] activeLegends;
	public PlayerStatus[] activePlayers;
	public int[] activeTeams;
	public LegendPowerSetting[] legendPowers;
	public int[] handicap;
	public string editorMap;
	public Map[] maps;
	public Cinematic[] cinematics;
	public CharacterPortrait[] portraits;
	public Legend[] legends;
	public bool thanksforplaying;
	public BasePrice[] baseUnitPrices;
	public VictoryCondition victoryCondition;
	public string cloudData;
	public int[] levelUpTable;
	
	public Database()
	{
		this.unlockLegend = -1;
		this.maxLevel = 40;
		this.activeChallengeChapter = -1;
		this.activeStoryChapter = -1;
		this.masterVolume = 1;
		this.musicVolume = 1;
		this.SFXVolume = 1;
		this.allUpgradesActive = true;
		this.cloudData = string.Empty;
	}
	
	public virtual void Awake()
	{
// Persists across scene changes, so later scenes can still find it as DATABASE.
UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
// An empty argument means read from PlayerPrefs. unlockPerks must run after this because it
// depends on the loaded levels.
this.load(string.Empty);
this.unlockPerks();
	}
	
	public virtual void unlockPerks()
	{
//this.legends.length = number of legends in database
var   i= 0;
while ((i < this.legends.Length))
{
// go inside current legend and gather the 'order' array
// the number of items in this array indicates how many perks that legends has
// the value for each element in that array indicates which perk the unit unlcoks at that level
// this could make it where even when a perk is locked, it is still taken away if the unit levels up and another perk is unlocked at an earlier index in the specialty order array
var   j= 0;
while ((j < this.legends[i].perkOrder.Length))
{
// A legend at level L unlocks the perks named by the first L entries of perkOrder. For example,
// level 2 with perkOrder {3,0,5} unlocks perks 3 and 0. This method only sets unlocked and never
// clears it.
if ((j < this.legends[i].level))
{
var   whichPerk= this.legends[i].perkOrder[j];
this.legends[i].perkList[whichPerk].unlocked = true;
}
j = (j + 1);
}
i = (i + 1);
}
	}
	
	public virtual void unlockStoryMode()
	{
// Each of the first three legends needs at least 24 story missions. A positive score on mission 23
// for any of them unlocks story mode for every legend from index 3 onward.
if ((((this.legends[0].storyMissions[23].score > 0) || (this.legends[1].storyMissions[23].score > 0)) || (this.legends[2].storyMissions[23].score > 0)))
{
var   i= 3;
while ((i < this.legends.Length))
{
this.legends[i].storyUnlocked = true;
i = (i + 1);
}
}
	}
	
	public virtual void save(bool toCloud)
	{
var   output= string.Empty;
var   thisLegendString= string.Empty;
var   scoreString= string.Empty;
var   i= 0;
while ((i < this.legends.Length))
{
// Each legend is written as level|xp|lastStory|lastChallenge|storyScores|challengeScores, with
// scores joined by '*' and legends by '@'. For example, level 5, xp 120, missions 2 and 0, story
// scores 3 and 1, and challenge score 0 give "5|120|2|0|3*1|0".
thisLegendString = (this.legends[i].level + ("|" + (this.legends[i].xp + ("|" + (this.legends[i].lastPlayedStoryMission + ("|" + (this.legends[i].lastPlayedChallengeMission + "|")))))));
scoreString = string.Empty;
var   j= 0;
while ((j < this.legends[i].storyMissions.Length))
{
if ((scoreString != string.Empty))
{
scoreString = (scoreString + "*");
}
scoreString = (scoreString + this.legends[i].storyMissions[j].score);
j = (j + 1);
}
thisLegendString = (thisLegendString + scoreString) + "|";
scoreString = string.Empty;
j = 0;
while ((j < this.legends[i].challengeMissions.Length))
{
if ((scoreString != string.Empty))
{
scoreString = (scoreString + "*");
}
scoreString = (scoreString + this.legends[i].challengeMissions[j].score);
j = (j + 1);
}
thisLegendString = (thisLegendString + scoreString);
if ((output != string.Empty))
{
output = (output + "@");
}
output = (output + thisLegendString);
i = (i + 1);
}
androidCloudString = output;
// Only local saves write PlayerPrefs, including the volumes and the last selected legends; cloud
// saves only set cloudData.
if ((toCloud == false))
{
PlayerPrefs.SetString("Data", output);
PlayerPrefs.SetFloat("Music", this.musicVolume);
PlayerPrefs.SetFloat("Sound", this.SFXVolume);
PlayerPrefs.SetInt("StoryLegend", this.lastStoryLegendSelected);
PlayerPrefs.SetInt("ChallengeLegend", this.lastChallengeLegendSelected);
PlayerPrefs.Save();
}
else
{
this.cloudData = output;
}
	}
	
	/// <summary>
	/// Writes only the music and sound volumes and leaves progress untouched.
	/// </summary>
	public virtual void saveOptionsOnly()
	{
PlayerPrefs.SetFloat("Music", this.musicVolume);
PlayerPrefs.SetFloat("Sound", this.SFXVolume);
PlayerPrefs.Save();
	}
	
	public virtual void load(string forcedData)
	{
var   data= string.Empty;
if ((forcedData == string.Empty))
{
if (PlayerPrefs.HasKey("Data"))
{
data = PlayerPrefs.GetString("Data");
}
}
else
{
data = forcedData;
}
// With no data the legends keep their current values, but the option keys below are still read.
if ((data != string.Empty))
{
var   tempArray= data.Split(new System.Char[] {char.Parse("@")});
var   i= 0;
// Legend i takes the i-th '@' segment, so segment order must match the legends array, there must
// be no more segments than legends, and each segment needs six '|' fields.
while ((i < tempArray.Length))
{
var   tempArray2= tempArray[i].Split(new System.Char[] {char.Parse("|")});
this.legends[i].level = UnityScript.Lang.UnityBuiltins.parseInt(tempArray2[0]);
this.legends[i].xp = UnityScript.Lang.UnityBuiltins.parseInt(tempArray2[1]);
this.legends[i].lastPlayedStoryMission = UnityScript.Lang.UnityBuiltins.parseInt(tempArray2[2]);
this.legends[i].lastPlayedChallengeMission = UnityScript.Lang.UnityBuiltins.parseInt(tempArray2[3]);
var   tempArray3= new string[] {};
var   j= 0;
if ((tempArray2[4] != string.Empty))
{
tempArray3 = tempArray2[4].Split(new System.Char[] {char.Parse("*")});
j = 0;
while ((j < tempArray3.Length))
{
// Story scores are written by position, so each one needs a matching story mission slot.
this.legends[i].storyMissions[j].score = UnityScript.Lang.UnityBuiltins.parseInt(tempArray3[j]);
j = (j + 1);
}
}
if ((tempArray2[5] != string.Empty))
{
tempArray3 = tempArray2[5].Split(new System.Char[] {char.Parse("*")});
j = 0;
while ((j < tempArray3.Length))
{
// if scores for challenge levels get added, make sure the actual amount of missions is checked for
if ((j < this.legends[i].challengeMissions.Length))
{
this.legends[i].challengeMissions[j].score = UnityScript.Lang.UnityBuiltins.parseInt(tempArray3[j]);
}
j = (j + 1);
}
}
i = (i + 1);
}
}
// Options are read whether or not progress data existed, and a missing key keeps the constructor
// default of 1 for the volumes.
if (PlayerPrefs.HasKey("Music"))
{
this.musicVolume = PlayerPrefs.GetFloat("Music");
}
if (PlayerPrefs.HasKey("Sound"))
{
this.SFXVolume = PlayerPrefs.GetFloat("Sound");
}
if (PlayerPrefs.HasKey("StoryLegend"))
{
this.lastStoryLegendSelected = PlayerPrefs.GetInt("StoryLegend");
}
if (PlayerPrefs.HasKey("ChallengeLegend"))
{
this.lastChallengeLegendSelected = PlayerPrefs.GetInt("ChallengeLegend");
}
	}
	
}
