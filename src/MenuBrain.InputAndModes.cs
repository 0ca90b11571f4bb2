/*
 * Turns mouse or touch input into menu actions and drives the menu's fade and wipe transitions.
 * PlayerInput compares this frame's touch count with the last one to find the first frame of
 * contact and the frame of release. While a finger is down it handles legend swipes and map
 * dragging. On release it hands the tap to the first screen whose flag is set, raycasting against
 * layer masks and matching the hit object's name. The coroutines switch screen flags around short
 * waits while lockInput is held, and updateLegendSelect reads the compact validLegendList that
 * generateValidLegendList must build first.
 */
using UnityEngine;
using System.Collections;

public partial class MenuBrain : MonoBehaviour {
    /// <summary>
    /// Runs two separate transitions. While fade is true the fader's alpha rises by fadeSpeed per
    /// second; while it is false the alpha falls. While wipe is true the wiper slides left at 70
    /// units per second until it reaches x = 0. Every step is scaled by Time.deltaTime, so the
    /// rates are per second when the method is called every frame.
    /// </summary>
    public void faderAnimation() {
        if (fade) {
            // The renderer is switched back on before the alpha starts to rise, because the
            // fade-out branch turns it off once the alpha reaches 0.
            if (!fader.enabled) {
                fader.enabled = true;
            }
            // The alpha is not clamped, so it can pass 1 by part of one step. For example, 0.98 +
            // 0.05 gives 1.03. The check only stops it from rising any further.
            if (!(fader.material.color.a >= 1)) {
                // For example, with fadeSpeed 2 at 60 frames per second each step is about 2 ×
                // 0.0167 = 0.033, so a fade from 0 to 1 takes about 30 frames, or half a second.
                float newAlpha = (fader.material.color.a + (Time.deltaTime * fadeSpeed));
                // Color is a struct, so its alpha can't be set through material.color directly.
                // The code copies the color, changes the copy and assigns the whole value back.
                Color faderColor = fader.material.color;
                faderColor.a = newAlpha;
                fader.material.color = faderColor;
            }
        }
        else {
            // Fade-out mirrors fade-in but counts down toward 0, and it does nothing once the
            // alpha is already at or below 0.
            if (!(fader.material.color.a <= 0)) {
                float newAlpha = (fader.material.color.a - (Time.deltaTime * fadeSpeed));
                Color faderColor = fader.material.color;
                faderColor.a = newAlpha;
                fader.material.color = faderColor;
                // When the alpha reaches 0 or below, the renderer is disabled so the transparent
                // fader is no longer drawn. Fade-in switches it back on.
                if (!(fader.material.color.a > 0)) {
                    fader.enabled = false;
                }
            }
        }
        // Nothing here resets wipe. Once the wiper reaches x = 0 it is held there on every later
        // call for as long as wipe stays true.
        if (wipe) {
            Vector3 wiperPosition = wiper.position;
            // At 60 frames per second, 70 × 0.0167 moves the wiper about 1.17 units to the left
            // each frame.
            wiperPosition.x = wiper.position.x - (Time.deltaTime * 70f);
            wiper.position = wiperPosition;
            // The first step that takes x below 0 is snapped back to exactly 0, so the wiper comes
            // to rest at x = 0.
            if (!(wiper.position.x >= 0)) {
                Vector3 clampedPosition = wiper.position;
                clampedPosition.x = 0;
                wiper.position = clampedPosition;
            }
        }
    }
    
    /// <summary>
    /// Plays each clip on the next AudioSource in speakers, in turn. Setting the pitch for one
    /// sound therefore doesn't change a sound that is still playing on another source. The final
    /// volume is Volume × DB.masterVolume × DB.SFXVolume × 0.85. For example, 1 × 1 × 0.5 × 0.85
    /// gives 0.425.
    /// </summary>
    public void PlaySound(AudioClip whichClip, float Volume, float Pitch) {
        speakers[nextSpeaker].pitch = Pitch;
        speakers[nextSpeaker].PlayOneShot(whichClip, (Volume * DB.masterVolume) * DB.SFXVolume * 0.85f);
        // The index wraps back to 0 after the last source. With four speakers the calls use
        // sources 0, 1, 2, 3, 0 and so on. An empty speakers array throws on the first call.
        nextSpeaker++;
        if (nextSpeaker >= speakers.Length) {
            nextSpeaker = 0;
        }
    }
    
