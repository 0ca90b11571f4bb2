/*
 * Serializable link from a portrait enum value to a texture path.
 */
using UnityEngine;

[System.Serializable]
public class CharacterPortrait
{
	public CharacterPortraitEnum whichPortrait;
	public string texturePath;
}
