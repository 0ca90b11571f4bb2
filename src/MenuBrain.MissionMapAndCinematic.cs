/*
 * Drives the menu from legend choice to mission launch: a carousel swipe, confirming a legend,
 * building a horizontal map of mission or level nodes, selecting nodes, and playing a cinematic
 * before the game scene loads. selectLegend records the chosen legend, saves it in story and
 * challenge mode, then calls buildStoryModeMap. buildStoryModeMap rebuilds the node group under
 * missionMapRoot and calls selectMapNode on the last played node. A second tap on the selected
 * unlocked node starts the mission: story mode runs executeCinematicStep until the steps run out,
 * while challenge mode calls startMission directly. The methods share lockInput,
 * selectedLegendSlot, selectedMapNode, mapTargetPosition and the
 * storyMode/challengeMode/legendMode flags.
 */
using UnityEngine;
using System.Collections;

public partial class MenuBrain : MonoBehaviour
{
    /// <summary>
    /// Coroutine that moves the carousel on one slot, with input locked for the whole swipe. An
    /// empty entry in validLegendList works as the end marker, and reaching it sends the selection
    /// back to slot 0.
    /// </summary>
    public virtual IEnumerator swipeLeft()
    {
        lockInput = true;
        swipingLeft = true;
        // The selection index changes only after this 0.35 s pause, while swipingLeft is still
        // true.
        yield return new WaitForSeconds(0.35f);
        selectedLegendSlot++;
        // Example: with legends in slots 0 to 2 and LegendEnum.empty in slot 3, swiping from slot
        // 2 gives 3, which is empty, so the selection returns to 0.
        if (validLegendList[selectedLegendSlot] == LegendEnum.empty) selectedLegendSlot = 0;
        updateLegendSelect();
        swipingLeft = false;
        lockInput = false;
    }

