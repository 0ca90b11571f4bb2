/*
 * Handles selecting a unit, highlighting what it can reach or act on, working out movement and
 * attack ranges, building a walk path and moving the unit on the tile grid. calculateSteps fills
 * each tile's moveCost outward from selectedTile in waves, using the shared tilesToTest and
 * tilesToTestNext lists. generatePath then reads those costs back from the destination, so
 * moveCommand calls it before clearSteps wipes them. resolveMove finishes a move, and when an
 * attemptFast* method left an autoCon flag set, it runs the matching con* action from the unit's
 * new tile. selectedTile, selectedUnit, bestTile, bestTarget, bestCapture and the mode flags are
 * state shared by all of these methods.
 */
using UnityEngine;

public partial class MotherBrain : MonoBehaviour {
	
	/// <summary>
	/// Heals a clicked ally in one step. The clicked tile is kept in tempTile while selectedTile
	/// points at the unit's own tile for AIDetermineReachableTiles. Afterwards the clicked tile's
	/// reachable flag decides between acting and deselecting.
	/// </summary>
	public void attemptFastHeal(){
		//auto-navigate to closest ally 
		if(true){
			Tile tempTile=selectedTile;			
			selectedTile=selectedUnit.myTile;			
				AIDetermineReachableTiles(selectedUnit.movementRange, 1, true);
			
			if(tempTile.reachable){
				bestTarget=tempTile.unit;
            
	            
	            // A unit that cannot both move and act stays where it is, so it heals from its
	            // current tile.
	            if(selectedUnit.canMoveAndAct){
	            	AIFindBestAttackPosition(1, 0);
	            }else{
	            	bestTile=selectedUnit.myTile;
	            }
				
				// If a better tile exists, the heal is deferred: autoConHeal makes resolveMove
				// call conHeal once the walk ends. Otherwise the heal runs immediately from the
				// current tile.
				if(bestTile!=selectedUnit.myTile){
					autoConHeal=true;
					moveCommand(bestTile);
					selectedTile=bestTile;
				}else{
					// goToAttackMode measures range from selectedTile, which is still the unit's
					// own tile here. That is why the clicked tile is restored only after this
					// call.
					goToAttackMode(false, false);
					
					selectedTile=tempTile;
					
					conHeal();
				}
					
			}else{
				deselect();
			}
			
		}
	}
	
	
	
	
	
	/// <summary>
	/// Works the same way as attemptFastHeal, but uses autoConBuff and conBuff for the deferred and
	/// immediate cases.
	/// </summary>
	public void attemptFastBuff(){
		//auto-navigate to closest ally 
		if(true){
			Tile tempTile=selectedTile;			
			selectedTile=selectedUnit.myTile;			
				AIDetermineReachableTiles(selectedUnit.movementRange, 1, true);
			
			if(tempTile.reachable){
				bestTarget=tempTile.unit;
            
	            
	            if(selectedUnit.canMoveAndAct){
	            	AIFindBestAttackPosition(1, 0);
	            }else{
	            	bestTile=selectedUnit.myTile;
	            }
				
				if(bestTile!=selectedUnit.myTile){
					autoConBuff=true;
					moveCommand(bestTile);
					selectedTile=bestTile;
				}else{
					goToAttackMode(false, false);
					
					selectedTile=tempTile;
					
					conBuff();
				}
					
			}else{
				deselect();
			}
			
		}
	}
	
	
	
	
	/// <summary>
	/// Same flow as the heal and buff versions, but the target tile goes into bestCapture. The
	/// position is always chosen by AIFindBestCapturePosition, whether or not the unit can move and
	/// act.
	/// </summary>
	public void attemptFastCapture(){
		if(true){
			Tile tempTile=selectedTile;			
			selectedTile=selectedUnit.myTile;			
				AIDetermineReachableTiles(selectedUnit.movementRange, 1, true);
			
			if(tempTile.reachable){
				bestCapture=tempTile;
				
				
				AIFindBestCapturePosition(1);
				
				if(bestTile!=selectedUnit.myTile){
					autoConBuilding=true;
					moveCommand(bestTile);
					selectedTile=bestTile;
				}else{
					goToAttackMode(false, false);
					
					selectedTile=tempTile;
					
					conBuilding();
				}
					
			}else{
				deselect();
			}
			
		}
	}
	
	
	
