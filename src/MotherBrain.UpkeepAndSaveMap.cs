/*
 * At the start of the active faction's turn, doUpkeep starts showCashGained with the income from
 * its buildings. It then heals that faction's units from adjacent graveyards, from regeneration
 * and from adjacent wagons or owned buildings. For a human player it ends by running saveMap and
 * copying the resulting string into PlayerPrefs. saveMap packs the grid, borders, doodads,
 * buildings, units, day flag, cinematic tiles, defend and snake oil state, per-faction data and
 * round info into one '*'-separated string in DB.editorMap. toggleDayNight plays a two-second
 * camera transition before flipping day, and findNewActiveFaction updates unit state after a
 * delay. Factions are numbered from 1, so per-faction arrays are read at activeFaction-1.
 */
using UnityEngine;
using System.Collections;

public partial class MotherBrain : MonoBehaviour {
	
	public IEnumerator doUpkeep () {
        // resupplyActive stays true through every healing yield below and is cleared only after
        // the unit loop finishes, before the autosave.
        resupplyActive = true;

        // The display starts from the current money so that showCashGained can count up from this
        // value.
        cashDisplayCurrent = money[activeFaction-1];
        cashText[0].text = "$"+cashDisplayCurrent;
        cashText[1].text = cashText[0].text;

        GameObject[] buildings = new GameObject[0];
        Building myBuilding;
        int buildingCount = 0;
		buildings = GameObject.FindGameObjectsWithTag("Building");
		for(int b = 0; b < buildings.Length; b++ ) {
            myBuilding = buildings[b].GetComponent<Building>();
			if(myBuilding && myBuilding.faction == activeFaction) buildingCount += 1;
		}
        // The handicap counts as extra buildings: 3 owned buildings with a handicap of 2 are paid
        // as 5.
        buildingCount += handicap[activeFaction-1];
        // With no buildings and no positive handicap, showCashGained is never started and no income is
        // paid.
        if(buildingCount > 0) {
            int income = 0;
            // Income is 100 per counted building times the faction's day or night multiplier,
            // truncated by the int cast: 5 buildings at 1.5 give 750, and at 0.33 give 165.
            if(day) income = (int)((buildingCount * 100) * dayIncome[activeFaction-1]);
            else income = (int)((buildingCount * 100) * nightIncome[activeFaction-1]);
            // showCashGained is started rather than awaited, so the cash count-up runs while the
            // healing below plays out.
            StartCoroutine(showCashGained(income, activeFaction));
        }

        GameObject[] units = new GameObject[0];
		Unit myUnit;
        units = GameObject.FindGameObjectsWithTag("Unit");

        // Heal Units from Graveyard
        for(int b = 0; b < units.Length; b++) {
            myUnit = units[b].GetComponent<Unit>();
			// Only units of the active faction are healed, by an adjacent graveyard it owns.
			if(myUnit && myUnit.health < 100 && myUnit.faction == activeFaction && graveyardHeals[activeFaction-1] > 0) {
				
                bool onGraveyard = false;
				// Only the four orthogonal neighbours are checked. A neighbour that is null, as at
				// the map edge, fails the tempTile test and is skipped.
				tempTile = null;
				tempTile = myUnit.myTile.north;
				if(tempTile && tempTile.building && tempTile.building.faction == activeFaction && tempTile.building.buildingType == BuildingType.graveyard) onGraveyard = true;
				tempTile = myUnit.myTile.south;
				if(tempTile && tempTile.building && tempTile.building.faction == activeFaction && tempTile.building.buildingType == BuildingType.graveyard) onGraveyard = true;
				tempTile = myUnit.myTile.east;
				if(tempTile && tempTile.building && tempTile.building.faction == activeFaction && tempTile.building.buildingType == BuildingType.graveyard) onGraveyard = true;
				tempTile = myUnit.myTile.west;
				if(tempTile && tempTile.building && tempTile.building.faction == activeFaction && tempTile.building.buildingType == BuildingType.graveyard) onGraveyard = true;
					
				// Each heal centres the camera and waits 0.25 seconds before and after the effect,
				// so every healed unit adds half a second to upkeep.
				if(onGraveyard) {
					cameraCenter(myUnit.myTransform.position);
					yield return new WaitForSeconds(0.25f);
					soundPool.Play(9);
					globalEffects[12].Play(myUnit.myTransform.position);
					myUnit.jiggle("pulse");
					myUnit.health += graveyardHeals[activeFaction-1];
					myUnit.updateHealthBar();
					yield return new WaitForSeconds(0.25f);
				}
			}

            // A unit can get graveyard, regeneration and supply healing in the same upkeep. Each
            // step re-checks health < 100, so once a unit reaches 100 the later steps skip it.
            if(myUnit && myUnit.health < 100 && myUnit.regen > 0 && myUnit.faction == activeFaction) {
				cameraCenter(myUnit.myTransform.position);
				yield return new WaitForSeconds(0.25f);
				soundPool.Play(9);
				globalEffects[12].Play(myUnit.myTransform.position);
				myUnit.jiggle("pulse");
				myUnit.health += myUnit.regen;
				myUnit.updateHealthBar();
				yield return new WaitForSeconds(0.25f);
			}

            //FROM WAGON
			bool onSupply = false;
            // Supply healing applies only to units whose isHuman flag is set.
            if(myUnit && myUnit.isHuman && myUnit.faction == activeFaction) {
                tempTile = null;
				tempTile = myUnit.myTile.north;
				// Because && binds tighter than ||, this reads as: an own wagon stands on the
				// tile, or structure resupply is enabled for the faction and the tile holds an own
				// building.
				if(tempTile && tempTile.unit && tempTile.unit.faction == activeFaction && tempTile.unit.unitType == UnitType.wagon || resupplyFromStructures[activeFaction-1] && tempTile && tempTile.building && tempTile.building.faction == activeFaction) onSupply = true;
				tempTile = myUnit.myTile.south;
				if( tempTile && tempTile.unit && tempTile.unit.faction == activeFaction && tempTile.unit.unitType == UnitType.wagon || resupplyFromStructures[activeFaction-1] && tempTile && tempTile.building && tempTile.building.faction == activeFaction) onSupply = true;
				tempTile = myUnit.myTile.east;
				if(tempTile && tempTile.unit && tempTile.unit.faction == activeFaction && tempTile.unit.unitType == UnitType.wagon || resupplyFromStructures[activeFaction-1] && tempTile && tempTile.building && tempTile.building.faction == activeFaction) onSupply = true;
				tempTile = myUnit.myTile.west;
				if(tempTile && tempTile.unit && tempTile.unit.faction == activeFaction && tempTile.unit.unitType == UnitType.wagon || resupplyFromStructures[activeFaction-1] && tempTile && tempTile.building && tempTile.building.faction == activeFaction) onSupply = true;
															
				if(onSupply && myUnit.health < 100){
					cameraCenter(myUnit.myTransform.position);
                    yield return new WaitForSeconds(0.25f);
					soundPool.Play(9);
					globalEffects[12].Play(myUnit.myTransform.position);
					myUnit.jiggle("pulse");
					myUnit.health += wagonHealingPower[activeFaction-1];
					myUnit.updateHealthBar();
					yield return new WaitForSeconds(0.25f);
				}
			}
		}
		
		resupplyActive = false;

		// These flags are reset only after all healing has finished.
		turnWarmup = false;
        triggeredCinematicAlready = false;

		
		/*autosave*/
		
		if(players[activeFaction-1] == PlayerStatus.player) {
            // The suspend key depends on the mode: story chapter first, then challenge, otherwise
            // custom. saveMap waits 0.05 seconds before building DB.editorMap without yielding
            // again, so the 0.1-second wait lets it finish before the string is copied.
            if(DB.activeStoryChapter != -1) {
				yield return new WaitForSeconds(1.5f);
                StartCoroutine(saveMap());
				yield return new WaitForSeconds(0.1f);
                PlayerPrefs.SetString("SuspendStory", DB.editorMap);
				PlayerPrefs.Save();
			} else if (DB.activeChallengeChapter != -1) {
				yield return new WaitForSeconds(1.5f);
                StartCoroutine(saveMap());
				yield return new WaitForSeconds(0.1f);
                PlayerPrefs.SetString("SuspendChallenge", DB.editorMap);
				PlayerPrefs.Save();
			} else {
				yield return new WaitForSeconds(1.5f);
                StartCoroutine(saveMap());
				yield return new WaitForSeconds(0.1f);
				PlayerPrefs.SetString("SuspendCustom", DB.editorMap);
				PlayerPrefs.Save();
			}
		}
		
	}