    /// <summary>
    /// Coroutine that confirms the legend in selectedLegendSlot, waits 0.6 s in two steps, hides
    /// the legend menu and opens the map for the active mode. Input stays locked until the end.
    /// </summary>
    public virtual IEnumerator selectLegend()
    {
        // The boost button is parked at y = -50 and IAPbuttonState is reset to 0 for every mode,
        // and only the legendMode branch can bring it back.
        boostButton.localPosition = new Vector3(boostButton.localPosition.x, -50, boostButton.localPosition.z);
        IAPbuttonState = 0;
        lockInput = true;
        soundPool.Play(2);
        legendSelected = true;
        // The portrait at index 2 is set to opaque white, and fadeMiddleLegend is raised for it
        // after the first pause.
        legendSelectPortraitRenderers[2].material.color = new Color(1, 1, 1, 1);
        yield return new WaitForSeconds(0.3f);
        fadeMiddleLegend = true;
        yield return new WaitForSeconds(0.3f);
        showLegendSelect = false;
        if (storyMode)
        {
            // The legend menu is hidden by scaling it to zero and pushing it to z = -15, while the
            // map root is brought forward to z = 0.
            legendSelectMenuScaleRoot.localScale = new Vector3(0, 0, 0);
            legendSelectMenuScaleRoot.localPosition = new Vector3(legendSelectMenuScaleRoot.localPosition.x, legendSelectMenuScaleRoot.localPosition.y, -15);
            DB.soloLegend = validLegendList[selectedLegendSlot];
            DB.lastStoryLegendSelected = selectedLegendSlot;
            // The slot index (not the legend value) is written to PlayerPrefs and saved at once,
            // so the choice survives leaving the app.
            PlayerPrefs.SetInt("StoryLegend", DB.lastStoryLegendSelected);
            PlayerPrefs.Save();
            showMissionSelect = true;
            selectMissionText.localPosition = new Vector3(selectMissionText.localPosition.x, 2.96f, selectMissionText.localPosition.z);
            mapDescriptionWindow.localPosition = new Vector3(0, mapDescriptionWindow.localPosition.y, mapDescriptionWindow.localPosition.z);
            mapSelectMenuScaleRoot.localPosition = new Vector3(mapSelectMenuScaleRoot.localPosition.x, mapSelectMenuScaleRoot.localPosition.y, 0);
            // The legend's enum value, not the slot number, is passed on as the index into
            // DB.legends.
            buildStoryModeMap((int)validLegendList[selectedLegendSlot]);
        }
        else if (challengeMode)
        {
            legendSelectMenuScaleRoot.localScale = new Vector3(0, 0, 0);
            legendSelectMenuScaleRoot.localPosition = new Vector3(legendSelectMenuScaleRoot.localPosition.x, legendSelectMenuScaleRoot.localPosition.y, -15);
            // The challenge branch matches the story branch except for the DB field and
            // PlayerPrefs key, and it places the description window at x = 50 instead of 0.
            DB.soloLegend = validLegendList[selectedLegendSlot];
            DB.lastChallengeLegendSelected = selectedLegendSlot;
            PlayerPrefs.SetInt("ChallengeLegend", DB.lastChallengeLegendSelected);
            PlayerPrefs.Save();
            showMissionSelect = true;
            selectMissionText.localPosition = new Vector3(selectMissionText.localPosition.x, 2.96f, selectMissionText.localPosition.z);
            mapDescriptionWindow.localPosition = new Vector3(50, mapDescriptionWindow.localPosition.y, mapDescriptionWindow.localPosition.z);
            mapSelectMenuScaleRoot.localPosition = new Vector3(mapSelectMenuScaleRoot.localPosition.x, mapSelectMenuScaleRoot.localPosition.y, 0);
            buildStoryModeMap((int)validLegendList[selectedLegendSlot]);
        }
        else if (legendMode)
        {
            // Legend mode neither sets DB.soloLegend nor saves the slot, and it raises the mission
            // text to y = 10 instead of 2.96.
            mapDescriptionWindow.localPosition = new Vector3(0, mapDescriptionWindow.localPosition.y, mapDescriptionWindow.localPosition.z);
            legendSelectMenuScaleRoot.localScale = new Vector3(0, 0, 0);
            legendSelectMenuScaleRoot.localPosition = new Vector3(legendSelectMenuScaleRoot.localPosition.x, legendSelectMenuScaleRoot.localPosition.y, -15);
            selectMissionText.localPosition = new Vector3(selectMissionText.localPosition.x, 10, selectMissionText.localPosition.z);
            showMissionSelect = true;
            mapSelectMenuScaleRoot.localPosition = new Vector3(mapSelectMenuScaleRoot.localPosition.x, mapSelectMenuScaleRoot.localPosition.y, 0);
            buildStoryModeMap((int)validLegendList[selectedLegendSlot]);
            // The boost button is shown at y = 2.91 only when the legend is below DB.maxLevel. The
            // button object's name is set to the legend's productID.
            if (DB.legends[(int)validLegendList[selectedLegendSlot]].level < DB.maxLevel)
            {
                IAPbuttonState = 1;
                boostButton.localPosition = new Vector3(boostButton.localPosition.x, 2.91f, boostButton.localPosition.z);
                boostButton.name = DB.legends[(int)validLegendList[selectedLegendSlot]].productID;
            }
        }
        lockInput = false;
    }