	/// <summary>
	/// Reuses the capture search, bestCapture and AIFindBestCapturePosition, for a cliff target. It
	/// differs only in the autoConCliff and conCliff pair it uses.
	/// </summary>
	public void attemptFastCliffAttack(){
		if(true){
			Tile tempTile=selectedTile;			
			selectedTile=selectedUnit.myTile;			
				AIDetermineReachableTiles(selectedUnit.movementRange, 1, true);
			
			if(tempTile.reachable){
				bestCapture=tempTile;
				
				
				AIFindBestCapturePosition(1);
				
				if(bestTile!=selectedUnit.myTile){
					autoConCliff=true;
					moveCommand(bestTile);
					selectedTile=bestTile;
				}else{
					goToAttackMode(false, false);
					
					selectedTile=tempTile;
					
					conCliff();
				}
					
			}else{
				deselect();
			}
			
		}
	}
	
	
	
	
	
 	
 	
 	/// <summary>
 	/// Leaves attack mode and clears the enemy-selection flag. It then stops the action text
 	/// effects before the new unit's panel, sound and highlights are shown.
 	/// </summary>
 	public void selectUnitInTile(bool triggerSound){
		//called when tileSelect finds a unit of ours in here
		
		selectingEnemy=false;
		attackMode=false;
		
		attackTextEffect.Stop();
		assistTextEffect.Stop();
		moveTextEffect.Stop();
		
		
		selectedUnit=selectedTile.unit;
		updateInfoPanel(selectedUnit);
		
		if(triggerSound){
			soundPool.Play(0);
			selectedUnit.jiggle("pulse");
		}
		
		// moveCommand empties this tile when the unit leaves. resolveMove marks it with the undo
		// effect.
		selectedUnit.tileOfOrigin=selectedTile;
		
		initialSelection();
		
		highlightInteractableUnits();

	}
	
	
	
	/// <summary>
	/// With selectingEnemy set, calculateSteps and the highlight methods colour tiles by the
	/// enemy's abilities and not those of a friendly unit.
	/// </summary>
	public void selectEnemyInTile(){
		//called when tileSelect finds an enemy unit in here
		
		selectingEnemy=true;
		
		selectedUnit=selectedTile.unit;
		

		updateInfoPanel(selectedUnit);
		
		soundPool.Play(0);
		selectedUnit.jiggle("pulse");
				
			
		
		initialSelection();
		
		highlightReachableTiles();
		
		selectedTile.glow(1);
		
		//did the following to get better reporting from the Enemy data
		selectedUnit=null;
		
	}
	
	
	
	/// <summary>
	/// Clears the movement highlights and lights tiles within attack range of selectedTile.
	/// attackRange.y is the maximum distance and attackRange.x the minimum.
	/// </summary>
	public void goToAttackMode(bool playSound, bool lightAllTilesInRange){
		attackMode=true;
		
		if(playSound){
			soundPool.Play(0);
		}
		
		
		clearSteps();
			
		
		// A unit whose maximum range is 0 or less gets no range pass, and only its own tile glows.
		if(selectedUnit.attackRange.y > 0){
			calculateAttackDistance((int)(selectedUnit.attackRange.y), true, lightAllTilesInRange);
		}
		
		selectedUnit.myTile.glow(1);
	}
	
	
	public void goToMoveMode(){
	}
	
	
	/// <summary>
	/// Stops the action text effects and plays sound 1. It also clears both the step and the
	/// reachable highlights. selectedTile itself is left unchanged.
	/// </summary>
	public void deselect(){
		
		attackTextEffect.Stop();
		moveTextEffect.Stop();
		assistTextEffect.Stop();
		soundPool.Play(1);
		
		selectedUnit=null;
		
		clearSteps();
		
		clearReachable();
		

		
		showBottomRight=false;
	}
	
	
	
