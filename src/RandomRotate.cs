/*
 * Serializable link between a transform and a min/max float range.
 */
using UnityEngine;

[System.Serializable]
public class RandomRotate {
	public Transform tran;
	public float min;
	public float max;

}
