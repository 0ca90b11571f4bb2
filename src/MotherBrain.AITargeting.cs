using UnityEngine;
using System;
using UnityScript.Lang;

public partial class MotherBrain : MonoBehaviour
{
    /// <summary>
    /// Runs only once after aggroDefenders is set. Any defending unit that can reach an attackable
    /// target stops defending, and so does every same-faction unit standing on a tile reachable by
    /// it. The selection is cleared afterwards, so normal unit picking starts fresh.
    /// </summary>
    public virtual void AggroDefenders() {
        if (aggroDefenders) {
            aggroDefenders = false;
            for (int iStepThing11 = 0; iStepThing11 < masterUnitArray.Length; iStepThing11++) {
                if (masterUnitArray[iStepThing11] != null && masterUnitArray[iStepThing11].faction == activeFaction && masterUnitArray[iStepThing11].defending) {
                    selectedUnit = masterUnitArray[iStepThing11];
                    selectedTile = selectedUnit.myTile;
                    AIDetermineReachableTiles(selectedUnit.movementRange, (int) selectedUnit.attackRange.y, true);
                    // considerRange is false, so only damage and kill value matter here, not
                    // distance.
                    AIFindBestTarget(false);
                    if (bestTarget != null) {
                        selectedUnit.defending = false;
                        for (int iStepThing111 = 0; iStepThing111 < grid.row.Length; iStepThing111++) {
                            for (int iStepThing112 = 0; iStepThing112 < grid.row[iStepThing111].column.Length; iStepThing112++) {
                                if (grid.row[iStepThing111].column[iStepThing112] != null && grid.row[iStepThing111].column[iStepThing112].reachable && grid.row[iStepThing111].column[iStepThing112].unit != null && grid.row[iStepThing111].column[iStepThing112].unit.faction == selectedUnit.faction) {
                                    grid.row[iStepThing111].column[iStepThing112].unit.defending = false;
                                }
                            }
                        }
                    }
                }
            }

            selectedUnit = null;
            selectedTile = null;

        }
    }

    /// <summary>
    /// Runs once per frame. Purchasing waits for purchaseDelay to run out. A new unit is chosen
    /// only once nextUnitDelay is spent. Then the routine for the selected unit's AIType drives it
    /// until it clears selectedUnit.
    /// </summary>
    public virtual void AI() {

        if (AIpurchaseMode) {
            if (purchaseDelay <= 0) {
                AIPurchaseUnits();
            } else {
                purchaseDelay -= Time.deltaTime;
            }

        } else if (selectedUnit == null && nextUnitDelay <= 0) {
            AISelectUnit();
            if (selectedUnit == null) {
                AIpurchaseMode = true;
            }
        }

        if (selectedUnit == null && nextUnitDelay >= 0) {
            nextUnitDelay -= Time.deltaTime;
        }

        if (AIpurchaseMode == false && selectedUnit) {

            if (selectedUnit.AI == AIType.standard) {
                standardAI();
            } else if (selectedUnit.AI == AIType.doctor) {
                doctorAI();
            } else if (selectedUnit.AI == AIType.snakeoil) {
                snakeOilAI();
            } else if (selectedUnit.AI == AIType.wagon) {
                wagonAI();
            } else if (selectedUnit.AI == AIType.engineer) {
                engineerAI();
            } else {
                // An unknown AIType simply ends the unit's turn, so the selection loop cannot
                // stall on it.
                selectedUnit.turnDone = true;
                StartCoroutine(selectedUnit.freeze(0));
                selectedUnit = null;
            }
        }
    }

    /// <summary>
    /// Tries priority passes from currentAIPass upward until a free unit of the active faction
    /// matches. currentAIPass is left on the matching pass, so later calls start there. After pass
    /// 20 with no match it resets to 0 and selectedUnit stays null, which AI() treats as the signal
    /// to start purchasing.
    /// </summary>
    public virtual void AISelectUnit() {
        selectedUnit = null;
        GameObject[] units = null;
        units = GameObject.FindGameObjectsWithTag("Unit");
        bool whileBreaker = true;

        while (whileBreaker) {


            for (int iStepThing29 = 0; iStepThing29 < units.Length; iStepThing29++) {
                Unit unit = (Unit) units[iStepThing29].GetComponent(typeof (Unit));
                if (unit && unit.faction == activeFaction && unit.turnDone == false && unit.AIPriority == currentAIPass) {
                    selectedUnit = unit;
                    whileBreaker = false;
                    // Setting the index to the array length ends the scan, so the first match in
                    // tag-search order wins.
                    iStepThing29 = units.Length;
                }
            }

            if (selectedUnit == null) {
                currentAIPass++;
            }

            if (currentAIPass >= 20) {
                whileBreaker = false;
                currentAIPass = 0;
            }
        }

        if (selectedUnit) {
            selectedTile = selectedUnit.myTile;
            selectedUnit.state = AIState.waiting;
        }
    }