	/// <summary>
	/// Tile occupancy switches to the destination right away, while walkPath animates the unit
	/// along the path.
	/// </summary>
	public void moveCommand(Tile toWhichTile){
		
		attackTextEffect.Stop();
		
		moveInProgress = true;
		
		// Must run before clearSteps below, because generatePath follows the moveCost values that
		// clearSteps resets to -1.
		generatePath(toWhichTile, selectedUnit);
		
		selectedUnit.walkPath();
		
		selectedUnit.moveToTile = toWhichTile; 
		
		// The origin is emptied before the destination is filled, so a move onto the same tile
		// still leaves it occupied.
		selectedUnit.tileOfOrigin.unit = null;
		
		toWhichTile.unit = selectedUnit;
		
		selectedUnit.myTile = toWhichTile;
		
		
		clearSteps();
	}
	
	
	/// <summary>
	/// moveCost -1 marks a tile as not yet costed for calculateSteps and generatePath. inTheList is
	/// reset so the next wave pass can queue every tile again.
	/// </summary>
	public void clearSteps(){
		for(int r=0;r<grid.row.Length;r++){
			for(int c=0;c<grid.row[r].column.Length;c++){
				// Empty grid slots are skipped.
				if(grid.row[r].column[c]){//to stop the error messages!
					grid.row[r].column[c].moveCost=-1;
					grid.row[r].column[c].validMoveTarget=false;
					grid.row[r].column[c].inTheList=false;
					grid.row[r].column[c].disableGlow();
				}
			}
		}
	}
	
	
	/// <summary>
	/// Only the first matching rule colours each reachable tile. The order is: an attackable enemy
	/// unit, then an enemy building the unit can capture, then a human ally, then a mechanical
	/// ally, then an empty cliff tile. friendlyTarget is always true, so the assist rules match
	/// only allies and never the selected unit itself.
	/// </summary>
	public void highlightInteractableUnits(){
		bool friendlyTarget=true;
		
		for(int r=0;r<grid.row.Length;r++){
			for(int c=0;c<grid.row[r].column.Length;c++){
				
				if(selectedUnit.canAttack && grid.row[r].column[c] && grid.row[r].column[c].reachable && grid.row[r].column[c].unit && !isAlly(grid.row[r].column[c].unit.faction, activeFaction) && validTarget(selectedUnit, grid.row[r].column[c].unit))
					grid.row[r].column[c].glow(2);
				else if(grid.row[r].column[c] && grid.row[r].column[c].reachable && grid.row[r].column[c].building && !isAlly(grid.row[r].column[c].building.faction, activeFaction) && selectedUnit.canCapture)
					grid.row[r].column[c].glow(2);
				else if(selectedUnit.canAssistHumans && grid.row[r].column[c] && grid.row[r].column[c].reachable && grid.row[r].column[c].unit && grid.row[r].column[c].unit != selectedUnit && isAlly(grid.row[r].column[c].unit.faction, activeFaction) == friendlyTarget && grid.row[r].column[c].unit.isHuman)
					grid.row[r].column[c].glow(4);
				else if(selectedUnit.canAssistMechanical && grid.row[r].column[c] && grid.row[r].column[c].reachable && grid.row[r].column[c].unit && grid.row[r].column[c].unit != selectedUnit && isAlly(grid.row[r].column[c].unit.faction, activeFaction) == friendlyTarget && grid.row[r].column[c].unit.isMechanical)
					grid.row[r].column[c].glow(4);
				else if(selectedUnit.canAttackCliffs && grid.row[r].column[c] && grid.row[r].column[c].reachable && grid.row[r].column[c].unit == null && grid.row[r].column[c].terrain == TerrainType.cliffs)
					grid.row[r].column[c].glow(2);
				
			}
		}
	}
	
	/// <summary>
	/// Used while an enemy is selected, so selectedUnit is the enemy at this point. Units that
	/// cannot attack get index 4 only if they can assist humans.
	/// </summary>
	public void highlightReachableTiles(){
		for(int r=0;r<grid.row.Length;r++){
			for(int c=0;c<grid.row[r].column.Length;c++){
				if(selectedUnit.canAttack && grid.row[r].column[c] && grid.row[r].column[c].reachable){
					grid.row[r].column[c].glow(2);
				}
				else if(!selectedUnit.canAttack && grid.row[r].column[c] && grid.row[r].column[c].reachable && selectedUnit.canAssistHumans){
					grid.row[r].column[c].glow(4);
				}
				
			}
		}
	}
 	
 	
 	
