using UnityEngine;

public partial class MotherBrain : MonoBehaviour
{
	public virtual void AIPurchaseUnits()
	{
		int unitCount = 0;
		
		for(int i=0;i<masterUnitArray.Length;i++)
		{
			if(masterUnitArray[i]){
			if(masterUnitArray[i].faction == activeFaction){unitCount++;}
			}
		}
		
		
		purchaseDelay = 0.8f;
		
		//Basenumber per unit type, independent of what the enemy has
		for(int i = 0; i<unitPrefabs.Length; i++)
		{
			Unit unit = unitPrefabs[i].GetComponent(typeof(Unit)) as Unit;
			
			//Give it its starting base priority
			priceLists[activeFaction-1].priority[i] = unit.priorityInfo.basePriority;
			
			//Now go through our adjustment list and see which bonuses, if any, it has
			for(int j = 0; j<unit.priorityInfo.adjustments.Length; j++)
			{
				
				for(int i2 = 0; i2<masterUnitArray.Length; i2++)
				{
					if(masterUnitArray[i2]){
					
					//is there a sum bonus active
					if(unit.priorityInfo.adjustments[j].totalUnitCountLessThan > 0 && unitCount < unit.priorityInfo.adjustments[j].totalUnitCountLessThan )
					{
						// The test does not depend on the scanned unit, so the adjustment is
						// added once per rule and the scan stops.
						priceLists[activeFaction-1].priority[i] = priceLists[activeFaction-1].priority[i] + unit.priorityInfo.adjustments[j].adjustment;
						break;
					}
					//we know we don't have a sum bonus so lets dial into the interesting cases
					else{
					
					//for this unit?
					if(unit.priorityInfo.adjustments[j].whichUnit == masterUnitArray[i2].unitType)
					{
						//an enemy unit has this
						if(unit.priorityInfo.adjustments[j].enemyHas && (isAlly(masterUnitArray[i2].faction, activeFaction) == false))
						{
							priceLists[activeFaction-1].priority[i] = priceLists[activeFaction-1].priority[i] + unit.priorityInfo.adjustments[j].adjustment;
						}
						//or: a friendly unit has this
						else if(unit.priorityInfo.adjustments[j].alreadyHave && masterUnitArray[i2].faction == activeFaction)
						{
							priceLists[activeFaction-1].priority[i] = priceLists[activeFaction-1].priority[i] + unit.priorityInfo.adjustments[j].adjustment;
						}
					
					}//end if for this unit
					
					}
				
				}//END IF MASTERUNITARRAY
				}
			}//end j loop
			
			
			//If ANY of our legends are out just turn off building more legends
			for(int i3 = 0; i3<masterUnitArray.Length; i3++)
			{
				if(masterUnitArray[i3]){
				if(masterUnitArray[i3].legend && masterUnitArray[i3].faction == activeFaction && unit.legend)
				{
						// -1000 is the "disabled" marker. Only priorities above 0 are ever chosen,
						// so no later bonus can lift a disabled unit to a buy.
						priceLists[activeFaction-1].priority[i] = -1000;
				}
				}
			}
			
			//If this faction has a legend that isn't this unit turn off this unit
			if((legends[activeFaction-1] != LegendEnum.empty) && unit.legend && i != DB.legends[(int)legends[activeFaction-1]].unitPrefab)
			{
				priceLists[activeFaction-1].priority[i] = -1000;
			}
			
			
			//If we have plenty of money now, it's worth building more stuff
			if(money[activeFaction-1] >= 2100)
			{
				// This is added after the legend checks, but +30 cannot raise -1000 above 0.
				priceLists[activeFaction-1].priority[i] = priceLists[activeFaction-1].priority[i] + 30;
			}
			
		}//end master unit loop
		
		
		//go through and disallow any units for this faction
		for(int j = 0; j<unitPermissions.Length; j++)
		{
			if(unitPermissions[j].whichUnit != UnitType.LEGEND)
			{
				if(unitPermissions[j].allowed[activeFaction-1] == false)
				{
					// The permission list is indexed by UnitType, which must match the prefab
					// index used for priorities.
					priceLists[activeFaction-1].priority[(int)unitPermissions[j].whichUnit] = -1000;
				}
			}
			else if(legends[activeFaction-1] != LegendEnum.empty && (unitPermissions[j].allowed[activeFaction-1] == false))
			{
				// The LEGEND entry stands for whichever legend prefab this faction has. With no
				// legend, nothing is changed here.
				priceLists[activeFaction-1].priority[DB.legends[(int)legends[activeFaction-1]].unitPrefab] = -1000;
			}
		}

		//Determine legal building spots
		
		//First zero out the available spots
		
		for(int i = 0; i<buildPositions.Length; i++)
		{
			for(int j = 0; j<buildPositions[i].validTiles.Length; j++)
			{
				buildPositions[i].validTiles[j] = null;
			}
		}
		
		bool stackExpensiveUnitsAtSteamworks = false;
		

		GameObject[] allBuildingObjects = GameObject.FindGameObjectsWithTag("Building");
		for (int j = 0; j<allBuildingObjects.Length; j++)
		{
			Building testing =  allBuildingObjects[j].GetComponent(typeof(Building)) as Building;
			if(testing && testing.faction == activeFaction)
			{
				for(int i = 0; i<unitPrefabs.Length; i++)
				{
					Unit pretend =  unitPrefabs[i].GetComponent(typeof(Unit)) as Unit;
					if(pretend.buildsAt == testing.buildingType)
					{
						if(testing.myTile.north && validStandingPosition(testing.myTile.north, pretend))
						{
							addBuildPosition(testing.myTile.north, pretend.unitType);
						}
						if(testing.myTile.east && validStandingPosition(testing.myTile.east, pretend))
						{
							addBuildPosition(testing.myTile.east, pretend.unitType);
						}
						if(testing.myTile.west && validStandingPosition(testing.myTile.west, pretend))
						{
							addBuildPosition(testing.myTile.west, pretend.unitType);
						}
						if(testing.myTile.south && validStandingPosition(testing.myTile.south, pretend))
						{
							addBuildPosition(testing.myTile.south, pretend.unitType);
						}
						if(testing.buildingType == BuildingType.steamworks)
						{
							stackExpensiveUnitsAtSteamworks = true;
						}
					}
				}
			}
		}
		
		// buildPositions, priority and unitPrefabs share one index per unit type. A type with no
		// free tile beside a matching building is disabled here.
		for(int i = 0; i<buildPositions.Length; i++)
		{
			// addBuildPosition fills slots from the front, so an empty first slot means the list
			// is empty.
			if(buildPositions[i].validTiles[0] == null)
			{
				priceLists[activeFaction-1].priority[i] = -1000;
			}
		}
		
		//go find the highest positive priority and its index
		int indexHighest = -1;
		
		// This first pick is only for the steamworks check. The pick is repeated after the
		// affordability pass.
		for(int i = 0; i<priceLists[activeFaction-1].priority.Length; i++)
		{
			if(priceLists[activeFaction-1].priority[i] > 0)
			{
				if(indexHighest == -1)
				{
					indexHighest = i;
				}
				//if the current tile is MORE preferred, note it
				if(priceLists[activeFaction - 1].priority[indexHighest] < priceLists[activeFaction-1].priority[i])
				{
					indexHighest = i;	
				}			
			}
		}//end for
		
		//stack expensive units within a steamworks
		bool steamWorkFassade = false;
		
	// Saving for a steamworks unit is considered only once the faction fields at least 8 units and
	// some unit still has a positive priority.
	if(unitCount >= 8 && indexHighest != -1)
	{
		if(stackExpensiveUnitsAtSteamworks)
		{
			// A steamworks build with index 5 or 6 on top may hold back every purchase this turn,
			// so the money is saved toward that unit instead.
			if(indexHighest == 5 || indexHighest == 6)
			{
				int notationalFarmCash = 0;
				int handicapConversion = 0;
				//Find out how much our income is in total
				GameObject[] uselessBuildingThing = GameObject.FindGameObjectsWithTag("Building");
				for (int i = 0; i<uselessBuildingThing.Length; i++)
				{
					Building sortingBuildings =  uselessBuildingThing[i].GetComponent(typeof(Building)) as Building;
					if(sortingBuildings && sortingBuildings.faction == activeFaction)
					{
						handicapConversion++;
					}
				}
				
				//Add the handicap
				handicapConversion += handicap[activeFaction-1];
				
				//Now make notational farm cash
				if(handicapConversion > 0)
				{
					if(day)
					{
						// Projected income is owned buildings plus handicap, times 100, times the
						// day or night rate. For example, 5 buildings, a handicap of 1 and a rate
						// of 1.5 give 6 * 100 * 1.5 = 900.
						notationalFarmCash = (int)(handicapConversion * 100 * dayIncome[activeFaction-1]);
					}
					else
					{
						notationalFarmCash = (int)(handicapConversion * 100 * nightIncome[activeFaction-1]);
					}
				}
				
				//See if we're close to affording our most expensive unit
				int maxOptimalUnitPrice = (int)(DB.baseUnitPrices[indexHighest].price * priceLists[activeFaction - 1].priceMod[indexHighest]);
				int bitsnNotationalPieces = money[activeFaction-1] + notationalFarmCash;
				if(bitsnNotationalPieces >= maxOptimalUnitPrice)
				{
					if(money[activeFaction-1] < maxOptimalUnitPrice)
					{
						// Set only when money alone falls short but money plus one turn of
						// projected income covers the price. Every unit then drops to -1000 in the
						// affordability pass, no purchase is made, and the turn ends.
						steamWorkFassade = true;
					}
				}
			}
		}//end steamworks if
	}
		
		//raise or lower our options by how much we can afford
		for(int i = 0; i<unitPrefabs.Length; i++)
		{
			Unit unit = unitPrefabs[i].GetComponent(typeof(Unit)) as Unit;
			
			//Don't make a unit if we can't legitimately afford it
			int totalPrice = (int)(DB.baseUnitPrices[i].price * priceLists[activeFaction-1].priceMod[i]);
			
			// Price is the base price times the faction's price modifier, cast to int. For
			// example, 300 * 1.1 gives 330.
			if(totalPrice > money[activeFaction-1] || steamWorkFassade == true)
			{
				priceLists[activeFaction-1].priority[i] = -1000;
			}
		}
		
		//go find the final highest positive priority and its index
		indexHighest = -1;
		
		for(int i = 0; i<priceLists[activeFaction-1].priority.Length; i++)
		{
			if(priceLists[activeFaction-1].priority[i] > 0)
			{
				if(indexHighest == -1)
				{
					indexHighest = i;
				}
				//if the current tile is MORE preferred, note it
				if(priceLists[activeFaction - 1].priority[indexHighest] < priceLists[activeFaction-1].priority[i])
				{
					indexHighest = i;	
				}			
			}
		}//end for
		
		
		
		// With no positive priority left, the AI turn ends; otherwise one unit is bought per call.
		if(indexHighest != -1)
		{	//buy the thing that we want to buy
			tempGO = Instantiate(unitPrefabs[indexHighest]);
			selectedUnit = tempGO.GetComponent(typeof(Unit)) as Unit;

			selectedUnit.faction = activeFaction;
			selectedUnit.updateFactionArt();
			// The unit is parked off the board until a tile is chosen, so it does not show at the
			// origin.
			tempGO.transform.position = new Vector3(-10, 0, -10);
			
			//apply my relevant aquistions and perks
			if(!editorMode)
			{
				selectedUnit.applyPerks((int)legends[selectedUnit.faction-1], DB.allUpgradesActive);
			}
			
			//place the thing
			
			bestStoredComparisonScore = -10000;
			
			Tile placementTile = null;
			int indexBest = 0;
			
			for(int i = 0; i<buildPositions[indexHighest].validTiles.Length; i++)
			{
				if(buildPositions[indexHighest].validTiles[i] != null)
				{
					if(placementTile == null)
					{
						placementTile = buildPositions[indexHighest].validTiles[i];
						// The first tile is scored only to set the baseline. Each later tile
						// replaces it only when AIFindThreatsFromTile reports a new best.
						AIFindThreatsFromTile (placementTile);
					}
				//We know that this unit is not the first in the list, so now we're going to
				//evaluate on it. If this new unit does better, then use it instead

				else if(AIFindThreatsFromTile(buildPositions[indexHighest].validTiles[i]))
				{
					placementTile = buildPositions[indexHighest].validTiles[i];
				}
				
				}//end null if
			}
			
			// placementTile is non-null here because the chosen type passed the empty-list check
			// above.
			cameraCenter(placementTile.myTransform.position);
			selectedUnit.myTile = placementTile;
			placementTile.unit = selectedUnit;

			// The unit is drawn starting on the building it came from, north first.
			// finalizeAIPurchase is presumably responsible for moving it onto the tile.
			if(placementTile.north && placementTile.north.building && placementTile.north.building.faction == activeFaction && placementTile.north.building.buildingType == selectedUnit.buildsAt)
			{
					placementTile.north.building.jiggle("pulse");
					selectedUnit.myTransform.position = placementTile.north.myTransform.position;
			}
			else if(placementTile.east && placementTile.east.building && placementTile.east.building.faction == activeFaction && placementTile.east.building.buildingType == selectedUnit.buildsAt)
			{
					placementTile.east.building.jiggle("pulse");
					selectedUnit.myTransform.position = placementTile.east.myTransform.position;
			}
			else if(placementTile.west && placementTile.west.building && placementTile.west.building.faction == activeFaction && placementTile.west.building.buildingType == selectedUnit.buildsAt)
			{
					placementTile.west.building.jiggle("pulse");
					selectedUnit.myTransform.position = placementTile.west.myTransform.position;
			}
			else if(placementTile.south && placementTile.south.building && placementTile.south.building.faction == activeFaction && placementTile.south.building.buildingType == selectedUnit.buildsAt)
			{
					placementTile.south.building.jiggle("pulse");
					selectedUnit.myTransform.position = placementTile.south.myTransform.position;
			}

			// This uses the same price formula as the affordability pass, so money cannot go
			// negative.
			money[activeFaction-1] = (int)(money[activeFaction-1] - (DB.baseUnitPrices[(int)selectedUnit.unitType].price * priceLists[activeFaction-1].priceMod[(int)selectedUnit.unitType]));
			
			
			finalizingPurchase = true;
			StartCoroutine(finalizeAIPurchase(selectedUnit, placementTile));

			// The new unit has to be in masterUnitArray before the next purchase counts units.
			UpdateMasterUnitArray();
		}
		//if we can't find a unit to purchase it's time to end the AI turn
		else if(!turnEnding)
		{
			StartCoroutine(changeControl(true));
		}	
	}
	
