/*
 * Serializable sprite array, indexed per faction by AttackAnimation.colorSets.
 */
using UnityEngine;

[System.Serializable]
public class SpriteSet
{
	public Sprite[] sprites;
}