    /// <summary>
    /// Rebuilds the mission map for the legend whose DB.legends index is whichLegend. It creates
    /// one node per story mission, challenge mission or level, depending on the mode.
    /// </summary>
    public virtual void buildStoryModeMap(int whichLegend)
    {
        // Cleared first so that the selectMapNode call inside the loop finds no earlier node:
        // hideScore is skipped and the mini hero is not told to walk.
        selectedMapNode = null;
        // Every mini hero is moved back under miniHeroGroup before the old group is destroyed. A
        // hero still parented to that group would otherwise be destroyed with it.
        for (int i = 0; i < miniHeroes.Length; i++)
        {
            miniHeroes[i].myTransform.parent = miniHeroGroup;
            miniHeroes[i].myTransform.localPosition = new Vector3(0, 0, 0);
        }
        // Any earlier map group is removed. Unity's Destroy takes effect at the end of the frame,
        // and the new group below is also named "group".
        if (missionMapRoot.Find("group"))
        {
            UnityEngine.Object.Destroy(missionMapRoot.Find("group").gameObject);
        }
        tempGO = UnityEngine.Object.Instantiate(emptyGroupPrefab);
        var tempTran = tempGO.transform;
        tempTran.parent = missionMapRoot;
        tempTran.localPosition = new Vector3(0, 0, 0);
        tempTran.localScale = new Vector3(1, 1, 1);
        tempTran.name = "group";
        if (storyMode)
        {
            totalMapNodes = DB.legends[whichLegend].storyMissions.Length;
            for (int i = 0; i < totalMapNodes; i++)
            {
                tempGO = UnityEngine.Object.Instantiate(mapNodePrefab);
                var tempTran2 = tempGO.transform;
                var tempMap = (MapNode)tempGO.GetComponent(typeof(MapNode));
                tempTran2.parent = tempTran;
                tempTran2.localScale = new Vector3(1, 1, 1);
                tempMap.chapterNumber = i + 1;
                // Unlock rule: the first node is always open, and each later node opens only when
                // the previous mission's score is nonzero. Example: scores [120, 0, 0] unlock
                // nodes 1 and 2 and lock node 3.
                if ((i == 0) || (DB.legends[whichLegend].storyMissions[(i - 1)].score != 0))
                {
                    tempMap.myNumber.text = ((i + 1)).ToString();
                    tempMap.locked = false;
                    tempMap.myScore = DB.legends[whichLegend].storyMissions[i].score;
                    tempMap.myMap = DB.legends[whichLegend].storyMissions[i].map;
                }
                else
                {
                    // Locked nodes keep their default myScore and myMap. selectMapNode shows a
                    // fixed message for them instead of a map description.
                    tempMap.myNumber.text = string.Empty;
                    tempMap.locked = true;
                    tempMap.mySprite.sprite = lockedMapSprite;
                }
                // Nodes sit 3 units apart, with node i at x = 3i, which matches the -3 factor
                // selectMapNode uses to centre a node.
                tempTran2.localPosition = new Vector3(i * 3.0f, 0, 0);
                // Connectors go at every node but the last, so n nodes get n - 1 lines, each
                // starting at its node's position.
                if (i < (DB.legends[whichLegend].storyMissions.Length - 1))
                {
                    tempGO = UnityEngine.Object.Instantiate(mapLinePrefab);
                    tempGO.transform.parent = tempTran;
                    tempGO.transform.localScale = new Vector3(1, 1, 1);
                    tempGO.transform.localPosition = tempTran2.localPosition;
                }
                // The node at lastPlayedStoryMission becomes the selection, with triggeredByTap
                // false. The hero is placed on it and the map jumps to the x that selectMapNode
                // just set. Example: last played 4 gives chapter 5 and x = -12, which brings the
                // node at x = 12 to the root origin.
                if (i == DB.legends[whichLegend].lastPlayedStoryMission)
                {
                    selectMapNode(tempMap, false);
                    // The hero is indexed by legend value and parented into the new group, so it
                    // moves with the map.
                    miniHeroes[(int)validLegendList[selectedLegendSlot]].myTransform.parent = tempTran;
                    miniHeroes[(int)validLegendList[selectedLegendSlot]].myTransform.position = tempTran2.position;
                    float snapx = mapTargetPosition.x;
                    missionMapRoot.localPosition = new Vector3(snapx, missionMapRoot.localPosition.y, missionMapRoot.localPosition.z);
                }
            }
        }
        else if (challengeMode)
        {
            // Same as the story branch, but it reads challengeMissions and
            // lastPlayedChallengeMission.
            totalMapNodes = DB.legends[whichLegend].challengeMissions.Length;
            for (int i = 0; i < totalMapNodes; i++)
            {
                tempGO = UnityEngine.Object.Instantiate(mapNodePrefab);
                var tempTran2 = tempGO.transform;
                var tempMap = (MapNode)tempGO.GetComponent(typeof(MapNode));
                tempTran2.parent = tempTran;
                tempTran2.localScale = new Vector3(1, 1, 1);
                tempMap.chapterNumber = i + 1;
                if ((i == 0) || (DB.legends[whichLegend].challengeMissions[(i - 1)].score != 0))
                {
                    tempMap.myNumber.text = ((i + 1)).ToString();
                    tempMap.locked = false;
                    tempMap.myScore = DB.legends[whichLegend].challengeMissions[i].score;
                    tempMap.myMap = DB.legends[whichLegend].challengeMissions[i].map;
                }
                else
                {
                    tempMap.myNumber.text = string.Empty;
                    tempMap.locked = true;
                    tempMap.mySprite.sprite = lockedMapSprite;
                }
                tempTran2.localPosition = new Vector3(i * 3.0f, 0, 0);
                if (i < (DB.legends[whichLegend].challengeMissions.Length - 1))
                {
                    tempGO = UnityEngine.Object.Instantiate(mapLinePrefab);
                    tempGO.transform.parent = tempTran;
                    tempGO.transform.localScale = new Vector3(1, 1, 1);
                    tempGO.transform.localPosition = tempTran2.localPosition;
                }
                if (i == DB.legends[whichLegend].lastPlayedChallengeMission)
                {
                    selectMapNode(tempMap, false);
                    miniHeroes[(int)validLegendList[selectedLegendSlot]].myTransform.parent = tempTran;
                    miniHeroes[(int)validLegendList[selectedLegendSlot]].myTransform.position = tempTran2.position;
                    float snapx = mapTargetPosition.x;
                    missionMapRoot.localPosition = new Vector3(snapx, missionMapRoot.localPosition.y, missionMapRoot.localPosition.z);
                }
            }
        }
        else if (legendMode)
        {
            // One node per level up to DB.maxLevel, built from the second node and line prefabs.
            for (int i = 0; i < DB.maxLevel; i++)
            {
                tempGO = UnityEngine.Object.Instantiate(mapNodePrefab2);
                var tempTran2 = tempGO.transform;
                var tempMap = (MapNode)tempGO.GetComponent(typeof(MapNode));
                tempTran2.parent = tempTran;
                tempTran2.localScale = new Vector3(1, 1, 1);
                tempMap.chapterNumber = i + 1;
                // A level is unlocked when the legend's level is above i, so level 3 opens nodes 1
                // to 3. Locked and unlocked nodes both keep perkOrder[i] in myScore, which
                // selectMapNode uses as a perk index.
                if (DB.legends[whichLegend].level > i)
                {
                    tempMap.myNumber.text = ((i + 1)).ToString();
                    tempMap.locked = false;
                    tempMap.myScore = DB.legends[whichLegend].perkOrder[i];
                }
                else
                {
                    tempMap.myNumber.text = string.Empty;
                    tempMap.locked = true;
                    tempMap.myScore = DB.legends[whichLegend].perkOrder[i];
                    tempMap.mySprite.sprite = lockedMapSprite;
                }
                // The spacing here is 2 units, which matches the -2 factor in selectMapNode.
                tempTran2.localPosition = new Vector3(i * 2, 0, 0);
                if (i < (DB.maxLevel - 1))
                {
                    tempGO = UnityEngine.Object.Instantiate(mapLinePrefab2);
                    tempGO.transform.parent = tempTran;
                    tempGO.transform.localScale = new Vector3(1, 1, 1);
                    tempGO.transform.localPosition = tempTran2.localPosition;
                }
                // Selects the node of the current level and places no mini hero. At level 0 no
                // node is selected.
                if (i == (DB.legends[whichLegend].level - 1))
                {
                    selectMapNode(tempMap, false);
                    float snapx = mapTargetPosition.x;
                    missionMapRoot.localPosition = new Vector3(snapx, missionMapRoot.localPosition.y, missionMapRoot.localPosition.z);
                }
            }
        }
    }

