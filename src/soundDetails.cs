/*
 * Serializable sound entry holding a name, candidate clips, pitch range and volume.
 */
using UnityEngine;


[System.Serializable]
public class soundDetails{
	public string soundName;
	public AudioClip[] theAudio;
	public Vector2 pitchRange;
	public float theVolume;
	}