    public IEnumerator toggleDayNight() {
        // transitionsOff is also set to true during the transition, so a call made while one is
        // running returns at once.
        if(transitionsOff) yield break;
        
        fadeAlpha = 1f;

        // The render texture is created once at the current screen size and reused on later
        // toggles.
        if(renderTex == null) renderTex = new RenderTexture(Screen.width, Screen.height, 24);
        // Going to night, cameraLens renders into the texture. Going to day, cameraLensNight does.
        // In both cases both cameras run for two seconds before day flips and
        // evaluateDayNightEffects is applied.
        if(day) {
            toggleWaterAnimation(false, true);
            transitionsOff = true;
            cameraLens.targetTexture = renderTex;
            tex = renderTex;
            cameraLensNight.enabled = true;
            cameraLens.enabled = true;
            yield return new WaitForSeconds(2f);
            day = false;
            evaluateDayNightEffects(true, null);
            transitionsOff = false;
            cameraLens.enabled = false;
            cameraLens.targetTexture = null;
            renderTex.Release();
            toggleWaterAnimation(true, false);
        } else if (!day) {
            toggleWaterAnimation(true, true);
            transitionsOff = true;
            cameraLensNight.targetTexture = renderTex;
            tex = renderTex;
            cameraLensNight.enabled = true;
            cameraLens.enabled = true;
            yield return new WaitForSeconds(2f);
            day = true;
            evaluateDayNightEffects(true, null);
            transitionsOff = false;
            cameraLensNight.enabled = false;
            cameraLensNight.targetTexture = null;
            renderTex.Release();
            toggleWaterAnimation(false, false);
        }
    }