 	/// <summary>
 	/// Resets the distance data used by calculateAttackDistance. -1 means a tile has not been
 	/// measured yet.
 	/// </summary>
 	public void clearPureDistance(){
		for(int r=0;r<grid.row.Length;r++){
			for(int c=0;c<grid.row[r].column.Length;c++){
				if(grid.row[r].column[c]){
					grid.row[r].column[c].pureDistance=-1;
					grid.row[r].column[c].inTheList=false;
				}
			}
		}
	}

	
 	
 	
	/// <summary>
	/// Measures plain step distance outward from selectedTile in waves, one wave per iteration,
	/// ignoring terrain cost. Each tile's distance is the lowest non-negative distance among its
	/// four neighbours, plus one. With attackRange (2,3), the four neighbours get 1 in the first
	/// wave and are not lit, because 1 is below the minimum. The second wave reaches 2, which is
	/// lit as a possible target.
	/// </summary>
	public void calculateAttackDistance(int iterations, bool highlightSteps, bool lightAllTilesInRange){ 

		clearPureDistance();
		
		// Both lists are cleared using tilesToTest.Length, so tilesToTestNext must be at least as
		// long.
		for(int i=0; i<tilesToTest.Length;i++){
			tilesToTest[i]=null;
			tilesToTestNext[i]=null;
		}
		
		
		selectedTile.pureDistance=0;

		pushTileToList(selectedTile.north);
		pushTileToList(selectedTile.south);
		pushTileToList(selectedTile.east);
		pushTileToList(selectedTile.west);
		
		
		
		
		for(;iterations>0;iterations--){	
			
			
			// Lists are filled from index 0, so the first null slot marks the end of the current
			// wave.
			for(int i=0;i<tilesToTest.Length;i++){
				if(tilesToTest[i] != null){
					
					// 99 stands for "no measured neighbour".
					int pred = 99;
					if(tilesToTest[i].south && tilesToTest[i].south.pureDistance < pred && tilesToTest[i].south.pureDistance >= 0)
						pred = tilesToTest[i].south.pureDistance;
					if(tilesToTest[i].west && tilesToTest[i].west.pureDistance < pred && tilesToTest[i].west.pureDistance >= 0)
						pred = tilesToTest[i].west.pureDistance;
					if(tilesToTest[i].east && tilesToTest[i].east.pureDistance < pred && tilesToTest[i].east.pureDistance >= 0)
						pred = tilesToTest[i].east.pureDistance;
					if(tilesToTest[i].north && tilesToTest[i].north.pureDistance < pred && tilesToTest[i].north.pureDistance >= 0)
						pred = tilesToTest[i].north.pureDistance;
					
					int newPred = pred+1;
						
					// Only unset or larger distances are overwritten. The origin tile can come
					// back into a later wave, but its 0 is never replaced.
					if(tilesToTest[i].pureDistance == -1 || tilesToTest[i].pureDistance > newPred){
						tilesToTest[i].pureDistance = newPred;
						
						if(tilesToTest[i].pureDistance >= selectedUnit.attackRange.x && tilesToTest[i].pureDistance <= selectedUnit.attackRange.y){
						    // The tile the unit started its move from is never lit as a target.
						    if(highlightSteps && tilesToTest[i] != selectedUnit.tileOfOrigin){
								// With lightAllTilesInRange every tile in range lights up.
								// Otherwise only a valid enemy target, a capturable enemy building
								// or an empty cliff tile does, in colour 4 for units that cannot
								// attack and 2 for the rest.
								if(lightAllTilesInRange || (selectedUnit.canAttack && tilesToTest[i].unit && !isAlly(tilesToTest[i].unit.faction, activeFaction) && validTarget(selectedUnit, tilesToTest[i].unit) || (selectedUnit.canCapture && tilesToTest[i].building && !isAlly(tilesToTest[i].building.faction, activeFaction)) || selectedUnit.canAttackCliffs && tilesToTest[i].terrain == TerrainType.cliffs  && tilesToTest[i].unit == null)){
									if(!selectedUnit.canAttack)
										tilesToTest[i].glow(4);
									else
										tilesToTest[i].glow(2);
								}
								else if(selectedUnit.canAssistHumans && tilesToTest[i].unit && isAlly(tilesToTest[i].unit.faction, activeFaction) == true && tilesToTest[i].unit.isHuman)
									tilesToTest[i].glow(4);
								else if(selectedUnit.canAssistMechanical && tilesToTest[i].unit && isAlly(tilesToTest[i].unit.faction, activeFaction) == true && tilesToTest[i].unit.isMechanical)
									tilesToTest[i].glow(4);
							}
						}
					}
		
		
					// Neighbours are queued for the next wave. Tiles already taken into a wave
					// list are skipped, so each tile is measured only in the wave where it first
					// arrives.
					if(tilesToTest[i].north)
						pushTileToNextList(tilesToTest[i].north);
					
					if(tilesToTest[i].west)
						pushTileToNextList(tilesToTest[i].west);
					
					if(tilesToTest[i].south)
						pushTileToNextList(tilesToTest[i].south);
					
					if(tilesToTest[i].east)
						pushTileToNextList(tilesToTest[i].east);
				}else{
					i=tilesToTest.Length;//i.e. get out of here!
				}
			}
			
 
 			// The next-wave list becomes the current list. The inTheList check in pushTileToList
 			// removes duplicates on the way.
 			for(int i=0;i<tilesToTest.Length;i++){
				tilesToTest[i]=null;
			}
			
			for(int i=0;i<tilesToTestNext.Length;i++){
				if(tilesToTestNext[i] != null){
					pushTileToList(tilesToTestNext[i]);
					tilesToTestNext[i]=null;
				}else{
					i=tilesToTestNext.Length;
				}
			}
		}
	}
	
 	
 	/// <summary>
 	/// Puts the tile in the first free slot and marks it inTheList for the rest of the calculation.
 	/// A null tile, one already listed, or a full list leaves the list unchanged.
 	/// </summary>
 	public void pushTileToList(Tile whichTile){
			
		
		if(whichTile && !whichTile.inTheList){
			for(int i=0;i<tilesToTest.Length;i++){
				if(tilesToTest[i] == null){
					whichTile.inTheList=true;
					tilesToTest[i]=whichTile;
					i=tilesToTest.Length;
				}
			}
		}
	}
	
 	
 	/// <summary>
 	/// Does not set inTheList, so the same tile can be queued more than once here. pushTileToList
 	/// filters those duplicates out.
 	/// </summary>
 	public void pushTileToNextList(Tile whichTile){
		if(whichTile && !whichTile.inTheList){
			for(int i=0;i<tilesToTestNext.Length;i++){
				if(tilesToTestNext[i] == null){
					tilesToTestNext[i]=whichTile;
					i=tilesToTestNext.Length;
				}
			}
		}
	}
	
	
	
	
	