    /// <summary>
    /// limitReach false forces the full move-then-shoot spread even for units that cannot move and
    /// act. AggroDefenders passes true.
    /// </summary>
    public virtual void AIDetermineReachableTiles(int walkingDistance, int maxDistanceCheck, bool limitReach) {


        clearReachable();

        if (selectedUnit.canMoveAndAct || !limitReach) {
            //determines all reachable spaces based solely on steps and terrain
            calculateSteps(walkingDistance, false, limitReach);
            //this is the FIRST movement. reachables from this are different only through the lens of how many steps in
            radiateReachability(selectedUnit.myTile, maxDistanceCheck);

            //Determines reachable space if you consider that a finishing move may mean a subsequent shot
            for (int iStepThing30 = 0; iStepThing30 < grid.row.Length; iStepThing30++) {
                for (int iStepThing31 = 0; iStepThing31 < grid.row[iStepThing30].column.Length; iStepThing31++) {
                    if (grid.row[iStepThing30].column[iStepThing31] && grid.row[iStepThing30].column[iStepThing31].validMoveTarget) {
                        // A second spread from every tile the unit can walk to. Enemies become
                        // reachable if they can be hit after moving, and longDistanceRange takes
                        // the cheapest such origin.
                        radiateReachability(grid.row[iStepThing30].column[iStepThing31], (int) selectedUnit.attackRange.y);
                    }
                }
            }
        } else {
            // A unit that cannot both move and act only gets its attack range from where it
            // stands.
            radiateReachability(selectedUnit.myTile, (int) selectedUnit.attackRange.y);
        }
    }

    public virtual void initialSelection() {

        if (selectedUnit.unitType == UnitType.rifleman) {
            riflemanTutorial = true;
        }


        clearReachable();

        if (selectingEnemy) {
            calculateSteps(selectedUnit.movementRange, false, true);
        } else {
            calculateSteps(selectedUnit.movementRange, true, true);
        }

        if (selectedUnit.canMoveAndAct) {
            //this is the FIRST movement. reachables from this are different only through the lens of how many steps in
            radiateReachability(selectedUnit.myTile, selectedUnit.movementRange);

            for (int iStepThing32 = 0; iStepThing32 < grid.row.Length; iStepThing32++) {
                for (int iStepThing33 = 0; iStepThing33 < grid.row[iStepThing32].column.Length; iStepThing33++) {
                    if (grid.row[iStepThing32].column[iStepThing33] && grid.row[iStepThing32].column[iStepThing33].validMoveTarget) {
                        radiateReachability(grid.row[iStepThing32].column[iStepThing33], (int) selectedUnit.attackRange.y);
                    }
                }
            }
        } else {
            radiateReachability(selectedUnit.myTile, (int) selectedUnit.attackRange.y);
        }
    }

    /// <summary>
    /// Must run before any radiateReachability series, because reachable and longDistanceRange are
    /// only ever tightened by it, never reset.
    /// </summary>
    public virtual void clearReachable() {




        for (int iStepThing00 = 0; iStepThing00 < grid.row.Length; iStepThing00++) {
            for (int iStepThing01 = 0; iStepThing01 < grid.row[iStepThing00].column.Length; iStepThing01++) {
                if (grid.row[iStepThing00].column[iStepThing01]) {
                    grid.row[iStepThing00].column[iStepThing01].reachable = false;
                    grid.row[iStepThing00].column[iStepThing01].longDistanceRange = -1;

                }
            }
        }
    }