    /// <summary>
    /// Either moves the selection to whichMapNode and refreshes the hero, map target, chapter
    /// labels and description, or, on a tap of the node already selected, starts that mission.
    /// buildStoryModeMap calls it with triggeredByTap false, which always takes the refresh path.
    /// </summary>
    public virtual void selectMapNode(MapNode whichMapNode, bool triggeredByTap)
    {
        // The old node's score is hidden even when the same node is chosen again, and the refresh
        // path shows it again.
        if (selectedMapNode)
        {
            selectedMapNode.hideScore();
        }
        if (whichMapNode == null)
        {
            print("fail");
        }
        // This reduces to: a different node, or any call that is not a tap. A tap on the selected
        // node falls through to the confirm branch.
        if (((selectedMapNode != whichMapNode) || ((selectedMapNode == whichMapNode) && (!triggeredByTap))))
        {
            // The hero walks only when there was an earlier selection, the target differs and it
            // is unlocked. It faces west when the target is at or left of its own x.
            if ((!legendMode) && (selectedMapNode != null) && (selectedMapNode != whichMapNode) && (!whichMapNode.locked))
            {
                if (whichMapNode.myTransform.position.x <= miniHeroes[(int)validLegendList[selectedLegendSlot]].myTransform.position.x)
                {
                    miniHeroes[(int)validLegendList[selectedLegendSlot]].facingDirection = FacingDirection.west;
                }
                else
                {
                    miniHeroes[(int)validLegendList[selectedLegendSlot]].facingDirection = FacingDirection.east;
                }
                miniHeroes[(int)validLegendList[selectedLegendSlot]].targetMapNode = whichMapNode.myTransform;
                miniHeroes[(int)validLegendList[selectedLegendSlot]].updateFacingArt();
            }
            selectedMapNode = whichMapNode;
            if (!legendMode)
            {
                selectedMapNode.showScore();
                // Example: chapter 3 gives x = -6, the negative of that node's position at 3-unit
                // spacing.
                mapTargetPosition.x = ((selectedMapNode.chapterNumber - 1) * (-3.0f));
            }
            else
            {
                // With 2-unit spacing in legend mode, chapter 3 gives x = -4.
                mapTargetPosition.x = ((selectedMapNode.chapterNumber - 1) * (-2.0f));
            }
            if (storyMode)
            {
                chapterText[0].text = "关卡 " + selectedMapNode.chapterNumber;
            }
            else if (challengeMode)
            {
                chapterText[0].text = "Challenge " + selectedMapNode.chapterNumber;
            }
            else if (legendMode)
            {
                chapterText[0].text = "Level " + selectedMapNode.chapterNumber;
            }
            // Both chapter labels always end up with the same text.
            chapterText[1].text = chapterText[0].text;
            if (legendMode)
            {
                // In legend mode myScore holds a perk index into perkList, and its description is
                // printed whether the node is locked or not.
                mapTextPrint.printText(DB.legends[(int)validLegendList[selectedLegendSlot]].perkList[whichMapNode.myScore].description);
            }
            else if (!whichMapNode.locked)
            {
                mapTextPrint.printText(DB.maps[whichMapNode.myMap].mapDescription);
            }
            else
            {
                // Locked story and challenge nodes show this fixed message instead of a map
                // description.
                mapTextPrint.printText("用这个人物完成之前的章节解锁任务");
            }
        }
        else if (selectedMapNode == whichMapNode)
        {
            // The confirm path runs only for a tap on an unlocked node outside legend mode.
            if ((triggeredByTap) && (!whichMapNode.locked) && (!legendMode))
            {
                soundPool.Play(2);
                mapCancelButtonRoot.localPosition = new Vector3(mapCancelButtonRoot.localPosition.x, 20, mapCancelButtonRoot.localPosition.z);
                miniHeroes[(int)validLegendList[selectedLegendSlot]].jiggle("pulse");
                if (storyMode)
                {
                    // Story missions start with the map's storyCinematic from step 0. Each call to
                    // executeCinematicStep shows the step at currentCinematicStep and launches the
                    // mission once the steps run out.
                    cinematicMode = true;
                    currentCinematicStep = 0;
                    activeCinematic = DB.maps[selectedMapNode.myMap].storyCinematic;
                    executeCinematicStep();
                    selectMissionText.localPosition = new Vector3(selectMissionText.localPosition.x, 10, selectMissionText.localPosition.z);
                    // The zero-based index is stored so the next rebuild selects this node, and
                    // saveAndUpdateCloud is called right after.
                    DB.legends[(int)validLegendList[selectedLegendSlot]].lastPlayedStoryMission = selectedMapNode.chapterNumber - 1;
                    saveAndUpdateCloud();
                }
                else if (challengeMode)
                {
                    // Challenge missions skip the cinematic and start at once.
                    DB.legends[(int)validLegendList[selectedLegendSlot]].lastPlayedChallengeMission = selectedMapNode.chapterNumber - 1;
                    StartCoroutine(startMission());
                    saveAndUpdateCloud();
                }
            }
        }
    }

