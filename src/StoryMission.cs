/*
 * Serializable mission entry holding a map number and a saved score.
 */
using UnityEngine;

[System.Serializable]
public class StoryMission
{
	public int map;
	public int score;
}
