/*
 * A map node that shows up to three star slots for an unlocked map and fills them according to its
 * score. It hides all of them on request.
 */
using UnityEngine;

public class MapNode : MonoBehaviour{
	public int chapterNumber;
	public bool locked;
	public TextMesh myNumber;
	public int myMap;
	public int myScore;
	public SpriteRenderer mySprite;
	public Transform myTransform;
	
	public Renderer[] starHoles;
	public Renderer[] stars;
	
	public virtual void showScore() {
		// Locked nodes show no star holes or stars.
		if (locked) {
		} else {
			for (int i=0; i<3; i++) {
				starHoles[i].enabled = true;
				// myScore counts stars. A score of 2 lights stars 0 and 1 inside three visible
				// holes.
				if (myScore>i) {
					stars[i].enabled = true;
				}
			}
		}
	}
	public virtual void hideScore() {
		for (int i=0; i<3; i++) {
			starHoles[i].enabled = false;
			stars[i].enabled = false;
		}
	}
}