    /// <summary>
    /// Each call lowers the volume by deltaTime × masterVolume × musicVolume × 0.35 while fadeMusic
    /// is set. Example: with both volumes at 1 this is 0.35 per second, so full volume fades in
    /// about 3 s, and Unity clamps AudioSource volume at 0.
    /// </summary>
    public virtual void FadeMusic()
    {
        if (fadeMusic) music.volume -= (Time.deltaTime * DB.masterVolume * DB.musicVolume) * 0.35f;
    }

    /// <summary>
    /// Locks input, raises the wipe and music fade, copies the mission setup into DB, waits one
    /// second and loads the "main" scene.
    /// </summary>
    public virtual IEnumerator startMission()
    {
        wipe = true;
        lockInput = true;
        fadeMusic = true;
        DB.levelToLoad = selectedMapNode.myMap;
        if (storyMode)
        {
            DB.activeStoryChapter = selectedMapNode.chapterNumber;
            // -1 marks the other mode's chapter as inactive, so only one chapter field is set.
            DB.activeChallengeChapter = -1;
            DB.victoryCondition = VictoryCondition.soloMission;
        }
        else if (challengeMode)
        {
            DB.activeStoryChapter = -1;
            DB.activeChallengeChapter = selectedMapNode.chapterNumber;
            DB.victoryCondition = VictoryCondition.soloMission;
        }
        // All four player slots take the map's default legends, players, teams and powers, with
        // handicaps set to zero.
        for (int i = 0; i < 4; i++)
        {
            DB.handicap[i] = 0;
            DB.activeLegends[i] = DB.maps[DB.levelToLoad].activeLegends[i];
            DB.activePlayers[i] = DB.maps[DB.levelToLoad].activePlayers[i];
            DB.activeTeams[i] = DB.maps[DB.levelToLoad].activeTeams[i];
            DB.legendPowers[i] = DB.maps[DB.levelToLoad].legendPowers[i];
        }
        // Slot 0 is overwritten after the copy, so the chosen legend replaces the map's default
        // for the first player.
        DB.activeLegends[0] = validLegendList[selectedLegendSlot];
        // The one-second wait gives the wipe and music fade time to run before the scene changes.
        yield return new WaitForSeconds(1);
        UnityEngine.SceneManagement.SceneManager.LoadScene("main");
    }

