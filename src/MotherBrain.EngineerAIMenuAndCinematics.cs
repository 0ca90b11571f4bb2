/*
 * Drives an engineer unit's AI turn, the in-game corner-menu buttons, and scripted cinematics with
 * their character portraits. engineerAI is a two-phase state machine on selectedUnit. In the
 * waiting state it fills the shared fields bestTarget, bestTile and bestCapture through
 * AIDetermineReachableTiles and the AIFind helpers, then either acts at once or starts a walk. In
 * the moving state, once the walk ends, it heals, fights or captures using whatever those fields
 * still hold. The menu coroutines lock input, play a sound and press a button before ending the
 * turn, saving and leaving, or surrendering. startCinematic picks the cinematic for the current
 * round and faction, executeCinematicStep applies the step at currentCinematicStep, and
 * animatePortraits eases the portrait slots toward the state those steps set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public partial class MotherBrain : MonoBehaviour
{
    /// <summary>
    /// Must be called repeatedly for the same selectedUnit: the waiting pass chooses an action and
    /// the moving pass completes it. A goal left in bestTarget or bestCapture after a walk starts
    /// is what gets acted on at arrival, and clearing both before walking makes the arrival simply
    /// end the turn. Each decision calls AIDetermineReachableTiles before the AIFind helpers, with
    /// the movement and reach that decision needs.
    /// </summary>
    public virtual void engineerAI()
    {
        // In the waiting state the unit tries, in order, retreating toward a medic, healing a
        // wounded ally, attacking the best target, capturing, and approaching the closest goal;
        // the called flag stops later steps once an earlier one has chosen.
        if (selectedUnit.state == AIState.waiting)
        { // COMBAT DECISION-MAKING, PRIORITIZE
            // ^ 1: RETREAT/REACH CLOSEST TILE NEXT TO ALLY MEDIC
            bool called = false;
            // Retreat applies only when health is strictly below fleeThreshold, so a unit at
            // exactly the threshold goes on to healing or attacking.
            if (selectedUnit.health < selectedUnit.fleeThreshold)
            { // CALCULATE RANGES
                // Uses a fixed movement radius of 20 instead of movementRange, with reach 1; the
                // resulting path is then passed through truncatePath below.
                AIDetermineReachableTiles(20, 1, false);
                AIFindMedic();
                if (bestTarget != null)
                {
                    // Marks the retreat branch as having handled this unit even if it ends up
                    // standing still, so steps 2 to 4 are skipped.
                    called = true;
                    AIFindBestAttackPosition(1, 3);
                    if (bestTile != null)
                    {
                        // The path is generated to the full destination, then truncatePath
                        // replaces bestTile with the tile it returns, which can be null; that null
                        // case ends the turn in the else branch.
                        generatePath(bestTile, selectedUnit);
                        bestTile = selectedUnit.truncatePath();
                    }
                    if (bestTile != null)
                    {
                        // The camera is centered on the truncated stopping tile, not on the medic.
                        cameraCenter(bestTile.myTransform.position);
                        selectedUnit.walkPath();
                        selectedUnit.state = AIState.moving;
                        // Tile occupancy moves to the destination as soon as the walk starts, well
                        // before walkingPath turns false in the moving state.
                        selectedUnit.myTile.unit = null;
                        selectedUnit.myTile = bestTile;
                        bestTile.unit = selectedUnit;
                    }
                    else
                    {
                        // No usable tile: the unit finishes its turn in place, selectedUnit is
                        // cleared, and nextUnitDelay is raised to at least 0.1, e.g. 0.05 becomes
                        // 0.1 while 0.3 is kept.
                        selectedUnit.turnDone = true;
                        StartCoroutine(selectedUnit.freeze(0));
                        selectedUnit = null;
                        if (!(nextUnitDelay >= 0.1f))
                        {
                            nextUnitDelay = 0.1f;
                        }
                    }
                    // Both goals are cleared even when a walk started, so at arrival the moving
                    // branch finds neither and just ends the turn; a retreat never leads to an
                    // action.
                    bestTarget = null;
                    bestCapture = null;
                }
            }
            if (!(called))
            { // ^ 2: CLOSEST TILE NEXT TO WOUNDED ALLY
              {
                  // The heal search uses this turn's movementRange and a reach of 1.
                  called = false;
                  AIDetermineReachableTiles(selectedUnit.movementRange, 1, true);
                  AIFindBestHealTarget(true);
                  if (bestTarget != null)
                  {
                      called = true;
                      // Healing is computed for the chosen target before the position search.
                      selectedUnit.calculateHealing(bestTarget);
                      AIFindBestAttackPosition(1, 3);
                      if (bestTile == null)
                      {
                          // With bestTile null the else branch below heals from the current tile
                          // after this message.
                          print("that bug showed up, bestTile was empty");
                      }
                      // Moving is needed only when a distinct tile was found; when bestTile is the
                      // current tile the heal starts right away. bestTarget stays set during the
                      // walk, so the moving branch heals at arrival because the target is an ally.
                      if ((bestTile != null) && (bestTile != selectedUnit.myTile))
                      {
                          cameraCenter(bestTile.myTransform.position);
                          generatePath(bestTile, selectedUnit);
                          selectedUnit.walkPath();
                          selectedUnit.state = AIState.moving;
                          selectedUnit.myTile.unit = null;
                          selectedUnit.myTile = bestTile;
                          bestTile.unit = selectedUnit;
                      }
                      else
                      {
                          selectedUnit.state = AIState.acting;
                          StartCoroutine(heal(selectedUnit, bestTarget, true));
                          bestTarget = null;
                      }
                  }
              }
              // Reached only when neither retreat nor healing picked an action. Reachable tiles
              // are rebuilt with attackRange.y as the reach, e.g. 2.0 becomes an int reach of 2.
              if ((!(called)) && (!(called)))
              { // ^ 3: PATHFIND TO MOST OPTIMAL TARGET
                AIDetermineReachableTiles(selectedUnit.movementRange, (int)selectedUnit.attackRange.y, true);
                AIFindBestTarget(false);
                  if (bestTarget != null)
                  {
                    // defending is cleared whenever a target is found; step 4 reads it to decide
                    // whether to search the wider map.
                    selectedUnit.defending = false;
                      // A unit that cannot both move and act attacks from where it stands, with no
                      // position search.
                      if (!(selectedUnit.canMoveAndAct))
                      { // ^ 3.a: ATTACK WITHOUT MOVING
                        selectedUnit.state = AIState.acting;
                          StartCoroutine(combat(selectedUnit, bestTarget, true));
                          bestTarget = null;
                      }
                      else
                      {
                          // As with healing, a null bestTile prints the message and falls through
                          // to attacking from the current tile, and bestTarget is kept during a
                          // walk so the moving branch starts combat at arrival.
                          AIFindBestAttackPosition((int)selectedUnit.attackRange.y, 3);
                          if (bestTile == null)
                          {
                              print("that bug showed up, bestTile was empty");
                          }
                          if ((bestTile != null) && (bestTile != selectedUnit.myTile))
                          {
                              cameraCenter(bestTile.myTransform.position);
                              generatePath(bestTile, selectedUnit);
                              selectedUnit.walkPath();
                              selectedUnit.state = AIState.moving;
                              selectedUnit.myTile.unit = null;
                              selectedUnit.myTile = bestTile;
                              bestTile.unit = selectedUnit;
                          }
                          else
                          { // ^ 3.b: ONLY ATTACK ON ITS TILE
                            selectedUnit.state = AIState.acting;
                              StartCoroutine(combat(selectedUnit, bestTarget, true));
                              bestTarget = null;
                          }
                      }
                  }
                  else if (bestTarget == null)
                  { // ^ 4: NO TARGET, PATHFIND TO CAPTUTRE TARGET
                      // bestCapture is reset first, so a unit without canCapture always reaches
                      // the bestCapture == null branch.
                      bestCapture = null;
                      if (selectedUnit.canCapture)
                      {
                          // When attackRange.y is 1 or less, step 3's reachable tiles, built with
                          // that reach, are reused for the capture search; otherwise they are
                          // rebuilt with reach 1.
                          if (!(selectedUnit.attackRange.y <= 1))
                          {
                              AIDetermineReachableTiles(selectedUnit.movementRange, 1, true);
                          }
                          AIFindBestCapture();
                      }
                      if (bestCapture != null)
                      {
                        selectedUnit.defending = false;
                          // bestCapture stays set during the walk, so the moving branch captures
                          // bestCapture.building at arrival; when bestTile is null or the current
                          // tile, the capture starts here instead.
                          AIFindBestCapturePosition(1);
                          if ((bestTile != null) && (bestTile != selectedUnit.myTile))
                          {
                              cameraCenter(bestTile.myTransform.position);
                              generatePath(bestTile, selectedUnit);
                              selectedUnit.walkPath();
                              selectedUnit.state = AIState.moving;
                              selectedUnit.myTile.unit = null;
                              selectedUnit.myTile = bestTile;
                              bestTile.unit = selectedUnit;
                          }
                          else
                          {
                              selectedUnit.state = AIState.acting;
                              StartCoroutine(capture(selectedUnit, bestCapture.building, true));
                              bestCapture = null;
                          }
                      }
                      else if (bestCapture == null)
                      {
                        // A defending unit skips the wide search; both branches below then fail
                        // their defending test, and the final else ends its turn in place.
                        if (!(selectedUnit.defending))
                        {
                            // Wide search with movement 40 and the attack reach, followed by
                            // AIFindClosestAnything, whose result is read from bestCapture and
                            // bestTarget below.
                            AIDetermineReachableTiles(40, (int)selectedUnit.attackRange.y, false);
                            AIFindClosestAnything();
                        }
                          // A capture goal is preferred over a target when both are set, and only
                          // for units with canCapture. The path is truncated and both goals are
                          // cleared before walking, so the arrival ends the turn without
                          // capturing.
                          if ((!(selectedUnit.defending)) && (bestCapture != null) && selectedUnit.canCapture)
                          { // ^ 4.a: BEST MOVE POINT FOR CAPTURE TARGET
                            AIFindBestCapturePosition(1);
                              if (bestTile != null)
                              {
                                  generatePath(bestTile, selectedUnit);
                                  bestTile = selectedUnit.truncatePath();
                              }
                              if (bestTile != null)
                              {
                                  cameraCenter(bestTile.myTransform.position);
                                  selectedUnit.walkPath();
                                  selectedUnit.state = AIState.moving;
                                  selectedUnit.myTile.unit = null;
                                  selectedUnit.myTile = bestTile;
                                  bestTile.unit = selectedUnit;
                              }
                              else
                              {
                                  selectedUnit.turnDone = true;
                                  StartCoroutine(selectedUnit.freeze(0));
                                  selectedUnit = null;
                                  if (!(nextUnitDelay >= 0.1f))
                                  {
                                      nextUnitDelay = 0.1f;
                                  }
                              }
                              bestTarget = null;
                              bestCapture = null;
                          }
                          else if ((!(selectedUnit.defending)) && (bestTarget != null))
                          {
                              AIFindBestAttackPosition((int)selectedUnit.attackRange.y, 3);
                              if (bestTile != null)
                              {
                                  generatePath(bestTile, selectedUnit);
                                  bestTile = selectedUnit.truncatePath();
                              }
                              if (bestTile != null)
                              {
                                  cameraCenter(bestTile.myTransform.position);
                                  selectedUnit.walkPath();
                                  selectedUnit.state = AIState.moving;
                                  selectedUnit.myTile.unit = null;
                                  selectedUnit.myTile = bestTile;
                                  bestTile.unit = selectedUnit;
                              }
                              else
                              {
                                  selectedUnit.turnDone = true;
                                  StartCoroutine(selectedUnit.freeze(0));
                                  selectedUnit = null;
                                  if (!(nextUnitDelay >= 0.1f))
                                  {
                                      nextUnitDelay = 0.1f;
                                  }
                              }
                              bestTarget = null;
                              bestCapture = null;
                          }
                          else
                          {
                              // Nothing to approach, or the unit is defending: end the turn in
                              // place.
                              selectedUnit.turnDone = true;
                              StartCoroutine(selectedUnit.freeze(0));
                              selectedUnit = null;
                              if (!(nextUnitDelay >= 0.1f))
                              {
                                  nextUnitDelay = 0.1f;
                              }
                          }
                      }
                  }
              }
            }
        } // ^ 5: ATTACK/HEAL/CAPTURE BEST TARGET WHEN REACHED ON AI ROUND OF UNIT'S MOVEMENT
        else if (selectedUnit.state == AIState.moving)
        {
            // Waits for the walk to finish; while walkingPath is true each call does nothing.
            if (!(selectedUnit.walkingPath)) {
                if (bestTarget != null)
                {
                    selectedUnit.state = AIState.acting;
                    // An allied target means the decision was a heal, and any other faction means
                    // combat; goals cleared before walking never reach this point.
                    if (isAlly(bestTarget.faction, activeFaction))
                    {
                        StartCoroutine(heal(selectedUnit, bestTarget, true));
                    }
                    else
                    {
                        StartCoroutine(combat(selectedUnit, bestTarget, true));
                    }
                    bestTarget = null;
                }
                else if (bestCapture != null)
                {
                    selectedUnit.state = AIState.acting;
                    StartCoroutine(capture(selectedUnit, bestCapture.building, true));
                    bestCapture = null;
                }
                else
                {
                    // Walks that cleared both goals, such as a retreat or an approach, end here.
                    selectedUnit.turnDone = true;
                    StartCoroutine(selectedUnit.freeze(0));
                    selectedUnit = null;
                    if (!(nextUnitDelay >= 0.1f))
                    {
                        nextUnitDelay = 0.1f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Input is locked during the 0.3 second wait after the button press and unlocked before
    /// changeControl(false) runs; the corner menu and objectives are then closed.
    /// </summary>
    public virtual IEnumerator hitEndTurn()
    {
        lockInput = true;
        soundPool.Play(0);
        menuButtons[0].press();
        yield return new WaitForSeconds(0.3f);
        lockInput = false;
        StartCoroutine(changeControl(false));
        cornerMenuOpen = false;
        showObjectives = false;
    }

    /// <summary>
    /// saveMap is started but not awaited, so the 1.2 second wait runs alongside it and the fade.
    /// The suspend key is chosen by mode: story when activeStoryChapter is not -1, else challenge
    /// when activeChallengeChapter is not -1, else custom, so story wins if both are set. Input is
    /// never unlocked because the scene is replaced.
    /// </summary>
    public virtual IEnumerator hitSaveAndExit()
    {
        lockInput = true;
        soundPool.Play(2);
        menuButtons[1].press();
        fade = true;
        fadeMusic = true;
        StartCoroutine(saveMap());
        yield return new WaitForSeconds(1.2f);
        if (DB.activeStoryChapter != -1)
        {
            PlayerPrefs.SetString("SuspendStory", DB.editorMap);
        }
        else if (DB.activeChallengeChapter != -1)
        {
            PlayerPrefs.SetString("SuspendChallenge", DB.editorMap);
        }
        else
        {
            PlayerPrefs.SetString("SuspendCustom", DB.editorMap);
        }
        // PlayerPrefs.Save writes the stored key to disk now rather than at application exit.
        PlayerPrefs.Save();
        yield return new WaitForSeconds(0.2f);
        SceneManager.LoadScene("goToMain");
    }

    /// <summary>
    /// Custom maps, where both chapter values are -1, fade out, delete the SuspendCustom key and
    /// load goToMain after 1.1 seconds. Story and challenge maps stay in this scene and only set
    /// defeat, and their suspend keys are not touched here.
    /// </summary>
    public virtual IEnumerator hitSurrender()
    {
        if (DB.activeStoryChapter == -1 && DB.activeChallengeChapter == -1)
        {
            menuButtons[2].press();
            lockInput = true;
            soundPool.Play(2);
            fade = true;
            fadeMusic = true;
            cornerMenuOpen = false;
            showObjectives = false;
            PlayerPrefs.DeleteKey("SuspendCustom");
            yield return new WaitForSeconds(1.1f);
            SceneManager.LoadScene("goToMain");
        }
        else
        {
            lockInput = true;
            soundPool.Play(2);
            menuButtons[2].press();
            defeat = true;
            cornerMenuOpen = false;
            showObjectives = false;
        }
    }

    /// <summary>
    /// Scans the level's cinematic list in order and starts only the first entry whose round and
    /// faction match the current ones and that is not onVictory; setting i to Length ends the loop.
    /// With no match, cinematicMode and activeCinematic are left unchanged.
    /// </summary>
    public virtual void startCinematic()
    {
        for (int i = 0; (i < (DB.maps[DB.levelToLoad].cinematics.Length)); i++)
        {
            if ((DB.maps[DB.levelToLoad].cinematics[i].round == currentRound) && (DB.maps[DB.levelToLoad].cinematics[i].faction == activeFaction)
                && !DB.maps[DB.levelToLoad].cinematics[i].onVictory)
            {
                cinematicMode = true;
                activeCinematic = DB.maps[DB.levelToLoad].cinematics[i].whichCinematic;
                i = DB.maps[DB.levelToLoad].cinematics.Length;
            }
        }
    }

    /// <summary>
    /// Applies the step at currentCinematicStep, which this method reads but never changes. Once
    /// that index reaches the step count, the cinematic is torn down: the dialog is hidden,
    /// cinematicMode turns off, every portrait slot is emptied and made inactive, and the tile
    /// flash stops.
    /// </summary>
    public virtual void executeCinematicStep()
    {
        if ((currentCinematicStep >= (DB.cinematics[activeCinematic].steps.Length)))
        {
            showDescriptionWindow = false;
            cinematicMode = false;
            for (int i = 0; (i < (portraitSlots.Length)); i++)
            {
                portraitSlots[i].activePortrait = CharacterPortraitEnum.empty;
                portraitSlots[i].active = false;
            }
            tileSelectEffect.looping = false;
            tileSelectEffect.Stop();

        }
        else {
            // A step's sound plays once, as the step starts.
            if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].soundTrigger != -1))
            {
                soundPool.Play(DB.cinematics[activeCinematic].steps[currentCinematicStep].soundTrigger);
            }
            // A step with dialog text only shows that text: its tileAction and stepDelay are
            // ignored and cinematicDelay is not set, but its portrait commands below still run.
            if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].dialogString != string.Empty))
            {
                showDescriptionWindow = true;
                dialogText.printText(DB.cinematics[activeCinematic].steps[currentCinematicStep].dialogString);
            }
            else {
                // closeDialog hides the window and empties every slot, without the rest of the
                // end-of-cinematic teardown.
                if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].tileAction == TileAction.closeDialog)) {
                    showDescriptionWindow = false;
                    for (int i = 0; (i < (portraitSlots.Length)); i++)
                    {
                        portraitSlots[i].activePortrait = CharacterPortraitEnum.empty;
                        portraitSlots[i].active = false;
                    }
                }
                else {
                    if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].tileAction == TileAction.centerCamera))
                    {
                        // cinematicTile.x indexes cinematicTiles, whose x and y are the grid row
                        // and column, e.g. cinematicTile.x = 2 with cinematicTiles[2] = (4, 7)
                        // gives grid.row[4].column[7].
                        int m = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].x));
                        int n = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].y));
                        cameraCenter(grid.row[m].column[n].myTransform.position);
                    }
                    else if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].tileAction == TileAction.flashTile)) {
                        int m = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].x));
                        int n = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].y));
                        // flashTile plays the effect once; constantFlash below sets looping so it
                        // keeps playing until stopFlashing or the end of the cinematic.
                        tileSelectEffect.looping = false;
                        tileSelectEffect.Play(grid.row[m].column[n].myTransform.position);
                    }
                    else if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].tileAction == TileAction.restrictInput)) {
                        // A cinematicTile.x of -1 clears the restriction by storing (-1, -1)
                        // instead of a tile.
                        if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x == -1f))
                        {
                            restrictInputToTile = new Vector2(-1f, -1f);
                        }
                        else {
                            int m = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].x));
                            int n = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].y));
                            restrictInputToTile = new Vector2(m, n);
                        }
                    }
                    else if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].tileAction == TileAction.advanceCinematicOnFingerDown)) {
                        // Only sets the flag; nothing in this method clears it.
                        advanceCinematicOnFingerDown = true;
                    }
                    else if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].tileAction == TileAction.tutorialArrow)) {
                        // A value of -1 parks the arrow at (-10, 0, -10) instead of over a tile.
                        if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x == -1f)) {
                            tutorialArrow.position = new Vector3(-10f, 0, -10f);
                        }
                        else {
                            int m = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].x));
                            int n = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].y));
                            tutorialArrow.position = grid.row[m].column[n].myTransform.position;
                        }
                    }
                    else if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].tileAction == TileAction.constantFlash)) {
                        int m = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].x));
                        int n = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].y));
                        tileSelectEffect.looping = true;
                        tileSelectEffect.Play(grid.row[m].column[n].myTransform.position);
                    }
                    else if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].tileAction == TileAction.stopFlashing)) {
                        tileSelectEffect.looping = false;
                        tileSelectEffect.Stop();
                    }
                    else if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].tileAction == TileAction.moveUnit)) {
                        // cinematicTile.x picks the unit's start tile and cinematicTile.y its
                        // destination, both through cinematicTiles; an empty start tile makes the
                        // step do nothing.
                        int m = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].x));
                        int n = ((int)(cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.x))].y));
                        float destinationM = cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.y))].x;
                        float destinationN = cinematicTiles[((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].cinematicTile.y))].y;
                        if ((grid.row[m].column[n].unit != null))
                        {
                            // selectedUnit, selectedTile and tileOfOrigin are set before
                            // calculateSteps with range 40 and moveCommand to the destination, and
                            // cinematicMoveInProgress marks the move as running.
                            selectedUnit = grid.row[m].column[n].unit;
                            selectedTile = grid.row[m].column[n];
                            selectedUnit.tileOfOrigin = selectedTile;
                            Tile destinationTile = grid.row[((int)(destinationM))].column[((int)(destinationN))];
                            calculateSteps(40, false, false);
                            moveCommand(destinationTile);
                            cinematicMoveInProgress = true;
                        }
                    }
                }
                // A stepDelay of 0 or less becomes 0.01, so every non-dialog step sets a positive
                // cinematicDelay.
                if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].stepDelay > 0)) {
                    cinematicDelay = DB.cinematics[activeCinematic].steps[currentCinematicStep].stepDelay;

                }
                else {
                    cinematicDelay = 0.01f;
                }
            }
            // Each command targets slot whichSlot; an empty portrait only clears activePortrait
            // and leaves the slot's active flag alone, so animatePortraits fades the slot out.
            for (int i = 0; (i < (DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands.Length)); i++)
            {
                if ((DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichPortrait == CharacterPortraitEnum.empty))
                {
                    int j = ((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichSlot));
                    portraitSlots[j].activePortrait = CharacterPortraitEnum.empty;
                }
                else {
                    int j = ((int)(DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichSlot));
                    // A new portrait is set only when the slot shows a different one, so repeating
                    // the same portrait keeps its position and alpha. The texture is swapped, and
                    // the slot starts 1.5 units to one side of defaultPosition, the side chosen by
                    // the sign of localScale.x; animatePortraits then slides it back.
                    if ((portraitSlots[j].activePortrait != DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichPortrait)) {
                        portraitSlots[j].activePortrait = DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichPortrait;
                        // portraitTextures is indexed by the portrait's enum value.
                        portraitSlots[j].rend.material.mainTexture = portraitTextures[((int)(portraitSlots[j].activePortrait))];
                        if ((portraitSlots[j].tran.localScale.x >= 0f))
                        {
                            Vector3 position = portraitSlots[j].tran.localPosition;
                            position.x = (portraitSlots[j].defaultPosition - 1.5f);
                            portraitSlots[j].tran.localPosition = position;
                        }
                        else {
                            Vector3 position = portraitSlots[j].tran.localPosition;
                            position.x = (portraitSlots[j].defaultPosition + 1.5f);
                            portraitSlots[j].tran.localPosition = position;
                        }
                        // When slot 0 is given the portrait that slot 1 already shows, slot 1 is
                        // hidden at once and slot 0 starts on the opposite side instead; unlike
                        // the plain case, slot 0's alpha is not reset to 0.
                        if (((j == 0) && (portraitSlots[1].activePortrait == DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichPortrait)))
                        {
                            portraitSlots[1].activePortrait = CharacterPortraitEnum.empty;
                            Color color = portraitSlots[1].rend.material.color;
                            color.a = 0f;
                            portraitSlots[1].rend.material.color = color;
                            portraitSlots[1].rend.enabled = false;
                            if ((portraitSlots[j].tran.localScale.x >= 0f))
                            {
                                Vector3 position = portraitSlots[j].tran.localPosition;
                                position.x = (portraitSlots[j].defaultPosition + 1.5f);
                                portraitSlots[j].tran.localPosition = position;
                            }
                            else {
                                Vector3 position = portraitSlots[j].tran.localPosition;
                                position.x = (portraitSlots[j].defaultPosition - 1.5f);
                                portraitSlots[j].tran.localPosition = position;
                            }
                        }
                        else {
                            // Slot 3 takes over from slot 2 in the same way.
                            if (((j == 3) && (portraitSlots[2].activePortrait == DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichPortrait)))
                            {
                                portraitSlots[2].activePortrait = CharacterPortraitEnum.empty;
                                Color color = portraitSlots[2].rend.material.color;
                                color.a = 0f;
                                portraitSlots[2].rend.material.color = color;
                                portraitSlots[2].rend.enabled = false;
                                if ((portraitSlots[j].tran.localScale.x >= 0f))
                                {
                                    Vector3 position = portraitSlots[j].tran.localPosition;
                                    position.x = (portraitSlots[j].defaultPosition + 1.5f);
                                    portraitSlots[j].tran.localPosition = position;
                                }
                                else {
                                    Vector3 position = portraitSlots[j].tran.localPosition;
                                    position.x = (portraitSlots[j].defaultPosition - 1.5f);
                                    portraitSlots[j].tran.localPosition = position;
                                }
                            }
                            else {
                                // Otherwise the new portrait starts transparent and fades in.
                                portraitSlots[j].rend.material.color = new Color(1, 1, 1, 0);
                            }
                        }
                    }
                    // Exactly one slot is active after each non-empty command, so with several
                    // commands the slot of the last non-empty one is highlighted.
                    for (int k = 0; (k < (portraitSlots.Length)); k++)
                    {
                        portraitSlots[k].active = false;
                    }
                    portraitSlots[j].active = true;
                }
            }
        }
    }

    /// <summary>
    /// Moves every slot one frame toward its target look, scaled by Time.deltaTime. Alpha and tint
    /// change at 3 per second, e.g. about 0.05 per frame at 60 frames per second, so a full fade
    /// takes about a third of a second.
    /// </summary>
    public virtual void animatePortraits()
    {
        bool wx = true;
        for (int i = 0; (i < (portraitSlots.Length)); i++)
        {
            // An emptied slot fades out and has its renderer disabled once alpha reaches 0; an
            // empty slot that is already disabled is skipped.
            if (((portraitSlots[i].activePortrait == CharacterPortraitEnum.empty) && portraitSlots[i].rend.enabled))
            {
                Color color = portraitSlots[i].rend.material.color;
                color.a = (color.a - (Time.deltaTime * 3f));
                portraitSlots[i].rend.material.color = color;
                if ((portraitSlots[i].rend.material.color.a <= 0f))
                {
                    color.a = 0f;
                    portraitSlots[i].rend.material.color = color;
                    portraitSlots[i].rend.enabled = false;
                }
            }
            else if ((portraitSlots[i].activePortrait != CharacterPortraitEnum.empty)) {
                // A filled slot is enabled and faded in, with alpha clamped at 1.
                if ((portraitSlots[i].rend.material.color.a < 1f))
                {
                    if ((portraitSlots[i].rend.enabled == false))
                    {
                        portraitSlots[i].rend.enabled = true;
                    }
                    Color color = portraitSlots[i].rend.material.color;
                    color.a = (color.a + (Time.deltaTime * 3f));
                    portraitSlots[i].rend.material.color = color;
                    if ((portraitSlots[i].rend.material.color.a >= 1f))
                    {
                        color.a = 1f;
                        portraitSlots[i].rend.material.color = color;
                    }
                }
            }
            // Inactive slots are dimmed to a grey of 0.5 and the active one is brightened to
            // white, with r, g and b kept equal.
            if ((portraitSlots[i].active == false))
            {
                if ((portraitSlots[i].rend.material.color.r > 0.5f))
                {
                    Color color = portraitSlots[i].rend.material.color;
                    color.r = (color.r - (Time.deltaTime * 3f));
                    if ((color.r <= 0.5f))
                    {
                        color.r = 0.5f;
                    }
                    color.g = color.r;
                    color.b = color.r;
                    portraitSlots[i].rend.material.color = color;
                }
            }
            if ((portraitSlots[i].active == true))
            {
                if ((portraitSlots[i].rend.material.color.r < 1f))
                {
                    Color color = portraitSlots[i].rend.material.color;
                    color.r = (color.r + (Time.deltaTime * 3f));
                    if ((color.r >= 1f))
                    {
                        color.r = 1f;
                    }
                    color.g = color.r;
                    color.b = color.r;
                    portraitSlots[i].rend.material.color = color;
                }
            }
            // wx is always true, so this tests for an active slot, which is raised to y 0.5 while
            // inactive slots sit at 0.
            if ((portraitSlots[i].active == wx))
            {
                if ((portraitSlots[i].tran.localPosition.y != 0.5f))
                {
                    Vector3 position = portraitSlots[i].tran.localPosition;
                    position.y = 0.5f;
                    portraitSlots[i].tran.localPosition = position;
                }
            }
            else if ((portraitSlots[i].active == false)) {
                if ((portraitSlots[i].tran.localPosition.y != 0f))
                {
                    Vector3 position = portraitSlots[i].tran.localPosition;
                    position.y = 0;
                    portraitSlots[i].tran.localPosition = position;
                }
            }
            // Visible slots ease x toward defaultPosition by a factor of deltaTime*12, e.g. 0.2 of
            // the gap at 60 frames per second, so a 1.5 offset becomes 1.2 after one frame; within
            // 0.01 the slot snaps exactly onto the default.
            if (portraitSlots[i].rend.enabled)
            {
                if ((portraitSlots[i].tran.localPosition.x != portraitSlots[i].defaultPosition))
                {
                    Vector3 position = portraitSlots[i].tran.localPosition;
                    position.x = Mathf.Lerp(position.x, portraitSlots[i].defaultPosition, (Time.deltaTime * 12f));
                    portraitSlots[i].tran.localPosition = position;
                    if ((Mathf.Abs((portraitSlots[i].defaultPosition - portraitSlots[i].tran.localPosition.x)) <= 0.01f))
                    {
                        position.x = portraitSlots[i].defaultPosition;
                        portraitSlots[i].tran.localPosition = position;
                    }
                }
            }
        }
    }

}
