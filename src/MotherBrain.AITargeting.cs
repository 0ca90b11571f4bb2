/*
 * Runs the computer player's turn and the grid searches it depends on. AI() moves the turn forward
 * one step per call, counting its delays down by Time.deltaTime. It switches between buying units
 * and taking one unit at a time, chosen by priority pass, and hands each unit to the routine for
 * its AIType. Tile scratch data on the grid is shared between the methods: clearReachable and
 * radiateReachability fill in the reachable flags and longDistanceRange, and the AIFind scans then
 * read those tiles to fill bestTarget, bestCapture or storedComparisonScore. So a reachability
 * pass has to run before a target scan, and bestTarget or bestCapture has to be set before the
 * matching position search reuses the same tilesToTest/tilesToTestNext flood to choose bestTile.
 * cameraCenter clamps a camera goal to the world borders.
 */
using UnityEngine;

public partial class MotherBrain : MonoBehaviour
{
    /// <summary>
    /// Does its work once each time aggroDefenders is raised, and clears the flag first. Each
    /// defending unit of activeFaction in masterUnitArray checks whether any non-defending enemy is
    /// within its move-plus-attack reach. If one is, that unit and every unit of the same faction
    /// standing on a tile it can reach stop defending, so a whole group wakes together.
    /// </summary>
    public virtual void AggroDefenders() {
        if (aggroDefenders) {
            aggroDefenders = false;
            for (int i = 0; i < masterUnitArray.Length; i++) {
                if (masterUnitArray[i] != null && masterUnitArray[i].faction == activeFaction && masterUnitArray[i].defending) {
                    selectedUnit = masterUnitArray[i];
                    selectedTile = selectedUnit.myTile;
                    // Walks movementRange steps and floods to the upper attack bound. limitReach
                    // is true, so a unit that cannot move and act gets only the attack radius from
                    // where it stands.
                    AIDetermineReachableTiles(selectedUnit.movementRange, (int) selectedUnit.attackRange.y, true);
                    // The range penalty is off, so any reachable, valid, non-defending enemy
                    // counts however far it is; bestTarget stays null when none qualifies.
                    AIFindBestTarget(false);
                    if (bestTarget != null) {
                        selectedUnit.defending = false;
                        // The reachable flags still hold this unit's reach from the call above, so
                        // this sweep wakes the same-faction units inside that area. A woken unit
                        // later in masterUnitArray then fails the defending test at the top and is
                        // skipped.
                        for (int row = 0; row < grid.row.Length; row++) {
                            for (int column = 0; column < grid.row[row].column.Length; column++) {
                                if (grid.row[row].column[column] != null && grid.row[row].column[column].reachable && grid.row[row].column[column].unit != null && grid.row[row].column[column].unit.faction == selectedUnit.faction) {
                                    grid.row[row].column[column].unit.defending = false;
                                }
                            }
                        }
                    }
                }
            }

            // selectedUnit and selectedTile served only as input to the calculation helpers, so
            // they are cleared and the selection driven by AI() starts with no unit in hand.
            selectedUnit = null;
            selectedTile = null;

        }
    }

