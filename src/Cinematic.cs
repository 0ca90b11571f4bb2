/*
 * Serializable named cinematic made up of an array of steps.
 */
using UnityEngine;

[System.Serializable]
public class Cinematic
{
	public string cinematicLabel;
	public CinematicStep[] steps;
}