	/// <summary>
	/// After the delay, each unit of the active faction counts down one snake oil turn. It gets its
	/// bonus movement only if turns remain afterwards, so a unit with 1 turn drops to 0 and gets no
	/// bonus.
	/// </summary>
	public IEnumerator findNewActiveFaction(float timeDelay){
		yield return new WaitForSeconds(timeDelay);
		
		GameObject[] units = new GameObject[0];
		Unit myUnit;

		units = GameObject.FindGameObjectsWithTag("Unit");
		for(int b=0; b<units.Length; b++){
			myUnit = units[b].GetComponent<Unit>();
			if(myUnit && myUnit.faction == activeFaction) {
				if(myUnit.snakeOilTurns > 0) myUnit.snakeOilTurns -= 1;
				if(myUnit.snakeOilTurns > 0 && myUnit.bonusMovementWhileOiled > 0) myUnit.movementRange += myUnit.bonusMovementWhileOiled;
				if(myUnit.multikill) myUnit.bonusTurns = 1;
				// A valentine unit gets a bonus turn and has its assist, attack and healer flags
				// set to true.
				if(myUnit.valentine) {
					myUnit.bonusTurns = 1;
					myUnit.canAssistHumans = true;
					myUnit.canAttack = true;
					myUnit.healer = true;
				}
			}
		}
		
	}

