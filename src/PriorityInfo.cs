/*
 * Serializable priority settings: a base of 10 by default, a build penalty and a list of
 * PriorityAdjustment entries.
 */
using UnityEngine;

[System.Serializable]
public class PriorityInfo
{
	
	public int basePriority = 10;
	public int buildPenalty;
	
	public PriorityAdjustment[] adjustments;


}