	/// <summary>
	/// Traces a route backwards from end by stepping each time to the neighbour with the lowest
	/// moveCost, stopping when that cost is 0, which is the start tile. It needs the costs from
	/// calculateSteps. If end.moveCost is -1 or 0, the path is just end.
	/// </summary>
	public void generatePath(Tile end, Unit whatUnit){
		
		for(int i=0;i<tempPath.Length;i++){
			tempPath[i]=null;
		}
		
 		int a=end.moveCost;
 		int counter=0;	
 		
 		tempPath[counter] = end;
 		
		while(a>0){
			Tile bestBet=null;
			
			// Neighbours are compared in the order north, east, west, south. Because the test is
			// <=, a later neighbour wins a tie.
			int best=99;
			bestBet=null;
			
			if(tempPath[counter].north && tempPath[counter].north.moveCost != -1 && tempPath[counter].north.moveCost <= best){
				best=tempPath[counter].north.moveCost;
	 			bestBet=tempPath[counter].north;
	 		}
	 		
			if(tempPath[counter].east && tempPath[counter].east.moveCost != -1 && tempPath[counter].east.moveCost <= best){
				// A tie does not replace a free tile with one that holds a unit, or with one that
				// holds a building. Paths therefore prefer empty tiles when costs are equal.
				if(!(bestBet && bestBet.moveCost == tempPath[counter].east.moveCost && !bestBet.unit && tempPath[counter].east.unit  || (bestBet && bestBet.moveCost == tempPath[counter].east.moveCost && !bestBet.building && tempPath[counter].east.building))){
					best=tempPath[counter].east.moveCost;
		 			bestBet=tempPath[counter].east;
				}
			}
			
			if(tempPath[counter].west && tempPath[counter].west.moveCost != -1 && tempPath[counter].west.moveCost <= best){
				if(!(bestBet && bestBet.moveCost == tempPath[counter].west.moveCost && !bestBet.unit && tempPath[counter].west.unit  || (bestBet && bestBet.moveCost == tempPath[counter].west.moveCost && !bestBet.building && tempPath[counter].west.building))){
					best=tempPath[counter].west.moveCost;
		 			bestBet=tempPath[counter].west;
				}
			}
			
			if(tempPath[counter].south && tempPath[counter].south.moveCost != -1 && tempPath[counter].south.moveCost <= best){
				if(!(bestBet && bestBet.moveCost == tempPath[counter].south.moveCost && !bestBet.unit && tempPath[counter].south.unit  || (bestBet && bestBet.moveCost == tempPath[counter].south.moveCost && !bestBet.building && tempPath[counter].south.building))){
					best=tempPath[counter].south.moveCost;
		 			bestBet=tempPath[counter].south;
				}
			}
			
			// When the lowest neighbour cost is 0, that neighbour is the start tile. It is not
			// added, and the loop ends.
			a=best;
			
			
			if(best!=0){	
			
				counter++;
				
				tempPath[counter] = bestBet;
			}
		}
		
		
		// Old steps are cleared so a shorter path does not keep leftover tiles from an earlier
		// one.
		for(int i=0;i<whatUnit.animationPath.Length;i++){
			whatUnit.animationPath[i] = null;
		}

 
			//reverse order list (animation friendly)
		int stepCounter=0;
		// Example: costs 3, 2, 1 stored as tempPath [end, t2, t1] with counter 2 become
		// animationPath [t1, t2, end]. The start tile is not included.
		while(counter >= 0){
			whatUnit.animationPath[stepCounter] = tempPath[counter];
			counter--;
			stepCounter++;
		}
	}
 	
