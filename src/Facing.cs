/*
 * Serializable bundle of renderers, animators, transforms, art sets and particles for one facing
 * direction; werewolfCutoff defaults to -1.
 */
using UnityEngine;

[System.Serializable]
public class Facing
{
	public FacingDirection facingDirection;
	public int werewolfCutoff = -1;
	public SpriteRenderer[] renderers;
	public Animator[] animator;
	public Transform[] myTransform;
	public ArtSet[] artSets;
	public int attackAnimation;
	public ParticleSystem[] particles;
}
