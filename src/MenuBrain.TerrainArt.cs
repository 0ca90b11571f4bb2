using UnityEngine;

public partial class MenuBrain : MonoBehaviour {
	
	/// <summary>
	/// Rebuilds the art of every tile in the grid from each tile's own terrain and variant and, for
	/// cliffs, water and roads, the terrain of its neighbours. Each chain below is first match
	/// wins, so moving a branch changes which picture wins on tiles that fit several patterns.
	/// </summary>
	public virtual void drawTerrain(){
		// Rows are walked one by one and each row uses its own column length, so rows of different
		// lengths are handled.
		for (var i = 0; i < grid.row.Length; i++) {
			for (var j = 0; j < grid.row[i].column.Length; j++) {
				// Empty grid cells are skipped. They get no art and are only seen as missing
				// neighbours by the tiles around them.
				if (grid.row[i].column[j]) {
					// tempTile is a field, not a local. Every neighbour test below reads it, and
					// it still holds the last tile drawn once the loops end.
					tempTile = grid.row[i].column[j];

					// check tile art
					if (tempTile.myArt) {
						// The old art is removed first so a redraw does not stack a second picture
						// on the tile. The animator reference is cleared with it so nothing keeps
						// pointing at an animator that belonged to the destroyed object.
						Destroy(tempTile.myArt);
						tempTile.myAnimator = null;
					}

					
					// Then we start to make our tile art decisions
					if(tempTile.terrain == TerrainType.cliffs){
						// The order matters here. The pinch, T and corner-with-diagonal patterns
						// look at the diagonal tiles and must come before the plain
						// all-four-sides-cliff case further down, which would otherwise swallow
						// them. Each neighbour is tested for existence before its terrain is read,
						// because a tile on the map edge has no neighbour on that side. A missing
						// neighbour fails both the == and the != test, so edge tiles skip these
						// branches and only match the later ones that name the map edge with
						// !tempTile.x, or they fall through to Rock. A != cliffs test matches any
						// other terrain, not only water.
						if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs				// center is cliffs, all sides are cliffs
							 && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs)	// has ocean to the west/east
							setTileArt("Cliff_4WayPinch");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs				// center is cliffs, all sides are cliffs
						         && tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs)	// has ocean around the north and east sides
							setTileArt("Cliff_2WayPinch_SW");					
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs				// center is cliffs, all sides are cliffs
						         && tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs)	// has ocean around the north and west sides
							setTileArt("Cliff_2WayPinch_SE");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs				// center is cliffs, all sides are cliffs
						         && tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs)	// has ocean around the south and east sides
							setTileArt("Cliff_2WayPinch_NW");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs				// center is cliffs, all sides are cliffs
						         && tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs)	// has ocean around the south and west sides
							setTileArt("Cliff_2WayPinch_NE");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs		// center is cliffs, all but east sides are cliffs
						         && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs)											// has ocean on the west
							setTileArt("Cliff_T_W");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs		// center is cliffs, all but the west sides are cliffs
						         && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs)											// has ocean on the east
							setTileArt("Cliff_T_E");
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs		// center is cliffs, all but the south sides are cliffs
						         && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs && tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs)											// has ocean on the north
							setTileArt("Cliff_T_N");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs		// center is cliffs, all but the north sides are cliffs
						         && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs && tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs)											// has ocean on the south
							setTileArt("Cliff_T_S");
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs)			// no cliffs adjacent to the center
							setTileArt("Cliff_Solo");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs		// center has cliffs to the south and east
						         && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs)																												// ocean to the southeast
							setTileArt("Cliff_Corner2_NW");	
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs		// center has cliffs to the south and west
						         && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs)																												// ocean to the southwest
							setTileArt("Cliff_Corner2_NE");		
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs		// center has cliffs to the north and east
						         && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs)																												// ocean to the northeast
							setTileArt("Cliff_Corner2_SW");	
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs		// center has cliffs to the north and west
						         && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs)																												// ocean to the northwest
							setTileArt("Cliff_Corner2_SE");	
						else if (tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs	// west cliff has oceans to the south and north
						         && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain == TerrainType.cliffs)	// and cliffs continue on north/south
							setTileArt("Cliff_Pinch_W");
						else if (tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs &&		// west cliff has oceans to the south
						         tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.south && tempTile.south.terrain == TerrainType.cliffs)		// and cliffs continue to the south
							setTileArt("Cliff_Pinch_WS");
						else if (tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs &&		// west cliff has oceans to the north
						              tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain != TerrainType.cliffs)		// and cliffs continue to the north
							setTileArt("Cliff_Pinch_WN");
						else if (tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs	// east cliff has oceans to the south and north
						         && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain == TerrainType.cliffs)	// and cliffs continue on north/south
							setTileArt("Cliff_Pinch_E");
						else if (tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs &&		// east cliff has oceans to the south
						              tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.south && tempTile.south.terrain == TerrainType.cliffs)		// and cliffs continue to the south
							setTileArt("Cliff_Pinch_ES");							
						else if (tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs &&		// east cliff has oceans to the north
						         tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain != TerrainType.cliffs)		// and cliffs continue to the north
							setTileArt("Cliff_Pinch_EN");
						else if (tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs		// north cliff has oceans to the west/east
						         && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs)	// and cliffs continue on east/west
							setTileArt("Cliff_Pinch_N");						
						else if (tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs &&		// north cliff has oceans to the west
						         tempTile.east && tempTile.east.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs)									// and cliffs continue to the west
							setTileArt("Cliff_Pinch_NW");
						else if (tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs &&		// north cliff has oceans to the east
						         tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs)										// and cliffs continue to the east
							setTileArt("Cliff_Pinch_NE");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs		// south cliff has oceans to the west/east
						         && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs)	// and cliffs continue on east/west
							setTileArt("Cliff_Pinch_S");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs &&		// south cliff has oceans to the west
						         tempTile.east && tempTile.east.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs)										// and cliffs continue to the west
							setTileArt("Cliff_Pinch_SW");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs &&		// south cliff has oceans to the east
						         tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs)										// and cliffs continue to the east
							setTileArt("Cliff_Pinch_SE");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west
						         && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs)				// center is cliffs, all sides are cliffs
						{
							// This is reached only when all four sides are cliffs and no pinch
							// branch above matched, so north, south, east and west all exist here
							// and only the diagonals still need their own checks. The two
							// opposite-diagonal bowties are tested before the single concave
							// corners, because a bowtie tile would also satisfy either concave
							// test. Diagonals that share a side, such as southwest with southeast,
							// have already been taken by the pinch branches above. With every
							// diagonal also cliff, or off the map, the tile is solid Rock.
							if(tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs)			// both corners have ocean adjacent
								setTileArt("Cliff_Bowtie_SW2NE");
							else if(tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs)			// both corners have ocean adjacent
								setTileArt("Cliff_Bowtie_NW2SE");
							else if(tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs)						// has ocean to the southwest
								setTileArt("Cliff_Concave_SW");	
							else if(tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs)						// has ocean to the southeast
								setTileArt("Cliff_Concave_SE");	
							else if(tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs)						// has ocean to the northeast
								setTileArt("Cliff_Concave_NE");	
							else if(tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs)						// has ocean to the northwest
								setTileArt("Cliff_Concave_NW");	
							else
								setTileArt("Rock");
						}																																																										
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs)			// center is cliffs, only north sides is cliffs
							setTileArt("Cliff_Nub_S");
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs)			// center is cliffs, only west sides is cliffs
							setTileArt("Cliff_Nub_E");
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs)			// center is cliffs, only east sides is cliffs
							setTileArt("Cliff_Nub_W");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs)			// center is cliffs, only south side is cliffs
							setTileArt("Cliff_Nub_N");	
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs)			// center is cliffs, east-west sides are cliffs
							setTileArt("Cliff_Horizontal_Narrow");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs)			// center is cliffs, north-south sides are cliffs
							setTileArt("Cliff_Vertical_Narrow");						
						else if (tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain != TerrainType.cliffs		// center has cliffs to the west and east, but not south
						         || !tempTile.west && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain != TerrainType.cliffs							// center has cliffs on its east and is bounded to the west by map edge (invalid reference), but not south
						         || !tempTile.east && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain != TerrainType.cliffs)							// center has cliffs on its west and is bounded to the east by map edge (invalid reference), but not south
							setTileArt("Cliff_Horizontal_S");
						else if (tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs		// center has cliffs to the west and east, but not north
						         || !tempTile.west && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs							// center has cliffs on its east and is bounded to the west by map edge (invalid reference), but not north
						         || !tempTile.east && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs)							// center has cliffs on its west and is bounded to the east by map edge (invalid reference), but not north
							setTileArt("Cliff_Horizontal_N");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs		// center has cliffs on all three sides except west
						         || !tempTile.south && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs							// center has cliffs to the north and east and is bounded to the south by map edge (invalid reference), but not west
						         || !tempTile.north && tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs)							// center has cliffs to the south and east and is bounded to the north by map edge (invalid reference), but not west
							setTileArt("Cliff_Vertical_W");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs		// center has cliffs on all three sides except east
						         || !tempTile.south && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs							// center has cliffs to the north and west and is bounded to the south by map edge (invalid reference), but not east
						         || !tempTile.north && tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs)							// center has cliffs to the south and west and is bounded to the north by map edge (invalid reference), but not east
							setTileArt("Cliff_Vertical_E");							
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs)		// center has cliffs on north and east, but not south or west
							setTileArt("Cliff_Corner_SW");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs)		// center has cliffs on south and east, but not north or west
							setTileArt("Cliff_Corner_NW");
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs)		// center has cliffs on south and west, but not north and east
							setTileArt("Cliff_Corner_NE");
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs)		// center has cliffs on north and west, but not south and east
							setTileArt("Cliff_Corner_SE");
						else
							setTileArt("Rock");
					}
					else if(tempTile.terrain == TerrainType.road){
						// validRoadConnection decides which neighbours count as joined to this
						// road. The order runs from four-way, through the all-neighbours-present
						// solo case, the T pieces and the corners, to the straight pieces and then
						// the dead-end butts. The straight branches treat a missing neighbour, the
						// map edge, as a continuation when the opposite side connects. A road tile
						// that has no connecting neighbour and sits on the map edge matches no
						// branch, so setTileArt is never called for it and it keeps no art after
						// the clear above.
						if( tempTile.north && validRoadConnection(tempTile.north) && 	tempTile.west && validRoadConnection(tempTile.west) && 	tempTile.east && validRoadConnection(tempTile.east) && 	tempTile.south && validRoadConnection(tempTile.south))
							setTileArt("Road_4Way");
						else if( tempTile.north && !validRoadConnection(tempTile.north) && 	tempTile.west && !validRoadConnection(tempTile.west) && 	tempTile.east && !validRoadConnection(tempTile.east) && 	tempTile.south && !validRoadConnection(tempTile.south))
							setTileArt("Road_Solo");
						else if(tempTile.north && validRoadConnection(tempTile.north) && 	tempTile.west && validRoadConnection(tempTile.west) && 	tempTile.east && validRoadConnection(tempTile.east) )
							setTileArt("Road_T_N");							
						else if(tempTile.south && validRoadConnection(tempTile.south) && 	tempTile.west && validRoadConnection(tempTile.west) && 	tempTile.east && validRoadConnection(tempTile.east) )
							setTileArt("Road_T_S");
						else if(tempTile.south && validRoadConnection(tempTile.south) && 	tempTile.west && validRoadConnection(tempTile.west) && 	tempTile.north && validRoadConnection(tempTile.north) )
							setTileArt("Road_T_W");
						else if(tempTile.south && validRoadConnection(tempTile.south) && 	tempTile.east && validRoadConnection(tempTile.east) && 	tempTile.north && validRoadConnection(tempTile.north) )
							setTileArt("Road_T_E");
						else if(tempTile.north && validRoadConnection(tempTile.north) && tempTile.east && validRoadConnection(tempTile.east) )
							setTileArt("Road_Corner_SW");	
						else if(tempTile.north && validRoadConnection(tempTile.north) && tempTile.west && validRoadConnection(tempTile.west) )
							setTileArt("Road_Corner_SE");							
						else if(tempTile.south && validRoadConnection(tempTile.south) && tempTile.west && validRoadConnection(tempTile.west) )
							setTileArt("Road_Corner_NE");
						else if(tempTile.south && validRoadConnection(tempTile.south) && tempTile.east && validRoadConnection(tempTile.east) )
							setTileArt("Road_Corner_NW");
						else if( tempTile.north && validRoadConnection(tempTile.north) && 	tempTile.south && validRoadConnection(tempTile.south) || 
							      !tempTile.north && tempTile.south && validRoadConnection(tempTile.south) || !tempTile.south && tempTile.north && validRoadConnection(tempTile.north) )
							setTileArt("Road_Vertical");							
						else if( tempTile.west && validRoadConnection(tempTile.west) && 	tempTile.east && validRoadConnection(tempTile.east) || 
							      !tempTile.west && tempTile.east && validRoadConnection(tempTile.east) || !tempTile.east && tempTile.west && validRoadConnection(tempTile.west) )
							setTileArt("Road_Horizontal");	
						else if(tempTile.south && validRoadConnection(tempTile.south) )
							setTileArt("Road_Butt_N");
						else if(tempTile.north && validRoadConnection(tempTile.north) )
							setTileArt("Road_Butt_S");
						else if(tempTile.east && validRoadConnection(tempTile.east) )
							setTileArt("Road_Butt_W");
						else if(tempTile.west && validRoadConnection(tempTile.west) )
							setTileArt("Road_Butt_E");
					}
					else if(tempTile.terrain == TerrainType.water){
						// This mirrors the cliff chain with water pictures and in the same order.
						// tempTile.terrain is always water inside this branch, so ==
						// tempTile.terrain means water and != means any other terrain. The same
						// rule applies at the map edge: a missing neighbour fails both tests.
						if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain				// center is ocean, all sides are ocean
						    && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain)	// has cliffs to the west/east
							setTileArt("Water_4WayPinch");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain				// center is ocean, all sides are ocean
						         && tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain)	// has cliffs around the north and east sides
							setTileArt("Water_2WayPinch_SW");					
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain				// center is ocean, all sides are ocean
						         && tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain)	// has cliffs around the north and west sides
							setTileArt("Water_2WayPinch_SE");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain				// center is ocean, all sides are ocean
						         && tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain)	// has cliffs around the south and east sides
							setTileArt("Water_2WayPinch_NW");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain				// center is ocean, all sides are ocean
						         && tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain)	// has cliffs around the south and west sides
							setTileArt("Water_2WayPinch_NE");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain		// center is ocean, all but east sides are ocean
						         && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain)											// has cliffs on the west
							setTileArt("Water_T_W");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain		// center is ocean, all but the west sides are ocean
						         && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain)											// has cliffs on the east
							setTileArt("Water_T_E");
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain		// center is ocean, all but the south sides are ocean
						         && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain && tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain)											// has cliffs on the north
							setTileArt("Water_T_N");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain		// center is ocean, all but the north sides are ocean
						         && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain && tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain)											// has cliffs on the south
							setTileArt("Water_T_S");
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain)			// no ocean adjacent to the center
							setTileArt("Water_Solo");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain		// center has ocean to the south and east
						         && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain)																												// cliffs to the southeast
							setTileArt("Water_Corner2_NW");	
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain		// center has ocean to the south and west
						         && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain)																												// cliffs to the southwest
							setTileArt("Water_Corner2_NE");		
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain		// center has ocean to the north and east
						         && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain)																												// cliffs to the northeast
							setTileArt("Water_Corner2_SW");	
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain		// center has ocean to the north and west
						         && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain)																												// cliffs to the northwest
							setTileArt("Water_Corner2_SE");	
						else if (tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain	// west ocean has cliffs to the south and north
						         && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain == tempTile.terrain)	// and ocean continue on north/south
							setTileArt("Water_Pinch_W");
						else if (tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain &&		// west ocean has cliffs to the south
						         tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.south && tempTile.south.terrain == tempTile.terrain)		// and ocean continue to the south
							setTileArt("Water_Pinch_WS");
						else if (tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain &&		// west ocean has cliffs to the north
						              tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain != tempTile.terrain)		// and ocean continue to the north
							setTileArt("Water_Pinch_WN");
						else if (tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain	// east ocean has cliffs to the south and north
						         && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain == tempTile.terrain)	// and ocean continue on north/south
							setTileArt("Water_Pinch_E");
						else if (tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain &&		// east ocean has cliffs to the south
						              tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.south && tempTile.south.terrain == tempTile.terrain)		// and ocean continue to the south
							setTileArt("Water_Pinch_ES");						
						else if (tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain &&		// east ocean has cliffs to the north
						         tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain != tempTile.terrain)		// and ocean continue to the north
							setTileArt("Water_Pinch_EN");
						else if (tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain		// north ocean has cliffs to the west/east
						         && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain)	// and ocean continue on east/west
							setTileArt("Water_Pinch_N");						
						else if (tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain &&		// north ocean has cliffs to the west
						         tempTile.east && tempTile.east.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain)									// and ocean continue to the west
							setTileArt("Water_Pinch_NW");
						else if (tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain &&		// north ocean has cliffs to the east
						         tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain)										// and ocean continue to the east
							setTileArt("Water_Pinch_NE");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain		// south ocean has cliffs to the west/east
						         && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain)	// and ocean continue on east/west
							setTileArt("Water_Pinch_S");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain &&		// south ocean has cliffs to the west
						         tempTile.east && tempTile.east.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain)										// and ocean continue to the west
							setTileArt("Water_Pinch_SW");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain &&		// south ocean has cliffs to the east
						         tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain)										// and ocean continue to the east
							setTileArt("Water_Pinch_SE");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west
						         && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain)				// center is ocean, all sides are ocean
						{
							// As with cliffs, all four sides are water here and no pinch matched.
							// Bowties come before concave corners for the same reason, and open
							// water with no other terrain on any diagonal gets the plain Water
							// picture.
							if(tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain)			// both corners have cliffs adjacent
								setTileArt("Water_Bowtie_SW2NE");
							else if(tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain)			// both corners have cliffs adjacent
								setTileArt("Water_Bowtie_NW2SE");
							else if(tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain)						// has cliffs to the southwest
								setTileArt("Water_Concave_SW");	
							else if(tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain)						// has cliffs to the southeast
								setTileArt("Water_Concave_SE");
							else if(tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain)						// has cliffs to the northeast
								setTileArt("Water_Concave_NE");	
							else if(tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain)						// has cliffs to the northwest
								setTileArt("Water_Concave_NW");	
							else
								setTileArt("Water");
						}												
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain)			// center is ocean, only north sides is ocean
							setTileArt("Water_Nub_S");
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain)			// center is ocean, only west sides is ocean
							setTileArt("Water_Nub_E");
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain)			// center is ocean, only east sides is ocean
							setTileArt("Water_Nub_W");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain)			// center is ocean, only south side is ocean
							setTileArt("Water_Nub_N");	
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain)			// center is ocean, east-west sides are ocean
						{
							// Variant 2 turns a one-tile-high east-west channel into a bridge that
							// crosses it north-south. Any other variant keeps the plain narrow
							// water.
							if(tempTile.variant == 2)
								setTileArt("Bridge_NS");						
							else
								setTileArt("Water_Horizontal_Narrow");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain)			// center is ocean, north-south sides are ocean
						{
							// This is the same rule turned by ninety degrees. A north-south
							// channel of variant 2 gets a bridge that crosses it east-west.
							if(tempTile.variant == 2)
								setTileArt("Bridge_EW");						
							else
								setTileArt("Water_Vertical_Narrow");				
						
						}
						else if (tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain != tempTile.terrain		// center has ocean to the west and east, but not south
						         || !tempTile.west && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain != tempTile.terrain							// center has ocean on its east and is bounded to the west by map edge (invalid reference), but not south
						         || !tempTile.east && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain != tempTile.terrain)							// center has ocean on its west and is bounded to the east by map edge (invalid reference), but not south
							setTileArt("Water_Horizontal_S");
						else if (tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain		// center has ocean to the west and east, but not north
						         || !tempTile.west && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain							// center has ocean on its east and is bounded to the west by map edge (invalid reference), but not north
						         || !tempTile.east && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain)							// center has ocean on its west and is bounded to the east by map edge (invalid reference), but not north
							setTileArt("Water_Horizontal_N");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain		// center has ocean on all three sides except west
						         || !tempTile.south && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain							// center has ocean to the north and east and is bounded to the south by map edge (invalid reference), but not west
						         || !tempTile.north && tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain)							// center has ocean to the south and east and is bounded to the north by map edge (invalid reference), but not west
							setTileArt("Water_Vertical_W");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain		// center has ocean on all three sides except east
						         || !tempTile.south && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain							// center has ocean to the north and west and is bounded to the south by map edge (invalid reference), but not east
						         || !tempTile.north && tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain)							// center has ocean to the south and west and is bounded to the north by map edge (invalid reference), but not east
							setTileArt("Water_Vertical_E");							
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain)		// center has ocean on north and east, but not south or west
							setTileArt("Water_Corner_SW");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain)		// center has ocean on south and east, but not north or west
							setTileArt("Water_Corner_NW");
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain)		// center has ocean on south and west, but not north and east
							setTileArt("Water_Corner_NE");
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain)		// center has ocean on north and west, but not south and east
							setTileArt("Water_Corner_SE");
						else
							setTileArt("Water");
					}
					else if(tempTile.terrain == TerrainType.cover){
						// Only variants 2, 3 and 4 have their own cover pictures. Every other
						// value, including 0, 1 or a negative number, gets Cover_1.
						if (tempTile.variant == 2)
							setTileArt("Cover_2");
						else if (tempTile.variant == 3)
							setTileArt("Cover_3");
						else if (tempTile.variant == 4)
							setTileArt("Cover_4");
						else
							setTileArt("Cover_1");
						
					}
					else if(tempTile.terrain == TerrainType.rubble){
						// Rubble always gets the same picture, whatever its variant or neighbours.
						setTileArt("Rubble");
						
					}
					else {
						// Any terrain not handled above lands here and is drawn as sand. Variants
						// 2 to 4 pick their own pictures, and every other value gets plain Sand.
						if(tempTile.variant == 2)
							setTileArt("Sand_2");						
						else if(tempTile.variant == 3)
							setTileArt("Sand_3");
						else if(tempTile.variant == 4)
							setTileArt("Sand_4");
						else
							setTileArt("Sand");
					}
				}
			}
		}		
	}
}