    /// <summary>
    /// Layered flood from whichTile. Each pass sets a tile's pureDistance to one more than its
    /// lowest set neighbour. A tile with no set neighbour gets 100, from the 99 default. A tile is
    /// marked reachable only while its pureDistance lies inside attackRange x..y inclusive. It is
    /// never unmarked here, so repeated calls from many origins add to the reachable set. The pass
    /// count caps the distance covered.
    /// </summary>
    public virtual void radiateReachability(Tile whichTile, int iterations) {
        // pureDistance must be reset for every origin, or distances from an earlier origin would
        // stop this one from lowering them.
        clearPureDistance();




        //this happens just as many times as we need (max distance aka range of unit? or maybe MOVEMENT + range??)


        for (int i = 0; i < tilesToTest.Length; i++) {
            tilesToTest[i] = null;
            tilesToTestNext[i] = null;
        }

        //calculate pure distance!
        whichTile.pureDistance = 0;

        // The four neighbours seed the first layer. The origin itself stays at pureDistance 0 and
        // is never marked reachable here.
        pushTileToList(whichTile.north);
        pushTileToList(whichTile.south);
        pushTileToList(whichTile.east);
        pushTileToList(whichTile.west);

        // Adjacent units or buildings get a range cost of the origin's moveCost plus 1. Only a
        // lower value replaces an existing one, and -1 means unset.
        if ((whichTile.north && whichTile.north.unit) || (whichTile.north && whichTile.north.building)) {
            if (whichTile.north.longDistanceRange == -1 || whichTile.north.longDistanceRange > whichTile.moveCost + 1) {
                whichTile.north.longDistanceRange = whichTile.moveCost + 1;
            }
        }
        if ((whichTile.east && whichTile.east.unit) || (whichTile.east && whichTile.east.building)) {
            if (whichTile.east.longDistanceRange == -1 || whichTile.east.longDistanceRange > whichTile.moveCost + 1) {
                whichTile.east.longDistanceRange = whichTile.moveCost + 1;
            }
        }
        if ((whichTile.west && whichTile.west.unit) || (whichTile.west && whichTile.west.building)) {
            if (whichTile.west.longDistanceRange == -1 || whichTile.west.longDistanceRange > whichTile.moveCost + 1) {
                whichTile.west.longDistanceRange = whichTile.moveCost + 1;
            }
        }
        if ((whichTile.south && whichTile.south.unit) || (whichTile.south && whichTile.south.building)) {
            if (whichTile.south.longDistanceRange == -1 || whichTile.south.longDistanceRange > whichTile.moveCost + 1) {
                whichTile.south.longDistanceRange = whichTile.moveCost + 1;
            }
        }


        for (; iterations > 0; iterations--) {
            for (int j = 0; j < tilesToTest.Length; j++) {
                if (tilesToTest[j] != null) {
                    int lowestPureN = 99;

                    if (tilesToTest[j].south && tilesToTest[j].south.pureDistance < lowestPureN && tilesToTest[j].south.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].south.pureDistance;
                    }
                    if (tilesToTest[j].west && tilesToTest[j].west.pureDistance < lowestPureN && tilesToTest[j].west.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].west.pureDistance;
                    }
                    if (tilesToTest[j].east && tilesToTest[j].east.pureDistance < lowestPureN && tilesToTest[j].east.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].east.pureDistance;
                    }
                    if (tilesToTest[j].north && tilesToTest[j].north.pureDistance < lowestPureN && tilesToTest[j].north.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].north.pureDistance;
                    }

                    int localPureDistance = lowestPureN + 1;


                    if (tilesToTest[j].pureDistance == -1 || tilesToTest[j].pureDistance > localPureDistance) {
                        tilesToTest[j].pureDistance = localPureDistance;



                        if (!(tilesToTest[j].pureDistance < selectedUnit.attackRange.x) && !(tilesToTest[j].pureDistance > selectedUnit.attackRange.y)) {
                            tilesToTest[j].reachable = true;
                            if (tilesToTest[j].unit || tilesToTest[j].building) {
                                // longDistanceRange keeps the lowest origin moveCost plus distance
                                // seen across all calls since clearReachable. The AI scores use it
                                // as the step cost to reach a target.
                                if (tilesToTest[j].longDistanceRange == -1 || tilesToTest[j].longDistanceRange > whichTile.moveCost + tilesToTest[j].pureDistance) {
                                    tilesToTest[j].longDistanceRange = whichTile.moveCost + tilesToTest[j].pureDistance;
                                }
                            }
                        }





                    }

