/*
 * Runs one AI unit's turn as a state machine on selectedUnit.state, and handles the unit-purchase
 * window, faction music, global legend perks and the unit info panel. standardAI is called
 * repeatedly: while waiting it picks a goal (retreat to a medic below fleeThreshold, attack,
 * capture, or advance toward the nearest anything) and records it in the shared fields bestTarget,
 * bestCapture and bestTile, and once the walk finishes it acts on whichever goal field is still
 * set. The AIFind* searches only talk through those shared fields, so each must follow an
 * AIDetermineReachableTiles call and precede reading them. For purchases, considerPurchase prices
 * the unit, confirmPurchase spawns it on the building tile, calls calculateSteps and sets
 * finalizingPurchase, and finalizePurchase charges the money and walks it to selectedTile.
 */
using UnityEngine;
using System.Collections;

public partial class MotherBrain : MonoBehaviour
{
	public virtual void standardAI()
	{
		// Planning phase: each branch ends with the unit either moving (goal fields kept for
		// arrival), acting (combat or capture coroutine started), or finished for the turn.
		if (selectedUnit.state == AIState.waiting)
		{
			// Set once a retreat plan is committed, so the normal attack and capture planning
			// below is skipped.
			bool what = false;
			if (selectedUnit.health < selectedUnit.fleeThreshold)
			{
				// Called with 20 in the slot that the normal search fills with movementRange, so
				// the medic search reaches further than one turn's move.
				AIDetermineReachableTiles(20, 1, false);
				AIFindMedic();
				if (bestTarget)
				{
					// attackRange is forced to (1,1) only for this search so it looks for a tile
					// next to the medic, then restored so later combat uses the real range.
					Vector2 originalAttackRange = selectedUnit.attackRange;
					selectedUnit.attackRange = new Vector2(1, 1);
					AIFindBestAttackPosition(1, 0);
					selectedUnit.attackRange = originalAttackRange;
					if (bestTile)
					{
						what = true;
						generatePath(bestTile, selectedUnit);
						// The path is cut to what can be walked now; a null result means no
						// progress is possible and the turn ends instead.
						bestTile = selectedUnit.truncatePath();
						if (bestTile)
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
							// Standard end of turn: mark done, freeze, release selectedUnit, and
							// make nextUnitDelay at least 0.10 s before the next unit starts.
							selectedUnit.turnDone = true;
							StartCoroutine_Auto(selectedUnit.freeze(0));
							selectedUnit = null;
							if (nextUnitDelay < 0.10f)
							{
								nextUnitDelay = 0.10f;
							}
						}
						// Both goals are cleared so that, on arrival, the moving branch finds
						// neither set and ends the turn rather than attacking the medic.
						bestTarget = null;
						bestCapture = null;
					}
				}
			}
			if (!what)
			{
				// Normal planning with the unit's real movement and maximum attack range.
				AIDetermineReachableTiles(selectedUnit.movementRange, (int)selectedUnit.attackRange.y, true);
				AIFindBestTarget(false);
				if (bestTarget)
				{
					selectedUnit.defending = false;
					// Units that cannot move and act in one turn attack without moving.
					if (!selectedUnit.canMoveAndAct)
					{
						selectedUnit.state = AIState.acting;
						StartCoroutine_Auto(combat(selectedUnit, bestTarget, true));
						bestTarget = null;
					}
					else
					{
						AIFindBestAttackPosition((int)selectedUnit.attackRange.y, 3);
						if (bestTile == null)
						{
							print("that bug showed up, bestTile was empty");
						}
						// With no usable tile, or the best tile being the current one, the unit
						// attacks in place; otherwise bestTarget is kept so the moving branch
						// attacks after the walk.
						if (bestTile && bestTile != selectedUnit.myTile)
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
							StartCoroutine_Auto(combat(selectedUnit, bestTarget, true));
							bestTarget = null;
						}
					}
				}
				else if (bestTarget == null)
				{
					bestCapture = null;
					if (selectedUnit.canCapture)
					{
						// For ranged units (attackRange.y above 1) reachability is recomputed with
						// attack range 1 before the capture search; at range 1 the earlier result
						// already used 1.
						if (!(selectedUnit.attackRange.y <= 1))
						{
							AIDetermineReachableTiles(selectedUnit.movementRange, 1, true);
						}
						AIFindBestCapture();
					}
					if (bestCapture)
					{
						selectedUnit.defending = false;
						AIFindBestCapturePosition(1);
						// Same move-or-act-now rule as the attack case, keeping bestCapture so
						// capture runs on arrival.
						if (bestTile && bestTile != selectedUnit.myTile)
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
							StartCoroutine_Auto(capture(selectedUnit, bestCapture.building, true));
							bestCapture = null;
						}
					}
					else if (bestCapture == null)
					{
						// Defending units skip this long search and, finding no goal, fall through
						// to the final else and end their turn.
						if (!selectedUnit.defending)
						{
							// Wide search (40) for the closest capture or target anywhere, used
							// only to choose a direction of travel.
							AIDetermineReachableTiles(40, (int)selectedUnit.attackRange.y, false);
							AIFindClosestAnything();
							if (bestCapture == null && bestTarget == null)
							{
								// Second pass also counts occupied slots; the flag is reset at
								// once so later searches use the default.
								considerOccupiedSlots = true;
								AIDetermineReachableTiles(40, (int)selectedUnit.attackRange.y, false);
								AIFindClosestAnything();
								considerOccupiedSlots = false;
							}
						}
						// Advance toward a distant capture: the path is truncated to this turn's
						// reach, and both goals are cleared afterwards, so on arrival the moving
						// branch just ends the turn.
						if (!selectedUnit.defending && bestCapture && selectedUnit.canCapture)
						{
							AIFindBestCapturePosition(1);
							if (bestTile)
							{
								generatePath(bestTile, selectedUnit);
								bestTile = selectedUnit.truncatePath();
							}
							if (bestTile)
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
								StartCoroutine_Auto(selectedUnit.freeze(0));
								selectedUnit = null;
								if (nextUnitDelay < 0.10f)
								{
									nextUnitDelay = 0.10f;
								}
							}
							bestTarget = null;
							bestCapture = null;
						}
						else if (!selectedUnit.defending && bestTarget)
						{
							AIFindBestAttackPosition((int)selectedUnit.attackRange.y, 3);
							if (bestTile)
							{
								generatePath(bestTile, selectedUnit);
								bestTile = selectedUnit.truncatePath();
							}
							if (bestTile)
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
								StartCoroutine_Auto(selectedUnit.freeze(0));
								selectedUnit = null;
								if (nextUnitDelay < 0.10f)
								{
									nextUnitDelay = 0.10f;
								}
							}
							bestTarget = null;
							bestCapture = null;
						}
						else
						{
							selectedUnit.turnDone = true;
							StartCoroutine_Auto(selectedUnit.freeze(0));
							selectedUnit = null;
							if (nextUnitDelay < 0.10f)
							{
								nextUnitDelay = 0.10f;
							}
						}
					}
				}
			}
		}
		else if (selectedUnit.state == AIState.moving && !selectedUnit.walkingPath)
		{
			// Arrival: act on whichever goal survived planning, attack first, otherwise end the
			// turn.
			if (bestTarget)
			{
				selectedUnit.state = AIState.acting;
				StartCoroutine_Auto(combat(selectedUnit, bestTarget, true));
				bestTarget = null;
			}
			else if (bestCapture)
			{
				selectedUnit.state = AIState.acting;
				StartCoroutine_Auto(capture(selectedUnit, bestCapture.building, true));
				bestCapture = null;
			}
			else
			{
				selectedUnit.turnDone = true;
				StartCoroutine_Auto(selectedUnit.freeze(0));
				selectedUnit = null;
				if (nextUnitDelay < 0.10f)
				{
					nextUnitDelay = 0.10f;
				}
			}
		}
	}

	public virtual void showAIDebugInfo()
	{
		print("显示标题情报");
		// Visits every cell of every row; null cells are skipped.
		for (int i = 0; i < grid.row.Length; i++)
		{
			for (int j = 0; j < grid.row[i].column.Length; j++)
			{
				if (grid.row[i].column[j])
				{
					grid.row[i].column[j].showDebugInfo();
				}
			}
		}
	}

	public virtual void markBestTarget()
	{
		print("标记优先目标");
		// bestTarget takes precedence over bestCapture; with neither set the marker stays where it
		// was.
		if (bestTarget)
		{
			targetMarker.position = bestTarget.myTransform.position;
		}
		else if (bestCapture)
		{
			targetMarker.position = bestCapture.myTransform.position;
		}
	}
	
	public virtual void markBestLocation()
	{
		print("标记攻击地点");
		// Requires bestTile to be set.
		tileMarker.position = bestTile.myTransform.position;
	}

	public virtual bool validTarget(Unit attacker, Unit defender)
	{
		// A target is valid when the attacker's maximum damage (damage.y) against the defender's
		// unit type is nonzero, attackValues being indexed by that type.
		if (attacker.attackValues[(int)defender.unitType].damage.y == 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	public virtual bool validAssistTarget(Unit attacker, Unit defender)
	{
		// Valid when the attacker can assist the defender's kind, human or mechanical; either
		// match is enough.
		if ((attacker.canAssistHumans && defender.isHuman) || (attacker.canAssistMechanical && defender.isMechanical))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual void startMusic()
	{
		fadeMusic = false;
		// legends is indexed by activeFaction - 1, so factions are numbered from 1.
		LegendEnum currentLegend = legends[activeFaction - 1];
		if (currentLegend != LegendEnum.empty)
		{
			AudioClip newAC = (AudioClip)Resources.Load(DB.legends[(int)currentLegend].music);
			// Music restarts only when the clip changes, so consecutive factions sharing a legend
			// keep the track playing uninterrupted.
			if (musicSpeaker.clip != newAC)
			{
				musicSpeaker.Stop();
				musicSpeaker.clip = newAC;
				mostRecentAdjust = DB.legends[(int)currentLegend].musicVolumeAdjust;
				// Volume is master × music × legend adjust, for example 0.8 × 0.5 × 1.2 = 0.48;
				// the adjust is kept for FadeMusic.
				musicSpeaker.volume = 1.0f * DB.masterVolume * DB.musicVolume * DB.legends[(int)currentLegend].musicVolumeAdjust;
				musicSpeaker.Play();
				lastLoadedMusic = DB.legends[(int)currentLegend].music;
			}
		}
	}
	
	public virtual void FadeMusic()
	{
		if (fadeMusic)
		{
			// Called per frame while fadeMusic is set; it subtracts the same product per second
			// that startMusic used as the level, so a track at that level fades to zero in about
			// one second.
			musicSpeaker.volume = musicSpeaker.volume - Time.deltaTime * DB.masterVolume * DB.musicVolume * mostRecentAdjust;
		}
	}
	
	public virtual void applyGlobalPerks(bool forceUnlock)
	{
		// Only effects flagged as global are applied here.
		bool grabGlobal = true;
		for (int x = 0; x < legends.Length; x++)
		{
			int theLegend = (int)legends[x];
			// Empty legend slots and factions whose legend powers are off are skipped.
			if (theLegend != (int)LegendEnum.empty && legendPowers[x] != LegendPowerSetting.off)
			{
				int howManyPerks = DB.legends[theLegend].perkList.Length;
				for (int y = 0; y < howManyPerks; y++)
				{
					// forceUnlock applies every perk regardless of its unlocked flag.
					if (DB.legends[theLegend].perkList[y].unlocked || forceUnlock)
					{
						int howManyEffects = DB.legends[theLegend].perkList[y].effects.Length;
						for (int z = 0; z < howManyEffects; z++)
						{
							if (DB.legends[theLegend].perkList[y].effects[z].globalEffect == grabGlobal)
							{
								if (DB.legends[theLegend].perkList[y].effects[z].buffType == BuffType.wagonPower)
								{
									// Values accumulate into per-faction arrays indexed by legend
									// slot x; nothing is reset here, so each call adds the effects
									// again. The int cast truncates the sum.
									wagonHealingPower[x] = (int)(wagonHealingPower[x] + DB.legends[theLegend].perkList[y].effects[z].power);
								}
								else if (DB.legends[theLegend].perkList[y].effects[z].buffType == BuffType.dayIncome)
								{
									dayIncome[x] += DB.legends[theLegend].perkList[y].effects[z].power;
								}
								else if (DB.legends[theLegend].perkList[y].effects[z].buffType == BuffType.nightIncome)
								{
									nightIncome[x] += DB.legends[theLegend].perkList[y].effects[z].power;
								}
								else if (DB.legends[theLegend].perkList[y].effects[z].buffType == BuffType.chuckBuildings)
								{
									resupplyFromStructures[x] = true;
								}
								else if (DB.legends[theLegend].perkList[y].effects[z].buffType == BuffType.structureShielding)
								{
									// Shielding, graveyard armor and price modifiers are reduced
									// by the effect power rather than increased.
									structureShields[x] -= DB.legends[theLegend].perkList[y].effects[z].power;
								}
								else if (DB.legends[theLegend].perkList[y].effects[z].buffType == BuffType.healingGraveyards)
								{
									graveyardHeals[x] = (int)(graveyardHeals[x] + DB.legends[theLegend].perkList[y].effects[z].power);
								}
								else if (DB.legends[theLegend].perkList[y].effects[z].buffType == BuffType.graveyardArmor)
								{
									graveyardArmor[x] -= DB.legends[theLegend].perkList[y].effects[z].power;
								}
								else if (DB.legends[theLegend].perkList[y].effects[z].buffType == BuffType.price)
								{
									if (DB.legends[theLegend].perkList[y].effects[z].effectAllUnits)
									{
										for (int i = 0; i < priceLists[x].priceMod.Length; i++)
										{
											// For example a priceMod of 1.0 with power 0.2 becomes
											// 0.8, which considerPurchase turns into a 240 price
											// for a 300 base unit.
											priceLists[x].priceMod[i] -= DB.legends[theLegend].perkList[y].effects[z].power;
										}
									}
									else
									{
										UnitType theType = DB.legends[theLegend].perkList[y].effects[z].unitType;
										priceLists[x].priceMod[(int)theType] -= DB.legends[theLegend].perkList[y].effects[z].power;
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	public virtual void updateInfoPanel(Unit theSelectedUnit)
	{
		showBottomRight = true;
		// Every preview is parked under the info panel root at z -2 and stopped, then the selected
		// type's preview is brought forward to z 0.
		for (int x = 0; x < unitPreviews.Length; x++)
		{
			if (unitPreviews[x])
			{
				unitPreviews[x].myTransform.parent = infoPanelIconRoot;
				unitPreviews[x].myTransform.localPosition = new Vector3(0, 0.5f, -2);
				unitPreviews[x].stopAllAnimators();
			}
		}
		// Snake oil indicators show only while turns remain, with the count as text.
		if (theSelectedUnit.snakeOilTurns > 0)
		{
			infoPanelSnakeOilAnimator.enabled = true;
			infoPanelSnakeOilArrow[0].enabled = true;
			infoPanelSnakeOilArrow[1].enabled = true;
			infoPanelSnakeOilText.text = theSelectedUnit.snakeOilTurns.ToString();
		}
		else
		{
			infoPanelSnakeOilAnimator.enabled = false;
			infoPanelSnakeOilArrow[0].enabled = false;
			infoPanelSnakeOilArrow[1].enabled = false;
		}
		Vector3 previewPos = unitPreviews[(int)theSelectedUnit.unitType].myTransform.localPosition;
		previewPos.z = 0;
		unitPreviews[(int)theSelectedUnit.unitType].myTransform.localPosition = previewPos;
		// A night-only mcgraw preview is forced to face west and use night-only mode; other
		// previews keep their facing.
		if (theSelectedUnit.unitType == UnitType.mcgraw && theSelectedUnit.werewolfMode == WerewolfMode.nightOnly)
		{
			unitPreviews[(int)theSelectedUnit.unitType].facingDirection = FacingDirection.west;
			unitPreviews[(int)theSelectedUnit.unitType].werewolfMode = WerewolfMode.nightOnly;
		}
		unitPreviews[(int)theSelectedUnit.unitType].faction = theSelectedUnit.faction;
		unitPreviews[(int)theSelectedUnit.unitType].updateFacingArt();
		unitPreviews[(int)theSelectedUnit.unitType].updateFactionArt();
		unitInfoText[0].text = theSelectedUnit.displayName;
		// Elements 1 and 3 mirror the text of elements 0 and 2.
		unitInfoText[1].text = unitInfoText[0].text;
		unitInfoText[2].text = "HP: " + theSelectedUnit.health.ToString() + "/100";
		unitInfoText[3].text = unitInfoText[2].text;
	}
	
	public virtual IEnumerator finalizePurchase()
	{
		// remove cursor/path, subtract cost from faction's money, play a sound and make things jiggle a bit
		clearSteps();
		// truePrice is the value computed in considerPurchase.
		money[activeFaction - 1] -= truePrice;
		soundPool.Play(39);
		selectedUnit.myTile.building.jiggle("pulse");
		// remove unit from unitSlot array
		selectedUnit.myTile.unit = null;
		// Input stays locked after this coroutine; it is not released here.
		lockInput = true;
		UpdateMasterUnitArray();

		// start unit's moving animation
		selectedUnit.myTransform.position = selectedUnit.myTile.myTransform.position;
		yield return new WaitForSeconds(0.10f);
		moveInProgress = true;
		// The walk path is just the single destination tile.
		selectedUnit.animationPath[0] = selectedTile;
		selectedUnit.walkPath();

		// place unit in selected tile
		selectedTile.unit = selectedUnit;
		selectedUnit.myTile = selectedTile;
	}
	
	public virtual IEnumerator finalizeAIPurchase(Unit theUnit, Tile tileToWalkTo)
	{
		// AI variant: only the delayed walk; charging money and tile bookkeeping are left to the
		// caller.
		yield return new WaitForSeconds(0.10f);
		moveInProgress = true;
		theUnit.animationPath[0] = tileToWalkTo;
		theUnit.walkPath();
	}
	
	public virtual void confirmPurchase()
	{
		// play a sound and clear out the unitPurchase window
		soundPool.Play(2);
		StartCoroutine_Auto(closeUnitPurchaseUI());

		// make actual instance of the selected unit and configure it
		tempGO = UnityEngine.Object.Instantiate(unitPrefabs[(int)consideringPurchase.unitType]);
		selectedUnit = (Unit)tempGO.GetComponent(typeof(Unit));
		selectedUnit.faction = activeFaction;
		selectedUnit.updateFactionArt();
		tempGO.transform.position = new Vector3(-10, 0, -10);
		if (!editorMode)
		{
			// Legend perks are skipped in editor mode.
			selectedUnit.applyPerks((int)legends[selectedUnit.faction - 1], DB.allUpgradesActive);
		}
		evaluateDayNightEffects(false, selectedUnit);
		// The new unit occupies the building tile so step calculation starts from there.
		selectedUnit.myTile = selectedTile;
		selectedTile.unit = selectedUnit;

		// start the calculation process and tell other stuff we're considering a unit purchase
		calculateSteps(1, true, false);
		finalizingPurchase = true;
	}
	
	// reset stuff and play a sound
	public virtual void deselectPurchase()
	{
		soundPool.Play(1);
		consideringPurchase = null;
		for (int x = 0; x < unitPreviews.Length; x++)
		{
			if (unitPreviews[x])
			{
				unitPreviews[x].thaw();
			}
		}
		recruitTextEffect.Stop();
		showUnitPrice = false;
		showDescriptionWindow = false;
	}

	// set variable so we know which unit we are considering purchasing and bring up relevant ui
	public virtual void considerPurchase(Unit whichUnit)
	{
		soundPool.Play(0);
		consideringPurchase = whichUnit;
		for (int x = 0; x < unitPreviews.Length; x++)
		{
			if (unitPreviews[x])
			{
				StartCoroutine_Auto(unitPreviews[x].freeze(0));
			}
		}
		whichUnit.thaw();
		showUnitPrice = true;
		showDescriptionWindow = true;
		// Price is base price × faction price modifier, truncated: 199 × 0.85 = 169.15 becomes
		// 169.
		truePrice = (int)(DB.baseUnitPrices[(int)whichUnit.unitType].price * priceLists[activeFaction - 1].priceMod[(int)whichUnit.unitType]);
		unitBuyNameText[0].text = whichUnit.displayName + ", $" + truePrice;

		// The width with the price is measured, then without it; the name is shifted left by half
		// the difference so the full "name, $price" line stays centered on the anchor. For example
		// widths 4.0 and 3.0 give a shift of 0.5.
		float nameSize = unitBuyNameTextRenderer.bounds.size.x;
		unitBuyNameText[0].text = whichUnit.displayName + ",";
		float namePush = (nameSize - unitBuyNameTextRenderer.bounds.size.x) * 0.50f;
		var unitBuyNamePos = unitBuyName[0].position;
		unitBuyNamePos.x = unitPurchaseAnchor.position.x - namePush;
		unitBuyName[0].position = unitBuyNamePos;
		unitBuyNamePos = unitBuyName[1].position;
		unitBuyNamePos.x = unitBuyName[0].position.x;
		unitBuyName[1].position = unitBuyNamePos;
		unitBuyNameText[1].text = unitBuyNameText[0].text;
		unitBuyNameText[2].text = " $" + truePrice;
		unitBuyNameText[3].text = unitBuyNameText[2].text;
		unitBuyNamePos = unitBuyName[2].position;
		// The price text starts at the right edge of the name-only text.
		unitBuyNamePos.x = unitBuyNameTextRenderer.bounds.max.x;
		unitBuyName[2].position = unitBuyNamePos;
		unitBuyNamePos = unitBuyName[3].position;
		unitBuyNamePos.x = unitBuyName[2].position.x;
		unitBuyName[3].position = unitBuyNamePos;
		
		// Affordable prices use material 0 and play the recruit effect; otherwise material 1 and
		// the effect stops.
		if (truePrice <= money[activeFaction - 1])
		{
			priceTextRenderer.material = priceMaterials[0];
			recruitTextEffect.Play(whichUnit.myTransform.position);
		}
		else
		{
			priceTextRenderer.material = priceMaterials[1];
			recruitTextEffect.Stop();
		}
		dialogText.printText(whichUnit.description);
	}

	// set variables that bring up the unit purchase ui and fill in relevant info
	public virtual IEnumerator openUnitPurchaseUI(Building whichBuilding)
	{
		// The work is done by OpenUnitPurchaseUICoroutine, which receives the building and this
		// MotherBrain.
		return new OpenUnitPurchaseUICoroutine(whichBuilding, this).GetEnumerator();
	}
	
	// basically a full-purpose fixup function for this system. Releases unitPreviews and
	// wipes the purchaseslot dummies in the unit purchase widget.
	public virtual void releaseAllUnitPreviews()
	{
		// Restores the anchor to its 0.8 working scale.
		unitPurchaseAnchor.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		for (int x = 0; x < unitPreviews.Length; x++)
		{
			if (unitPreviews[x])
			{
				unitPreviews[x].myTransform.parent = infoPanelIconRoot;
				unitPreviews[x].myTransform.localPosition = new Vector3(0, 0.5f, -2);
				unitPreviews[x].thaw();
				unitPreviews[x].stopAllAnimators();
			}
		}
		for (int x = 0; x < unitPurchaseSlots.Length; x++)
		{
			unitPurchaseSlots[x].wipe();
		}
	}
	
	public virtual IEnumerator closeUnitPurchaseUI()
	{
		soundPool.Play(1);
		recruitTextEffect.Stop();
		showCancelButton = false;
		showUnitPurchaseWindow = false;
		showUnitPrice = false;
		showDescriptionWindow = false;
		// After 0.15 s the anchor is shrunk to near zero rather than zero, only if still visible;
		// purchase mode is cleared last.
		yield return new WaitForSeconds(0.15f);
		if (unitPurchaseAnchor.localScale.x > 0)
		{
			unitPurchaseAnchor.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
		}
		unitPurchaseMode = false;
	}
}