	/// <summary>
	/// Sections are joined by '*', and fields inside a section are joined by '|'. Grid sections are
	/// written in row-major order, so row and column indices match grid.row positions.
	/// </summary>
	public IEnumerator saveMap() {
		yield return new WaitForSeconds(0.05f);
		string s = "";

        //TILES
		int rowCount = 0;
		int colCount = 0;
		for(rowCount = 0; rowCount < grid.row.Length; rowCount++) {
			for(colCount = 0; colCount < grid.row[rowCount].column.Length; colCount++) {
				if(grid.row[rowCount].column[colCount]) {
 					tempTile = grid.row[rowCount].column[colCount];
					int index = 0;
					index = (int)tempTile.terrain;
					// Each tile appends its terrain enum value and then its variant with no
					// separator. A grid slot with no tile writes "01".
					s += index;
					s += tempTile.variant;
				}
				else s += "01";
			}
		}
		s += "*"; 
		// The world range is the x and z of the south-west border followed by the x and z of the
		// north-east border.
		string worldRanges = ""+worldBorderSW.position.x+"|"+worldBorderSW.position.z+"|"+worldBorderNE.position.x+"|"+worldBorderNE.position.z;
		s += worldRanges;
		s += "*";

        //DOODADS
        GameObject[] doodads = new GameObject[0];
        doodads = GameObject.FindGameObjectsWithTag("Doodad");
        string theDoodads = "";
		for(rowCount=0; rowCount<doodads.Length; rowCount++) {
            // Doodads are written as name|x|z triples. The continue skips the trailing separator
            // after the last one.
            theDoodads += doodads[rowCount].transform.name+"|"+doodads[rowCount].transform.position.x+"|"+doodads[rowCount].transform.position.z;
            if(rowCount == doodads.Length-1) continue;
            theDoodads += "|";
        }
		s += theDoodads;
        s += "*";


        //BUILDINGS
		string theBuildings = "";
		for(rowCount = 0; rowCount < grid.row.Length; rowCount++) {
			for(colCount = 0; colCount < grid.row[rowCount].column.Length; colCount++) {
				if(grid.row[rowCount].column[colCount]) {
					tempTile = grid.row[rowCount].column[colCount];
					if(tempTile.building) {
						int bType = (int)tempTile.building.buildingType;
						if(theBuildings != "") theBuildings += "|";
						// Each building record is row|col|type|faction|health. A separator is
						// added only between records.
						theBuildings += rowCount + "|" + colCount + "|" + bType + "|" + tempTile.building.faction + "|" + tempTile.building.health;						
					}
				}
			}
		}
		s += theBuildings;
		s += "*";

        //UNITS
		string done;
		string theUnits = "";
        string defendingTiles = "";
        string snakeOiledTiles = "";
		for(rowCount = 0; rowCount < grid.row.Length; rowCount++) {
			for(colCount = 0; colCount < grid.row[rowCount].column.Length; colCount++) {
				if(grid.row[rowCount].column[colCount]) {
					tempTile = grid.row[rowCount].column[colCount];
					if(tempTile.unit) {
                        int uType = (int)tempTile.unit.unitType;
						if(theUnits != "") theUnits += "|";
						done = "0";
						if(tempTile.unit.turnDone) done = "1";
						// Each unit record is row|col|type|faction|health|done, with done written
						// as 1 or 0. Defending and snake-oiled units are gathered in the same pass
						// and written in later sections.
						theUnits += rowCount + "|" + colCount + "|" + uType + "|" + tempTile.unit.faction + "|" + tempTile.unit.health + "|" + done ;
						if(tempTile.unit.defending) {
							if(defendingTiles != "") defendingTiles += "|";
							defendingTiles += rowCount + "|" + colCount;
                        }
                        if(tempTile.unit.snakeOilTurns > 0) {
                            if(snakeOiledTiles != "") snakeOiledTiles += "|";
                            snakeOiledTiles += rowCount + "|" + colCount + "|" + tempTile.unit.snakeOilTurns + "|" + tempTile.unit.snakeOilPower;
                        }
                    }
                }
			}
		}
		s += theUnits;
		// The day flag sits between the units and the cinematic tiles: 1 for day, 0 for night.
		if(day) s += "*1*";
		else if(!day) s += "*0*";

        //CINEMATIC TILES
		string theCinematicTiles = "";
		
        for(rowCount=0; rowCount<cinematicTiles.Length; rowCount++) {
			// A value of (-1,-1) marks an unused cinematic slot. Used slots are written with their
			// array index, so each keeps its position.
			if(cinematicTiles[rowCount] != new Vector2(-1, -1)) {
				if(theCinematicTiles != "") theCinematicTiles += "|";
				theCinematicTiles += rowCount + "|" + cinematicTiles[rowCount].x + "|" + cinematicTiles[rowCount].y;
			}
		}
		s += theCinematicTiles;
        s += "*";

        //DEFEND & SNAKEOIL
        s += defendingTiles;
		s += "*";
		s += snakeOiledTiles;
		s += "*";

        //LEGENDS
		string theLegendsAndMoney = "";
        // Exactly four factions are written. Each record is legend|money|team|player
        // status|handicap, and records are joined by '|'.
        for(rowCount=0; rowCount<4; rowCount++) {
			if(theLegendsAndMoney != "") theLegendsAndMoney += "|";
			int lType = (int)legends[rowCount];
			theLegendsAndMoney += lType + "|";
			int curMon = money[rowCount];
			theLegendsAndMoney += curMon + "|";
			int team = teams[rowCount];
			theLegendsAndMoney += team + "|";
			int pStatus = (int)players[rowCount];
			theLegendsAndMoney += pStatus + "|";
			int hand = handicap[rowCount];
			theLegendsAndMoney += hand;
		}
		s += theLegendsAndMoney;
		s += "*";

		// The last section holds the level, round, active faction, kill and death counts and both
		// chapter indices, followed by a closing '*'.
		s += ""+DB.levelToLoad+"|"+currentRound+"|"+activeFaction+"|"+killsByPlayer+"|"+deathsByPlayer+"|"+DB.activeStoryChapter+"|"+DB.activeChallengeChapter+"*";
		// The string is only stored in DB.editorMap here. doUpkeep is what copies it into
		// PlayerPrefs.
		DB.editorMap = s;
	}

}