                    // Neighbours are queued even when the distance did not improve, so the next
                    // layer still spreads past tiles that were already set.
                    if (tilesToTest[j].north) {
                        pushTileToNextList(tilesToTest[j].north);
                    }
                    if (tilesToTest[j].west) {
                        pushTileToNextList(tilesToTest[j].west);
                    }
                    if (tilesToTest[j].south) {
                        pushTileToNextList(tilesToTest[j].south);
                    }
                    if (tilesToTest[j].east) {
                        pushTileToNextList(tilesToTest[j].east);
                    }
                } else {
                    // The lists are filled from index 0 with no gaps, so the first null ends the
                    // layer.
                    j = tilesToTest.Length;
                }
            }

            // Time to clear this bitch out!
            for (int k = 0; k < tilesToTest.Length; k++) {
                tilesToTest[k] = null;
            }

            // The next layer is copied down into tilesToTest and tilesToTestNext is emptied for
            // the following pass. The copy stops at the first null for the same reason.
            for (int l = 0; l < tilesToTestNext.Length; l++) {
                if (tilesToTestNext[l] != null) {
                    pushTileToList(tilesToTestNext[l]);
                    tilesToTestNext[l] = null;

                } else {
                    l = tilesToTestNext.Length;
                }

            }

        }

    }


    /// <summary>
    /// Scores every reachable enemy that validTarget accepts and that is not defending, and keeps
    /// the highest in bestTarget. bestTarget stays null when nothing qualifies. The running best is
    /// stored as an int, so each new float score is compared against a truncated value. On a tie
    /// the tile found first, scanning row by row, is kept.
    /// </summary>
    public virtual void AIFindBestTarget(bool considerRange) {

        bestTarget = null;

        int storedScore = 0;

        for (int iStepThing02 = 0; iStepThing02 < grid.row.Length; iStepThing02++) {
            for (int iStepThing03 = 0; iStepThing03 < grid.row[iStepThing02].column.Length; iStepThing03++) {
                if (grid.row[iStepThing02].column[iStepThing03] && grid.row[iStepThing02].column[iStepThing03].reachable && grid.row[iStepThing02].column[iStepThing03].unit && !isAlly(grid.row[iStepThing02].column[iStepThing03].unit.faction, activeFaction) && validTarget(selectedUnit, grid.row[iStepThing02].column[iStepThing03].unit) && grid.row[iStepThing02].column[iStepThing03].unit.defending == false) {
                    if (bestTarget == null) {
                        bestTarget = grid.row[iStepThing02].column[iStepThing03].unit;
                        storedScore = (int) comparisonMachine(grid.row[iStepThing02].column[iStepThing03].unit, considerRange);

                    } else {
                        float localEnemyScore = comparisonMachine(grid.row[iStepThing02].column[iStepThing03].unit, considerRange);


                        if (!(localEnemyScore <= storedScore)) {
                            storedScore = (int) localEnemyScore;
                            bestTarget = grid.row[iStepThing02].column[iStepThing03].unit;
                        }
                    }
                }

            }
        }


    }

    /// <summary>
    /// Finds the most wounded reachable ally that validAssistTarget accepts, excluding the healer
    /// itself. The score is 100 minus health. With ignoreFullHealth, units at exactly 100 are
    /// skipped.
    /// </summary>
    public virtual void AIFindBestHealTarget(bool ignoreFullHealth) {

        bool leftPartyIsTarget = true;

        bestTarget = null;

        int storedScore = 0;

        for (int iStepThing34 = 0; iStepThing34 < grid.row.Length; iStepThing34++) {
            for (int iStepThing35 = 0; iStepThing35 < grid.row[iStepThing34].column.Length; iStepThing35++) {
                if (grid.row[iStepThing34].column[iStepThing35] && grid.row[iStepThing34].column[iStepThing35].reachable && grid.row[iStepThing34].column[iStepThing35].unit && isAlly(grid.row[iStepThing34].column[iStepThing35].unit.faction, activeFaction) == leftPartyIsTarget && validAssistTarget(selectedUnit, grid.row[iStepThing34].column[iStepThing35].unit) && !grid.row[iStepThing34].column[iStepThing35].unit.Equals(selectedUnit)) {
                    if (ignoreFullHealth && grid.row[iStepThing34].column[iStepThing35].unit.health == 100) {
                        continue;
                    }
                    if (bestTarget == null) {
                        bestTarget = grid.row[iStepThing34].column[iStepThing35].unit;
                        storedScore = (int) healingComparisonMachine(grid.row[iStepThing34].column[iStepThing35].unit, false);

                    } else {
                        float localAllyScore = healingComparisonMachine(grid.row[iStepThing34].column[iStepThing35].unit, false);


                        if (!(localAllyScore <= storedScore)) {
                            storedScore = (int) localAllyScore;
                            bestTarget = grid.row[iStepThing34].column[iStepThing35].unit;
                        }
                    }
                }

            }
        }


    }

    /// <summary>
    /// Finds an ally for selectedUnit to go to for help. It may be any valid, non-defending ally
    /// that is not a snakeoil unit, or, for human units, a non-defending wagon. A wagon always
    /// beats a non-wagon. Between non-wagons the healthier one wins. Once a wagon is chosen,
    /// nothing replaces it.
    /// </summary>
    public virtual void AIFindMedic() {
        bestTarget = null;

        for (int iStepThing36 = 0; iStepThing36 < grid.row.Length; iStepThing36++) {
            for (int iStepThing37 = 0; iStepThing37 < grid.row[iStepThing36].column.Length; iStepThing37++) {
                // validAssistTarget is called with the arguments reversed, asking whether that
                // ally can assist selectedUnit.
                if (grid.row[iStepThing36].column[iStepThing37] && grid.row[iStepThing36].column[iStepThing37].reachable && grid.row[iStepThing36].column[iStepThing37].unit && isAlly(grid.row[iStepThing36].column[iStepThing37].unit.faction, activeFaction) && validAssistTarget(grid.row[iStepThing36].column[iStepThing37].unit, selectedUnit) && !grid.row[iStepThing36].column[iStepThing37].unit.Equals(selectedUnit) && grid.row[iStepThing36].column[iStepThing37].unit.unitType != UnitType.snakeoil && !grid.row[iStepThing36].column[iStepThing37].unit.defending || grid.row[iStepThing36].column[iStepThing37] && grid.row[iStepThing36].column[iStepThing37].reachable && grid.row[iStepThing36].column[iStepThing37].unit && isAlly(grid.row[iStepThing36].column[iStepThing37].unit.faction, activeFaction) && selectedUnit.isHuman && grid.row[iStepThing36].column[iStepThing37].unit.unitType == UnitType.wagon && !grid.row[iStepThing36].column[iStepThing37].unit.defending) {

                    if (bestTarget == null) {
                        bestTarget = grid.row[iStepThing36].column[iStepThing37].unit;
                    } else if ((grid.row[iStepThing36].column[iStepThing37].unit.unitType == UnitType.wagon && bestTarget.unitType != UnitType.wagon) || (grid.row[iStepThing36].column[iStepThing37].unit.unitType != UnitType.wagon && bestTarget.unitType != UnitType.wagon && grid.row[iStepThing36].column[iStepThing37].unit.health > bestTarget.health)) {
                        bestTarget = grid.row[iStepThing36].column[iStepThing37].unit;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Prefers the reachable ally with the fewest snakeOilTurns left. Among allies with no more
    /// turns than the current best, a higher snakeOilPriority wins.
    /// </summary>
    public virtual void AIFindBestBuffTarget() {


        bool leftPartyIsTarget = true;

        bestTarget = null;

        for (int iStepThing38 = 0; iStepThing38 < grid.row.Length; iStepThing38++) {
            for (int iStepThing39 = 0; iStepThing39 < grid.row[iStepThing38].column.Length; iStepThing39++) {
                if (grid.row[iStepThing38].column[iStepThing39] && grid.row[iStepThing38].column[iStepThing39].reachable && grid.row[iStepThing38].column[iStepThing39].unit && isAlly(grid.row[iStepThing38].column[iStepThing39].unit.faction, activeFaction) == leftPartyIsTarget && validAssistTarget(selectedUnit, grid.row[iStepThing38].column[iStepThing39].unit) && !grid.row[iStepThing38].column[iStepThing39].unit.Equals(selectedUnit)) {
                    if (bestTarget == null) {

                        bestTarget = grid.row[iStepThing38].column[iStepThing39].unit;
                    } else if (bestTarget.snakeOilTurns > grid.row[iStepThing38].column[iStepThing39].unit.snakeOilTurns) {
                        bestTarget = grid.row[iStepThing38].column[iStepThing39].unit;
                    } else if (bestTarget.snakeOilPriority < grid.row[iStepThing38].column[iStepThing39].unit.snakeOilPriority && grid.row[iStepThing38].column[iStepThing39].unit.snakeOilTurns <= bestTarget.snakeOilTurns) {
                        bestTarget = grid.row[iStepThing38].column[iStepThing39].unit;
                    }
                }

            }
        }



    }

    /// <summary>
    /// Best reachable non-allied building by capture score, ignoring distance. The result is stored
    /// as a tile in bestCapture.
    /// </summary>
    public virtual void AIFindBestCapture() {

        bestCapture = null;

        int storedScore = 0;

        for (int iStepThing40 = 0; iStepThing40 < grid.row.Length; iStepThing40++) {
            for (int iStepThing41 = 0; iStepThing41 < grid.row[iStepThing40].column.Length; iStepThing41++) {
                if (grid.row[iStepThing40].column[iStepThing41] && grid.row[iStepThing40].column[iStepThing41].reachable && grid.row[iStepThing40].column[iStepThing41].building && !isAlly(grid.row[iStepThing40].column[iStepThing41].building.faction, activeFaction)) {
                    if (bestCapture == null) {
                        bestCapture = grid.row[iStepThing40].column[iStepThing41];
                        storedScore = (int) comparisonMachineCapture(grid.row[iStepThing40].column[iStepThing41], false);

                    } else {
                        float localCaptureScore = comparisonMachineCapture(grid.row[iStepThing40].column[iStepThing41], false);


                        if (!(localCaptureScore <= storedScore)) {
                            storedScore = (int) localCaptureScore;
                            bestCapture = grid.row[iStepThing40].column[iStepThing41];
                        }
                    }
                }

            }
        }

    }

    /// <summary>
    /// One ranking across enemies and, for units that can capture, enemy buildings, with distance
    /// counted. Choosing one clears the other, so at most one of bestTarget and bestCapture is set.
    /// storedComparisonScore holds the winning score.
    /// </summary>
    public virtual void AIFindClosestAnything() {
        //This is essentially a copypasta of the best target plus the best capture and a stror of the score of both.
        //More things go in here, but this one starts out with killing if it's close

        bestTarget = null;
        bestCapture = null;

        int storedScore = 0;

        for (int iStepThing42 = 0; iStepThing42 < grid.row.Length; iStepThing42++) {
            for (int iStepThing43 = 0; iStepThing43 < grid.row[iStepThing42].column.Length; iStepThing43++) {
                // A tile holding an attackable unit is scored only as an attack, even if it also
                // has a building.
                if (grid.row[iStepThing42].column[iStepThing43] != null && grid.row[iStepThing42].column[iStepThing43].reachable && grid.row[iStepThing42].column[iStepThing43].unit && !isAlly(grid.row[iStepThing42].column[iStepThing43].unit.faction, activeFaction) && validTarget(selectedUnit, grid.row[iStepThing42].column[iStepThing43].unit)) {
                    if (bestTarget == null && bestCapture == null) {
                        bestTarget = grid.row[iStepThing42].column[iStepThing43].unit;
                        storedScore = (int) comparisonMachine(grid.row[iStepThing42].column[iStepThing43].unit, true);
                        this.storedComparisonScore = storedScore;


                    } else {
                        float localEnemyScore = comparisonMachine(grid.row[iStepThing42].column[iStepThing43].unit, true);

                        if (!(localEnemyScore <= storedScore)) {
                            storedScore = (int) localEnemyScore;
                            this.storedComparisonScore = storedScore;
                            bestTarget = grid.row[iStepThing42].column[iStepThing43].unit;
                            bestCapture = null;
                        }


                    }
                } else if (selectedUnit.canCapture && grid.row[iStepThing42].column[iStepThing43] != null && grid.row[iStepThing42].column[iStepThing43].reachable && grid.row[iStepThing42].column[iStepThing43].building && !isAlly(grid.row[iStepThing42].column[iStepThing43].building.faction, activeFaction)) {
                    if (bestCapture == null && bestTarget == null) {
                        bestCapture = grid.row[iStepThing42].column[iStepThing43];
                        storedScore = (int) comparisonMachineCapture(grid.row[iStepThing42].column[iStepThing43], true);
                        this.storedComparisonScore = storedScore;


                    } else {
                        float localCaptureScore = comparisonMachineCapture(grid.row[iStepThing42].column[iStepThing43], true);


                        if (!(localCaptureScore <= storedScore)) {

                            storedScore = (int) localCaptureScore;
                            this.storedComparisonScore = storedScore;
                            bestCapture = grid.row[iStepThing42].column[iStepThing43];
                            bestTarget = null;
                        }
                    }
                }


            }
        }


    }

    /// <summary>
    /// Scores an attack on victim from the damage range left on selectedUnit by calculateDamage.
    /// For example, with minPotential 60, maxPotential 100 and victim health 50, the average of 80
    /// is clamped to 50. That is then multiplied by AI_weight for the victim's unit type. The kill
    /// bonus is added only when even the minimum roll kills.
    /// </summary>
    public virtual float comparisonMachine(Unit victim, bool considerRange) {
        float destParamater = 0;

        selectedUnit.calculateDamage(victim, false);
        //Damage incentive
        destParamater = (selectedUnit.minPotential + selectedUnit.maxPotential) / 2;
        //Adjust destparamater to be clamped at victim.health. if victim.health is 80, total damage is 180, totalDamage should be 100.
        if (!(destParamater < victim.health)) {
            // This is the same as setting the value to victim.health, so overkill earns nothing
            // extra.
            destParamater -= destParamater - victim.health;
        }

        destParamater *= selectedUnit.attackValues[(int) victim.unitType].AI_weight;
        //kill incentive
        if (selectedUnit.minPotential >= victim.health) {
            // The flat 25 is added on top of the per-type kill incentive.
            destParamater += selectedUnit.attackValues[(int) victim.unitType].AI_killincentive + 25;
        }
        //range distance
        if (considerRange) {
            // Every step of longDistanceRange costs 25 points. A tile never reached keeps -1 and
            // so gains 25 instead.
            destParamater -= victim.myTile.longDistanceRange * 25;
        }
        return destParamater;
    }

    public virtual float healingComparisonMachine(Unit victim, bool considerRange) {
        float destParamater = 0;

        //Healing Target
        destParamater = 100 - victim.health;
        //range distance
        if (considerRange) {
            destParamater -= victim.myTile.longDistanceRange * 25;
        }

        return destParamater;
    }

    /// <summary>
    /// Scores a building capture. A building at 40 health gives 60 for the missing health, plus 300
    /// because 60 is not below 40, which makes 360. In effect the 300 bonus applies once health is
    /// 50 or less. Settlements then lose 150.
    /// </summary>
    public virtual float comparisonMachineCapture(Tile victimTile, bool considerRange) {
        Building building = victimTile.building;
        float destParamater = 0;

        selectedUnit.calculateCaptureDamage(building);
        //Damage incentive

        destParamater += (100 - building.health);
        if (!(destParamater < building.health)) {
            destParamater += 300;
        }

        if (building.buildingType == BuildingType.settlement) {
            destParamater -= 150;
        }


        //range distance
        if (considerRange) {
            destParamater -= victimTile.longDistanceRange * 25;
        }

        return destParamater;
    }

    /// <summary>
    /// Floods outward from bestTarget's tile to find a walkable tile within attackRange x..y of it.
    /// A farther tile wins if its moveCost is within moveThreshold of the current best. So does a
    /// tile with a better defence bonus (a lower share of the damage, as calculateDamage applies
    /// it) under the same slack. Otherwise a strictly cheaper tile wins. bestTile stays null if no
    /// tile fits within the given passes. bestTarget must be set.
    /// </summary>
    public virtual void AIFindBestAttackPosition(int iterations, int moveThreshold) {
        bestTile = null;
        clearPureDistance();




        //this happens just as many times as we need (max distance aka range of unit? or maybe MOVEMENT + range??)


        for (int i = 0; i < tilesToTest.Length; i++) {
            tilesToTest[i] = null;
            tilesToTestNext[i] = null;
        }

        //calculate pure distance!
        bestTarget.myTile.pureDistance = 0;

        pushTileToList(bestTarget.myTile.north);
        pushTileToList(bestTarget.myTile.south);
        pushTileToList(bestTarget.myTile.east);
        pushTileToList(bestTarget.myTile.west);

        //this is lifted from regular radiatereachable



        for (; iterations > 0; iterations--) {
            for (int j = 0; j < tilesToTest.Length; j++) {
                if (tilesToTest[j] != null) {
                    int lowestPureN = 99;

                    if (tilesToTest[j].south && tilesToTest[j].south.pureDistance < lowestPureN && tilesToTest[j].south.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].south.pureDistance;
                    }
                    if (tilesToTest[j].west && tilesToTest[j].west.pureDistance < lowestPureN && tilesToTest[j].west.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].west.pureDistance;
                    }
                    if (tilesToTest[j].east && tilesToTest[j].east.pureDistance < lowestPureN && tilesToTest[j].east.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].east.pureDistance;
                    }
                    if (tilesToTest[j].north && tilesToTest[j].north.pureDistance < lowestPureN && tilesToTest[j].north.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].north.pureDistance;
                    }

                    int localPureDistance = lowestPureN + 1;


                    if (tilesToTest[j].pureDistance == -1 || tilesToTest[j].pureDistance > localPureDistance) {
                        tilesToTest[j].pureDistance = localPureDistance;

                        if (tilesToTest[j].validMoveTarget && !(tilesToTest[j].pureDistance < selectedUnit.attackRange.x) && !(tilesToTest[j].pureDistance > selectedUnit.attackRange.y)) {
                            if (bestTile == null) {
                                bestTile = tilesToTest[j];

                            } else if ((tilesToTest[j].pureDistance > bestTile.pureDistance && tilesToTest[j].moveCost <= bestTile.moveCost + moveThreshold) || (selectedUnit.defenseBonuses[(int) bestTile.terrain] > selectedUnit.defenseBonuses[(int) tilesToTest[j].terrain] && tilesToTest[j].moveCost <= bestTile.moveCost + moveThreshold) || (selectedUnit.defenseBonuses[(int) bestTile.terrain] <= selectedUnit.defenseBonuses[(int) tilesToTest[j].terrain] && tilesToTest[j].moveCost < bestTile.moveCost)) {
                                bestTile = tilesToTest[j];
                            }
                        }
                    }


                    if (tilesToTest[j].north) {
                        pushTileToNextList(tilesToTest[j].north);
                    }
                    if (tilesToTest[j].west) {
                        pushTileToNextList(tilesToTest[j].west);
                    }
                    if (tilesToTest[j].south) {
                        pushTileToNextList(tilesToTest[j].south);
                    }
                    if (tilesToTest[j].east) {
                        pushTileToNextList(tilesToTest[j].east);
                    }
                } else {
                    j = tilesToTest.Length;
                }
            }

            // Time to clear this bitch out!
            for (int k = 0; k < tilesToTest.Length; k++) {
                tilesToTest[k] = null;
            }

            for (int l = 0; l < tilesToTestNext.Length; l++) {
                if (tilesToTestNext[l] != null) {
                    pushTileToList(tilesToTestNext[l]);
                    tilesToTestNext[l] = null;

                } else {
                    l = tilesToTestNext.Length;
                }

            }

        }
    }

    /// <summary>
    /// Same flood from bestCapture, but only tiles adjacent to it (pureDistance 1) qualify. A
    /// better (lower) defence bonus at no greater moveCost wins, and so does any strictly cheaper
    /// tile. bestCapture must be set.
    /// </summary>
    public virtual void AIFindBestCapturePosition(int iterations) {
        bestTile = null;
        clearPureDistance();




        //this happens just as many times as we need (max distance aka range of unit? or maybe MOVEMENT + range??)


        for (int i = 0; i < tilesToTest.Length; i++) {
            tilesToTest[i] = null;
            tilesToTestNext[i] = null;
        }

        //calculate pure distance!
        bestCapture.pureDistance = 0;

        pushTileToList(bestCapture.north);
        pushTileToList(bestCapture.south);
        pushTileToList(bestCapture.east);
        pushTileToList(bestCapture.west);

        //this is lifted from regular radiatereachable



        for (; iterations > 0; iterations--) {
            for (int j = 0; j < tilesToTest.Length; j++) {
                if (tilesToTest[j] != null) {
                    int lowestPureN = 99;

                    if (tilesToTest[j].south && tilesToTest[j].south.pureDistance < lowestPureN && tilesToTest[j].south.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].south.pureDistance;
                    }
                    if (tilesToTest[j].west && tilesToTest[j].west.pureDistance < lowestPureN && tilesToTest[j].west.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].west.pureDistance;
                    }
                    if (tilesToTest[j].east && tilesToTest[j].east.pureDistance < lowestPureN && tilesToTest[j].east.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].east.pureDistance;
                    }
                    if (tilesToTest[j].north && tilesToTest[j].north.pureDistance < lowestPureN && tilesToTest[j].north.pureDistance >= 0) {
                        lowestPureN = tilesToTest[j].north.pureDistance;
                    }

                    int localPureDistance = lowestPureN + 1;


                    if (tilesToTest[j].pureDistance == -1 || tilesToTest[j].pureDistance > localPureDistance) {
                        tilesToTest[j].pureDistance = localPureDistance;

                        if (tilesToTest[j].validMoveTarget && tilesToTest[j].pureDistance == 1) {
                            if (bestTile == null) {
                                bestTile = tilesToTest[j];

                            } else if ((selectedUnit.defenseBonuses[(int) bestTile.terrain] > selectedUnit.defenseBonuses[(int) tilesToTest[j].terrain] && tilesToTest[j].moveCost <= bestTile.moveCost) || (selectedUnit.defenseBonuses[(int) bestTile.terrain] <= selectedUnit.defenseBonuses[(int) tilesToTest[j].terrain] && tilesToTest[j].moveCost < bestTile.moveCost)) {
                                bestTile = tilesToTest[j];
                            }
                        }
                    }


                    if (tilesToTest[j].north) {
                        pushTileToNextList(tilesToTest[j].north);
                    }
                    if (tilesToTest[j].west) {
                        pushTileToNextList(tilesToTest[j].west);
                    }
                    if (tilesToTest[j].south) {
                        pushTileToNextList(tilesToTest[j].south);
                    }
                    if (tilesToTest[j].east) {
                        pushTileToNextList(tilesToTest[j].east);
                    }
                } else {
                    j = tilesToTest.Length;
                }
            }

            // Time to clear this bitch out!
            for (int k = 0; k < tilesToTest.Length; k++) {
                tilesToTest[k] = null;
            }

            for (int l = 0; l < tilesToTestNext.Length; l++) {
                if (tilesToTestNext[l] != null) {
                    pushTileToList(tilesToTestNext[l]);
                    tilesToTestNext[l] = null;

                } else {
                    l = tilesToTestNext.Length;
                }

            }

        }
    }

    /// <summary>
    /// Height is fixed at 10. x and z are clamped so the camera target stays cameraBorderDistance
    /// inside the two world border markers. If the map is narrower than twice that distance, the SW
    /// clamp runs last and wins on x.
    /// </summary>
    public virtual void cameraCenter(Vector3 where) {

        where.y = 10;


        if (where.x > worldBorderNE.position.x - cameraBorderDistance.x) {
            where.x = worldBorderNE.position.x - cameraBorderDistance.x;
        }

        if (where.x < worldBorderSW.position.x + cameraBorderDistance.x) {
            where.x = worldBorderSW.position.x + cameraBorderDistance.x;
        }

        if (where.z < worldBorderSW.position.z + cameraBorderDistance.y) {
            where.z = worldBorderSW.position.z + cameraBorderDistance.y;
        }

        if (where.z > worldBorderNE.position.z - cameraBorderDistance.y) {
            where.z = worldBorderNE.position.z - cameraBorderDistance.y;
        }

        cameraTargetPosition = where;
    }

}
