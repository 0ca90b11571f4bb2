/*
 * Map square that links to up to four neighbours by raycasting, carries unit, building and pathing
 * fields, and drives a coloured glow overlay. glow picks sprites from motherBrain by colour index,
 * shows the renderers at alpha 0 and restarts the open animation. RemoteLateUpdate then copies
 * each glowAlpha transform's x scale into the matching renderer's alpha, leaving the first call
 * after glow untouched. disableGlow turns the overlay and the component off. Neighbour search
 * needs myTransform and motherBrain, or menuBrain for the menu variant, assigned first.
 */
using UnityEngine;

[System.Serializable]
public class Tile : MonoBehaviour
{
	public MotherBrain motherBrain;
	public MenuBrain menuBrain;
	public TerrainType terrain;
	public int variant = 1;
	public Tile north;
	public Tile east;
	public Tile west;
	public Tile south;
	public Transform myTransform;
	public GameObject myArt;
	public GameObject myArtNight;
	public TileAnimationInfo myAnimator;
	public TileAnimationInfo myAnimatorNight;
	public Unit unit;
	public Building building;
	public int r = -1;
	public int c = -1;
	public Animator glowAnimator;
	public SpriteRenderer[] glowRenderers;
	public Transform[] glowAlpha;
	public int moveCost = -1;
	public int pureDistance = -1;
	public bool inTheList;
	public bool hasCollider;
	public bool validMoveTarget;
	public bool reachable;
	public int longDistanceRange = -1;
	
	/// <summary>
	/// Set by glow so the next RemoteLateUpdate call keeps the freshly zeroed alpha for one pass.
	/// </summary>
	bool skipAFrame;
	
	public TextMesh debugCostText;
	public TextMesh debugPureText;
	public TextMesh debugLongText;
	public TextMesh validText;
	public TextMesh reachText;

	public virtual void Awake ()
	{

		if(glowAnimator)
		{
			// The glow animator stays off until glow starts it.
			glowAnimator.enabled = false;
		}
		
		enabled = false;
	}

	public virtual void makeCollider ()
	{
		// hasCollider stops repeated calls from adding a second BoxCollider.
		if(hasCollider == false)
		{
			hasCollider = true;
			var coll = null as BoxCollider;
			coll = gameObject.AddComponent<BoxCollider>();
			// Flat unit-square collider, only 0.001 high.
			coll.size = new Vector3(1,0.001f,1);
		}

	}

	public virtual void findNeighbors ()
	{
		var direction = new Vector3(0,0,1);
		// Each ray reaches 1.2 units along one axis, so only a collider within that distance is
		// found; a missed ray leaves that neighbour field as it was. The hit is written into
		// motherBrain.hit and the Tile is read from the hit object's parent.
		if(Physics.Raycast (myTransform.position, direction, out motherBrain.hit, 1.2f, motherBrain.neighborSearchMask))
		{
			// Gives null if the hit object's parent has no Tile component.
			north = motherBrain.hit.transform.parent.GetComponent(typeof(Tile)) as  Tile;
		}

		direction = new Vector3(0,0,-1);
		if(Physics.Raycast (myTransform.position, direction, out motherBrain.hit, 1.2f, motherBrain.neighborSearchMask))
		{
			south = motherBrain.hit.transform.parent.GetComponent(typeof(Tile)) as  Tile;
			
		}

		direction = new Vector3(1,0,0);
		if(Physics.Raycast (myTransform.position, direction, out motherBrain.hit, 1.2f, motherBrain.neighborSearchMask))
		{
			east = motherBrain.hit.transform.parent.GetComponent(typeof(Tile)) as  Tile;
			
		}

		direction = new Vector3(-1,0,0);
		if(Physics.Raycast (myTransform.position, direction, out motherBrain.hit, 1.2f, motherBrain.neighborSearchMask))
		{
			west = motherBrain.hit.transform.parent.GetComponent(typeof(Tile)) as  Tile;
			
		}

	}