		/// <summary>
		/// A tile can be stood on unless its terrain costs 99 for this unit, or a building or unit
		/// is already there.
		/// </summary>
		public virtual bool validStandingPosition(Tile theTile, Unit theUnit)
	{
			//pretend we're this unit and see where we can stand

			int returnValue;

			if((theUnit.movementCosts[(int)theTile.terrain] == 99) || theTile.building || theTile.unit)
			{
				returnValue = 0;
			}
			else
			{
				returnValue = 1;
				
			}
		
			return (returnValue == 1);

	}//end function
	
	/// <summary>
	/// This fills the first empty slot only. When every slot is full, the tile is silently dropped.
	/// </summary>
	public virtual void addBuildPosition(Tile theTile, UnitType unitType)
	{
		for(int k = 0; k<buildPositions[(int)unitType].validTiles.Length; k++)
		{
			if(buildPositions[(int)unitType].validTiles[k] == null)
			{
				buildPositions[(int)unitType].validTiles[k] = theTile;
				// Setting k to the length ends the loop after the first insert.
				k = buildPositions[(int)unitType].validTiles.Length;
			}//end if space available
		}//end k all space check
	}
	
	
	/// <summary>
	/// The tile is scored by putting the unit on it for a moment, with capture enabled and range 1.
	/// Every temporary change is undone before returning.
	/// </summary>
	public virtual bool AIFindThreatsFromTile(Tile whichTile)
	{
						selectedTile = whichTile;

					
					selectedUnit.myTile = whichTile;
					// The tile must be released again afterwards, or the next candidate and the
					// real placement would see it as occupied.
					whichTile.unit = selectedUnit;

					bool tempCaptureChoice = selectedUnit.canCapture;
					selectedUnit.canCapture = true;
					Vector2 tempAttackRange = selectedUnit.attackRange;
					selectedUnit.attackRange = new Vector2(1,1);
										
					AIDetermineReachableTiles(40, 1, false);
					AIFindClosestAnything();

					selectedUnit.canCapture = tempCaptureChoice;

					selectedUnit.attackRange = tempAttackRange;

					
					whichTile.unit = null;
					selectedUnit.myTile = null;
					selectedTile = null;
					
					//okay, if this is our most awesome evaluation yet, save this tile as
					//the best tile and continue
					
					
					if(storedComparisonScore > bestStoredComparisonScore)
					{
						bestStoredComparisonScore = storedComparisonScore; 

						return true;
					}
					
					return false;

	
	}
	
