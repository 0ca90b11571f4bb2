/*
 * Serializable per-slot state: shown portrait, active flag (true by default), transform, renderer
 * and a default position value.
 */
using UnityEngine;

[System.Serializable]
public class PortraitSlotBits
{
	public CharacterPortraitEnum activePortrait;
	public bool active = true;
	public Transform tran;
	public Renderer rend;
	public float defaultPosition;

}
