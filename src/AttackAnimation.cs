/*
 * Plays a reusable attack animation. Play recolors the sprite renderers from one faction's sprite
 * set, moves the object to a position, sets the facing on the flipper transforms and restarts
 * every animator at its "start" state; Stop parks the object off-screen and disables the
 * animators. The animators are also switched off half a second after Awake. playSound and the
 * trigger methods forward to the sound pool and effect objects shared through the MOTHERBRAIN
 * component, aiming muzzle effects by muzzleOrientation and the facing recorded by Play.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AttackAnimation : MonoBehaviour
{
	public float damageDelay;
	public float finishDelay;
	public MotherBrain motherBrain;
	public Transform myTransform;
	public Transform[] flippers;
	public Animator[] myAnimator;
	public SpriteRenderer[] renderers;
	public SpriteSet[] colorSets;
	/// <summary>
	/// Y rotation in degrees given to muzzle effects when unflipped; flipped facing adds 180.
	/// </summary>
	public float muzzleOrientation;
	/// <summary>
	/// Set by Play on this object and on any AttackAnimation found on a flipper, then read by the
	/// muzzle triggers to choose the effect rotation.
	/// </summary>
	private bool currentlyFlipped;
	public Transform effectPivot;
	public Transform effectPivot2;
	
	public virtual void Awake()
	{
			if(GameObject.Find("MOTHERBRAIN"))
			{
					motherBrain = (MotherBrain) GameObject.Find("MOTHERBRAIN").GetComponent(typeof(MotherBrain));
			}
// The animators are disabled after a 0.5 s delay rather than at once; Play enables them again.
StartCoroutine(this.turnOffAnimators());
	}
	
	public virtual IEnumerator turnOffAnimators()
	{
yield return new WaitForSeconds(0.5f);
var   i= 0;
while ((i < this.myAnimator.Length))
{
this.myAnimator[i].enabled = false;
i = (i + 1);
}
	}
	
	public virtual void Play(Vector3 where, int faction, bool flip)
	{
var   i= 0;
int   numSprites;
// Renderers may outnumber the sprites. With n sprites, renderer i uses sprite i, i-n or i-2n, so
// one set serves up to three copies; for example, with n=4, renderer 9 gets sprite 1. This assumes
// no more than 3n renderers, and faction is 1-based, so faction 1 reads colorSets[0].
while ((i < this.renderers.Length))
{
// iterate through the sprite renderers on this gameobject and assign new sprites from the array
numSprites = this.colorSets[(faction - 1)].sprites.Length;
if ((i >= (numSprites * 2)))
{
this.renderers[i].sprite = this.colorSets[(faction - 1)].sprites[(i - (numSprites * 2))];
}
else if ((i >= numSprites))
{
this.renderers[i].sprite = this.colorSets[(faction - 1)].sprites[(i - numSprites)];
}
else
{
this.renderers[i].sprite = this.colorSets[(faction - 1)].sprites[i];
}
i = (i + 1);
}
this.myTransform.position = where;
if (flip)
{
this.currentlyFlipped = true;
i = 0;
while ((i < this.flippers.Length))
{
// Flipping sets scale x to exactly -1, so any other x magnitude on a flipper is replaced.
var   a= -1;
var   flipScale= this.flippers[i].localScale;
flipScale.x = a;
this.flippers[i].localScale = flipScale;
// A flipper that carries its own AttackAnimation gets the same facing flag, so its muzzle triggers
// match this one.
var   flipper= this.flippers[i].GetComponent(typeof(AttackAnimation)) as AttackAnimation;
if (flipper)
{
flipper.currentlyFlipped = true;
}
i = i + 1;
}
}
else
{
this.currentlyFlipped = false;
i = 0;
while ((i < this.flippers.Length))
{
var   b= 1;
var   flipScale= this.flippers[i].localScale;
flipScale.x = b;
this.flippers[i].localScale = flipScale;
var   flipper= this.flippers[i].GetComponent(typeof(AttackAnimation)) as AttackAnimation;
if (flipper)
{
flipper.currentlyFlipped = false;
}
i = i + 1;
}
}
i = 0;
while ((i < this.myAnimator.Length))
{
this.myAnimator[i].enabled = true;
// Replays layer 0 from normalized time 0, so a reused object always starts the animation from the
// beginning.
this.myAnimator[i].Play("start", 0, 0);
i = (i + 1);
}
	}
	
	public virtual void Stop()
	{
// The object is parked at (-10, 0, -10) instead of being deactivated.
this.myTransform.position = new Vector3(-10, 0, -10);
var   i= 0;
while ((i < this.myAnimator.Length))
{
this.myAnimator[i].enabled = false;
i = (i + 1);
}
	}
	
	public virtual void playSound(int whichSound)
	{
this.motherBrain.soundPool.Play(whichSound);
	}
	
	/// <summary>
	/// Does nothing without effectPivot. For swipe effects the shared effect's scale x is first
	/// made positive and then negated if flipped, so mirroring never carries over from an earlier
	/// caller. Other effects only get their Y rotation set.
	/// </summary>
	public virtual void triggerMuzzleEffect(int whichEffect)
	{
if (this.effectPivot)
{
if (this.motherBrain.globalEffects[whichEffect].swipe)
{
if ((this.motherBrain.globalEffects[whichEffect].myTransform.localScale.x < 0))
{
var   unflipScale= this.motherBrain.globalEffects[whichEffect].myTransform.localScale;
unflipScale.x = (unflipScale.x * -1);
this.motherBrain.globalEffects[whichEffect].myTransform.localScale = unflipScale;
}
if (this.currentlyFlipped)
{
if ((this.motherBrain.globalEffects[whichEffect].myTransform.localScale.x > 0))
{
var   flipScale= this.motherBrain.globalEffects[whichEffect].myTransform.localScale;
flipScale.x = (flipScale.x * -1);
this.motherBrain.globalEffects[whichEffect].myTransform.localScale = flipScale;
}
var   flippedAngles= this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles;
// Flipped facing turns the effect 180 degrees about Y; for example, an orientation of 30 becomes
// 210.
flippedAngles.y = (this.muzzleOrientation + 180);
this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles = flippedAngles;
}
else
{
var   angles= this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles;
angles.y = this.muzzleOrientation;
this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles = angles;
}
}
else if (this.currentlyFlipped)
{
var   flippedAngles= this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles;
flippedAngles.y = (this.muzzleOrientation + 180);
this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles = flippedAngles;
}
else
{
var   angles= this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles;
angles.y = this.muzzleOrientation;
this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles = angles;
}
this.motherBrain.globalEffects[whichEffect].Play(this.effectPivot.position);
}
	}
	
	/// <summary>
	/// Works like the non-swipe path of triggerMuzzleEffect but is anchored at effectPivot2, and it
	/// never changes the effect's scale.
	/// </summary>
	public virtual void triggerMuzzleEffect2(int whichEffect)
	{
if (this.effectPivot2)
{
if (this.currentlyFlipped)
{
var   flippedAngles= this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles;
flippedAngles.y = (this.muzzleOrientation + 180);
this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles = flippedAngles;
}
else
{
var   angles= this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles;
angles.y = this.muzzleOrientation;
this.motherBrain.globalEffects[whichEffect].myTransform.localEulerAngles = angles;
}
this.motherBrain.globalEffects[whichEffect].Play(this.effectPivot2.position);
}
	}
	
	/// <summary>
	/// Plays at the position stored on MotherBrain, not at either pivot, and ignores the facing
	/// flag.
	/// </summary>
	public virtual void triggerHitEffect(int whichEffect)
	{
// HIT effects must have a constant orientation, so don't flip their transform
this.motherBrain.globalEffects[whichEffect].Play(this.motherBrain.hitEffectPosition);
	}
	
}
