/*
 * Serializable cinematic step: dialog, portrait commands, tile action, delay and sound index.
 */
using UnityEngine;

[System.Serializable]
public class CinematicStep
{
	public string dialogString;
	public PortraitCommand[] portraitCommands;
	public TileAction tileAction;
	public Vector2 cinematicTile;
	public float stepDelay;
	public int soundTrigger;
	
	public CinematicStep()
	{
		// A sound index of -1 marks a step with no sound.
		this.soundTrigger = -1;
	}
}
