using UnityEngine;
public partial class MotherBrain : MonoBehaviour
{
    /// <summary>
    /// Eases the camera toward cameraTargetPosition, then pushes it back so the view corners stay
    /// inside the world borders. In editor mode only the border correction runs. The easing factor
    /// is deltaTime times 7 while an AI faction plays, a resupply runs or the turn warms up, and
    /// times 15 otherwise. At 60 fps, 15 gives t ≈ 0.25, so each call covers about a quarter of the
    /// remaining distance. Vector3.Lerp clamps t to 1, so below 15 fps (7 fps at the slower rate)
    /// the camera snaps straight to the target.
    /// </summary>
    public virtual void cameraAnimation() {
        if (editorMode==false) {
            if (players[activeFaction - 1] == PlayerStatus.AI || resupplyActive == true || turnWarmup == true) {
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, cameraTargetPosition, Time.deltaTime * 7);
            } else {
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, cameraTargetPosition, Time.deltaTime * 15);
            }
        }
        // Each correction shifts the camera by exactly how far the view corner overshoots its
        // world border. For example, a view SW x of -2 against a world SW x of 0 moves the camera
        // 2 units toward +x. The checks read viewBorderSW and viewBorderNE after the lerp, so they
        // use whatever positions those markers hold at this point.
        if (viewBorderSW.position.x < worldBorderSW.position.x) {
            Vector3 tempPos = cameraTransform.position;
            tempPos.x = cameraTransform.position.x + (worldBorderSW.position.x - viewBorderSW.position.x);
            cameraTransform.position = tempPos;
        }
        if (viewBorderSW.position.z < worldBorderSW.position.z) {
            Vector3 tempPos = cameraTransform.position;
            tempPos.z = cameraTransform.position.z + (worldBorderSW.position.z - viewBorderSW.position.z);
            cameraTransform.position = tempPos;
        }

        // On the north-east side the overshoot is subtracted instead. For example, a view NE z of
        // 12 against a world NE z of 10 pulls the camera back by 2 units on z.
        if (viewBorderNE.position.x > worldBorderNE.position.x) {
            Vector3 tempPos = cameraTransform.position;
            tempPos.x = cameraTransform.position.x - (viewBorderNE.position.x - worldBorderNE.position.x);
            cameraTransform.position = tempPos;
        }
        if (viewBorderNE.position.z > worldBorderNE.position.z) {
            Vector3 tempPos = cameraTransform.position;
            tempPos.z = cameraTransform.position.z - (viewBorderNE.position.z - worldBorderNE.position.z);
            cameraTransform.position = tempPos;
        }




    }//cameraAnimation
    /// <summary>
    /// Places the two view-corner markers at the world points of the viewport's bottom-left (0,0)
    /// and top-right (1,1). A z of 0 means zero distance from the camera. Only their x and z are
    /// later compared against the world borders in cameraAnimation.
    /// </summary>
    public virtual void cameraConfig() {
        viewBorderSW.position = cameraLens.ViewportToWorldPoint(new Vector3(0, 0, 0));
        viewBorderNE.position = cameraLens.ViewportToWorldPoint(new Vector3(1, 1, 0));
    }//cameraConfig
    /// <summary>
    /// Builds the board in two passes. The first pass instantiates a Tile per cell at (column, 0,
    /// row), so the column index becomes world x and the row index world z. It stores the tile in
    /// grid and records its indices on it. The second pass runs only after grid is filled, so
    /// findNeighbors is called once every placed tile is already stored.
    /// </summary>
    public virtual void generateGrid() {
        for (int q = 0; q < grid.row.Length; q++)        // Loop through the row dimension of the gridSize
            {
            for (int i = 0; i < grid.row[q].column.Length; i++)        // Loop through each dimension in the row
                {
                // Outside editor mode, cells beyond the world borders are skipped and their grid
                // slots are left unset. In editor mode every cell gets a tile.
                if (editorMode == false) {
                    //dont instantiate tiles outside the world border points
                    if (i <= worldBorderSW.position.x - 1) {
                        continue;
                    }
                    if (q <= worldBorderSW.position.z - 1) {
                        continue;
                    }
                    if (i >= worldBorderNE.position.x + 1) {
                        continue;
                    }
                    if (q >= worldBorderNE.position.z + 1) {
                        continue;
                    }
                }
                //place tile and store into grid
                tempGO = Instantiate(tilePrefab, new Vector3(i, 0, q), Quaternion.identity);
                // Assumes tilePrefab carries a Tile component. The tile gets a back-reference to
                // this controller.
                Tile tempTile = tempGO.GetComponent<Tile>();
                tempTile.motherBrain = this;
                // grid is indexed row first (z, q) and then column (x, i). r and c copy those
                // indices onto the tile.
                grid.row[q].column[i] = tempTile;
                tempTile.r = q;
                tempTile.c = i;
            }//column
        }//row
        for (int q = 0; q < grid.row.Length; q++)        // Loop through the row dimension of the gridSize
            {
            for (int i = 0; i < grid.row[q].column.Length; i++)        // Loop through each dimension in the row
                {
                // Unity's implicit bool on the tile skips the slots the border test left without a
                // tile.
                if (grid.row[q].column[i]) {
                    grid.row[q].column[i].findNeighbors();
                }
            }
        }
    }//generateGrid

    /// <summary>
    /// Polls pointer input once per call and compares the contact count against the previous call.
    /// While contact lasts, the code records the start point, advances a cinematic on finger-down
    /// when that is armed, and drags the camera past a pixel threshold. Only the release, when
    /// contact goes from some to none, is treated as a tap. A tap ends a drag, advances a
    /// cinematic, or is routed to the corner menu, the purchase menu, the menu buttons or the tile
    /// actions, in that priority.
    /// </summary>
    public virtual void PlayerInput() {
        // friendly is never changed, so comparisons of the form isAlly(...) == friendly mean "is
        // an ally". Likewise, attackMode == friendly means attackMode is true.
        bool friendly = true, tapDetected = false;
        // TouchCount still holds the previous call's value here, so tapDetected means there was
        // contact last time.
        if (TouchCount > 0) {
            tapDetected = true;
        }
        previousFrameTouchCount = TouchCount;
        TouchCount = 0;
        // In the Unity editor, holding the left mouse button stands in for a single touch. The
        // mouse position is copied every call, even with the button up, so on release
        // TouchPosition is the release point.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
            if (Input.GetMouseButton(0)) {
                TouchCount = 1;

            }
            TouchPosition = Input.mousePosition;
        } else {
            // On devices every active touch is counted, but only touch 0 is ever read for
            // position.
            TouchCount = Input.touchCount;
        }
        bool tapReleased;
        // tapReleased is true only on the transition from contact to no contact. A release at the
        // end of a drag also counts, and it is filtered out at the dragMode check below.
        if (tapDetected == true && TouchCount == 0) {
            tapReleased = true;
        } else {
            tapReleased = false;
        }
        if (TouchCount > 0) {
            if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor) {
                // On devices TouchPosition only updates while a finger is down, so a release tap
                // uses the last touched position.
                TouchPosition = Input.GetTouch(0).position;
            }
            // On the first call with contact, the code stores the contact point and camera
            // position as the drag origin. If a cinematic is armed to advance on finger-down, the
            // flag is cleared first, so it advances only once per arming.
            if (previousFrameTouchCount == 0) { contactPosition = TouchPosition; cameraStartPosition = cameraTransform.position; if (cinematicMode == true && advanceCinematicOnFingerDown == true) { advanceCinematicOnFingerDown = false; currentCinematicStep++; executeCinematicStep(); } }
            // Dragging never starts during unit purchase or cinematics. The distance is in screen
            // pixels, and once dragMode is set it stays set until release.
            if (unitPurchaseMode == false && cinematicMode == false && Vector2.Distance(TouchPosition, contactPosition) > draggingThreshold) { dragMode = true; }
            if (dragMode == true) {
                Vector2 tempVector2 = TouchPosition - contactPosition;
                // Screen x maps to world x and screen y to world z. The offset is subtracted, so
                // the board follows the finger. For example, a 100-pixel drag right with a
                // dragFactor of 0.02 sets the target 2 units toward -x from where the camera
                // started.
                cameraTargetPosition = cameraStartPosition - new Vector3(tempVector2.x, 0, tempVector2.y) * dragFactor;
            }
        } else if (TouchCount == 0) {

            // Everything below runs only on the call where the finger or mouse was just lifted.
            if (tapReleased == true) {
                if (cinematicMode == true) {
                    currentCinematicStep++;
                    executeCinematicStep();
                    soundPool.Play(0);
                }
                else if (dragMode == true) { dragMode = false; } else {
                    // Taps are dropped while a move or combat is running. dragMode is already
                    // false here, so the next touch starts fresh.
                    if (moveInProgress == true || combatInProgress == true) { return; }
                    // Every raycast below is limited to 10 units and filtered by a layer mask, so
                    // each branch only sees its own kind of object.
                    ray = cameraLens.ScreenPointToRay(TouchPosition);
                    // Corner menu buttons are told apart by GameObject name. EndTurn acts on one
                    // tap. SaveAndExit and Surrender take two taps: a tap while ready calls press
                    // and resets the other button, and a tap while it reports primed runs the
                    // coroutine.
                    if (cornerMenuOpen == true) {// corner menu input
                        if (Physics.Raycast(ray, out hit, 10f, menuMask)) {
                            Transform tempHit = hit.transform;
                            if (tempHit.name == "EndTurn") {
                                StartCoroutine(hitEndTurn());
                                menuButtons[1].reset(); menuButtons[2].reset();
                            } else if (tempHit.name == "SaveAndExit") {
                                if (menuButtons[1].state == ButtonState.ready) {
                                    soundPool.Play(0);
                                    menuButtons[1].press(); menuButtons[2].reset();
                                } else if (menuButtons[1].state == ButtonState.primed) {
                                    StartCoroutine(hitSaveAndExit());
                                }
                            } else if (tempHit.name == "Surrender") {
                                if (menuButtons[2].state == ButtonState.ready) {
                                    soundPool.Play(0);
                                    menuButtons[2].press(); menuButtons[1].reset();
                                } else if (menuButtons[2].state == ButtonState.primed) {
                                    StartCoroutine(hitSurrender());
                                }
                            }

                        } else if (menuButtons[1].state == ButtonState.primed || menuButtons[2].state == ButtonState.primed) {
                            soundPool.Play(1);
                            menuButtons[1].reset(); menuButtons[2].reset();

                        } else {
                            soundPool.Play(1);
                            cornerMenuOpen = false; showObjectives = false;
                        }
                    } // corner menu input
                    else if (unitPurchaseMode == true) {// unit purchase menu input
                        if (Physics.Raycast(ray, out hit, 10f, unitPurchaseMask)) {
                            //hit a new purchase slot
                            UnitPurchaseSlot targetSlot = hit.transform.GetComponent<UnitPurchaseSlot>();
                            targetSlot.pulse();
                            // consideringPurchase and the slot's unit are compared by reference,
                            // so a different slot always switches what is being considered.
                            if (consideringPurchase != targetSlot.myUnit) {
                                considerPurchase(targetSlot.myUnit);
                            } else {
                                if (consideringPurchase == targetSlot.myUnit && money[activeFaction - 1] >= truePrice) {
                                    purchaseTutorial = true;
                                    confirmPurchase();
                                } else if (consideringPurchase == targetSlot.myUnit) {
                                    soundPool.Play(40);
                                }
                            }
                            //if same as previous purchase slot, fire the purchase confirmation
                        } else if (showCancelButton == true && Physics.Raycast(ray, out hit, 10f, cancelMask)) {
                            StartCoroutine(closeUnitPurchaseUI());
                        } else
                        if (consideringPurchase) {
                            deselectPurchase();
                        } else if (Physics.Raycast(ray, out hit, 10f, absorbMask)) {
                            //hit an absorber to prevent tile selection underneath the unit purchase screen

                        }
                        else if (showCancelButton == true && consideringPurchase == null) {
                            //hit the background to close paper
                            StartCoroutine(closeUnitPurchaseUI());
                        }
                    }// unit purchase menu input
                    else if (finalizingPurchase == false && conningCliff == null && attackingBuilding == null && attackingUnit == null && undoAvailable == false && Physics.Raycast(ray, out hit, 10f, menuMask)) {
                        Transform tempHit = hit.transform;
                        // Tapping "next" with no available units does nothing. Any other menu
                        // object opens the corner menu, deselecting the current unit and resetting
                        // all three menu buttons.
                        if (tempHit.name == "next" && availableUnitCount > 0) { selectNextUnit(); } else if (tempHit.name != "next") {
                            //deselect any units
                            if (selectedUnit) { deselect(); }
                            // Raising the end-turn helper to y = 2 hides it behind the open menu.
                            // showTurnEnd is what lowers it back to y = 0.
                            if (endTurnHelper)
                            {
                                Vector3 tempPos = endTurnHelper.localPosition;
                                tempPos.y = 2;
                                endTurnHelper.localPosition = tempPos;
                            }
                            
                            soundPool.Play(2);
                            cornerMenuOpen = true;
                            // turn off reset hint bubble if displayed
                            menuButtons[0].reset();
                            menuButtons[1].reset();
                            menuButtons[2].reset();
                            // A value of -1 for both chapter fields means neither a story nor a
                            // challenge is active, so objectives are only shown inside one of
                            // those.
                            if (DB.activeStoryChapter != -1 || DB.activeChallengeChapter != -1) {
                                showObjectives = true;
                                updateObjectives();
                            }
                        }//if name of menu button is not next
                    }//corner menu input
                    else if (Physics.Raycast(ray, out hit, 10f, tileMask)) {
                        bool restrictionFound = false;
                        if (restrictInputToTile != new Vector2(-1, -1)) {
                            lastTappedTile = hit.transform.GetComponent<Tile>();
                            if (grid.row[(int)restrictInputToTile.x].column[(int)restrictInputToTile.y] != lastTappedTile) {
                                restrictionFound = true;
                            }
                        } else {
                            lastTappedTile = null;
                        }
                        if (restrictionFound == false) {
                            // With a building target pending, tapping that same building starts
                            // the capture. Any other tap is checked, in order, as a new attack,
                            // heal, capture or cliff target. If none applies, the target is
                            // dropped: with undo open the moved unit stays put, and otherwise the
                            // unit is reselected on its own tile.
                            if (attackingBuilding) {
                                selectedTile = hit.transform.GetComponent<Tile>();
                                tileSelectEffect.Play(selectedTile.myTransform.position);
                                if (selectedTile.building && selectedTile.building == attackingBuilding) {
                                    // selectedUnit and attackingBuilding are cleared right after
                                    // starting the coroutine. The coroutine already received both
                                    // as arguments.
                                    StartCoroutine(capture(selectedUnit, attackingBuilding, false));
                                    selectedUnit = null;
                                    attackingBuilding = null;
                                } else if (selectedUnit.canAttack && selectedTile.unit && selectedTile.unit != selectedUnit && selectedTile.unit != attackingUnit && !isAlly(selectedTile.unit.faction, activeFaction) && selectedTile.pureDistance >= selectedUnit.attackRange.x && selectedTile.pureDistance <= selectedUnit.attackRange.y && validTarget(selectedUnit, selectedTile.unit)) {
                                    attackingBuilding = null;
                                    conEnemy();
                                } else if (selectedUnit.healer && selectedTile.unit && selectedTile.unit != selectedUnit && selectedTile.unit != attackingUnit && isAlly(selectedTile.unit.faction, activeFaction) == friendly && selectedTile.pureDistance >= selectedUnit.attackRange.x && selectedTile.pureDistance == 1 && validAssistTarget(selectedUnit, selectedTile.unit)) {
                                    attackingBuilding = null;
                                    conHeal();
                                } else if (selectedUnit.canCapture && selectedTile.building && selectedTile.building != attackingBuilding && !isAlly(selectedTile.building.faction, activeFaction) && selectedTile.pureDistance == 1) {
                                    attackingUnit = null;
                                    conBuilding();
                                } else if (selectedUnit.canAttackCliffs && selectedTile.unit == null && selectedTile.pureDistance == 1 && selectedTile.terrain == TerrainType.cliffs) {
                                    attackingUnit = null;
                                    attackingBuilding = null;
                                    conCliff();
                                } else if (undoAvailable == true) {
                                    waitTextEffect.Play(selectedUnit.moveToTile.myTransform.position);
                                    undoTextEffect.Play(selectedUnit.tileOfOrigin.myTransform.position);
                                    attackTextEffect.Stop();
                                    damagePreviewWindow.position = new Vector3(-10, 0, -10);
                                    soundPool.Play(1);
                                    selectedUnit.tileOfOrigin.glow(0);
                                    attackingBuilding = null;
                                    attackingUnit = null;
                                } else {
                                    attackTextEffect.Stop();
                                    damagePreviewWindow.position = new Vector3(-10, 0, -10);
                                    soundPool.Play(1);
                                    attackingBuilding = null;
                                    attackingUnit = null;
                                    // Without undo, the unit is reselected from its own tile,
                                    // which rebuilds its normal selection state.
                                    selectedTile = selectedUnit.myTile;
                                    selectUnitInTile(false);
                                }
                            } else if (attackingUnit || conningCliff != null) {// determine if enemy or cliff tapped
                                    selectedTile = hit.transform.GetComponent<Tile>();
                                tileSelectEffect.Play(selectedTile.myTransform.position);
                                // attackingUnit is tested before conningCliff, so a pending unit
                                // target takes precedence in the confirm checks.
                                if (attackingUnit && selectedTile.unit && selectedTile.unit == attackingUnit && !isAlly(selectedTile.unit.faction, activeFaction)) {
                                    StartCoroutine(combat(selectedUnit, attackingUnit, false));
                                    selectedUnit = null;
                                    attackingUnit = null;
                                } else if (attackingUnit && selectedUnit.healer && selectedTile.unit && selectedTile.unit == attackingUnit && isAlly(selectedTile.unit.faction, activeFaction) == friendly) {
                                    StartCoroutine(heal(selectedUnit, attackingUnit, false));
                                    selectedUnit = null;
                                    attackingUnit = null;
                                } else if (attackingUnit && !selectedUnit.healer && selectedTile.unit && selectedTile.unit == attackingUnit && isAlly(selectedTile.unit.faction, activeFaction) == friendly) {
                                    StartCoroutine(buff(selectedUnit, attackingUnit, false));
                                    selectedUnit = null;
                                    attackingUnit = null;
                                } else if (conningCliff && selectedTile == conningCliff) {
                                    StartCoroutine(destroyCliff(selectedUnit, conningCliff));
                                    selectedUnit = null;
                                    conningCliff = null;
                                } else if (selectedUnit.healer && selectedTile.unit && selectedTile.unit != selectedUnit && selectedTile.unit != attackingUnit && isAlly(selectedTile.unit.faction, activeFaction) == friendly && selectedTile.pureDistance >= selectedUnit.attackRange.x && selectedTile.pureDistance == 1 && validAssistTarget(selectedUnit, selectedTile.unit)) {
                                    attackingBuilding = null;
                                    conningCliff = null;
                                    conHeal();
                                } else if (selectedUnit.healer == false && selectedTile.unit && selectedTile.unit != selectedUnit && selectedTile.unit != attackingUnit && isAlly(selectedTile.unit.faction, activeFaction) == friendly && selectedTile.pureDistance >= selectedUnit.attackRange.x && selectedTile.pureDistance == 1 && validAssistTarget(selectedUnit, selectedTile.unit)) {
                                    attackingBuilding = null;
                                    conningCliff = null;
                                    conBuff();
                                } else if (selectedUnit.canAttack && selectedTile.unit && selectedTile.unit != selectedUnit && selectedTile.unit != attackingUnit && !isAlly(selectedTile.unit.faction, activeFaction) && selectedTile.pureDistance >= selectedUnit.attackRange.x && selectedTile.pureDistance <= selectedUnit.attackRange.y && validTarget(selectedUnit, selectedTile.unit)) {
                                    attackingBuilding = null;
                                    conningCliff = null;
                                    conEnemy();
                                } else if (selectedUnit.canCapture && selectedTile.building && selectedTile.building != attackingBuilding && !isAlly(selectedTile.building.faction, activeFaction) && selectedTile.pureDistance == 1) {
                                    conningCliff = null;
                                    attackingUnit = null;
                                    conBuilding();
                                } else if (selectedUnit.canAttackCliffs && selectedTile.unit == null && selectedTile.pureDistance == 1 && selectedTile.terrain == TerrainType.cliffs) {
                                    attackingUnit = null;
                                    attackingBuilding = null;
                                    conCliff();
                                } else if (undoAvailable == true) {
                                    waitTextEffect.Play(selectedUnit.moveToTile.myTransform.position);
                                    undoTextEffect.Play(selectedUnit.tileOfOrigin.myTransform.position);
                                    attackTextEffect.Stop();
                                    assistTextEffect.Stop();
                                    damagePreviewWindow.position = new Vector3(-10, 0, -10);
                                    soundPool.Play(1);
                                    selectedUnit.tileOfOrigin.glow(0);
                                    attackingUnit = null;
                                    attackingBuilding = null;
                                    conningCliff = null;
                                } else {
                                    attackTextEffect.Stop();
                                    assistTextEffect.Stop();
                                    damagePreviewWindow.position = new Vector3(-10, 0, -10);
                                    soundPool.Play(1);
                                    attackingUnit = null;
                                    attackingBuilding = null;
                                    conningCliff = null;
                                    selectedTile = selectedUnit.myTile;
                                    selectUnitInTile(false);
                                }
                            } // determine if enemy or cliff tapped
                            else if (undoAvailable == true) {
                                selectedTile = hit.transform.GetComponent<Tile>();
                                tileSelectEffect.Play(selectedTile.myTransform.position);
                                if (selectedTile.unit && selectedTile.unit == selectedUnit) {
                                    waitCommand();
                                } else if (selectedUnit.canAttack && selectedUnit.canMoveAndAct && selectedTile.unit && selectedTile.unit != selectedUnit && !isAlly(selectedTile.unit.faction, activeFaction) && selectedTile.pureDistance >= selectedUnit.attackRange.x && selectedTile.pureDistance <= selectedUnit.attackRange.y && validTarget(selectedUnit, selectedTile.unit)) {
                                    conEnemy();
                                } else if (selectedUnit.canCapture && selectedTile.building && !isAlly(selectedTile.building.faction, activeFaction) && selectedTile.pureDistance == 1) {
                                    conBuilding();
                                } else if (selectedUnit.healer && selectedUnit.canMoveAndAct && selectedTile.unit && selectedTile.unit != selectedUnit && isAlly(selectedTile.unit.faction, activeFaction) == friendly && selectedTile.pureDistance == 1 && validAssistTarget(selectedUnit, selectedTile.unit)) {
                                    conHeal();
                                } else if (selectedUnit.healer == false && selectedUnit.canMoveAndAct && selectedTile.unit && selectedTile.unit != selectedUnit && isAlly(selectedTile.unit.faction, activeFaction) == friendly && selectedTile.pureDistance == 1 && validAssistTarget(selectedUnit, selectedTile.unit)) {
                                    conBuff();
                                } else if (selectedUnit.canAttackCliffs && selectedTile.unit == null && selectedTile.pureDistance == 1 && selectedTile.terrain == TerrainType.cliffs) {
                                    conCliff();
                                } else {
                                    waitTextEffect.Stop();
                                    undoTextEffect.Stop();
                                    attackTextEffect.Stop();
                                    assistTextEffect.Stop();
                                    damagePreviewWindow.position = new Vector3(-10, 0, -10);
                                    //undo the move command
                                    clearSteps();
                                    // The undo moves the unit back and swaps tile ownership back
                                    // before tileOfOrigin and moveToTile are cleared, because
                                    // those steps read through both references.
                                    selectedUnit.myTransform.position = selectedUnit.tileOfOrigin.myTransform.position;
                                    selectedUnit.jiggle("pulse");
                                    selectedUnit.moveToTile.unit = null;
                                    selectedUnit.tileOfOrigin.unit = selectedUnit;
                                    selectedUnit.myTile = selectedUnit.tileOfOrigin;
                                    selectedUnit.moveToTile = null;
                                    selectedUnit.tileOfOrigin = null;
                                    undoAvailable = false;
                                    // selectedTile is the tapped tile. If that tile was the unit's
                                    // origin, it now holds the undone unit again, which is then
                                    // reselected. For example, after moving A from origin O,
                                    // tapping O undoes the move and reselects A.
                                    if (selectedTile.unit && selectedTile.unit.faction == activeFaction && selectedTile.unit.turnDone == false) {
                                        selectUnitInTile(true);
                                    } else {
                                        soundPool.Play(1);
                                        selectedUnit = null;
                                        selectedTile = null;
                                        showBottomRight = false;
                                    }
                                }
                            } else {
                                // No pending target and no undo. With nothing selected, the tap
                                // selects an own unit that still has its turn, shows an enemy, or
                                // opens purchasing at an own building that is not a settlement. An
                                // empty tap only clears an enemy view, and any other tap does
                                // nothing.
                                selectedTile = hit.transform.GetComponent<Tile>();
                                tileSelectEffect.Play(selectedTile.myTransform.position);
                                if (selectedUnit == null) {
                                    if (selectedTile.unit && selectedTile.unit.faction == activeFaction && selectedTile.unit.turnDone == false) {
                                        selectUnitInTile(true);
                                    } else if (selectedTile.unit && selectedTile.unit.faction != activeFaction) {
                                        selectEnemyInTile();
                                    } else if (selectedTile.building && selectedTile.building.faction == activeFaction && selectedTile.building.buildingType != BuildingType.settlement) {
                                        StartCoroutine(openUnitPurchaseUI(selectedTile.building));
                                    } else if (selectingEnemy) {
                                        soundPool.Play(1);
                                        selectingEnemy = false;
                                        showBottomRight = false;
                                        clearSteps();
                                    }
                                } else if (selectedUnit != null) {
                                    // While a bought unit is being placed, a valid empty tile
                                    // finalizes the purchase. Any other tap cancels it by clearing
                                    // the unit's tile and destroying the unit.
                                    if (finalizingPurchase == true && selectedTile.validMoveTarget && selectedTile.unit == null && selectedTile.building == null && selectedTile.moveCost <= selectedUnit.movementRange && selectedTile.moveCost > 0) {
                                        StartCoroutine(finalizePurchase());
                                    } else if (finalizingPurchase == true) {
                                        soundPool.Play(1);
                                        selectedUnit.myTile.unit = null;
                                        Destroy(selectedUnit.gameObject);
                                        finalizingPurchase = false;
                                        selectedUnit = null;
                                        selectedTile = null;
                                        clearSteps();
                                    } else if (selectedTile.validMoveTarget && selectedTile.unit == null && selectedTile.building == null && selectedTile.moveCost <= selectedUnit.movementRange && selectedTile.moveCost > 0) {
                                        moveCommand(selectedTile);
                                    } else if (selectedTile.unit && selectedTile.unit == selectedUnit && selectedUnit.attackRange.y > 0 && attackMode == false) {
                                        goToAttackMode(true, true);
                                    } else if (selectedTile.unit && selectedTile.unit == selectedUnit && selectedUnit.canAttack && attackMode == friendly) {
                                        selectedTile = selectedUnit.myTile; selectUnitInTile(true);
                                    } else if (selectedTile.unit && selectedUnit.canAttack && selectedTile.unit != selectedUnit && !isAlly(selectedTile.unit.faction, activeFaction) && selectedTile.pureDistance >= selectedUnit.attackRange.x && selectedTile.pureDistance <= selectedUnit.attackRange.y && attackMode == true && validTarget(selectedUnit, selectedTile.unit)) {
                                        conEnemy();
                                    } else if (selectedUnit.healer && selectedTile.unit && selectedTile.unit != selectedUnit && isAlly(selectedTile.unit.faction, activeFaction) == friendly && selectedTile.pureDistance == 1 && attackMode == true && validAssistTarget(selectedUnit, selectedTile.unit)) {
                                        conHeal();
                                    } else if (!selectedUnit.healer && selectedTile.unit && selectedTile.unit != selectedUnit && isAlly(selectedTile.unit.faction, activeFaction) == friendly && selectedTile.pureDistance == 1 && attackMode == true && validAssistTarget(selectedUnit, selectedTile.unit)) {
                                        conBuff();
                                    } else if (selectedUnit.canCapture && selectedTile.building && !isAlly(selectedTile.building.faction, activeFaction) && selectedTile.pureDistance == 1 && attackMode == true) {
                                        conBuilding();
                                    } else if (selectedUnit.canAttackCliffs && selectedTile.unit == null && selectedTile.terrain == TerrainType.cliffs && selectedTile.pureDistance == 1 && attackMode == true) {
                                        conCliff();
                                    } else if (selectedUnit.canAttack && selectedTile.unit && selectedTile.unit != selectedUnit && !isAlly(selectedTile.unit.faction, activeFaction) && validTarget(selectedUnit, selectedTile.unit)) {
                                        attemptFastAttack();
                                    } else if (selectedUnit.healer && selectedTile.unit && selectedTile.unit != selectedUnit && isAlly(selectedTile.unit.faction, activeFaction) == friendly && validAssistTarget(selectedUnit, selectedTile.unit)) {
                                        attemptFastHeal();
                                    } else if (!selectedUnit.healer && selectedTile.unit && selectedTile.unit != selectedUnit && isAlly(selectedTile.unit.faction, activeFaction) == friendly && validAssistTarget(selectedUnit, selectedTile.unit)) {
                                        attemptFastBuff();
                                    } else if (selectedUnit.canCapture && selectedTile.building && !isAlly(selectedTile.building.faction, activeFaction)) {
                                        attemptFastCapture();
                                    } else if (selectedUnit.canAttackCliffs && selectedTile.unit == null && selectedTile.terrain == TerrainType.cliffs) {
                                        attemptFastCliffAttack();
                                    } else if (selectedTile.unit && selectedTile.unit.faction == activeFaction && selectedTile.unit.turnDone == false) {
                                        selectUnitInTile(true);
                                    } else {
                                        deselect();
                                    }// else
                                } // if selectedUnit not null
                            }

                        } // if (restrictionFound==false)
                    } // regular tile input
                }
            } // tapReleased
        }// else if (TouchCount==0)
    }//PlayerInput

    /// <summary>
    /// Ends the selected unit's turn and clears the selection, undo and path steps, so selectedUnit
    /// must be set when this is called. updateAvailableUnitCount runs before showTurnEnd because
    /// showTurnEnd reads the refreshed availableUnitCount.
    /// </summary>
    public virtual void waitCommand() {
        waitTextEffect.Stop();
        undoTextEffect.Stop();
        soundPool.Play(2);
        selectedUnit.turnDone = true;
        StartCoroutine(selectedUnit.freeze(0));
        undoAvailable = false;
        selectedUnit = null;
        selectedTile = null;
        showBottomRight = false;
        clearSteps();
        updateAvailableUnitCount();
        showTurnEnd();
    }

    /// <summary>
    /// Only for a human-controlled active faction with no units left to act, the end-turn helper is
    /// lowered to y = 0. activeFaction is 1-based, hence the -1 index into players.
    /// </summary>
    public virtual void showTurnEnd() {
        if (players[activeFaction - 1] == PlayerStatus.player && availableUnitCount == 0 && endTurnHelper) {
            Vector3 tempPos = endTurnHelper.localPosition;
            tempPos.y = 0;
            endTurnHelper.localPosition = tempPos;
        }
    }
    /// <summary>
    /// selectedTile is pointed at the unit's own tile while AIDetermineReachableTiles runs, and the
    /// tapped tile is kept aside. If the tapped enemy is marked reachable, that enemy becomes
    /// bestTarget and a position is chosen. Otherwise the unit is deselected.
    /// </summary>
    public virtual void attemptFastAttack() {
        Tile savedSelectedTile = selectedTile;
        selectedTile = selectedUnit.myTile;
        // The maximum attack range is truncated to int, so a range of (1, 2.5) searches with 2.
        AIDetermineReachableTiles(selectedUnit.movementRange, (int)selectedUnit.attackRange.y, true);
        if (savedSelectedTile.reachable) {
            bestTarget = savedSelectedTile.unit;
            if (selectedUnit.canMoveAndAct) {
                // A unit that cannot move and act keeps its current tile as bestTile, so it can
                // only attack from where it stands.
                AIFindBestAttackPosition((int)selectedUnit.attackRange.y, 0);
            } else {
                bestTile = selectedUnit.myTile;
            }
            // bestTile is compared by reference with the unit's tile. If they differ, autoCon is
            // set, the unit is moved to bestTile and selectedTile follows it.
            if (bestTile != selectedUnit.myTile) {
                autoCon = true;
                moveCommand(bestTile);
                selectedTile = bestTile;
            } else {
                // When no move is needed, attack mode is entered and selectedTile is restored to
                // the tapped enemy tile before conEnemy is called.
                goToAttackMode(false, false);
                selectedTile = savedSelectedTile;
                conEnemy();
            }
        } else {
            deselect();
        }

    }//attemptFastAttack
}