	/// <summary>
	/// Ends a finished move. The branch depends on cinematic mode, on whether the active faction is
	/// an AI or a player, and on whether a purchase is being finalised. Factions are numbered from
	/// 1, hence activeFaction-1.
	/// </summary>
	public void resolveMove(){
		moveInProgress=false;
		moveSoundFade=true;
		
		if(cinematicMode && cinematicMoveInProgress){
			
			cinematicMoveInProgress=false;
		

		
			selectedUnit=null;
			selectedTile=null;
		}
		
		
		else if(players[activeFaction-1] == PlayerStatus.AI && finalizingPurchase){
			
			selectedUnit.turnDone=true;
			StartCoroutine(selectedUnit.freeze(0));
		
		
			finalizingPurchase=false; 
	
			selectedUnit=null;
			selectedTile=null;
		}//AI phase ends
		else if(players[activeFaction-1] == PlayerStatus.player){
			if(finalizingPurchase){
				finalizePurchaseTutorial=true;
				soundPool.Play(2);
				
				selectedUnit.turnDone=true;
				StartCoroutine(selectedUnit.freeze(0));
				
				undoAvailable=false;
				
				selectedUnit=null;
				selectedTile=null;
				
				showBottomRight=false;
				
				lockInput=false;
				
				finalizingPurchase=false; 
			}else//the regular move phase
			{
				// In a regular player move the move can still be undone. The wait effect shows at
				// the new tile and the undo effect at the tile the unit came from.
				undoAvailable=true;
				
				selectedUnit.tileOfOrigin.glow(0);
				selectedTile.glow(1);
				
				waitTextEffect.Play(selectedTile.myTransform.position);
				undoTextEffect.Play(selectedUnit.tileOfOrigin.myTransform.position);
				
				// Ranges are measured from selectedTile, which is the destination when an
				// attemptFast* method set it. The origin tile is excluded from the highlights.
				if(selectedUnit.canMoveAndAct && selectedUnit.attackRange.y > 0){
					calculateAttackDistance((int)selectedUnit.attackRange.y, true, false);
				}
				// Only the first flag that is set gets handled. Each flag is cleared before its
				// action runs, so that action fires once per move.
				if(autoCon==true){
					// The target is read from bestTarget.myTile as it is now, not from the tile
					// that was clicked before the move.
					selectedTile=bestTarget.myTile;
					autoCon=false;
					conEnemy();
				}else if(autoConHeal==true){
					selectedTile=bestTarget.myTile;
					autoConHeal=false;
					conHeal();
				}else if(autoConBuff==true){
					selectedTile=bestTarget.myTile;
					autoConBuff=false;
					conBuff();
				}else if(autoConBuilding==true){
					selectedTile=bestCapture;
					autoConBuilding=false;
					conBuilding();
				}else if(autoConCliff==true){
					selectedTile=bestCapture;
					autoConCliff=false;
					conCliff();
				}
				
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Gives each tile a moveCost equal to the lowest neighbour cost plus the cost of entering the
	/// tile, working outward from selectedTile one wave per iteration. With movementRange 3, plains
	/// cost 1 and forest cost 2: a plain next to the start costs 1, and a forest beyond it costs 3,
	/// which is still a valid target. The tile after that costs 4; it still gets a cost and spreads
	/// the waves further, but it is not a valid target.
	/// </summary>
	public void calculateSteps(int iterations, bool highlightSteps, bool limitReach){ 
		
		clearSteps();
		
		
		for(int i=0; i<tilesToTest.Length;i++){
			tilesToTest[i]=null;
			tilesToTestNext[i]=null;
		}
		
		
		if(highlightSteps)
			selectedTile.glow(1);
		
		selectedTile.moveCost=0;
		selectedTile.validMoveTarget=true;
		
		

		pushTileToList(selectedTile.north);
		pushTileToList(selectedTile.south);
		pushTileToList(selectedTile.east);
		pushTileToList(selectedTile.west);
		
		
		
		
		for(;iterations>0;iterations--){	
			
			for(int i=0;i<tilesToTest.Length;i++){
				if(tilesToTest[i] != null){
					// A water tile with variant 2 uses index 3 of the cost table and is flagged as
					// a bridge.
					int destType = (int)tilesToTest[i].terrain;
					bool destBridge=false;
					if(tilesToTest[i].terrain == TerrainType.water && tilesToTest[i].variant == 2){
						destType = 3;
						destBridge=true;
					}
					
					// Entry cost is read from the unit standing on selectedTile, so that tile must
					// hold a unit.
					int moveCost = selectedTile.unit.movementCosts[destType];


					//if there are snow tiles on the boundary--make sure they can't move there
					if(tilesToTest[i].myTransform.position.x < worldBorderSW.position.x || tilesToTest[i].myTransform.position.x > worldBorderNE.position.x || tilesToTest[i].myTransform.position.z < worldBorderSW.position.z || tilesToTest[i].myTransform.position.z > worldBorderNE.position.z)
						moveCost=99;
					
					
					// Flying units pay 1 per tile, but only when reach is limited.
					if(selectedUnit.flyOverTerrain){
						if(limitReach)
							moveCost=1;
					}
					
					
					
					//if the following is true (plus the || statement after it), enemy units will block movement
					if(!selectedUnit.ignoreEnemyUnitCollision && tilesToTest[i].unit && !isAlly(tilesToTest[i].unit.faction, selectedUnit.faction) || !selectedUnit.ignoreEnemyBuildingCollision && tilesToTest[i].building && !isAlly(tilesToTest[i].building.faction, selectedUnit.faction)) moveCost=99;		
	
					
					// A tile with cost 99 keeps moveCost -1 and does not queue its neighbours, so
					// it blocks any path through it.
					if(moveCost != 99){
						int pred = 99;
						if(tilesToTest[i].south && tilesToTest[i].south.moveCost < pred && tilesToTest[i].south.moveCost >= 0)
							pred = tilesToTest[i].south.moveCost;
						if(tilesToTest[i].west && tilesToTest[i].west.moveCost < pred && tilesToTest[i].west.moveCost >= 0)
							pred = tilesToTest[i].west.moveCost;
						if(tilesToTest[i].east && tilesToTest[i].east.moveCost < pred && tilesToTest[i].east.moveCost >= 0)
						 	pred = tilesToTest[i].east.moveCost;
 						if(tilesToTest[i].north && tilesToTest[i].north.moveCost < pred && tilesToTest[i].north.moveCost >= 0) 
 							pred = tilesToTest[i].north.moveCost;
						
						int newPred = pred+moveCost;
						if(tilesToTest[i].moveCost == -1 || tilesToTest[i].moveCost > newPred){
							tilesToTest[i].moveCost = pred+moveCost;
							
							if(tilesToTest[i].moveCost <= selectedTile.unit.movementRange || !limitReach){
								// This check uses the tile's own terrain index, so a bridge is not
								// treated as impassable here.
								if(selectedUnit.movementCosts[(int)tilesToTest[i].terrain] == 99 && !destBridge){
									if(highlightSteps)
										tilesToTest[i].glow(3);
								}else if(tilesToTest[i].unit || tilesToTest[i].building){
									if(highlightSteps)
										tilesToTest[i].glow(3);
									
									// With unlimited reach and considerOccupiedSlots set, a tile
									// held by a unit can still be a target. A tile holding only a
									// building cannot.
									if(!limitReach && tilesToTest[i].unit && considerOccupiedSlots)
										tilesToTest[i].validMoveTarget=true;
								}else{
									if(highlightSteps){
										if(selectingEnemy && selectedUnit.canAttack )
											tilesToTest[i].glow(2);
										else if((selectingEnemy  && !selectedUnit.canAttack &&  selectedUnit.canAssistHumans)||(selectingEnemy  && !selectedUnit.canAttack &&  selectedUnit.canAssistMechanical))
											tilesToTest[i].glow(4);
										else
											tilesToTest[i].glow(0);
									}
									
									tilesToTest[i].validMoveTarget=true;
								}
							}
						}
				
			
						if(tilesToTest[i].north)
							pushTileToNextList(tilesToTest[i].north);
						
						if(tilesToTest[i].west)
							pushTileToNextList(tilesToTest[i].west);
						
						if(tilesToTest[i].south)
							pushTileToNextList(tilesToTest[i].south);
						
						if(tilesToTest[i].east)
							pushTileToNextList(tilesToTest[i].east);
					}
				}else{
					i=tilesToTest.Length;//i.e. get out of here!
				}
			}
		
			
			
			for(int i=0;i<tilesToTest.Length;i++){
				tilesToTest[i]=null;
			}
			
			for(int i=0;i<tilesToTestNext.Length;i++){
				if(tilesToTestNext[i] != null){
					pushTileToList(tilesToTestNext[i]);
					tilesToTestNext[i]=null;
				}else{
					i=tilesToTestNext.Length;
				}
			}
		}
		
	}
	
	
	/// <summary>
	/// Counts the active faction's units that have not finished their turn and shows that count in
	/// unitCountText.
	/// </summary>
	public void updateAvailableUnitCount(){
		availableUnitCount = 0;
		for(int i=0; i<masterUnitArray.Length; i++){
			if(masterUnitArray[i] && masterUnitArray[i].faction == activeFaction && !masterUnitArray[i].turnDone){
				availableUnitCount ++;
				
			}
		}
		unitCountText.text=availableUnitCount.ToString();
	}
	
	
	/// <summary>
	/// Speakers are used in turn, so overlapping clips play on different sources. With Volume 1,
	/// masterVolume 0.5 and SFXVolume 1, the clip plays at 0.425.
	/// </summary>
	public void PlaySound(AudioClip whichClip, float Volume, float Pitch){
		speakers[nextSpeaker].pitch=Pitch;
		speakers[nextSpeaker].PlayOneShot(whichClip, Volume*DB.masterVolume*DB.SFXVolume*.85f);
		nextSpeaker++;
		if(nextSpeaker>=speakers.Length){
			nextSpeaker=0;
		}
	}
	
	
	
	
	/// <summary>
	/// Shows the damage preview for the unit on selectedTile. The range text comes from
	/// selectedUnit.calculateDamage, as minPotential-maxPotential, and is copied into all three
	/// preview texts.
	/// </summary>
	public void conEnemy(){	
		
		conTutorial=true;
		
		
		
		Vector3 centerPosition=damagePreviewTextCenter.localPosition;
		centerPosition.x=.035f;
		damagePreviewTextCenter.localPosition=centerPosition;
		//to make animation look right
		damagePreviewTextCenter.localScale=new Vector3(1, 1, 1);
		
		
		attackingUnit=selectedTile.unit;
		
		//close up textures stop...
		assistTextEffect.Stop();
		waitTextEffect.Stop();
		undoTextEffect.Stop();
		moveTextEffect.Stop();
		//close up textures start...
		attackTextEffect.Play(selectedTile.myTransform.position);
		soundPool.Play(2);
		
		damagePreviewWindow.position=selectedTile.myTransform.position;
		
		//reset to background of fire, might have to call this at some point...
		damagePreviewRenderer.sprite=damagePreviewBackdrops[0];	
		
		damageNumberRenderers[0].material=damageNumberMaterials[0];
		damageNumberRenderers[1].material=damageNumberMaterials[2];
		damageNumberRenderers[2].material=damageNumberMaterials[4];
		
		bool left=false;
		// When the target is past 80% of the camera's width, the window and text are mirrored on
		// x, so the preview opens toward the left.
		if(attackingUnit.myTransform.position.x>=cameraLens.ViewportToWorldPoint(new Vector3(.8f, 0, 10)).x){
			left=true;
		}
		
		
		Vector3 windowScale=damagePreviewWindow.localScale;
		Vector3 textGroupScale=damagePreviewTextGroup.localScale;
		if(left){
			windowScale.x=-1;
			textGroupScale.x=-1;
		}else{
			windowScale.x=1;
			textGroupScale.x=1;
		}
		damagePreviewWindow.localScale=windowScale;
		damagePreviewTextGroup.localScale=textGroupScale;
		
		
		damagePreviewAnimator.Play("pulse", 0, 0);
		
		selectedUnit.calculateDamage(attackingUnit, false);
		damagePreviewText[0].text=selectedUnit.minPotential + "-"+selectedUnit.maxPotential;
		damagePreviewText[1].text=damagePreviewText[0].text;
		damagePreviewText[2].text=damagePreviewText[0].text;
		
		//trigger the flash timer
		damagePreviewFlashTimer=.3f;
	}
	
}
