/*
 * Serializable holder of a float price-modifier array and an int priority array.
 */
using UnityEngine;

[System.Serializable]
public class PriceList
{
	public float[] priceMod;
	public int[] priority;
}
