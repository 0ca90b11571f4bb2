/*
 * Serializable pairing of a portrait slot with a character portrait value.
 */
using UnityEngine;

[System.Serializable]
public class PortraitCommand
{
	public PortraitSlot whichSlot;
	public CharacterPortraitEnum whichPortrait;
}
