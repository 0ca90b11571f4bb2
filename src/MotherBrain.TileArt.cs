/*
 * Loads day and night art prefabs named by whichArt, attaches both to the tile held in tempTile,
 * then builds its collider; callers set tempTile first.
 */
using UnityEngine;

public partial class MotherBrain : MonoBehaviour {
	
	public virtual void setTileArt (string whichArt){
		// Strict comparisons on x and z only, so a tile lying exactly on a border line gets no art
		// or collider.
		if (tempTile.myTransform.position.x > worldBorderSW.position.x) {
			if (tempTile.myTransform.position.x < worldBorderNE.position.x) {
				if (tempTile.myTransform.position.z > worldBorderSW.position.z) {
					if (tempTile.myTransform.position.z < worldBorderNE.position.z) {
						tempGO = (GameObject) Instantiate(Resources.Load("TileArt/" + whichArt));
						tempGO.transform.position = tempTile.myTransform.position;
						tempTile.myArt = tempGO;
						tempGO.transform.parent = tempTile.myTransform;
						// Without a TileAnimationInfo component, myAnimator keeps whatever value
						// it already had.
						if(tempGO.GetComponent(typeof(TileAnimationInfo))){
							tempTile.myAnimator = tempGO.GetComponent(typeof(TileAnimationInfo)) as TileAnimationInfo;
						}
						// The night copy uses the same name under TileArtNight.
						tempGO = (GameObject) Instantiate(Resources.Load("TileArtNight/" + whichArt));
						tempGO.transform.position = tempTile.myTransform.position;
						tempTile.myArtNight = tempGO;
						tempGO.transform.parent = tempTile.myTransform;
						if(tempGO.GetComponent(typeof(TileAnimationInfo))){
							tempTile.myAnimatorNight = tempGO.GetComponent(typeof(TileAnimationInfo)) as TileAnimationInfo;
						}
						tempTile.makeCollider();
					}
				}
			}
		}
	}
}
