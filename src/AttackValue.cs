/*
 * Serializable data pairing a UnitType with damage and healing vectors and AI tuning values.
 */
using UnityEngine;

[System.Serializable]
public class AttackValue
{
	public UnitType VS;
	public Vector2 damage;
	public Vector2 healing;
	public float AI_weight = 1;
	public int AI_killincentive;


}