    /// <summary>
    /// Plays the step at currentCinematicStep, or starts the mission once the index reaches the
    /// step count. Example: with 3 steps, indices 0 to 2 play and 3 launches.
    /// </summary>
    public virtual void executeCinematicStep()
    {
        if (currentCinematicStep >= DB.cinematics[activeCinematic].steps.Length)
        {
            StartCoroutine(startMission());
        }
        else
        {
            // An empty dialog string leaves the current text as it is, and a soundTrigger of -1
            // plays no sound.
            if (DB.cinematics[activeCinematic].steps[currentCinematicStep].dialogString != string.Empty)
            {
                mapTextPrint.printText(DB.cinematics[activeCinematic].steps[currentCinematicStep].dialogString);
            }
            if (DB.cinematics[activeCinematic].steps[currentCinematicStep].soundTrigger != -1)
            {
                soundPool.Play(DB.cinematics[activeCinematic].steps[currentCinematicStep].soundTrigger);
            }
            // Commands run in order. An empty portrait command only marks its slot as empty and
            // leaves renderer, texture and position untouched.
            for (int i = 0; i < DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands.Length; i++)
            {
                if (DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichPortrait == CharacterPortraitEnum.empty)
                {
                    int whichSlot = (int)DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichSlot;
                    portraitSlots[whichSlot].activePortrait = CharacterPortraitEnum.empty;
                }
                else
                {
                    int whichSlot = (int)DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichSlot;
                    // Work is done only when the slot's portrait changes. The texture is swapped
                    // and the slot is offset 1.5 units from defaultPosition, with the direction
                    // set by the sign of localScale.x so that mirrored slots move the opposite
                    // way.
                    if (portraitSlots[whichSlot].activePortrait != DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichPortrait)
                    {
                        portraitSlots[whichSlot].activePortrait = DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichPortrait;
                        portraitSlots[whichSlot].rend.material.mainTexture = portraitArt[(int)portraitSlots[whichSlot].activePortrait];
                        if (portraitSlots[whichSlot].tran.localScale.x >= 0)
                        {
                            portraitSlots[whichSlot].tran.localPosition = new Vector3(portraitSlots[whichSlot].defaultPosition - 1.5f, portraitSlots[whichSlot].tran.localPosition.y,  portraitSlots[whichSlot].tran.localPosition.z);
                        }
                        else
                        {
                            portraitSlots[whichSlot].tran.localPosition = new Vector3(portraitSlots[whichSlot].defaultPosition + 1.5f, portraitSlots[whichSlot].tran.localPosition.y, portraitSlots[whichSlot].tran.localPosition.z);
                        }
                        // When slot 0 takes the portrait already in slot 1, slot 1 is cleared,
                        // made transparent and disabled, and slot 0's offset is reversed. Slots 3
                        // and 2 are paired the same way below.
                        if ((whichSlot == 0) && (portraitSlots[1].activePortrait == DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichPortrait))
                        {
                            portraitSlots[1].activePortrait = CharacterPortraitEnum.empty;
                            int tempAlpha = 0;
                            portraitSlots[1].rend.material.color = new Color(portraitSlots[1].rend.material.color.r, portraitSlots[1].rend.material.color.g, portraitSlots[1].rend.material.color.b, tempAlpha);
                            portraitSlots[1].rend.enabled = false;
                            if (portraitSlots[whichSlot].tran.localScale.x >= 0)
                            {
                                portraitSlots[whichSlot].tran.localPosition = new Vector3(portraitSlots[whichSlot].defaultPosition + 1.5f, portraitSlots[whichSlot].tran.localPosition.y, portraitSlots[whichSlot].tran.localPosition.z);
                            }
                            else
                            {
                                portraitSlots[whichSlot].tran.localPosition = new Vector3(portraitSlots[whichSlot].defaultPosition - 1.5f, portraitSlots[whichSlot].tran.localPosition.y, portraitSlots[whichSlot].tran.localPosition.z);
                            }
                        }
                        else if ((whichSlot == 3) && (portraitSlots[2].activePortrait == DB.cinematics[activeCinematic].steps[currentCinematicStep].portraitCommands[i].whichPortrait))
                        {
                            portraitSlots[2].activePortrait = CharacterPortraitEnum.empty;
                            int tempAlpha = 0;
                            portraitSlots[2].rend.material.color = new Color(portraitSlots[2].rend.material.color.r, portraitSlots[2].rend.material.color.g, portraitSlots[2].rend.material.color.b, tempAlpha);
                            portraitSlots[2].rend.enabled = false;
                            if (portraitSlots[whichSlot].tran.localScale.x >= 0)
                            {
                                portraitSlots[whichSlot].tran.localPosition = new Vector3(portraitSlots[whichSlot].defaultPosition + 1.5f, portraitSlots[whichSlot].tran.localPosition.y, portraitSlots[whichSlot].tran.localPosition.z);
                            }
                            else
                            {
                                portraitSlots[whichSlot].tran.localPosition = new Vector3(portraitSlots[whichSlot].defaultPosition - 1.5f, portraitSlots[whichSlot].tran.localPosition.y, portraitSlots[whichSlot].tran.localPosition.z);
                            }
                        }
                        else
                        {
                            // Otherwise the new portrait starts as fully transparent white.
                            portraitSlots[whichSlot].rend.material.color = new Color(1, 1, 1, 0);
                        }
                    }
                    // Only the commanded slot is left active, so in a step with several non-empty
                    // commands the last one decides the active slot.
                    for (int a = 0; a < portraitSlots.Length; a++)
                    {
                        portraitSlots[a].active = false;
                    }
                    portraitSlots[whichSlot].active = true;
                }
            }
        }
    }
}