    /// <summary>
    /// Polls input once per call. Taps act on the release frame, not on the press. A finger held
    /// down only records the anchor points, checks for a swipe on legend select and updates the map
    /// drag target. The release branch checks states in a fixed order: toast, cinematic, end of a
    /// drag, a swipe that was already used, warmup, custom game setup, mission select, legend
    /// select, options and then the main menu.
    /// </summary>
    public void PlayerInput() {
        // On any platform, the Escape key quits the application straight away, whatever menu state
        // is active.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
        // wasTouching must be read before TouchCount is overwritten below, because it holds
        // whether last frame's poll saw contact.
        bool wasTouching = false;
        if (TouchCount > 0) {
            wasTouching = true;
        }
        // previousFrameTouchCount keeps last frame's count. It is 0 only on the first frame of a
        // new contact, which is when the drag anchors are recorded.
        previousFrameTouchCount = TouchCount;
        TouchCount = 0;
        // In the macOS editor and player, the left mouse button stands in for a single touch. The
        // mouse position is copied every frame, even when no button is pressed. On other platforms
        // the real touch count is used.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
            if (Input.GetMouseButton(0)) {
                TouchCount = 1;
            }
            TouchPosition = Input.mousePosition;
        }
        else {
            TouchCount = Input.touchCount;
        }
        // touchEnded is true only on the one frame where the last poll saw contact and this one
        // sees none. Every tap action below waits for that frame.
        bool touchEnded = false;
        if (wasTouching && TouchCount == 0) {
            touchEnded = true;
        }
        if (TouchCount > 0) {
            if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.OSXPlayer) {
                // On touch platforms TouchPosition is updated only while a finger is down. On the
                // release frame it still holds the last touched point, which the tap raycasts
                // below rely on.
                TouchPosition = Input.GetTouch(0).position;
            }
            // On the first frame of contact, the touch point and the map root's local position are
            // saved as the anchors for both swipe and drag distances.
            if (previousFrameTouchCount == 0) {
                contactPosition = TouchPosition;
                mapStartPosition = missionMapRoot.localPosition;
            }
            // A swipe on legend select fires at most once per contact, because performedSwipe
            // stays set until the release clears it. The horizontal distance must be more than
            // swipeThreshold, and its sign picks the direction: moving right of the contact point
            // calls swipeRight.
            if (showLegendSelect && !performedSwipe && !(Mathf.Abs(contactPosition.x - TouchPosition.x) <= swipeThreshold)) {
                performedSwipe = true;
                if (!(TouchPosition.x <= contactPosition.x)) {
                    StartCoroutine(swipeRight());
                }
                else if (!(TouchPosition.x >= contactPosition.x)) {
                    StartCoroutine(swipeLeft());
                }
            }
            // Dragging the map starts once the finger is more than draggingThreshold from the
            // contact point in any direction, as long as no toast, cinematic or IAP button state 2
            // is active. After that, dragMode stays on until the release, even if the finger comes
            // back.
            if (!showToastWindow && IAPbuttonState != 2 && !cinematicMode && showMissionSelect && !(Vector2.Distance(TouchPosition, contactPosition) <= draggingThreshold)) {
                dragMode = true;
                // The chapter titles, the map text and the selected node's score are cleared while
                // dragging, and nothing in this method puts them back during the drag.
                chapterText[0].text = string.Empty;
                chapterText[1].text = string.Empty;
                mapTextPrint.printText(string.Empty);
                if (selectedMapNode) {
                    selectedMapNode.hideScore();
                }
            }
            if (dragMode) {
                // Screen x moves the map along x in the same direction, and screen y moves it
                // along z in the opposite direction. For example, with dragFactor 0.01 a drag of
                // (100, 40) pixels sets the target to start + (1, 0, -0.4). Only the target is set
                // here; this method never moves missionMapRoot itself.
                Vector2 dragDelta = (TouchPosition - contactPosition);
                mapTargetPosition = (mapStartPosition - (new Vector3(-dragDelta.x, 0, dragDelta.y) * dragFactor));
            }
        }
        else {
            // Everything in this branch runs only on the release frame, and each tap is handled by
            // the first state that matches.
            if (TouchCount == 0) {
                if (touchEnded) {
                    if (showToastWindow) {
                        // Closing a toast while levelsGained is above 0 starts the level-up toast
                        // instead. Otherwise the toast just closes with sound 0.
                        if (DB.levelsGained > 0) {
                            StartCoroutine(levelUpToast(0));
                        }
                        else {
                            soundPool.Play(0);
                            showToastWindow = false;
                        }
                    }
                    else {
                        // During a cinematic, a tap anywhere moves on to the next step. No raycast
                        // is made.
                        if (cinematicMode) {
                            currentCinematicStep++;
                            executeCinematicStep();
                            soundPool.Play(0);
                        }
                        else {
                            // At the end of a drag, the target x snaps to a multiple of 3, or of 2
                            // in legendMode. Mathf.Round sends halves to the even number. For
                            // example, 4.5 / 3 = 1.5 rounds to 2 and gives 6, while 7.5 / 3 = 2.5
                            // also rounds to 2 and gives 6.
                            if (showMissionSelect && dragMode) {
                                dragMode = false;
                                if (!legendMode) {
                                    float snappedX = mapTargetPosition.x / 3f;
                                    snappedX = Mathf.Round(snappedX);
                                    mapTargetPosition.x = snappedX * 3;
                                }
                                else {
                                    float snappedX = mapTargetPosition.x / 2f;
                                    snappedX = Mathf.Round(snappedX);
                                    mapTargetPosition.x = snappedX * 2f;
                                }
                                // A ray is cast straight down for 10 units from y = 3 against
                                // mapMask. Its x is the map root's current x minus the snapped
                                // target x, and its z is the root's z. For example, a root x of
                                // 0.5 and a target x of -3 cast from x = 3.5. Whatever node it
                                // hits is selected, with false as the second argument.
                                Vector3 rayOrigin = new Vector3(0, 3, 0);
                                Vector3 rootPosition = missionMapRoot.localPosition;
                                rayOrigin.x = rootPosition.x - mapTargetPosition.x;
                                rayOrigin.z = missionMapRoot.localPosition.z;
                                Vector3 rayDirection = new Vector3(0, -1, 0);
                                if (Physics.Raycast(rayOrigin, rayDirection, out hit, 10, mapMask)) {
                                    MapNode hitNode = (MapNode)hit.transform.GetComponent(typeof(MapNode));
                                    selectMapNode(hitNode, false);
                                }
                            }
                            else {
                                // A release that ended a swipe is used up here and only clears the
                                // flag, so the swipe doesn't also count as a button tap.
                                if (performedSwipe) {
                                    performedSwipe = false;
                                }
                                else {
                                    // While warmupTimer is below 10, a tap ends the warmup.
                                    // endWarmup sets the timer to 10, so later taps skip this
                                    // branch.
                                    if (!(warmupTimer >= 10)) {
                                        StartCoroutine(endWarmup());
                                    }
                                    else {
                                        // Custom game setup has two layers. While a slot's details
                                        // are being edited, only the detail arrows and BackToMap
                                        // respond. Otherwise a slot can be picked, or the general
                                        // setup buttons used.
                                        if (settingUpCustomGame) {
                                            ray = cameraLens.ScreenPointToRay(TouchPosition);
                                            if (editingLegendDetails) {
                                                if (Physics.Raycast(ray, out hit, 10, menuMask)) {
                                                    Transform hitTransform = hit.transform;
                                                    // BackToMap leaves detail editing. It deselects and
                                                    // refreshes the slot and puts the details text and
                                                    // the start button back at y = 2.31 and y = -2.76,
                                                    // undoing the move made when editing started. The
                                                    // cancel labels are restored as well.
                                                    if (hitTransform.name == "BackToMap") {
                                                        editingLegendDetails = false;
                                                        selectedCustomLegend.selected = false;
                                                        selectedCustomLegend.updateInfo();
                                                        selectedCustomLegend = null;
                                                        soundPool.Play(0);
                                                        Vector3 detailsPosition = editDetailsText.localPosition;
                                                        detailsPosition.y = 2.31f;
                                                        editDetailsText.localPosition = detailsPosition;
                                                        Vector3 battlePosition = startBattle.localPosition;
                                                        battlePosition.y = -2.76f;
                                                        startBattle.localPosition = battlePosition;
                                                        cancelText[0].text = "Cancel";
                                                        cancelText[1].text = "Cancel";
                                                    }
                                                    else {
                                                        // Both arrows of row 1 do the same thing: switch the
                                                        // slot between player and AI. Any status other than
                                                        // player becomes player.
                                                        if (hitTransform.name == "RightArrow_1" || hitTransform.name == "LeftArrow_1") {
                                                            soundPool.Play(0);
                                                            if (selectedCustomLegend.playerStatus == PlayerStatus.player) {
                                                                selectedCustomLegend.playerStatus = PlayerStatus.AI;
                                                            }
                                                            else {
                                                                selectedCustomLegend.playerStatus = PlayerStatus.player;
                                                            }
                                                            updateDetailText();
                                                        }
                                                        else {
                                                            // Row 3 switches legend powers between normal and
                                                            // off. Any setting other than normal becomes normal.
                                                            if (hitTransform.name == "RightArrow_3" || hitTransform.name == "LeftArrow_3") {
                                                                soundPool.Play(0);
                                                                if (selectedCustomLegend.legendPowers == LegendPowerSetting.normal) {
                                                                    selectedCustomLegend.legendPowers = LegendPowerSetting.off;
                                                                }
                                                                else {
                                                                    selectedCustomLegend.legendPowers = LegendPowerSetting.normal;
                                                                }
                                                                updateDetailText();
                                                            }
                                                            else {
                                                                if (hitTransform.name == "RightArrow_4") {
                                                                    soundPool.Play(0);
                                                                    // The handicap only goes up while it is below 20, so
                                                                    // it tops out at 20. The detail text is still
                                                                    // refreshed and the sound still plays at the limit.
                                                                    if (selectedCustomLegend.handicap < 20) {
                                                                        selectedCustomLegend.handicap = selectedCustomLegend.handicap + 1;
                                                                    }
                                                                    updateDetailText();
                                                                }
                                                                else {
                                                                    if (hitTransform.name == "LeftArrow_4") {
                                                                        soundPool.Play(0);
                                                                        // The handicap only goes down while it is above 0,
                                                                        // so it stays between 0 and 20.
                                                                        if (selectedCustomLegend.handicap > 0) {
                                                                            selectedCustomLegend.handicap = selectedCustomLegend.handicap - 1;
                                                                        }
                                                                        updateDetailText();
                                                                    }
                                                                    else {
                                                                        if (hitTransform.name == "RightArrow_2") {
                                                                            soundPool.Play(0);
                                                                            // Teams cycle through 1 to 4 going up: team 4 + 1
                                                                            // gives 5, which wraps to 1.
                                                                            selectedCustomLegend.team = selectedCustomLegend.team + 1;
                                                                            if (selectedCustomLegend.team == 5) {
                                                                                selectedCustomLegend.team = 1;
                                                                            }
                                                                            updateDetailText();
                                                                        }
                                                                        else {
                                                                            if (hitTransform.name == "LeftArrow_2") {
                                                                                soundPool.Play(0);
                                                                                // Going down, team 1 - 1 gives 0, which wraps to 4.
                                                                                // This keeps the team within 1 to 4 in both
                                                                                // directions.
                                                                                selectedCustomLegend.team = selectedCustomLegend.team - 1;
                                                                                if (selectedCustomLegend.team == 0) {
                                                                                    selectedCustomLegend.team = 4;
                                                                                }
                                                                                updateDetailText();
                                                                            }
                                                                            else {
                                                                                if (hitTransform.name == "RightArrow_0") {
                                                                                    soundPool.Play(0);
                                                                                    // Steps to the next legend and wraps to
                                                                                    // LegendEnum.Johnny when the index reaches
                                                                                    // DB.legends.Length.
                                                                                    selectedCustomLegend.myLegend = (LegendEnum)((int)selectedCustomLegend.myLegend + 1);
                                                                                    if ((int)selectedCustomLegend.myLegend == DB.legends.Length) {
                                                                                        selectedCustomLegend.myLegend = LegendEnum.Johnny;
                                                                                    }
                                                                                    bool foundUnlocked = false;
                                                                                    // Skips locked legends, which are those at level 0,
                                                                                    // stepping and wrapping the same way. The loop only
                                                                                    // ends if at least one legend has a level above 0.
                                                                                    while (!foundUnlocked) {
                                                                                        if (DB.legends[(int)selectedCustomLegend.myLegend].level == 0) {
                                                                                            selectedCustomLegend.myLegend = (LegendEnum)((int)selectedCustomLegend.myLegend + 1);
                                                                                            if ((int)selectedCustomLegend.myLegend == DB.legends.Length) {
                                                                                                selectedCustomLegend.myLegend = LegendEnum.Johnny;
                                                                                            }
                                                                                        }
                                                                                        else {
                                                                                            foundUnlocked = true;
                                                                                        }
                                                                                    }
                                                                                    selectedCustomLegend.updateInfo();
                                                                                }
                                                                                else {
                                                                                    if (hitTransform.name == "LeftArrow_0") {
                                                                                        soundPool.Play(0);
                                                                                        // Steps to the previous legend. An index of -1 wraps
                                                                                        // to the last entry of DB.legends.
                                                                                        selectedCustomLegend.myLegend = (LegendEnum)((int)selectedCustomLegend.myLegend - 1);
                                                                                        if (selectedCustomLegend.myLegend == (LegendEnum)(-1)) {
                                                                                            selectedCustomLegend.myLegend = (LegendEnum)(DB.legends.Length - 1);
                                                                                        }
                                                                                        bool foundUnlocked = false;
                                                                                        // Skips locked legends going backwards, with the
                                                                                        // same wrap. Like the forward search, it needs at
                                                                                        // least one unlocked legend to stop.
                                                                                        while (!foundUnlocked) {
                                                                                            if (DB.legends[(int)selectedCustomLegend.myLegend].level == 0) {
                                                                                                selectedCustomLegend.myLegend = (LegendEnum)((int)selectedCustomLegend.myLegend - 1);
                                                                                                if (selectedCustomLegend.myLegend == (LegendEnum)(-1)) {
                                                                                                    selectedCustomLegend.myLegend = (LegendEnum)(DB.legends.Length - 1);
                                                                                                }
                                                                                            }
                                                                                            else {
                                                                                                foundUnlocked = true;
                                                                                            }
                                                                                        }
                                                                                        selectedCustomLegend.updateInfo();
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else {
                                                // Tapping a slot, found through customLegendMask,
                                                // starts detail editing for that slot. The details
                                                // text and the start button move to y = 50 and y =
                                                // -50, far from their normal positions, and the
                                                // cancel labels change to "Back" until BackToMap
                                                // restores them.
                                                if (!editingLegendDetails && Physics.Raycast(ray, out hit, 10, customLegendMask)) {
                                                    editingLegendDetails = true;
                                                    selectedCustomLegend = (CustomGameLegendSlot)hit.transform.GetComponent(typeof(CustomGameLegendSlot));
                                                    selectedCustomLegend.selected = true;
                                                    updateDetailText();
                                                    soundPool.Play(2);
                                                    Vector3 detailsPosition = editDetailsText.localPosition;
                                                    detailsPosition.y = 50;
                                                    editDetailsText.localPosition = detailsPosition;
                                                    Vector3 battlePosition = startBattle.localPosition;
                                                    battlePosition.y = -50;
                                                    startBattle.localPosition = battlePosition;
                                                    cancelText[0].text = "Back";
                                                    cancelText[1].text = "Back";
                                                }
                                                else {
                                                    // The general setup buttons are checked only when
                                                    // the tap didn't hit a legend slot.
                                                    if (Physics.Raycast(ray, out hit, 10, menuMask)) {
                                                        Transform hitTransform = hit.transform;
                                                        if (hitTransform.name == "Cancel") {
                                                            StartCoroutine(cancelToMain());
                                                        }
                                                        else {
                                                            if (hitTransform.name == "StartBattle") {
                                                                StartCoroutine(beginCustomGame());
                                                            }
                                                            else {
                                                                if (hitTransform.name == "BackToMap") {
                                                                    backToMap();
                                                                }
                                                                else {
                                                                    if (hitTransform.name == "LeftArrow_Players") {
                                                                        soundPool.Play(0);
                                                                        // The player count cycles through 2 to 4. Going down
                                                                        // from 2 gives 1, which wraps to 4; going up from 4
                                                                        // gives 5, which wraps to 2. The map index is reset
                                                                        // to 0 because each player count has its own map
                                                                        // array.
                                                                        customPlayerCount--;
                                                                        if (customPlayerCount == 1) {
                                                                            customPlayerCount = 4;
                                                                        }
                                                                        selectedMap = 0;
                                                                        displayMap();
                                                                        playerCountText[0].text = ("Players : " + customPlayerCount);
                                                                        playerCountText[1].text = playerCountText[0].text;
                                                                    }
                                                                    else {
                                                                        if (hitTransform.name == "RightArrow_Players") {
                                                                            soundPool.Play(0);
                                                                            customPlayerCount++;
                                                                            if (customPlayerCount == 5) {
                                                                                customPlayerCount = 2;
                                                                            }
                                                                            selectedMap = 0;
                                                                            displayMap();
                                                                            playerCountText[0].text = ("Players : " + customPlayerCount);
                                                                            playerCountText[1].text = playerCountText[0].text;
                                                                        }
                                                                        else {
                                                                            if (hitTransform.name == "LeftArrow_Map") {
                                                                                soundPool.Play(0);
                                                                                // Going below 0 wraps to the last index of the map
                                                                                // array for the current player count.
                                                                                selectedMap--;
                                                                                if (selectedMap < 0) {
                                                                                    if (customPlayerCount == 2) {
                                                                                        selectedMap = twoPlayerMaps.Length - 1;
                                                                                    }
                                                                                    else {
                                                                                        if (customPlayerCount == 3) {
                                                                                            selectedMap = threePlayerMaps.Length - 1;
                                                                                        }
                                                                                        else {
                                                                                            if (customPlayerCount == 4) {
                                                                                                selectedMap = fourPlayerMaps.Length - 1;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                                displayMap();
                                                                            }
                                                                            else {
                                                                                if (hitTransform.name == "RightArrow_Map") {
                                                                                    soundPool.Play(0);
                                                                                    // Going up past the end of the current player
                                                                                    // count's map array wraps back to 0.
                                                                                    selectedMap++;
                                                                                    if (customPlayerCount == 2 && selectedMap == twoPlayerMaps.Length) {
                                                                                        selectedMap = 0;
                                                                                    }
                                                                                    else {
                                                                                        if (customPlayerCount == 3 && selectedMap == threePlayerMaps.Length) {
                                                                                            selectedMap = 0;
                                                                                        }
                                                                                        else {
                                                                                            if (customPlayerCount == 4 && selectedMap == fourPlayerMaps.Length) {
                                                                                                selectedMap = 0;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    displayMap();
                                                                                }
                                                                                else {
                                                                                    if (hitTransform.name == "ContinueButton") {
                                                                                        StartCoroutine(hitSelectMap());
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // This map-node raycast runs after every custom-setup
                                            // tap, in either layer, and reuses the same ray and
                                            // hit. One tap can therefore both press a button and
                                            // select a node.
                                            if (Physics.Raycast(ray, out hit, 10, mapMask)) {
                                                MapNode hitNode = (MapNode)hit.transform.GetComponent(typeof(MapNode));
                                                selectMapNode(hitNode, true);
                                            }
                                        }
                                        else {
                                            // On mission select, JSBoostButton centres the IAP
                                            // button. Any other menuMask hit goes back to legend
                                            // select. The map-node raycast below runs separately,
                                            // so one tap can do both.
                                            if (showMissionSelect) {
                                                ray = cameraLens.ScreenPointToRay(TouchPosition);
                                                if (Physics.Raycast(ray, out hit, 10, menuMask)) {
                                                    Transform hitTransform = hit.transform;
                                                    if (hitTransform.name == "JSBoostButton") {
                                                        StartCoroutine(centerIAPButton());
                                                    }
                                                    else {
                                                        StartCoroutine(cancelToLegendSelect());
                                                    }
                                                }
                                                if (Physics.Raycast(ray, out hit, 10, mapMask)) {
                                                    MapNode hitNode = (MapNode)hit.transform.GetComponent(typeof(MapNode));
                                                    selectMapNode(hitNode, true);
                                                }
                                            }
                                            else {
                                                if (showLegendSelect) {
                                                    ray = cameraLens.ScreenPointToRay(TouchPosition);
                                                    if (Physics.Raycast(ray, out hit, 10, menuMask)) {
                                                        Transform hitTransform = hit.transform;
                                                        // Legend select buttons by name: the two swipe
                                                        // buttons do the same as swipe gestures, Select
                                                        // confirms the legend and Cancel returns to the main
                                                        // menu.
                                                        if (hitTransform.name == "SwipeLeft") {
                                                            StartCoroutine(swipeLeft());
                                                        }
                                                        else {
                                                            if (hitTransform.name == "SwipeRight") {
                                                                StartCoroutine(swipeRight());
                                                            }
                                                            else {
                                                                if (hitTransform.name == "Select") {
                                                                    StartCoroutine(selectLegend());
                                                                }
                                                                else {
                                                                    if (hitTransform.name == "Cancel") {
                                                                        StartCoroutine(cancelToMain());
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else {
                                                    if (showOptionsMenu) {
                                                        ray = cameraLens.ScreenPointToRay(TouchPosition);
                                                        // While restoringPurchases is true, every options
                                                        // button is ignored. This method sets it when
                                                        // RestoreIAP is tapped and never clears it.
                                                        if (!restoringPurchases && Physics.Raycast(ray, out hit, 10, menuMask)) {
                                                            Transform hitTransform = hit.transform;
                                                            if (hitTransform.name == "Cancel" && !restoringPurchases) {
                                                                StartCoroutine(cancelToMain());
                                                            }
                                                            else {
                                                                if (hitTransform.name == "LeftArrow") {
                                                                    soundPool.Play(0);
                                                                    // Music volume moves in steps of 0.1 between 0 and
                                                                    // 1. Rounding to one decimal removes float drift:
                                                                    // 0.7 - 0.1 gives 0.6000001, which rounds back to
                                                                    // 0.6. The music source then plays at 0.35 × music ×
                                                                    // master, so 0.6 with master 1 gives 0.21.
                                                                    if (!(DB.musicVolume <= 0)) {
                                                                        DB.musicVolume = DB.musicVolume - 0.1f;
                                                                        DB.musicVolume = Mathf.Round(DB.musicVolume * 10f) / 10f;
                                                                        music.volume = ((0.35f * DB.musicVolume) * DB.masterVolume);
                                                                    }
                                                                    updateOptionsMenu();
                                                                }
                                                                else {
                                                                    if (hitTransform.name == "RightArrow") {
                                                                        soundPool.Play(0);
                                                                        // Once the volume reaches 1 no further step is
                                                                        // taken. A tap at the limit still plays the sound
                                                                        // and refreshes the menu.
                                                                        if (!(DB.musicVolume >= 1f)) {
                                                                            DB.musicVolume = DB.musicVolume + 0.1f;
                                                                            DB.musicVolume = Mathf.Round(DB.musicVolume * 10f) / 10f;
                                                                            music.volume = ((0.35f * DB.musicVolume) * DB.masterVolume);
                                                                        }
                                                                        updateOptionsMenu();
                                                                    }
                                                                    else {
                                                                        if (hitTransform.name == "RightArrow2") {
                                                                            // For sound effects the volume changes before sound
                                                                            // 0 plays, while the music arrows play the sound
                                                                            // first.
                                                                            if (!(DB.SFXVolume >= 1f)) {
                                                                                DB.SFXVolume = DB.SFXVolume + 0.1f;
                                                                                DB.SFXVolume = Mathf.Round(DB.SFXVolume * 10f) / 10f;
                                                                            }
                                                                            soundPool.Play(0);
                                                                            updateOptionsMenu();
                                                                        }
                                                                        else {
                                                                            if (hitTransform.name == "LeftArrow2") {
                                                                                // The lower limit mirrors the music arrow: a volume
                                                                                // at 0 or below is left alone, and the new value is
                                                                                // rounded to one decimal.
                                                                                if (!(DB.SFXVolume <= 0)) {
                                                                                    DB.SFXVolume = DB.SFXVolume - 0.1f;
                                                                                    DB.SFXVolume = Mathf.Round(DB.SFXVolume * 10f) / 10f;
                                                                                }
                                                                                soundPool.Play(0);
                                                                                updateOptionsMenu();
                                                                            }
                                                                            else {
                                                                                if (hitTransform.name == "RestoreIAP") {
                                                                                    soundPool.Play(0);
                                                                                    // Starting a restore presses the button animation
                                                                                    // and shows the spinner. The flag set here blocks
                                                                                    // the options buttons through the check above.
                                                                                    restoreButtonAnimation.press();
                                                                                    restoringPurchases = true;
                                                                                    spinny2Renderer.enabled = true;
                                                                                }
                                                                                else {
                                                                                    // The iCloud button only responds when
                                                                                    // DB_Cloud.cloudReady is true. Otherwise the tap
                                                                                    // does nothing.
                                                                                    if (hitTransform.name == "iCloud" && DB_Cloud.cloudReady) {
                                                                                        StartCoroutine(hitCloud());
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else {
                                                        // When no other screen flag is set, taps go to the
                                                        // main menu buttons, each of which starts its own
                                                        // transition coroutine.
                                                        ray = cameraLens.ScreenPointToRay(TouchPosition);
                                                        if (Physics.Raycast(ray, out hit, 10, menuMask)) {
                                                            Transform hitTransform = hit.transform;
                                                            if (hitTransform.name == "StoryMode") {
                                                                StartCoroutine(hitStoryMode());
                                                            }
                                                            else {
                                                                if (hitTransform.name == "Challenge") {
                                                                    StartCoroutine(hitChallengeMode());
                                                                }
                                                                else {
                                                                    if (hitTransform.name == "Custom") {
                                                                        StartCoroutine(hitCustom());
                                                                    }
                                                                    else {
                                                                        if (hitTransform.name == "Legends") {
                                                                            StartCoroutine(hitLegends());
                                                                        }
                                                                        else {
                                                                            if (hitTransform.name == "Options") {
                                                                                StartCoroutine(hitOptions());
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Holds lockInput for 0.3 seconds while the intro prompts hide, then shows the main menu.
    /// Setting warmupTimer to 10 stops PlayerInput from starting this coroutine again.
    /// </summary>
    public virtual IEnumerator endWarmup() {
        lockInput = true;
        warmupTimer = 10f;
        showTapToContinue = false;
        showLostFrontier = false;
        yield return new WaitForSeconds(0.3f);
        showMainMenu = true;
        lockInput = false;
    }
    
    /// <summary>
    /// If a suspended story game is saved, it loads that map into the "main" scene after a
    /// one-second wipe and music fade. lockInput stays set because the scene is replaced. Otherwise
    /// it dims the screen, hides the main menu and opens legend select at the last story legend,
    /// with 0.15 s pauses between steps.
    /// </summary>
    public virtual IEnumerator hitStoryMode() {
        storyMode = true;
        challengeMode = false;
        legendMode = false;
        lockInput = true;
        soundPool.Play(0);
        mainMenuButtons[0].press();
        // The saved map text is passed to the next scene through DB, with loadingSuspendedMap set
        // and levelToLoad set to 0.
        if (PlayerPrefs.HasKey("SuspendStory")) {
            DB.victoryCondition = VictoryCondition.soloMission;
            DB.loadingSuspendedMap = true;
            DB.suspendedMap = PlayerPrefs.GetString("SuspendStory");
            DB.levelToLoad = 0;
            wipe = true;
            lockInput = true;
            fadeMusic = true;
            yield return new WaitForSeconds(1f);
            UnityEngine.SceneManagement.SceneManager.LoadScene("main");
        }
        else {
            yield return new WaitForSeconds(0.15f);
            partialDim = true;
            showMainMenu = false;
            yield return new WaitForSeconds(0.15f);
            // The valid list must be built before updateLegendSelect reads it, because
            // selectedLegendSlot indexes into that list.
            generateValidLegendList();
            selectedLegendSlot = DB.lastStoryLegendSelected;
            updateLegendSelect();
            showLegendSelect = true;
            lockInput = false;
        }
    }
    
    /// <summary>
    /// Works like the story entry but uses the SuspendChallenge key and the last challenge legend.
    /// In both cases the mode flags are set first, so generateValidLegendList applies the right
    /// filter.
    /// </summary>
    public virtual IEnumerator hitChallengeMode() {
        storyMode = false;
        legendMode = false;
        challengeMode = true;
        lockInput = true;
        soundPool.Play(0);
        mainMenuButtons[1].press();
        if (PlayerPrefs.HasKey("SuspendChallenge")) {
            DB.victoryCondition = VictoryCondition.soloMission;
            DB.loadingSuspendedMap = true;
            DB.suspendedMap = PlayerPrefs.GetString("SuspendChallenge");
            DB.levelToLoad = 0;
            wipe = true;
            lockInput = true;
            fadeMusic = true;
            yield return new WaitForSeconds(1f);
            UnityEngine.SceneManagement.SceneManager.LoadScene("main");
        }
        else {
            yield return new WaitForSeconds(0.15f);
            partialDim = true;
            showMainMenu = false;
            yield return new WaitForSeconds(0.15f);
            generateValidLegendList();
            selectedLegendSlot = DB.lastChallengeLegendSelected;
            updateLegendSelect();
            showLegendSelect = true;
            lockInput = false;
        }
    }
    
    /// <summary>
    /// Opens legend select with no check for a suspended game. The starting slot comes from
    /// DB.lastChallengeLegendSelected, not from a separate value for this mode.
    /// </summary>
    public virtual IEnumerator hitLegends() {
        legendMode = true;
        storyMode = false;
        challengeMode = false;
        lockInput = true;
        soundPool.Play(0);
        mainMenuButtons[3].press();
        yield return new WaitForSeconds(0.15f);
        partialDim = true;
        showMainMenu = false;
        yield return new WaitForSeconds(0.15f);
        generateValidLegendList();
        selectedLegendSlot = DB.lastChallengeLegendSelected;
        updateLegendSelect();
        showLegendSelect = true;
        lockInput = false;
    }
    
    /// <summary>
    /// Rebuilds validLegendList as a packed list. Every entry is first cleared to empty, then the
    /// qualifying legend indexes are written from slot 0 in order, so the filled entries come first
    /// and empty ones follow. For example, levels [3, 0, 1, 2] outside story mode give [0, 2, 3,
    /// empty, ...]. The array must be at least as long as the number of qualifying legends.
    /// </summary>
    public virtual void generateValidLegendList() {
        int i = 0;
        for (; i < validLegendList.Length; i++ ) {
            validLegendList[i] = LegendEnum.empty;
        }
        int slotCounter = 0;
        i = 0;
        for (; i < DB.legends.Length; i++ ) {
            if (DB.legends[i].level > 0) {
                // A legend qualifies only if its level is above 0. In story mode it must also have
                // at least one story mission and be story-unlocked; in other modes any unlocked
                // legend qualifies.
                if ((storyMode && DB.legends[i].storyMissions.Length > 0 && DB.legends[i].storyUnlocked) || !storyMode) {
                    validLegendList[slotCounter] = (LegendEnum)i;
                    slotCounter++;
                }
            }
        }
    }
    
    /// <summary>
    /// Fills a five-portrait carousel. Renderer 2 is the selected legend, 3 the next one, 4 the one
    /// after that, 1 the previous one and 0 the one before that, wrapping around the filled part of
    /// validLegendList. Reading selectedLegendSlot + 2 needs two more array entries after the
    /// selected slot. The layout, tints and visibility are then reset to the resting positions.
    /// </summary>
    public virtual void updateLegendSelect() {
        legendSelectPortraitRenderers[0].enabled = false;
        legendSelectPortraitRenderers[4].enabled = false;
        CharacterPortraitEnum portraitNumber = DB.legends[(int)validLegendList[selectedLegendSlot]].portrait;
        legendSelectPortraitRenderers[2].material.mainTexture = portraitArt[(int)portraitNumber];
        // If the next slot is empty, the selected legend is the last one, so the next portrait
        // wraps to slot 0.
        if (validLegendList[selectedLegendSlot + 1] != LegendEnum.empty) {
            portraitNumber = DB.legends[(int)validLegendList[selectedLegendSlot + 1]].portrait;
        }
        else {
            portraitNumber = DB.legends[(int)validLegendList[0]].portrait;
        }
        legendSelectPortraitRenderers[3].material.mainTexture = portraitArt[(int)portraitNumber];
        // The second portrait ahead wraps too. For example, with four legends A to D, selecting C
        // gives D then A, and selecting D gives A then B. If slot + 1 is empty, slot + 2 is empty
        // as well, which picks slot 1.
        if (validLegendList[selectedLegendSlot + 2] != LegendEnum.empty) {
            portraitNumber = DB.legends[(int)validLegendList[selectedLegendSlot + 2]].portrait;
        }
        else {
            if (validLegendList[selectedLegendSlot + 1] != LegendEnum.empty) {
                portraitNumber = DB.legends[(int)validLegendList[0]].portrait;
            }
            else {
                portraitNumber = DB.legends[(int)validLegendList[1]].portrait;
            }
        }
        legendSelectPortraitRenderers[4].material.mainTexture = portraitArt[(int)portraitNumber];
        // From slot 0, the previous portrait is the last filled entry, found by scanning back from
        // the end of the array. Setting index to 0 ends the loop. The scan never checks index 0,
        // so with a single legend portraitNumber keeps the value chosen for renderer 4.
        if (selectedLegendSlot > 0) {
            portraitNumber = DB.legends[(int)validLegendList[selectedLegendSlot - 1]].portrait;
        }
        else {
            int index = validLegendList.Length - 1;
            for (; index > 0; index-- ) {
                if (validLegendList[index] != LegendEnum.empty) {
                    portraitNumber = DB.legends[(int)validLegendList[index]].portrait;
                    index = 0;
                }
            }
        }
        legendSelectPortraitRenderers[1].material.mainTexture = portraitArt[(int)portraitNumber];
        // For the second portrait back: above slot 1 it reads slot - 2 directly. From slot 1 it
        // uses the last filled entry, and from slot 0 the entry before the last one. With legends
        // A to D, selecting A gives D as the previous portrait and C as the one before it.
        if (selectedLegendSlot > 1) {
            portraitNumber = DB.legends[(int)validLegendList[selectedLegendSlot - 2]].portrait;
        }
        else {
            if (selectedLegendSlot == 1) {
                int index = validLegendList.Length - 1;
                for (; index > 0; index-- ) {
                    if (validLegendList[index] != LegendEnum.empty) {
                        portraitNumber = DB.legends[(int)validLegendList[index]].portrait;
                        index = 0;
                    }
                }
            }
            else {
                int index = validLegendList.Length - 1;
                for (; index > 0; index-- ) {
                    if (validLegendList[index] != LegendEnum.empty) {
                        portraitNumber = DB.legends[(int)validLegendList[index - 1]].portrait;
                        index = 0;
                    }
                }
            }
        }
        legendSelectPortraitRenderers[0].material.mainTexture = portraitArt[(int)portraitNumber];
        legendNameText[0].text = DB.legends[(int)validLegendList[selectedLegendSlot]].shortName;
        legendNameText[1].text = legendNameText[0].text;
        legendLevelText.text = DB.legends[(int)validLegendList[selectedLegendSlot]].level.ToString();
        // The scales and positions are reset to the resting layout. The outer pair sits at 0.4
        // scale and x = ±3.5, the inner pair at 0.7 and x = ±2.75, and the centre at 0.82 and x =
        // 0. Depth goes from z = 0.5 at the edges to 0.16 at the centre.
        legendSelectPortraits[0].localScale = new Vector3(0.4f, 0.4f, 0.4f);
        legendSelectPortraits[1].localScale = new Vector3(0.7f, 0.7f, 0.7f);
        legendSelectPortraits[2].localScale = new Vector3(0.82f, 0.82f, 0.82f);
        legendSelectPortraits[3].localScale = new Vector3(0.7f, 0.7f, 0.7f);
        legendSelectPortraits[4].localScale = new Vector3(0.4f, 0.4f, 0.4f);
        Vector3 portraitPosition = legendSelectPortraits[0].localPosition;
        portraitPosition.x = -3.5f;
        legendSelectPortraits[0].localPosition = portraitPosition;
        portraitPosition = legendSelectPortraits[1].localPosition;
        portraitPosition.x = -2.75f;
        legendSelectPortraits[1].localPosition = portraitPosition;
        portraitPosition = legendSelectPortraits[2].localPosition;
        portraitPosition.x = 0;
        legendSelectPortraits[2].localPosition = portraitPosition;
        portraitPosition = legendSelectPortraits[3].localPosition;
        portraitPosition.x = 2.75f;
        legendSelectPortraits[3].localPosition = portraitPosition;
        portraitPosition = legendSelectPortraits[4].localPosition;
        portraitPosition.x = 3.5f;
        legendSelectPortraits[4].localPosition = portraitPosition;
        portraitPosition = legendSelectPortraits[0].localPosition;
        portraitPosition.z = 0.5f;
        legendSelectPortraits[0].localPosition = portraitPosition;
        portraitPosition = legendSelectPortraits[1].localPosition;
        portraitPosition.z = 0.39f;
        legendSelectPortraits[1].localPosition = portraitPosition;
        portraitPosition = legendSelectPortraits[2].localPosition;
        portraitPosition.z = 0.16f;
        legendSelectPortraits[2].localPosition = portraitPosition;
        portraitPosition = legendSelectPortraits[3].localPosition;
        portraitPosition.z = 0.39f;
        legendSelectPortraits[3].localPosition = portraitPosition;
        portraitPosition = legendSelectPortraits[4].localPosition;
        portraitPosition.z = 0.5f;
        legendSelectPortraits[4].localPosition = portraitPosition;
        // The outer portraits get alpha 0 and are disabled. The inner pair are tinted 0.25 grey
        // and the centre 0.5 grey, all fully opaque.
        legendSelectPortraitRenderers[0].material.color = new Color(0.25f, 0.25f, 0.25f, 0f);
        legendSelectPortraitRenderers[0].enabled = false;
        legendSelectPortraitRenderers[1].material.color = new Color(0.25f, 0.25f, 0.25f, 1f);
        legendSelectPortraitRenderers[1].enabled = true;
        legendSelectPortraitRenderers[2].material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        legendSelectPortraitRenderers[2].enabled = true;
        legendSelectPortraitRenderers[3].material.color = new Color(0.25f, 0.25f, 0.25f, 1f);
        legendSelectPortraitRenderers[3].enabled = true;
        legendSelectPortraitRenderers[4].material.color = new Color(0.25f, 0.25f, 0.25f, 0f);
        legendSelectPortraitRenderers[4].enabled = false;
        // The selected legend's description goes through descriptionTextPrint, as the map text
        // uses mapTextPrint.
        descriptionTextPrint.printText(DB.legends[(int)validLegendList[selectedLegendSlot]].description);
    }
}