	public virtual void doctorAI()
	{
		//first try to heal
		if(selectedUnit.state == AIState.waiting)
		{
			// Only tiles reachable this turn are considered for healing. The 40-range search below
			// is the fallback for approaching.
			AIDetermineReachableTiles(selectedUnit.movementRange, (int)selectedUnit.attackRange.y, true);
			AIFindBestHealTarget(true);
			
			if(bestTarget)
			{
					selectedUnit.defending = false;
					selectedUnit.calculateHealing(bestTarget);
					
					//if we're not allowed to move and act
					if(!selectedUnit.canMoveAndAct)
					{
						selectedUnit.state = AIState.acting;
						StartCoroutine(heal(selectedUnit, bestTarget, true));
						bestTarget = null;
					}
					else
					{
						AIFindBestAttackPosition(1, 3);
						if(bestTile == null){print ("that bug showed up, bestTile was empty");}
						//if we're allowed to move and act, and there is an accessible position, we'll heal a unit
						if(bestTile && bestTile != selectedUnit.myTile)
						{
						cameraCenter(bestTile.myTransform.position);
						generatePath(bestTile, selectedUnit);
						selectedUnit.walkPath();
						selectedUnit.state = AIState.moving;
						
						selectedUnit.myTile.unit = null;
						selectedUnit.myTile = bestTile;
						bestTile.unit = selectedUnit;


						}
						//if we still can't find a place to move then we'll act from here
						else
						{
							selectedUnit.state = AIState.acting;
							StartCoroutine(heal(selectedUnit, bestTarget, true));
							bestTarget = null;
						}
					}//end if allowed to move and act

			}
			//for some reason the target came up null (possibly because we can't find anyone to attack and so shouldn't be moving anywhere)
			else if(bestTarget == null)
			{
				//We only do anything if we're not already healing someone
				if(selectedUnit.defending == false)
				{
				
				AIDetermineReachableTiles(40, 1, false);
				AIFindBestTarget(true);
				
				if(bestTarget)
				{
							bool orphanage = false;
							AIFindBestAttackPosition(1, 3);
																
							if(bestTile)
							{
								//if we can't find a single tile within good range
								if(bestTile.moveCost > 8)
								{ 
									generatePath(bestTile, selectedUnit);
									bestTile = selectedUnit.truncatePath();
									
									if(bestTile)
									{
										cameraCenter(bestTile.myTransform.position);
										selectedUnit.walkPath();
										selectedUnit.state = AIState.moving;
										
										selectedUnit.myTile.unit = null;
										selectedUnit.myTile = bestTile;
										bestTile.unit = selectedUnit;
									}
									//we can't find any tile we can reach so just end the turn
									else
									{
										//waste our turn
										selectedUnit.turnDone = true;
										// Every turn-wasting branch clears selectedUnit and keeps
										// nextUnitDelay at 0.1 or more before the next unit acts.
										StartCoroutine(selectedUnit.freeze(0f));
										
										selectedUnit = null;
										
										if(nextUnitDelay < 0.1f)
										{
											nextUnitDelay = 0.1f;
										}
									}//end if bestTile

									bestTarget = null;
									bestCapture = null;
								}
								//if the tile is within good range
								else
								{
									orphanage = true;
								}
							}//end if bestTile
							
							//if the tile was within good range
							if(orphanage)
							{
								//try again with the long reach
								selectedUnit.attackRange.y = 5;
								AIFindBestAttackPosition(5, 3);
								selectedUnit.attackRange.y = 1;
								
								if(bestTile)
								{
								generatePath(bestTile, selectedUnit);
								bestTile = selectedUnit.truncatePath();
								}
								
								if(bestTile)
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
									//waste our turn
									selectedUnit.turnDone = true;
									StartCoroutine(selectedUnit.freeze(0f));
									
									selectedUnit = null;
									
									if(nextUnitDelay < 0.1f)
									{
										nextUnitDelay = 0.1f;
									}
								}//end if bestTile

								bestTarget = null;
								bestCapture = null;

							}//end if orphanage
				}
				//if we can't find a target to attack at all (someone else beat us to it)
				else
				{
						//waste our turn
						selectedUnit.turnDone = true;
						StartCoroutine(selectedUnit.freeze(0f));
						
						selectedUnit = null;
						
						if(nextUnitDelay < 0.1f)
						{
							nextUnitDelay = 0.1f;
						}
				}//end if bestTile's found

				}
				//if we're already defending a unit
				else
				{
						//waste our turn
						selectedUnit.turnDone = true;
						StartCoroutine(selectedUnit.freeze(0f));
						
						selectedUnit = null;
						
						if(nextUnitDelay < 0.1f)
						{
							nextUnitDelay = 0.1f;
						}
				}//end if defending a unit
			}
			
		}//end waiting if
		
