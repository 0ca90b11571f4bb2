/*
 * Serializable wrapper around a sprite array, so it can be filled in Unity's inspector.
 */
using UnityEngine;


[System.Serializable]
public class  ArtSet {
	public Sprite[] sprites;
		}
