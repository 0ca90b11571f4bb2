/*
 * Turns every Animator in waterAnimations on or off together through toggleAnimation.
 */
using UnityEngine;

[System.Serializable]
public class TileAnimationInfo : MonoBehaviour
{
	public Animator[] waterAnimations;

	public virtual void toggleAnimation (bool trueOrFalse)
	{
		for(var i = 0; i < waterAnimations.Length; i++)
		{
			waterAnimations[i].enabled = trueOrFalse;
		}
	}
}