	public virtual void findNeighbors_menu ()
	{
		var direction = new Vector3(0,0,1);
		// Same four raycasts as findNeighbors, but using menuBrain's hit and search mask.
		if(Physics.Raycast (myTransform.position, direction, out menuBrain.hit, 1.2f, menuBrain.neighborSearchMask)) {
			north = menuBrain.hit.transform.parent.GetComponent(typeof(Tile)) as  Tile;
		}
		
		direction = new Vector3(0,0,-1);
		if(Physics.Raycast (myTransform.position, direction, out menuBrain.hit, 1.2f, menuBrain.neighborSearchMask)) {
			south = menuBrain.hit.transform.parent.GetComponent(typeof(Tile)) as  Tile;
			
		}
		
		direction = new Vector3(1,0,0);
		if(Physics.Raycast (myTransform.position, direction, out menuBrain.hit, 1.2f, menuBrain.neighborSearchMask)) {
			east = menuBrain.hit.transform.parent.GetComponent(typeof(Tile)) as  Tile;
			
		}
		
		direction = new Vector3(-1,0,0);
		if(Physics.Raycast (myTransform.position, direction, out menuBrain.hit, 1.2f, menuBrain.neighborSearchMask)) {
			west = menuBrain.hit.transform.parent.GetComponent(typeof(Tile)) as  Tile;
			
		}
	}

	/// <summary>
	/// Unity does not invoke this method itself; it copies animated alpha values into the glow
	/// sprites.
	/// </summary>
	public virtual void RemoteLateUpdate ()
	{
		if(skipAFrame == false)
		{
			for(var t = 0; t < glowRenderers.Length; t++)
			{
				if(glowRenderers[t])
				{
					var tmpColor = glowRenderers[t].color;
					// glowAlpha[t] pairs with glowRenderers[t], and its x scale is used as alpha,
					// e.g. 0.5 gives a half-transparent glow.
					tmpColor.a = glowAlpha[t].localScale.x;
					glowRenderers[t].color = tmpColor;
				}
			}
		}
		else
		{
			skipAFrame = false;
		}
	}

	public virtual void glow (int whatColor)
	{
		
		glowAnimator.enabled = true;
		enabled = true;
		// Restarts the open state on layer 0 from normalized time 0 on every call.
		glowAnimator.Play("open",0,0);
		
		for(var t = 0; t < glowRenderers.Length; t++)
		{
			
			// 0 blue, 1 yellow, 2 red, 3 clear, 4 green; any other value keeps the current sprite.
			// Each colour array is indexed by t, so it needs at least as many sprites as
			// glowRenderers.
			if(whatColor == 0)
			{
				glowRenderers[t].sprite = motherBrain.blueGlowSprites[t];
			}

			else if(whatColor == 1)
			{
				glowRenderers[t].sprite = motherBrain.yellowGlowSprites[t];
			}

			else if(whatColor == 2)
			{
				glowRenderers[t].sprite = motherBrain.redGlowSprites[t];
			}
			else if(whatColor == 3)
			{
				glowRenderers[t].sprite = motherBrain.clearGlowSprites[t];
			}
			else if(whatColor == 4)
			{
				glowRenderers[t].sprite = motherBrain.greenGlowSprites[t];
			}
			
			glowRenderers[t].enabled = true;
			var tmpColor = glowRenderers[t].color;
			// Starts hidden; skipAFrame keeps alpha at 0 through the next RemoteLateUpdate call.
			tmpColor.a = 0;
			glowRenderers[t].color = tmpColor;
			skipAFrame = true;
		}

	}

	public virtual void disableGlow ()
	{
		
		glowAnimator.enabled = false;
		enabled = false;
		for(var t = 0; t < glowRenderers.Length; t++)
		{
			glowRenderers[t].enabled = false;
		}

	}

	public virtual void showDebugInfo ()
	{
		// Fields still at their -1 defaults show as -1.
		debugCostText.text = moveCost.ToString();
		debugPureText.text = pureDistance.ToString();
		debugLongText.text = longDistanceRange.ToString();
		if(validMoveTarget)
		{
			validText.text = "Valid";
		}
		else
		{
			validText.text = "";
		}
		
		if(reachable)
		{
			reachText.text = "Reach";
		}
		else
		{
			reachText.text = "";
		}
		
		
	}
}
