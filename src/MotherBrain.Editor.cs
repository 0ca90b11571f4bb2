/*
 * Implements the map editor's keyboard and mouse controls as part of MotherBrain. editorControls
 * reads Unity input on each call and edits whatever is under the cursor: tiles, buildings, units,
 * doodads, cinematic tile slots and the world border markers. Most edits find the tile by casting
 * a ray from cameraLens through the mouse position, at most 10 units long, against tileMask. They
 * write through the shared fields ray, hit, tempTile and tempGO. The paintMode field, cycled with
 * Tab, decides what the number keys and mouse buttons change, and a saveMap coroutine is started
 * after most edits. validRoadConnection is a separate test for whether a tile counts as road.
 */
using UnityEngine;

public partial class MotherBrain : MonoBehaviour{

	/// <summary>
	/// GetKeyDown, GetMouseButtonDown and GetMouseButtonUp report only the frame of the press or
	/// release, so each action fires once per press only if this method runs every frame.
	/// </summary>
	public virtual void editorControls(){
		// While LeftShift is held, the cinematic slot index is shifted by 10, so digits 0-9
		// address slots 0-9 and Shift plus a digit addresses slots 10-19; no other branch reads
		// this value.
		var bonus = 0;
		if(Input.GetKey(KeyCode.LeftShift)){
			bonus = 10;
		}
		if (Input.GetKeyDown("f")){

			// Each F press starts another crossFade coroutine, whether or not an earlier one is
			// still running.
			StartCoroutine(crossFade());
		}

		if (Input.GetKeyDown("-")){
			// Minus slows scaled game time to a tenth and = restores it to 1; deltaTime-based code
			// such as the camera scrolling below slows with it.
			Time.timeScale = 0.1f;
		} else if (Input.GetKeyDown("=")){
			Time.timeScale = 1;
		}

		
		// Scrolling, the digit keys and the border keys share one else-if chain, so only the first
		// match acts in a frame: holding D blocks A, W, S and any digit or bracket press in that
		// frame. The camera moves scrollSpeed world units per second along x or z; for example,
		// scrollSpeed 6 at 60 fps moves it 0.1 per frame.
		if(Input.GetKey("d")){
			
			var p = cameraTransform.position;
			p.x = p.x + scrollSpeed * Time.deltaTime;
			cameraTransform.position = p;
		} else if(Input.GetKey("a")){

			var p = cameraTransform.position;
			p.x = p.x - scrollSpeed * Time.deltaTime;
			cameraTransform.position = p;
		} else if(Input.GetKey("w")){
			
			var p = cameraTransform.position;
			p.z = p.z + scrollSpeed * Time.deltaTime;
			cameraTransform.position = p;
		} else if(Input.GetKey("s")){
			var p = cameraTransform.position;
			p.z = p.z - scrollSpeed * Time.deltaTime;
			cameraTransform.position = p;
		} else if(Input.GetKeyDown("1")){
			if(paintMode == PaintMode.terrain){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					// Skips drawTerrain when the tile already has this variant, so repeated
					// presses cost nothing.
					if(tempTile.variant !=1){
						tempTile.variant=1;
						drawTerrain();
					}
				}
			} else if(paintMode == PaintMode.buildings){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.building){
						tempTile.building.faction = 1;
					}
				}
			} else if(paintMode == PaintMode.units){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.unit){
						tempTile.unit.faction = 1;
						// Buildings only receive the faction number, while units also get
						// updateFactionArt after the new faction is stored.
						tempTile.unit.updateFactionArt();
					}
				}
			} else if (paintMode == PaintMode.cinematicTiles){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					// Toggle rule: pressing 1 over tile r=4, c=7 stores (4,7) in slot 1, or slot
					// 11 with Shift. Pressing it again over the same tile clears the slot to
					// (-1,-1). Pressing it over another tile overwrites the slot. The labels are
					// then refreshed with updateCinematicTileLabels(true).
					if(cinematicTiles[1+bonus] != new Vector2(tempTile.r, tempTile.c)){
						cinematicTiles[1+bonus] = new Vector2(tempTile.r, tempTile.c);
					} else {
						cinematicTiles[1+bonus] = new Vector2(-1, -1);
					}
					updateCinematicTileLabels(true);
				}
			}
			// The save starts on every press of this digit, even when the raycast missed or
			// nothing changed.
			StartCoroutine(saveMap());
		} else if(Input.GetKeyDown("2")){
			if(paintMode == PaintMode.terrain){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.variant !=2){
						tempTile.variant=2;
						drawTerrain();
					}
				}
			} else if(paintMode == PaintMode.buildings){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.building){
						tempTile.building.faction = 2;
					}
				}
			} else if(paintMode == PaintMode.units){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.unit){
						tempTile.unit.faction = 2;
						tempTile.unit.updateFactionArt();
					}
				}
			} else if (paintMode == PaintMode.cinematicTiles){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(cinematicTiles[2+bonus] != new Vector2(tempTile.r, tempTile.c)){
						cinematicTiles[2+bonus] = new Vector2(tempTile.r, tempTile.c);
					} else {
						cinematicTiles[2+bonus] = new Vector2(-1, -1);
					}
					updateCinematicTileLabels(true);
				}
			}
			StartCoroutine(saveMap());
		} else if(Input.GetKeyDown("3")){
			if(paintMode == PaintMode.terrain){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.variant !=3){
						tempTile.variant=3;
						drawTerrain();
					}
				}
			} else if(paintMode == PaintMode.buildings){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.building){
						tempTile.building.faction = 3;
					}
				}
			} else if(paintMode == PaintMode.units){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.unit){
						tempTile.unit.faction = 3;
						tempTile.unit.updateFactionArt();
					}
				}
			} else if (paintMode == PaintMode.cinematicTiles){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(cinematicTiles[3+bonus] != new Vector2(tempTile.r, tempTile.c)){
						cinematicTiles[3+bonus] = new Vector2(tempTile.r, tempTile.c);
					} else {
						cinematicTiles[3+bonus] = new Vector2(-1, -1);
					}
					updateCinematicTileLabels(true);
				}
			}
			StartCoroutine(saveMap());
		} else if(Input.GetKeyDown("4")){
			if(paintMode == PaintMode.terrain){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.variant !=4){
						tempTile.variant=4;
						drawTerrain();
					}
				}
			} else if(paintMode == PaintMode.buildings){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.building){
						tempTile.building.faction = 4;
					}
				}
			} else if(paintMode == PaintMode.units){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.unit){
						tempTile.unit.faction = 4;
						tempTile.unit.updateFactionArt();
					}
				}
			} else if (paintMode == PaintMode.cinematicTiles){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(cinematicTiles[4+bonus] != new Vector2(tempTile.r, tempTile.c)){
						cinematicTiles[4+bonus] = new Vector2(tempTile.r, tempTile.c);
					} else {
						cinematicTiles[4+bonus] = new Vector2(-1, -1);
					}
					updateCinematicTileLabels(true);
				}
			}
			StartCoroutine(saveMap());
		} else if(Input.GetKeyDown("5")){
			if(paintMode == PaintMode.terrain){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.variant !=5){
						tempTile.variant=5;
						drawTerrain();
					}
				}
			} else if(paintMode == PaintMode.buildings){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.building){
						// In buildings mode, key 5 writes faction 0, not 5; units mode has no case
						// for 5.
						tempTile.building.faction = 0;
					}
				}
			} else if (paintMode == PaintMode.cinematicTiles){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(cinematicTiles[5+bonus] != new Vector2(tempTile.r, tempTile.c)){
						cinematicTiles[5+bonus] = new Vector2(tempTile.r, tempTile.c);
					} else {
						cinematicTiles[5+bonus] = new Vector2(-1, -1);
					}
					updateCinematicTileLabels(true);
				}
			}
			StartCoroutine(saveMap());
		} else if(Input.GetKeyDown("6")){
			// Digits 6-9 and 0 act only in cinematicTiles mode, but they start a save in every
			// mode.
			if (paintMode == PaintMode.cinematicTiles){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(cinematicTiles[6+bonus] != new Vector2(tempTile.r, tempTile.c)){
						cinematicTiles[6+bonus] = new Vector2(tempTile.r, tempTile.c);
					} else {
						cinematicTiles[6+bonus] = new Vector2(-1, -1);
					}
					updateCinematicTileLabels(true);
				}
			}
			StartCoroutine(saveMap());
		} else if(Input.GetKeyDown("7")){
			if (paintMode == PaintMode.cinematicTiles){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(cinematicTiles[7+bonus] != new Vector2(tempTile.r, tempTile.c)){
						cinematicTiles[7+bonus] = new Vector2(tempTile.r, tempTile.c);
					} else {
						cinematicTiles[7+bonus] = new Vector2(-1, -1);
					}
					updateCinematicTileLabels(true);
				}
			}
			StartCoroutine(saveMap());
		} else if(Input.GetKeyDown("8")){
			if (paintMode == PaintMode.cinematicTiles){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(cinematicTiles[8+bonus] != new Vector2(tempTile.r, tempTile.c)){
						cinematicTiles[8+bonus] = new Vector2(tempTile.r, tempTile.c);
					} else {
						cinematicTiles[8+bonus] = new Vector2(-1, -1);
					}
					updateCinematicTileLabels(true);
				}
			}
			StartCoroutine(saveMap());
		} else if(Input.GetKeyDown("9")){
			if (paintMode == PaintMode.cinematicTiles){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(cinematicTiles[9+bonus] != new Vector2(tempTile.r, tempTile.c)){
						cinematicTiles[9+bonus] = new Vector2(tempTile.r, tempTile.c);
					} else {
						cinematicTiles[9+bonus] = new Vector2(-1, -1);
					}
					updateCinematicTileLabels(true);
				}
			}
			StartCoroutine(saveMap());
		} else if(Input.GetKeyDown("0")){
			if (paintMode == PaintMode.cinematicTiles){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					// Key 0 maps to slot 0, or slot 10 with Shift, so the ten digits together
					// cover slots 0-9 and 10-19.
					if(cinematicTiles[0+bonus] != new Vector2(tempTile.r, tempTile.c)){
						cinematicTiles[0+bonus] = new Vector2(tempTile.r, tempTile.c);
					} else {
						cinematicTiles[0+bonus] = new Vector2(-1, -1);
					}
					updateCinematicTileLabels(true);
				}
			}
			StartCoroutine(saveMap());
		} else if(Input.GetKeyDown("[") && !Input.GetKey(KeyCode.LeftShift)){
			ray = cameraLens.ScreenPointToRay (Input.mousePosition);
			if(Physics.Raycast(ray, out hit, 10, tileMask)){
				tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
				worldBorderSW.position = tempTile.myTransform.position-new Vector3(0.5f, 0, 0.5f);
				StartCoroutine(saveMap());
			}
		} else if (Input.GetKeyDown("[") && Input.GetKey(KeyCode.LeftShift)){
			// Shift+[ puts the marker at a fixed position without a raycast, then saves.
			worldBorderSW.position = new Vector3(-0.5f, 0, -0.5f);
			StartCoroutine(saveMap());
		} else if (Input.GetKeyDown("]") && !Input.GetKey(KeyCode.LeftShift)){
			ray = cameraLens.ScreenPointToRay (Input.mousePosition);
			if(Physics.Raycast(ray, out hit, 10, tileMask)){
				tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
				// The north-east marker goes half a tile above the tile centre in x and z; for
				// example, (3,0,8) gives (3.5,0,8.5).
				worldBorderNE.position = tempTile.myTransform.position+new Vector3(0.5f, 0, 0.5f);
				StartCoroutine(saveMap());
			}
		} else if (Input.GetKeyDown("]") && Input.GetKey(KeyCode.LeftShift)){
			// Shift+] sets the north-east marker to a fixed position and saves, mirroring Shift+[.
			worldBorderNE.position = new Vector3(39.5f, 0, 39.5f);
			StartCoroutine(saveMap());
		}



		// E steps the brush for the current mode forward. Past the last value it wraps when it
		// reaches total. The terrain brush is the fallback for every mode not listed, including
		// cinematicTiles and defend.
		if(Input.GetKeyDown("e")){
			if(paintMode == PaintMode.doodads){
				doodadBrush++;
				// The wrap target is a named member, so the cycle restarts at that member rather
				// than at whatever numeric value comes first in the enum.
				if(doodadBrush == DoodadType.total){
					doodadBrush = DoodadType.dust_large;
				}
				editorText.text = doodadBrush.ToString();
			}else if(paintMode == PaintMode.buildings){
				buildingBrush++;
				if(buildingBrush == BuildingType.total){
					buildingBrush = BuildingType.saloon;
				}
				editorText.text = buildingBrush.ToString();
			} else if(paintMode == PaintMode.units){
				unitBrush++;
				if(unitBrush == UnitType.total){
					unitBrush = UnitType.gunslinger;
				}
				editorText.text = unitBrush.ToString();
			} else {
				terrainBrush++;
				if(terrainBrush == TerrainType.total){
					terrainBrush = TerrainType.desert;
				}
				editorText.text = terrainBrush.ToString();
			}
		} else if (Input.GetKeyDown("q")){
			if(paintMode == PaintMode.doodads){
				doodadBrush--;
				// Q steps the brush back, and going below 0 wraps to the value just before total.
				// For example, from 0 with total equal to 6, the brush becomes 5.
				if(doodadBrush <0){
					doodadBrush = DoodadType.total-1;
				}
				editorText.text = doodadBrush.ToString();
			} else if(paintMode == PaintMode.buildings){
				buildingBrush--;
				if(buildingBrush <0){
					buildingBrush = BuildingType.total-1;
				}
				editorText.text = buildingBrush.ToString();
			} else if(paintMode == PaintMode.units){
				unitBrush--;
				if(unitBrush <0){
					unitBrush = UnitType.total-1;
				}
				editorText.text = unitBrush.ToString();
			} else {
				terrainBrush--;
				if(terrainBrush <0){
					terrainBrush = TerrainType.total-1;
				}
				editorText.text = terrainBrush.ToString();
			}
		} else if (Input.GetKeyDown(KeyCode.Tab)){
			if(paintMode == PaintMode.terrain){
				paintMode = PaintMode.doodads;
				editorText.text = doodadBrush.ToString();
			} else if(paintMode == PaintMode.doodads){
				paintMode = PaintMode.buildings;
				editorText.text = buildingBrush.ToString();
			} else if(paintMode == PaintMode.buildings){
				paintMode = PaintMode.units;
				editorText.text = unitBrush.ToString();
			} else if(paintMode == PaintMode.units){
				paintMode = PaintMode.cinematicTiles;
				// Cinematic and defend modes show fixed label text instead of a brush name, since
				// they have no brush.
				editorText.text = "动画标题";
				updateCinematicTileLabels(true);
			} else if (paintMode == PaintMode.cinematicTiles) {
				paintMode = PaintMode.defend;
				editorText.text = "标记防御";
				// Leaving cinematicTiles hides the slot labels before the defenders are displayed.
				updateCinematicTileLabels(false);
				displayDefenders();
			} 
			else {
				paintMode = PaintMode.terrain;
				// displayDefenders is called again when leaving defend mode, so its display is
				// refreshed on the way out as well.
				displayDefenders();
				editorText.text = terrainBrush.ToString();
			}
		}
		
		// cinematicTiles mode is edited only with the digit keys above; the mouse does nothing in
		// it.
		if(paintMode == PaintMode.cinematicTiles){
			return;
		}
		if(paintMode == PaintMode.doodads){


			
			
			// While a doodad is being dragged, it follows the cursor in x and z but keeps its own
			// height.
			if(draggingDoodad){
				var	v = cameraLens.ScreenToWorldPoint(Input.mousePosition);
				v.y = draggingDoodad.position.y;
				draggingDoodad.position = v;
			}



			// A left press spawns a doodad from doodadPrefabs at the brush's index and names the
			// object with that index number. The null check keeps it to one drag at a time.
			if(Input.GetMouseButtonDown(0) && draggingDoodad == null){
				tempGO = GameObject.Instantiate(doodadPrefabs[(int)doodadBrush]);
				var v = cameraLens.ScreenToWorldPoint(Input.mousePosition);
				draggingDoodad = tempGO.transform;
				draggingDoodad.name = ((int)doodadBrush).ToString();
				v.y = draggingDoodad.position.y;
				draggingDoodad.position = v;
			}

			// draggingDoodad is cleared only here, on left-button release, including for doodads
			// picked up with the middle button. The map is saved each time.
			if(Input.GetMouseButtonUp(0)){
				draggingDoodad = null;
				StartCoroutine(saveMap());
			}

			// A right-button release deletes the doodad whose collider is hit on doodadMask. It
			// destroys the collider's parent, so the collider must sit on a direct child of the
			// doodad's root object.
			if(Input.GetMouseButtonUp(1)){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, doodadMask)){
					Destroy(hit.transform.parent.gameObject);
					StartCoroutine(saveMap());
				}
			}

			// Holding the middle button over an existing doodad picks up its parent transform for
			// dragging, as long as nothing is already being dragged.
			if(Input.GetMouseButton(2) && draggingDoodad == null){
				ray = cameraLens.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, doodadMask)){
					draggingDoodad = hit.transform.parent;
				}
			}

		} else if(paintMode == PaintMode.buildings) {
			// A left click replaces the tile's building: the old one is destroyed, a new one is
			// instantiated from buildingPrefabs at the tile's position, and tile.building is
			// pointed at the new Building component.
			if(Input.GetMouseButtonDown(0)){
				ray = cameraLens.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.building){
						Destroy(tempTile.building.gameObject);
					}
					tempGO = GameObject.Instantiate(buildingPrefabs[(int)buildingBrush]);
					tempGO.transform.position = tempTile.myTransform.position;
					var temp = (Building)tempGO.GetComponent(typeof(Building));
					tempTile.building = temp;
					StartCoroutine(saveMap());
				}
			} else if (Input.GetMouseButtonDown(1)){
				ray = cameraLens.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.building){
						Destroy(tempTile.building.gameObject);
					}
					StartCoroutine(saveMap());
				}
			}
		} else if(paintMode == PaintMode.defend){
			// In defend mode, a left click flips the defending flag of the unit on the tile,
			// refreshes the defender display and saves. Tiles without a unit are ignored.
			if(Input.GetMouseButtonDown(0)){
				ray = cameraLens.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.unit){
						if(!tempTile.unit.defending){
							tempTile.unit.defending = true;
						} else {
							tempTile.unit.defending = false;
						}
						displayDefenders();
						StartCoroutine(saveMap());
					}
				}
			}
		} else if(paintMode == PaintMode.units) {
			if(Input.GetMouseButtonDown(0)){
				ray = cameraLens.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.unit){
						Destroy(tempTile.unit.gameObject);
					}
					// Same replacement as for buildings. In addition, the unit's myTile is set so
					// that tile and unit reference each other.
					tempGO = GameObject.Instantiate(unitPrefabs[(int)unitBrush]);
					tempGO.transform.position = tempTile.myTransform.position;
					var temp = (Unit)tempGO.GetComponent(typeof(Unit));
					tempTile.unit = temp;
					temp.myTile = tempTile;
					StartCoroutine(saveMap());
				}
			} else if(Input.GetMouseButtonDown(1)){
				ray = cameraLens.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 10, tileMask)){
					tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
					if(tempTile.unit){
						Destroy(tempTile.unit.gameObject);
					}
					StartCoroutine(saveMap());
				}
			}
		} else if(Input.GetMouseButton(0)){
			ray = cameraLens.ScreenPointToRay (Input.mousePosition);
			if(Physics.Raycast(ray, out hit, 10, tileMask)){
				tempTile = (Tile)hit.transform.GetComponent(typeof(Tile));
				if(tempTile.terrain != terrainBrush){
					tempTile.terrain = terrainBrush;
					if(terrainBrush == TerrainType.cover){
						// The integer form of Random.Range excludes its upper bound, so cover
						// tiles get a variant from 1 to 4.
						tempTile.variant=Random.Range(1,5);
					}

					drawTerrain();
				}
			}
		} 

	}

	/// <summary>
	/// Returns true for road tiles and for water tiles with variant 2. For example, water with
	/// variant 1 returns false, and road with any variant returns true.
	/// </summary>
	public virtual bool validRoadConnection(Tile whichTile){
		if(whichTile.terrain == TerrainType.road || (whichTile.terrain == TerrainType.water && whichTile.variant==2)){
			return true;
		} else {
			return false;
		}
	}
	

}