    /// <summary>
    /// In purchase mode, waits for purchaseDelay to run down and then calls AIPurchaseUnits.
    /// Otherwise, once nextUnitDelay has run out and no unit is in hand, picks the next unit. A
    /// held unit is handed to the routine for its AIType on every call while selectedUnit stays
    /// set.
    /// </summary>
    public virtual void AI() {

        if (AIpurchaseMode) {
            if (purchaseDelay <= 0) {
                AIPurchaseUnits();
            } else {
                purchaseDelay -= Time.deltaTime;
            }

        } else if (selectedUnit == null && nextUnitDelay <= 0) {
            // A null pick means no pass from currentAIPass up to 19 found a unit ready to act, and
            // that switches the turn over to buying.
            AISelectUnit();
            if (selectedUnit == null) {
                AIpurchaseMode = true;
            }
        }

        // The delay only ticks while no unit is held, so it times the pause between one unit being
        // released and the next pick. It can go below zero by up to one deltaTime, which still
        // counts as expired at the check above.
        if (selectedUnit == null && nextUnitDelay >= 0) {
            nextUnitDelay -= Time.deltaTime;
        }

        // AIpurchaseMode is read again here, so the call that just switched to buying dispatches
        // nothing.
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
                // An AIType with no routine here ends the unit's turn at once. The unit is marked
                // done, its freeze coroutine is started with 0, and the selection is dropped so
                // the next call can pick another unit.
                selectedUnit.turnDone = true;
                StartCoroutine(selectedUnit.freeze(0));
                selectedUnit = null;
            }
        }
    }

    /// <summary>
    /// Looks for the first GameObject tagged Unit that belongs to activeFaction, has not finished
    /// its turn and has AIPriority equal to currentAIPass. Each full scan that finds nothing raises
    /// the pass by one. currentAIPass is kept between calls, so lower priorities are not scanned
    /// again until it resets. Example: with units of priority 0 and 2, the priority 0 units are
    /// handed out first; once they are all done, a single call steps through pass 1 and picks from
    /// pass 2.
    /// </summary>
    public virtual void AISelectUnit() {
        selectedUnit = null;
        GameObject[] units = null;
        units = GameObject.FindGameObjectsWithTag("Unit");
        bool whileBreaker = true;

        while (whileBreaker) {


            for (int i = 0; i < units.Length; i++) {
                // An object tagged Unit that has no Unit component gives null here and fails the
                // check below.
                Unit unit = (Unit) units[i].GetComponent(typeof (Unit));
                if (unit && unit.faction == activeFaction && unit.turnDone == false && unit.AIPriority == currentAIPass) {
                    selectedUnit = unit;
                    whileBreaker = false;
                    // Setting i to the length ends the for loop, so the first match in tag-search
                    // order wins.
                    i = units.Length;
                }
            }

            if (selectedUnit == null) {
                currentAIPass++;
            }

            // This cap is the only exit when nothing matches. It resets the pass to 0 and leaves
            // selectedUnit null.
            if (currentAIPass >= 20) {
                whileBreaker = false;
                currentAIPass = 0;
            }
        }

        // Only a found unit gets its tile recorded and its state set to waiting.
        if (selectedUnit) {
            selectedTile = selectedUnit.myTile;
            selectedUnit.state = AIState.waiting;
        }
    }

    /// <summary>
    /// Builds the set of reachable tiles that the target scans read. When movement is allowed, or
    /// limitReach is false, it walks walkingDistance steps and floods maxDistanceCheck rings from
    /// the unit's own tile. It then floods attackRange.y rings from every tile flagged
    /// validMoveTarget, so an enemy counts as reachable if it is within attack range of any tile
    /// the unit could stop on. radiateReachability only sets reachable to true and only lowers
    /// longDistanceRange, so the floods add up and each target keeps the smallest range found.
    /// </summary>
    public virtual void AIDetermineReachableTiles(int walkingDistance, int maxDistanceCheck, bool limitReach) {


        // Must come first. The floods below never clear flags, so reachable marks and ranges left
        // from the previous unit would otherwise carry over.
        clearReachable();

        if (selectedUnit.canMoveAndAct || !limitReach) {
            //determines all reachable spaces based solely on steps and terrain
            calculateSteps(walkingDistance, false, limitReach);
            //this is the FIRST movement. reachables from this are different only through the lens of how many steps in
            radiateReachability(selectedUnit.myTile, maxDistanceCheck);

            //Determines reachable space if you consider that a finishing move may mean a subsequent shot
            for (int row = 0; row < grid.row.Length; row++) {
                for (int column = 0; column < grid.row[row].column.Length; column++) {
                    // Reads the validMoveTarget flags as they stand after the calculateSteps call
                    // above; each such tile adds its own attack radius.
                    if (grid.row[row].column[column] && grid.row[row].column[column].validMoveTarget) {
                        radiateReachability(grid.row[row].column[column], (int) selectedUnit.attackRange.y);
                    }
                }
            }
        } else {
            // A unit that cannot both move and act is limited to what it can hit from where it
            // stands.
            radiateReachability(selectedUnit.myTile, (int) selectedUnit.attackRange.y);
        }
    }

    /// <summary>
    /// Works like AIDetermineReachableTiles for the unit just selected: the same clear, step walk
    /// and two-stage flood. Here the walk always passes limitReach true, its second argument is
    /// false while an enemy unit is being inspected and true otherwise, and the first flood runs
    /// movementRange rings.
    /// </summary>
    public virtual void initialSelection() {

        // Selecting a rifleman only sets riflemanTutorial here; nothing in this method clears it.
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

            for (int row = 0; row < grid.row.Length; row++) {
                for (int column = 0; column < grid.row[row].column.Length; column++) {
                    if (grid.row[row].column[column] && grid.row[row].column[column].validMoveTarget) {
                        radiateReachability(grid.row[row].column[column], (int) selectedUnit.attackRange.y);
                    }
                }
            }
        } else {
            radiateReachability(selectedUnit.myTile, (int) selectedUnit.attackRange.y);
        }
    }

    /// <summary>
    /// Resets every non-null tile to unreachable with longDistanceRange -1, the value
    /// radiateReachability treats as no range recorded yet. pureDistance is not touched here;
    /// clearPureDistance handles that.
    /// </summary>
    public virtual void clearReachable() {




        for (int row = 0; row < grid.row.Length; row++) {
            for (int column = 0; column < grid.row[row].column.Length; column++) {
                if (grid.row[row].column[column]) {
                    grid.row[row].column[column].reachable = false;
                    grid.row[row].column[column].longDistanceRange = -1;

                }
            }
        }
    }

    /// <summary>
    /// Breadth-first flood from whichTile over the north, south, east and west links, one ring per
    /// iteration and with no terrain cost. Each newly measured tile gets a pureDistance of 1 plus
    /// the smallest non-negative pureDistance among its neighbours. Tiles whose distance falls
    /// within attackRange x..y are marked reachable, and occupied ones get longDistanceRange
    /// lowered to whichTile.moveCost plus pureDistance. tilesToTest holds the current ring and
    /// tilesToTestNext the next; both are read up to their first null.
    /// </summary>
    public virtual void radiateReachability(Tile whichTile, int iterations) {
        // The checks below treat a pureDistance of -1 as not yet measured, so the distances from
        // the previous origin must be gone before whichTile is set to 0.
        clearPureDistance();




        //this happens just as many times as we need (max distance aka range of unit? or maybe MOVEMENT + range??)


        for (int i = 0; i < tilesToTest.Length; i++) {
            // Both rings start empty so that no tile left from an earlier flood gets processed.
            tilesToTest[i] = null;
            tilesToTestNext[i] = null;
        }

        //calculate pure distance!
        whichTile.pureDistance = 0;

        // Ring 1 is seeded with the direct neighbours. The origin keeps its 0 because no later
        // path can be shorter, so this flood never marks the origin reachable.
        pushTileToList(whichTile.north);
        pushTileToList(whichTile.south);
        pushTileToList(whichTile.east);
        pushTileToList(whichTile.west);

        // Adjacent units and buildings get moveCost+1 whether or not distance 1 lies inside the
        // attack range, so a melee neighbour always has a range recorded. Example: an origin with
        // moveCost 2 gives an adjacent enemy 3, unless it already holds a smaller value.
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


        // iterations counts rings: after the first pass every neighbour is at distance 1, and
        // after n passes every tile up to n steps out has been measured.
        for (; iterations > 0; iterations--) {
            for (int j = 0; j < tilesToTest.Length; j++) {
                if (tilesToTest[j] != null) {
                    // 99 works as a ceiling rather than a distance, so any measured neighbour
                    // replaces it.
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


                    // A tile is updated only when it is unmeasured or this path is shorter. Later
                    // rings reach earlier tiles again through back links and leave them unchanged.
                    if (tilesToTest[j].pureDistance == -1 || tilesToTest[j].pureDistance > localPureDistance) {
                        tilesToTest[j].pureDistance = localPureDistance;



                        // The double negation makes both ends inclusive: with attackRange (2,3),
                        // tiles at distance 2 and 3 are marked and a tile at 1 is not.
                        if (!(tilesToTest[j].pureDistance < selectedUnit.attackRange.x) && !(tilesToTest[j].pureDistance > selectedUnit.attackRange.y)) {
                            tilesToTest[j].reachable = true;
                            if (tilesToTest[j].unit || tilesToTest[j].building) {
                                // Example: from an origin with moveCost 3, an enemy 2 steps away
                                // gets 5. If a later flood from an origin with moveCost 1 reaches
                                // it in 3 steps, it drops to 4.
                                if (tilesToTest[j].longDistanceRange == -1 || tilesToTest[j].longDistanceRange > whichTile.moveCost + tilesToTest[j].pureDistance) {
                                    tilesToTest[j].longDistanceRange = whichTile.moveCost + tilesToTest[j].pureDistance;
                                }
                            }
                        }





                    }

                    // Every processed tile queues all of its neighbours, including ones already
                    // measured, so the next ring can hold revisits; only the update check above
                    // keeps them from changing.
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
                    // The first null ends the ring, since the list is read as packed from index 0.
                    j = tilesToTest.Length;
                }
            }

            // Time to clear this bitch out!
            for (int k = 0; k < tilesToTest.Length; k++) {
                // The current ring is emptied before the next one is copied in, so nothing is
                // carried over twice.
                tilesToTest[k] = null;
            }

            // Moves the next ring into tilesToTest through pushTileToList and empties it, stopping
            // at its first null.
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
    /// Chooses the enemy with the highest comparisonMachine score among tiles marked reachable. The
    /// enemy must not be allied with activeFaction, must pass validTarget and must not be
    /// defending. considerRange turns the distance penalty on. Tiles are scanned row by row and a
    /// later candidate replaces the best only with a higher score, so on a tie the first one found
    /// is kept.
    /// </summary>
    public virtual void AIFindBestTarget(bool considerRange) {

        bestTarget = null;

        int storedScore = 0;

        for (int row = 0; row < grid.row.Length; row++) {
            for (int column = 0; column < grid.row[row].column.Length; column++) {
                if (grid.row[row].column[column] && grid.row[row].column[column].reachable && grid.row[row].column[column].unit && !isAlly(grid.row[row].column[column].unit.faction, activeFaction) && validTarget(selectedUnit, grid.row[row].column[column].unit) && grid.row[row].column[column].unit.defending == false) {
                    if (bestTarget == null) {
                        bestTarget = grid.row[row].column[column].unit;
                        // The best score is kept truncated to int. Example: a first score of 10.7
                        // is held as 10, so a later 10.5 wins the comparison below.
                        storedScore = (int) comparisonMachine(grid.row[row].column[column].unit, considerRange);

                    } else {
                        float localEnemyScore = comparisonMachine(grid.row[row].column[column].unit, considerRange);


                        if (!(localEnemyScore <= storedScore)) {
                            storedScore = (int) localEnemyScore;
                            bestTarget = grid.row[row].column[column].unit;
                        }
                    }
                }

            }
        }


    }

    /// <summary>
    /// leftPartyIsTarget is always true, so only allies of activeFaction qualify, and selectedUnit
    /// itself is excluded. The score is healingComparisonMachine without range, which is the
    /// missing health. Example: allies at 40 and 70 health score 60 and 30, so the one at 40 is
    /// chosen.
    /// </summary>
    public virtual void AIFindBestHealTarget(bool ignoreFullHealth) {

        bool leftPartyIsTarget = true;

        bestTarget = null;

        int storedScore = 0;

        for (int row = 0; row < grid.row.Length; row++) {
            for (int column = 0; column < grid.row[row].column.Length; column++) {
                if (grid.row[row].column[column] && grid.row[row].column[column].reachable && grid.row[row].column[column].unit && isAlly(grid.row[row].column[column].unit.faction, activeFaction) == leftPartyIsTarget && validAssistTarget(selectedUnit, grid.row[row].column[column].unit) && !grid.row[row].column[column].unit.Equals(selectedUnit)) {
                    // With ignoreFullHealth set, only units at exactly 100 health are skipped;
                    // that is the score-0 case.
                    if (ignoreFullHealth && grid.row[row].column[column].unit.health == 100) {
                        continue;
                    }
                    if (bestTarget == null) {
                        bestTarget = grid.row[row].column[column].unit;
                        storedScore = (int) healingComparisonMachine(grid.row[row].column[column].unit, false);

                    } else {
                        float localAllyScore = healingComparisonMachine(grid.row[row].column[column].unit, false);


                        if (!(localAllyScore <= storedScore)) {
                            storedScore = (int) localAllyScore;
                            bestTarget = grid.row[row].column[column].unit;
                        }
                    }
                }

            }
        }


    }

    /// <summary>
    /// The condition has two alternatives, because &amp;&amp; binds tighter than ||. The first is a
    /// reachable, non-defending ally that is not selectedUnit and not of type snakeoil, where
    /// validAssistTarget accepts it as the unit assisting selectedUnit, which is the reverse
    /// argument order from the heal scan. The second, only when selectedUnit.isHuman, is any
    /// reachable, non-defending allied wagon.
    /// </summary>
    public virtual void AIFindMedic() {
        bestTarget = null;

        for (int row = 0; row < grid.row.Length; row++) {
            for (int column = 0; column < grid.row[row].column.Length; column++) {
                if (grid.row[row].column[column] && grid.row[row].column[column].reachable && grid.row[row].column[column].unit && isAlly(grid.row[row].column[column].unit.faction, activeFaction) && validAssistTarget(grid.row[row].column[column].unit, selectedUnit) && !grid.row[row].column[column].unit.Equals(selectedUnit) && grid.row[row].column[column].unit.unitType != UnitType.snakeoil && !grid.row[row].column[column].unit.defending || grid.row[row].column[column] && grid.row[row].column[column].reachable && grid.row[row].column[column].unit && isAlly(grid.row[row].column[column].unit.faction, activeFaction) && selectedUnit.isHuman && grid.row[row].column[column].unit.unitType == UnitType.wagon && !grid.row[row].column[column].unit.defending) {

                    if (bestTarget == null) {
                        bestTarget = grid.row[row].column[column].unit;
                    } else if ((grid.row[row].column[column].unit.unitType == UnitType.wagon && bestTarget.unitType != UnitType.wagon) || (grid.row[row].column[column].unit.unitType != UnitType.wagon && bestTarget.unitType != UnitType.wagon && grid.row[row].column[column].unit.health > bestTarget.health)) {
                        // A wagon always beats a non-wagon and is never replaced once held; among
                        // non-wagons the healthier one wins. Example: non-wagons at 50 and then 80
                        // keep the 80, and a wagon found afterwards replaces it.
                        bestTarget = grid.row[row].column[column].unit;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Chooses a reachable ally other than selectedUnit that passes validAssistTarget. Fewer
    /// snakeOilTurns always wins. Otherwise a higher snakeOilPriority wins when the candidate's
    /// turns are no more than the current best's.
    /// </summary>
    public virtual void AIFindBestBuffTarget() {


        bool leftPartyIsTarget = true;

        bestTarget = null;

        for (int row = 0; row < grid.row.Length; row++) {
            for (int column = 0; column < grid.row[row].column.Length; column++) {
                if (grid.row[row].column[column] && grid.row[row].column[column].reachable && grid.row[row].column[column].unit && isAlly(grid.row[row].column[column].unit.faction, activeFaction) == leftPartyIsTarget && validAssistTarget(selectedUnit, grid.row[row].column[column].unit) && !grid.row[row].column[column].unit.Equals(selectedUnit)) {
                    if (bestTarget == null) {

                        bestTarget = grid.row[row].column[column].unit;
                    } else if (bestTarget.snakeOilTurns > grid.row[row].column[column].unit.snakeOilTurns) {
                        // Example: A has 2 turns and priority 1, and B has 0 turns and priority 0,
                        // so B wins on turns. C with 0 turns and priority 3 then wins on priority,
                        // because its turns equal B's.
                        bestTarget = grid.row[row].column[column].unit;
                    } else if (bestTarget.snakeOilPriority < grid.row[row].column[column].unit.snakeOilPriority && grid.row[row].column[column].unit.snakeOilTurns <= bestTarget.snakeOilTurns) {
                        bestTarget = grid.row[row].column[column].unit;
                    }
                }

            }
        }



    }

    /// <summary>
    /// Scores every reachable building not allied with activeFaction with comparisonMachineCapture,
    /// without range. bestCapture holds the tile rather than the building, and on a tie the first
    /// tile found is kept.
    /// </summary>
    public virtual void AIFindBestCapture() {

        bestCapture = null;

        int storedScore = 0;

        for (int row = 0; row < grid.row.Length; row++) {
            for (int column = 0; column < grid.row[row].column.Length; column++) {
                if (grid.row[row].column[column] && grid.row[row].column[column].reachable && grid.row[row].column[column].building && !isAlly(grid.row[row].column[column].building.faction, activeFaction)) {
                    if (bestCapture == null) {
                        bestCapture = grid.row[row].column[column];
                        storedScore = (int) comparisonMachineCapture(grid.row[row].column[column], false);

                    } else {
                        float localCaptureScore = comparisonMachineCapture(grid.row[row].column[column], false);


                        if (!(localCaptureScore <= storedScore)) {
                            storedScore = (int) localCaptureScore;
                            bestCapture = grid.row[row].column[column];
                        }
                    }
                }

            }
        }

    }

    /// <summary>
    /// Puts attack targets and captures on one scale with the range penalty on, so at most one of
    /// bestTarget and bestCapture ends up set: whenever one kind takes the lead, the other is
    /// cleared. storedComparisonScore mirrors the winning score and is left unchanged when nothing
    /// qualifies. Unlike AIFindBestTarget, defending enemies are not skipped.
    /// </summary>
    public virtual void AIFindClosestAnything() {
        //This is essentially a copypasta of the best target plus the best capture and a stror of the score of both.
        //More things go in here, but this one starts out with killing if it's close

        bestTarget = null;
        bestCapture = null;

        int storedScore = 0;

        for (int row = 0; row < grid.row.Length; row++) {
            for (int column = 0; column < grid.row[row].column.Length; column++) {
                if (grid.row[row].column[column] != null && grid.row[row].column[column].reachable && grid.row[row].column[column].unit && !isAlly(grid.row[row].column[column].unit.faction, activeFaction) && validTarget(selectedUnit, grid.row[row].column[column].unit)) {
                    // Both being null means this is the first candidate of either kind, so it is
                    // taken without comparison.
                    if (bestTarget == null && bestCapture == null) {
                        bestTarget = grid.row[row].column[column].unit;
                        storedScore = (int) comparisonMachine(grid.row[row].column[column].unit, true);
                        this.storedComparisonScore = storedScore;


                    } else {
                        float localEnemyScore = comparisonMachine(grid.row[row].column[column].unit, true);

                        if (!(localEnemyScore <= storedScore)) {
                            storedScore = (int) localEnemyScore;
                            this.storedComparisonScore = storedScore;
                            bestTarget = grid.row[row].column[column].unit;
                            bestCapture = null;
                        }


                    }
                } else if (selectedUnit.canCapture && grid.row[row].column[column] != null && grid.row[row].column[column].reachable && grid.row[row].column[column].building && !isAlly(grid.row[row].column[column].building.faction, activeFaction)) {
                    // Reached only when the tile's unit did not qualify, so a building with a
                    // valid enemy on it is weighed as a target and not as a capture. Buildings
                    // also require selectedUnit.canCapture.
                    if (bestCapture == null && bestTarget == null) {
                        bestCapture = grid.row[row].column[column];
                        storedScore = (int) comparisonMachineCapture(grid.row[row].column[column], true);
                        this.storedComparisonScore = storedScore;


                    } else {
                        float localCaptureScore = comparisonMachineCapture(grid.row[row].column[column], true);


                        // Example: an enemy scoring 80 followed by a building scoring 160 makes
                        // bestCapture the leader, and bestTarget is cleared.
                        if (!(localCaptureScore <= storedScore)) {

                            storedScore = (int) localCaptureScore;
                            this.storedComparisonScore = storedScore;
                            bestCapture = grid.row[row].column[column];
                            bestTarget = null;
                        }
                    }
                }


            }
        }


    }

    /// <summary>
    /// Scores an attack by selectedUnit on victim. It takes the average of the minimum and maximum
    /// potential damage, capped at victim.health, and multiplies it by the AI_weight for the
    /// victim's unit type. It adds AI_killincentive plus 25 when even the minimum damage kills, and
    /// with considerRange set it subtracts 25 per point of longDistanceRange.
    /// </summary>
    public virtual float comparisonMachine(Unit victim, bool considerRange) {
        float destParamater = 0;

        // The lines below read minPotential and maxPotential from selectedUnit after this call.
        selectedUnit.calculateDamage(victim, false);
        //Damage incentive
        destParamater = (selectedUnit.minPotential + selectedUnit.maxPotential) / 2;
        //Adjust destparamater to be clamped at victim.health. if victim.health is 80, total damage is 180, totalDamage should be 100.
        if (!(destParamater < victim.health)) {
            // Subtracting the excess leaves exactly victim.health; for example, 120 against 90
            // health becomes 90.
            destParamater -= destParamater - victim.health;
        }

        destParamater *= selectedUnit.attackValues[(int) victim.unitType].AI_weight;
        //kill incentive
        if (selectedUnit.minPotential >= victim.health) {
            // Example: with minimum 60, maximum 100 and victim health 70, the average of 80 is
            // capped to 70, and a weight of 1.5 gives 105. Since 60 is below 70 there is no kill
            // bonus, and a range of 4 brings the score to 105 - 100 = 5.
            destParamater += selectedUnit.attackValues[(int) victim.unitType].AI_killincentive + 25;
        }
        //range distance
        if (considerRange) {
            // A longDistanceRange still at -1 adds 25 here instead of subtracting.
            destParamater -= victim.myTile.longDistanceRange * 25;
        }
        return destParamater;
    }

    /// <summary>
    /// Scores the missing health out of 100, less 25 per range step when considerRange is set; for
    /// example, health 35 at range 2 gives 65 - 50 = 15.
    /// </summary>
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
    /// Scores a capture by the building's missing health, plus 300 when the building is at 50
    /// health or less, minus 150 for a settlement, and minus 25 per range step when considerRange
    /// is set. Example: a settlement at 40 health and range 2 gives 60 + 300 - 150 - 50 = 160.
    /// </summary>
    public virtual float comparisonMachineCapture(Tile victimTile, bool considerRange) {
        Building building = victimTile.building;
        float destParamater = 0;

        selectedUnit.calculateCaptureDamage(building);
        //Damage incentive

        destParamater += (100 - building.health);
        // The bonus applies when missing health is at least the remaining health: at 50 health, 50
        // ≥ 50 earns it, while at 51 health, 49 does not.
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
        // Distances are measured again from bestTarget, replacing whatever pureDistance values the
        // reach floods left.
        clearPureDistance();




        //this happens just as many times as we need (max distance aka range of unit? or maybe MOVEMENT + range??)


        for (int i = 0; i < tilesToTest.Length; i++) {
            tilesToTest[i] = null;
            tilesToTestNext[i] = null;
        }

        //calculate pure distance!
        bestTarget.myTile.pureDistance = 0;

        // As in radiateReachability, bestTarget's own tile keeps 0 and can never qualify, since 0
        // is below any attack range of 1 or more.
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

                        // Nothing is marked reachable and longDistanceRange is left alone here;
                        // bestTile is the only output.
                        if (tilesToTest[j].validMoveTarget && !(tilesToTest[j].pureDistance < selectedUnit.attackRange.x) && !(tilesToTest[j].pureDistance > selectedUnit.attackRange.y)) {
                            if (bestTile == null) {
                                bestTile = tilesToTest[j];

                            } else if ((tilesToTest[j].pureDistance > bestTile.pureDistance && tilesToTest[j].moveCost <= bestTile.moveCost + moveThreshold) || (selectedUnit.defenseBonuses[(int) bestTile.terrain] > selectedUnit.defenseBonuses[(int) tilesToTest[j].terrain] && tilesToTest[j].moveCost <= bestTile.moveCost + moveThreshold) || (selectedUnit.defenseBonuses[(int) bestTile.terrain] <= selectedUnit.defenseBonuses[(int) tilesToTest[j].terrain] && tilesToTest[j].moveCost < bestTile.moveCost)) {
                                // Example with attackRange (1,2) and moveThreshold 1: the best so
                                // far is at distance 1 with moveCost 2. A distance-2 tile with
                                // moveCost 3 wins by the first clause, since 3 ≤ 2+1. A tile with
                                // moveCost 1 wins whatever its defence value, because 1 < 2
                                // satisfies either the second or the third clause.
                                bestTile = tilesToTest[j];
                            }
                        }
                    }


                    // Neighbours are queued exactly as in radiateReachability, so iterations sets
                    // how many rings out from the target get checked.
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

                        // bestCapture is the only tile this flood sets to 0, so only its direct
                        // neighbours can reach pureDistance 1. Every candidate therefore comes
                        // from the first pass, and further iterations only spread distances
                        // outward.
                        if (tilesToTest[j].validMoveTarget && tilesToTest[j].pureDistance == 1) {
                            if (bestTile == null) {
                                bestTile = tilesToTest[j];

                            } else if ((selectedUnit.defenseBonuses[(int) bestTile.terrain] > selectedUnit.defenseBonuses[(int) tilesToTest[j].terrain] && tilesToTest[j].moveCost <= bestTile.moveCost) || (selectedUnit.defenseBonuses[(int) bestTile.terrain] <= selectedUnit.defenseBonuses[(int) tilesToTest[j].terrain] && tilesToTest[j].moveCost < bestTile.moveCost)) {
                                // Example: neighbour A with moveCost 2 is held. B with the same
                                // moveCost and a lower defence value wins by the first clause, and
                                // C with moveCost 1 wins by one clause or the other.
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
    /// Only stores a camera goal. The height is fixed at 10, and x and z are clamped inside the
    /// world border transforms, pulled in by cameraBorderDistance: its x for the x axis and its y
    /// for z. Example: with NE.x 50, SW.x 0 and a border x of 10, x 55 becomes 40 and x -3 becomes
    /// 10.
    /// </summary>
    public virtual void cameraCenter(Vector3 where) {

        where.y = 10;


        if (where.x > worldBorderNE.position.x - cameraBorderDistance.x) {
            where.x = worldBorderNE.position.x - cameraBorderDistance.x;
        }

        // Checked after the NE clamp, so when the borders are closer together than twice the
        // distance, the SW limit wins.
        if (where.x < worldBorderSW.position.x + cameraBorderDistance.x) {
            where.x = worldBorderSW.position.x + cameraBorderDistance.x;
        }

        if (where.z < worldBorderSW.position.z + cameraBorderDistance.y) {
            where.z = worldBorderSW.position.z + cameraBorderDistance.y;
        }

        // The z axis is clamped the same way, but with the SW check first, so here the NE limit
        // wins when the two overlap.
        if (where.z > worldBorderNE.position.z - cameraBorderDistance.y) {
            where.z = worldBorderNE.position.z - cameraBorderDistance.y;
        }

        cameraTargetPosition = where;
    }

}