		//if we're already in the correct place just heal
		else if(selectedUnit.state == AIState.moving)
		{
			// The action waits until walkPath has finished.
			if(!selectedUnit.walkingPath)
			{

				if(bestTarget)
					{
						selectedUnit.state = AIState.acting;
						StartCoroutine(heal(selectedUnit, bestTarget, true));
						bestTarget = null;
						
					}
				else if(bestCapture)
					{
						selectedUnit.state = AIState.acting;
						StartCoroutine(capture(selectedUnit, bestCapture.building, true));
						bestCapture = null;

					}
					//We actually have no target, if this is happening its been a GIANT FUCK UP in our
					//logic somewhere for example we can't capture ANYONE so we're just going to waste our turn
					else
					{
						selectedUnit.turnDone = true;
						StartCoroutine(selectedUnit.freeze(0f));
						
						selectedUnit = null;
						
						if(nextUnitDelay < 0.1f)
						{
							nextUnitDelay = 0.1f;
						}
					}
			}//end if done walking
			
		}//end moving if
	}
		public virtual void snakeOilAI()
	{
		if(selectedUnit.state == AIState.waiting)
		{
			AIDetermineReachableTiles(40, (int)selectedUnit.attackRange.y, false);
			// Capture is allowed only during this search, so targets to capture count as
			// destinations.
			selectedUnit.canCapture = true;
			AIFindClosestAnything();
			selectedUnit.canCapture = false;

			
			
			// bestTile is cleared so that the move-cost test below only sees positions found for
			// this target.
			bestTile = null;
			
			if(bestCapture)
			{
				AIFindBestCapturePosition(1);
			}
			else if(bestTarget)
			{
				AIFindBestAttackPosition(1, 3);
			}
			
			//If we're far away from something worth attacking, go attack it
			bool inOrder = true;
			
			// A move cost above 6 sends the unit toward the target. Otherwise it stays and tries
			// to buff.
			if(bestTile && bestTile.moveCost > 6)
			{
				inOrder = false;
				
				generatePath(bestTile, selectedUnit);
				bestTile = selectedUnit.truncatePath();
				
				if(bestTile)
				{
				cameraCenter(bestTile.myTransform.position);
				selectedUnit.walkPath();
				selectedUnit.state = AIState.moving;
				
				selectedUnit.myTile.unit = null;
				selectedUnit.myTile = bestTile;
				bestTile.unit = selectedUnit;
				}
				//If for some reason I don't have a tile I can go to, just waste turn
				else
				{
						//waste our turn
						selectedUnit.turnDone = true;
						StartCoroutine(selectedUnit.freeze(0f));
						
						selectedUnit = null;
						
						if(nextUnitDelay < 0.1f)
						{
							nextUnitDelay = 0.1f;
						}
				}
				
				bestTarget = null;
				bestCapture = null;
			}
			
			if(inOrder)
			{
			//Okay now we determine if we can heal or buff
			AIDetermineReachableTiles(selectedUnit.movementRange, 1, true);
			AIFindBestBuffTarget();
			
			if(bestTarget)
			{
					//if we're not allowed to move and act
					if(!selectedUnit.canMoveAndAct)
					{
						selectedUnit.state = AIState.acting;
						StartCoroutine(buff(selectedUnit, bestTarget, true));
						bestTarget = null;
					}
					else
					{
						AIFindBestAttackPosition(1, 3);
						if(bestTile == null){print ("that bug showed up, bestTile was empty");}
						//if we're allowed to move and act, and there is an accessible position, we'll buff a unit
						if(bestTile && bestTile != selectedUnit.myTile)
						{
						cameraCenter(bestTile.myTransform.position);
						generatePath(bestTile, selectedUnit);
						selectedUnit.walkPath();
						selectedUnit.state = AIState.moving;
						
						selectedUnit.myTile.unit = null;
						selectedUnit.myTile = bestTile;
						bestTile.unit = selectedUnit;
						}
						//if we still can't find a place to move then we'll act from here
						else
						{
							selectedUnit.state = AIState.acting;
							StartCoroutine(buff(selectedUnit, bestTarget, true));
							bestTarget = null;
						}
					}//end if allowed to move and act

			}
			//for some reason the target came up null (possibly because we can't find anyone to attack and so shouldn't be moving anywhere)
			else if(bestTarget == null)
			{
				// bestCapture is cleared just before it is tested, so this branch always runs.
				bestCapture = null;
				
				if(bestCapture == null)
				{
				AIDetermineReachableTiles(40, 1, false);
				AIFindBestBuffTarget();

				

					if(bestTarget)
					{
						AIFindBestAttackPosition(1, 3);
																
							if(bestTile)
							{
								generatePath(bestTile, selectedUnit);
								bestTile = selectedUnit.truncatePath();
							}
							
							if(bestTile)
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
								//waste our turn
								selectedUnit.turnDone = true;
								StartCoroutine(selectedUnit.freeze(0f));
								
								selectedUnit = null;
								
								if(nextUnitDelay < 0.1f)
								{
									nextUnitDelay = 0.1f;
								}
							}//end if bestTile

							bestTarget = null;
							bestCapture = null;
					}
					//if we can't find a target to attack at all (someone else beat us to it)
					else
					{
							//waste our turn
							selectedUnit.turnDone = true;
							StartCoroutine(selectedUnit.freeze(0f));
							
							selectedUnit = null;
							
							if(nextUnitDelay < 0.1f)
							{
								nextUnitDelay = 0.1f;
							}
					}//end if bestTile's found

				}//end if bestCapture is null
			}
			
			}
			
		}//end waiting if
		
		//if we're already in the correct place just buff
		else if(selectedUnit.state == AIState.moving)
		{
			if(!selectedUnit.walkingPath)
			{

				if(bestTarget)
					{
						selectedUnit.state = AIState.acting;
						StartCoroutine(buff(selectedUnit, bestTarget, true));
						bestTarget = null;
					}				
					//We actually have no target, if this is happening its been a GIANT FUCK UP in our
					//logic somewhere for example we can't capture ANYONE so we're just going to waste our turn
					else
					{
						selectedUnit.turnDone = true;
						StartCoroutine(selectedUnit.freeze(0f));
						
						selectedUnit = null;
						
						if(nextUnitDelay < 0.1f)
						{
							nextUnitDelay = 0.1f;
						}
					}
			}//end if done walking
			
		}//end moving if
	}

	public virtual void wagonAI()
	{
		//first find a target to move toward
		if(selectedUnit.state == AIState.waiting)
		{
			
				// Range is set to 1 only for the search, then reset to 0, so the wagon looks for
				// positions next to a target without being able to attack.
				selectedUnit.attackRange = new Vector2(1,1);
				AIDetermineReachableTiles(40, 1, false);
				AIFindBestTarget(true);
				selectedUnit.attackRange = new Vector2(0,0);

				if(bestTarget)
				{
							bool orphanage = false;
							selectedUnit.attackRange = new Vector2(1,1);
							AIFindBestAttackPosition(1, 3);
							selectedUnit.attackRange = new Vector2(0,0);
																
							if(bestTile)
							{
								//if we can't find a single tile within good range
								if(bestTile.moveCost > 8)
								{ 
									generatePath(bestTile, selectedUnit);
									bestTile = selectedUnit.truncatePath();
									
									if(bestTile)
									{
										cameraCenter(bestTile.myTransform.position);
										selectedUnit.walkPath();
										selectedUnit.state = AIState.moving;
										
										selectedUnit.myTile.unit = null;
										selectedUnit.myTile = bestTile;
										bestTile.unit = selectedUnit;
									}
									//we can't find any tile we can reach so just end the turn
									else
									{
										//waste our turn
										selectedUnit.turnDone = true;
										StartCoroutine(selectedUnit.freeze(0f));
										
										selectedUnit = null;
										
										if(nextUnitDelay < 0.1f)
										{
											nextUnitDelay = 0.1f;
										}
									}//end if bestTile

									bestTarget = null;
									bestCapture = null;
								}
								//if the tile is within good range
								else
								{
									orphanage = true;
								}
							}//end if bestTile
							
							//if the tile was within good range
							if(orphanage)
							{
								//try again with the long reach
								selectedUnit.attackRange.y = 5;
								AIFindBestAttackPosition(5, 3);
								selectedUnit.attackRange.y = 1;
								
								if(bestTile)
								{
								generatePath(bestTile, selectedUnit);
								bestTile = selectedUnit.truncatePath();
								}
								
								if(bestTile)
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
									//waste our turn
									selectedUnit.turnDone = true;
									StartCoroutine(selectedUnit.freeze(0f));
									
									selectedUnit = null;
									
									if(nextUnitDelay < 0.1f)
									{
										nextUnitDelay = 0.1f;
									}
								}//end if bestTile

								bestTarget = null;
								bestCapture = null;

							}//end if orphanage
				}
				//if we can't find a target to attack at all (someone else beat us to it)
				else
				{
						//waste our turn
						selectedUnit.turnDone = true;
						StartCoroutine(selectedUnit.freeze(0f));
						
						selectedUnit = null;
						
						if(nextUnitDelay < 0.1f)
						{
							nextUnitDelay = 0.1f;
						}
				}//end if bestTile's found
			
			
		}//end waiting if
		
		//once we've arrived, end this unit's turn
		else if(selectedUnit.state == AIState.moving)
		{
			// After arriving, the wagon does nothing else and its turn ends.
			if(!selectedUnit.walkingPath)
			{
						//waste our turn
						selectedUnit.turnDone = true;
						StartCoroutine(selectedUnit.freeze(0f));
						
						selectedUnit = null;
						
						if(nextUnitDelay < 0.1f)
						{
							nextUnitDelay = 0.1f;
						}
					
			}//end if done walking
	
		}//end moving if
	}

}
