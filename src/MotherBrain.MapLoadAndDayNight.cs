/*
 * Runs per-frame screen and sound fades, the day/night crossfade, day- or night-based unit stats,
 * and map loading from a '*'-separated string. loadMap parses terrain, borders, doodads,
 * buildings, units and extra sections from either a suspended save or a map definition, rebuilds
 * the grid, then calls evaluateDayNightEffects. crossFade renders the outgoing view into a render
 * texture that OnGUI draws full-screen at fadeAlpha, which crossFadeAnimation lowers when it is
 * called. After two seconds it flips day and re-applies unit effects. toggleWaterAnimation
 * switches the day or night tile animators on or off.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class MotherBrain : MonoBehaviour {

	/// <summary>
	/// Per-frame housekeeping. While fade is set, the fader alpha climbs at fadeSpeed per second;
	/// otherwise it falls at the same rate.
	/// </summary>
	public virtual void misc(){
		if (fade){
			if (!fader.enabled){
				fader.enabled = true;
			}
			if (fader.material.color.a < 1){
				Color fadeColor = fader.material.color;
				fadeColor.a += (Time.deltaTime * fadeSpeed);
				fader.material.color = fadeColor;
			}
		} else {
			if (fader.material.color.a > 0){
				Color fadeColor = fader.material.color;
				fadeColor.a -= (Time.deltaTime * fadeSpeed);
				fader.material.color = fadeColor;
				// The fader is disabled only once its alpha reaches zero or below, so it stays
				// visible for the whole fade-out.
				if (fader.material.color.a <= 0){
					fader.enabled = false;
				}
			}
		}
		
		// Volume drops by 5 per second, scaled by master and SFX volume. For example, with both at
		// 0.5 it drops 1.25 per second. A sound is stopped once its volume hits zero.
		for (var i = 0; i < movementSound.Length; i ++){	if (moveSoundFade && movementSound[i].volume > 0){
				movementSound[i].volume -= (Time.deltaTime * 5) * DB.masterVolume * DB.SFXVolume;
				if (movementSound[i].volume <= 0){
					movementSound[i].Stop();
				}
			}
		}
		
		// "-" returns from 2.6 to normal speed, and from any other scale drops to 0.1. "=" goes
		// from 1 to 2.6, and from any other scale, such as 0.1, back to 1.
		if (Input.GetKeyDown("-")){	if (Time.timeScale == 2.6f){
				Time.timeScale = 1;
			} else {
				Time.timeScale = 0.1f;
			}
		} else if (Input.GetKeyDown("=")){	if (Time.timeScale == 1){
				Time.timeScale = 2.6f;
			} else {
				Time.timeScale = 1;
			}
		}
		//for damage preview
		if (damagePreviewFlashTimer > 0){
			// Alpha falls 5 per second, so it reaches zero about 0.2 seconds into each 0.3 second
			// cycle.
			Color flashColor = damagePreviewFlash.material.color;
			flashColor.a -= (5 * Time.deltaTime);
			damagePreviewFlash.material.color = flashColor;
			damagePreviewFlashTimer -= Time.deltaTime;
			if (damagePreviewFlashTimer <= 0){
				// The timer restarts at 0.3 with full alpha, so the flash repeats for as long as
				// the timer stays positive; this method never ends the cycle itself.
				damagePreviewFlashTimer = 0.3f;
				flashColor = damagePreviewFlash.material.color;
				flashColor.a = 1;
				damagePreviewFlash.material.color = flashColor;
			}
		}
	}
	
	public virtual void OnGUI(){
		if (fadeAlpha > 0){
			// A lower GUI depth draws on top, so the snapshot covers all other GUI.
			GUI.depth = -9999999;
			Color guiColor = GUI.color;
			guiColor.a = fadeAlpha;
			GUI.color = guiColor;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);
		}
	}
	
	/// <summary>
	/// Coroutine that swaps day and night behind a two-second snapshot. transitionsOff stays true
	/// while it runs, which blocks a second crossfade from starting meanwhile.
	/// </summary>
	public virtual IEnumerator crossFade(){	if (!transitionsOff){
			fadeAlpha = 1;
			// The render texture is created once at the current screen size and then reused by
			// later crossfades.
			if (!renderTex){
				renderTex = new RenderTexture(Screen.width, Screen.height, 24);
			}
			if (day){
				// The false argument selects the night animators, which start now; the day
				// animators are stopped after the wait.
				toggleWaterAnimation(false, true);
				transitionsOff = true;
				// The day lens renders into the texture that OnGUI overlays, while the night lens
				// renders the live scene underneath.
				cameraLens.targetTexture = renderTex;
				tex = renderTex;
				cameraLensNight.enabled = true;
				cameraLens.enabled = true;
				yield return new WaitForSeconds(2);
				day = false;
				evaluateDayNightEffects(true);
				transitionsOff = false;
				cameraLens.enabled = false;
				cameraLens.targetTexture = null;
				// Release frees the texture's GPU memory but keeps the object, so the next
				// crossfade can reuse it.
				renderTex.Release();
				toggleWaterAnimation(true, false);
			} else if (!day){
				toggleWaterAnimation(true, true);
				transitionsOff = true;
				cameraLensNight.targetTexture = renderTex;
				tex = renderTex;
				cameraLensNight.enabled = true;
				cameraLens.enabled = true;
				yield return new WaitForSeconds(2);
				day = true;
				evaluateDayNightEffects(true);
				transitionsOff = false;
				cameraLensNight.enabled = false;
				cameraLensNight.targetTexture = null;
				renderTex.Release();
				toggleWaterAnimation(false, false);
			}
		}
	}
	
	/// <summary>
	/// Sets movementRange to baseMovementRange plus the day or night bonus; for example, base 4
	/// with a night bonus of 2 gives 6 at night. Werewolves may attack, counter and capture only at
	/// night. With specificUnit, only that unit is updated and no effect plays; otherwise every
	/// object tagged "Unit" that has a Unit component is updated.
	/// </summary>
	public virtual void evaluateDayNightEffects(bool playPoofs, Unit specificUnit = null){
		Unit thisUnit; 
		if (specificUnit != null){
			thisUnit = specificUnit;
			if (day){
				thisUnit.movementRange = thisUnit.baseMovementRange + thisUnit.bonusMoveDay;
				if (thisUnit.unitType == UnitType.werewolf){
					thisUnit.canAttack = false;
					thisUnit.canCounter = false;
					thisUnit.canCapture = false;
				}
			} else if (!day){
				thisUnit.movementRange = thisUnit.baseMovementRange + thisUnit.bonusMoveAtNight;
				if (thisUnit.unitType == UnitType.werewolf){
					thisUnit.canAttack = true;
					thisUnit.canCounter = true;
					thisUnit.canCapture = true;
				}
			}
		} else {
			GameObject[] playerUnits = null;
			playerUnits = GameObject.FindGameObjectsWithTag("Unit");
			for (var i = 0; i < playerUnits.Length; i++){
				thisUnit = playerUnits[i].GetComponent<Unit>();
				if (thisUnit){	 if (thisUnit.transformEffect){
						if (playPoofs){
							// The poof plays 3 units above the unit and slightly forward in z;
							// loadMap passes false, so loading plays none.
							thisUnit.transformEffect.Play(thisUnit.myTransform.position + new Vector3(0, 3, 0.07f));
							thisUnit.updateFacingArt();
						}
					}
					if (day){
						thisUnit.movementRange = thisUnit.baseMovementRange + thisUnit.bonusMoveDay;
						if (thisUnit.unitType == UnitType.werewolf){
							thisUnit.canAttack = false;
							thisUnit.canCounter = false;
							thisUnit.canCapture = false;
						}
					} else if (!day){
						thisUnit.movementRange = thisUnit.baseMovementRange + thisUnit.bonusMoveAtNight;
						if (thisUnit.unitType == UnitType.werewolf){
							thisUnit.canAttack = true;
							thisUnit.canCounter = true;
							thisUnit.canCapture = true;
						}
					}
				}
			}
		}
	}
	
	public virtual void crossFadeAnimation(){
		if (fadeAlpha > 0){
			// At 0.5 per second, a full overlay fades out in 2 seconds, matching crossFade's wait.
			fadeAlpha -= (Time.deltaTime * 0.5f);
		}
	}
	
	/// <summary>
	/// Sections split on '*': 0 terrain, 1 borders, 2 doodads, 3 buildings, 4 units, 5 day flag, 6
	/// cinematic pans, 7 group reinforcement, 8 snake oil. Suspended saves add 9 player data and 10
	/// match state. Fields within a section split on '|'.
	/// </summary>
	public virtual void loadMap(int whichMap, bool suspendedMap){
		string[] sections;
		string[] fields;
		if (suspendedMap){
			DB.loadingSuspendedMap = false;
			resuming = true;
			sections = DB.suspendedMap.Split("*"[0]);
			fields = sections[10].Split("|"[0]);
			// For a suspended map, whichMap is unused and levelToLoad comes from the save; the
			// unit permissions below read from that index.
			DB.levelToLoad = int.Parse(fields[0]); //current map
			currentRound = int.Parse(fields[1]);
			currentRoundText.text = currentRound.ToString();
			activeFaction = int.Parse(fields[2]);
			killsByPlayer = int.Parse(fields[3]);
			deathsByPlayer = int.Parse(fields[4]);
			DB.activeStoryChapter = int.Parse(fields[5]);
			DB.activeChallengeChapter = int.Parse(fields[6]);
			var i = 0;
//player data
			fields = sections[9].Split("|"[0]);
			// Four players with five fields each, so player i's fields start at 5*i; for example,
			// player 2's money is field 6.
			for (i = 0; i < 4; i ++){
				legends[i] = (LegendEnum)int.Parse(fields[0 + (5 * i)]);
				money[i] = int.Parse(fields[1 + (5 * i)]);
				teams[i] = int.Parse(fields[2 + (5 * i)]);
				players[i] = (PlayerStatus)int.Parse(fields[3 + (5 * i)]);
				handicap[i] = int.Parse(fields[4 + (5 * i)]);
			}
			// In a story or challenge chapter, player 1's legend becomes the solo legend.
			if (DB.activeStoryChapter != -1 || DB.activeChallengeChapter != -1){
				DB.soloLegend = legends[0];
			}
		} else {
			sections = DB.maps[whichMap].terrain.Split("*"[0]);
		}//0 terrain
		// Fields are SW x, SW z, NE x, NE z; each corner keeps its y.
		fields = sections[1].Split("|"[0]);//1 world borders
		Vector3 borderPosition = worldBorderSW.position;
		borderPosition.x = float.Parse(fields[0]);
		worldBorderSW.position = borderPosition;
		borderPosition = worldBorderSW.position;
		borderPosition.z = float.Parse(fields[1]);
		worldBorderSW.position = borderPosition;
		borderPosition = worldBorderNE.position;
		borderPosition.x = float.Parse(fields[2]);
		worldBorderNE.position = borderPosition;
		borderPosition = worldBorderNE.position;
		borderPosition.z = float.Parse(fields[3]);
		worldBorderNE.position = borderPosition;
		generateGrid();
		string terrainSection = sections[0];
		string tileDigit = String.Empty;
		var thisTile = 0;
		// Terrain holds two digits per cell in row-then-column order: type, then variant. Empty
		// cells still consume two characters so later tiles stay aligned. For example, "3105"
		// gives terrain 3 variant 1, then terrain 0 variant 5.
		for (var row = 0; row < grid.row.Length; row++){
			for (var column = 0; column < grid.row[row].column.Length; column++){
				if (grid.row[row].column[column]){
					tempTile = grid.row[row].column[column];
					var thisOne = 0;
					tileDigit = String.Empty + terrainSection[thisTile];
					thisOne = int.Parse(tileDigit);//get terrain type
					tempTile.terrain = (TerrainType)thisOne;
					thisTile++;
					tileDigit = String.Empty + terrainSection[thisTile];
					thisOne = int.Parse(tileDigit);//get variant
					tempTile.variant = thisOne;
					thisTile++;
				} else {
					thisTile += 2;
				}
			}
		}
		// "0" also swaps to the night lens. Any value other than "1" or "0" leaves day unchanged.
		if (sections[5] == "1"){
			day = true;
		} else if (sections[5] == "0"){
			day = false;
			cameraLensNight.enabled = true;
			cameraLens.enabled = false;
		}//2 doodad
		if (sections[2] != String.Empty){
			fields = sections[2].Split("|"[0]);//prefabIndex,x,z
			for (var i = 0; i < fields.Length; i+=3){
				// Doodads come in triples: prefab index, x, z. The object's name is set to its
				// prefab index text.
				tempGO = Instantiate(doodadPrefabs[int.Parse(fields[i])]);
				tempGO.transform.name = fields[i];
				Vector3 doodadPosition = tempGO.transform.position;
				doodadPosition.x = float.Parse(fields[i + 1]);
				tempGO.transform.position = doodadPosition;
				doodadPosition = tempGO.transform.position;
				doodadPosition.z = float.Parse(fields[i + 2]);
				tempGO.transform.position = doodadPosition;
			}
		}//3 buildings
		if (sections[3] != String.Empty){
			fields = sections[3].Split("|"[0]);//row, column, prefabIndex, faction, health
			Building thisBuilding;
			// Each building takes five fields and is placed at its tile's position.
			for (var i = 0; i < fields.Length; i+=5){
				tempGO = Instantiate(buildingPrefabs[int.Parse(fields[i + 2])]);
				thisBuilding = tempGO.GetComponent<Building>();
				thisBuilding.faction = int.Parse(fields[i + 3]);
				thisBuilding.health = int.Parse(fields[i + 4]);
				thisBuilding.updateHealthBar();
				tempTile = grid.row[int.Parse(fields[i])].column[int.Parse(fields[i + 1])];
				tempTile.building = thisBuilding;
				thisBuilding.myTile = tempTile;
				tempGO.transform.position = tempTile.myTransform.position;
			}
		}//4 units
		Unit thisUnit;
		if (sections[4] != String.Empty){
			fields = sections[4].Split("|"[0]);//row, column, prefabIndex, faction, health, turn done
			var buildingIndex = 0;
			// Each unit takes six fields: row, column, prefab index, faction, health and turn
			// done.
			for (var i = 0; i < fields.Length; i+=6){
				buildingIndex = int.Parse(fields[i + 2]);
				var faction = int.Parse(fields[i + 3]);
				// Outside the editor, the LEGEND prefab index is replaced by the unit prefab of that
				// faction's legend. Factions are 1-based.
				if (buildingIndex == (int)UnitType.LEGEND && !editorMode){
					buildingIndex = DB.legends[(int)legends[faction - 1]].unitPrefab;
				}
				tempGO = Instantiate(unitPrefabs[buildingIndex]);
				thisUnit = tempGO.GetComponent<Unit>();
				thisUnit.DB = DB;
				thisUnit.faction = faction;
				thisUnit.health = int.Parse(fields[i + 4]);
				thisUnit.updateHealthBar();
				tempTile = grid.row[int.Parse(fields[i])].column[int.Parse(fields[i + 1])];
				tempTile.unit = thisUnit;
				thisUnit.myTile = tempTile;
				thisUnit.updateFactionArt();
				tempGO.transform.position = tempTile.myTransform.position;
				// Outside the editor, perks come from the faction's legend. A turn-done flag of
				// "1" marks the unit done and starts its freeze coroutine.
				if (!editorMode){	thisUnit.applyPerks((int)legends[thisUnit.faction - 1], DB.allUpgradesActive);
					if (fields[i+5] == "1"){
						thisUnit.turnDone = true;//freeze
						StartCoroutine(thisUnit.freeze(0.1f));
					}
				}
			}
		}//cinematic pans
		if (sections[6] != String.Empty){
			fields = sections[6].Split("|"[0]);//whichPair, x, y
			var whichPair = 0;
			// Triples set cinematic tile pair whichPair to x and y.
			for (var pairs = 0; pairs < fields.Length; pairs += 3){
				whichPair = int.Parse(fields[pairs]);
				cinematicTiles[whichPair].x = int.Parse(fields[pairs + 1]);
				cinematicTiles[whichPair].y = int.Parse(fields[pairs + 2]);
			}
		}//group reinforcement
		if (sections[7] != String.Empty){
			fields = sections[7].Split("|"[0]);//row, column
			for (var i = 0; i < fields.Length; i+=2){
				// Reinforcement and snake-oil entries find units by tile, so they rely on the
				// units section above having placed them.
				thisUnit = grid.row[int.Parse(fields[i])].column[int.Parse(fields[i + 1])].unit;
				thisUnit.defending = true;
			}
		}//8 snake oil
		if (sections[8] != String.Empty){
			fields = sections[8].Split("|"[0]);//row, column, turns, power
			for (var i = 0; i < fields.Length; i+=4){
				thisUnit = grid.row[int.Parse(fields[i])].column[int.Parse(fields[i + 1])].unit;
				thisUnit.snakeOilTurns = int.Parse(fields[i + 2]);
				thisUnit.snakeOilPower = float.Parse(fields[i + 3]);
			}
		}
		// Permissions are copied element by element into this object's existing arrays, sized by
		// those arrays, from the map at levelToLoad.
		for (var i = 0; i < unitPermissions.Length; i++){
				unitPermissions[i].whichUnit = DB.maps[DB.levelToLoad].unitPermissions[i].whichUnit;
			for (var ii = 0; ii < unitPermissions[i].allowed.Length; ii++){
				unitPermissions[i].allowed[ii] = DB.maps[DB.levelToLoad].unitPermissions[i].allowed[ii];
			}
		}
		// An x of -1 means no opening pan; otherwise the camera snaps to the first cinematic tile.
		if (cinematicTiles[0].x != -1){
			cameraCenter(grid.row[(int)cinematicTiles[0].x].column[(int)cinematicTiles[0].y].myTransform.position);
			cameraTransform.position = cameraTargetPosition;
		}
		UpdateMasterUnitArray();
		// No poofs play during loading; stats are only set to the current time of day.
		evaluateDayNightEffects(false);
	}
	
	/// <summary>
	/// A true dayOrNight targets the day animators and false the night ones; empty cells and tiles
	/// without that animator are skipped.
	/// </summary>
	public virtual void toggleWaterAnimation(bool dayOrNight, bool enabledOrNot){
		for (var x = 0; x < grid.row.Length; x++){
			for (var y = 0; y < grid.row[x].column.Length; y++){
				if (grid.row[x].column[y]){
					if (dayOrNight){
						if (grid.row[x].column[y].myAnimator){
							grid.row[x].column[y].myAnimator.toggleAnimation(enabledOrNot);
						}
					} else {	if (grid.row[x].column[y].myAnimatorNight){
							grid.row[x].column[y].myAnimatorNight.toggleAnimation(enabledOrNot);
						}
					}
				}
			}
		}
	}
	
}
