/*
 * Slot holding a previewed unit: claimPreview moves the unit onto the slot, parents it there, sets
 * its faction and refreshes its art, then enables the collider and the component. pulse enlarges
 * the slot to 1.4 and Update eases it back to a uniform scale of 1; wipe drops the unit and
 * disables the collider and updates again.
 */
using UnityEngine;

[System.Serializable]
public class UnitPurchaseSlot : MonoBehaviour
{
	public Transform myTransform;
	public Collider myCollider;
	public Unit myUnit;

	public virtual void Awake ()
	{
		myCollider = GetComponent(typeof(Collider)) as  Collider;
		myCollider.enabled = false;
		enabled = false;
	}

	public virtual void wipe ()
	{
		// Only the reference is cleared; the unit's transform parent is left unchanged.
		myUnit = null;
		myCollider.enabled = false;
		enabled = false;
	}

	public virtual void claimPreview (Unit whichUnit, object assignFaction)
	{
		myUnit = whichUnit;
		myUnit.myTransform.position = myTransform.position;
		myUnit.myTransform.parent = myTransform;
		// assignFaction must hold a boxed int; any other type throws InvalidCastException when
		// unboxed.
		myUnit.faction = (int)assignFaction;
		myUnit.updateFacingArt();
		myUnit.updateFactionArt();
		myCollider.enabled = true;
		enabled = true;

	}

	public virtual void Update ()
	{
		if(myTransform.localScale.x > 1.00)
		{
			var tmpScale = myTransform.localScale;
			// Closes 15 times deltaTime of the gap each frame, e.g. at 60 fps 1.4 becomes 1.3;
			// once x drops to 1.01 or below it snaps to exactly 1, so the check above stops
			// running.
			tmpScale.x = Mathf.Lerp(myTransform.localScale.x, 1, Time.deltaTime * 15);
			myTransform.localScale = tmpScale;
			
			if(myTransform.localScale.x <= 1.01f)
			{
				var tmpScale0 = myTransform.localScale;
				tmpScale0.x = 1;
				myTransform.localScale = tmpScale0;
			}
			
			var tmpScale1 = myTransform.localScale;
			// y and z copy x so the slot scales uniformly.
			tmpScale1.y = myTransform.localScale.x;
			myTransform.localScale = tmpScale1;
			
			var tmpScale2 = myTransform.localScale;
			tmpScale2.z = myTransform.localScale.x;
			myTransform.localScale = tmpScale2;
		}

	}

	public virtual void pulse ()
	{
		myTransform.localScale = new Vector3(1.4f,1.4f,1.4f);
	}
}
