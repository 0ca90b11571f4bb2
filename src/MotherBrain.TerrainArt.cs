/*
 * Chooses the art for every tile in the grid from its terrain type and the terrain of the tiles
 * around it, then sets up water animation and, in editor mode, saves the map. drawTerrain walks
 * the rows and columns, stores each present tile in the shared tempTile field, destroys the art
 * that tile already has, and runs one ordered if/else chain for its terrain. Cliffs and water
 * compare the four side neighbours and the diagonals reached through them, roads ask
 * validRoadConnection about each side, rubble gets fixed art, and cover and the remaining terrain
 * pick by variant. A matched branch passes an art name to setTileArt. Because the first matching
 * branch wins, narrow patterns sit ahead of broad ones, so reordering branches changes which art
 * tiles receive.
 */
using UnityEngine;

public partial class MotherBrain : MonoBehaviour {

	//used to work out what art to show per tile at the start of matches
	public virtual void drawTerrain(){
		//Just a reminder that tiles 0, 0 0, N-1 N-1, 0 and N-1, N-1
		//will allways have a null neighbour and should not be texted
		for(int ii = 0;ii < grid.row.Length;ii++){
			// The inner bound reads each row's own column array, so rows need not share one
			// length. Tiles on the outer ring have null neighbours, and the neighbour reads below
			// are guarded by a presence test before terrain is read.
			for(int jj = 0;jj < grid.row[ii].column.Length;jj++){
				// Unity's implicit bool on the tile is false for null or destroyed objects, so
				// empty cells are skipped and receive no art.
				if (grid.row[ii].column[jj]) {
					// tempTile is a field, not a local. It is overwritten at every present cell
					// before any setTileArt call for that cell, and setTileArt is given only an
					// art name.
					tempTile = grid.row[ii].column[jj];
					
					//Remove default art
					if (tempTile.myArt != null) {
						// Unity's Destroy defers removal until the end of the frame, so the old
						// objects still exist while new art is chosen below. The night art is
						// removed under the same myArt test as the day art.
						Destroy(tempTile.myArt);
						Destroy(tempTile.myArtNight);
						// Both animator references are cleared so they no longer point into the
						// art that has just been destroyed. myArt and myArtNight are not
						// reassigned in this method.
						tempTile.myAnimator = null;
						tempTile.myAnimatorNight = null;
					}
					
					//Cliffs
					if (tempTile.terrain == TerrainType.cliffs) {
						// In the cliff chain, a side counts as cliff only if the neighbour exists
						// and its terrain is cliffs, and it counts as open only if it exists and
						// is not cliffs. A missing neighbour fails both tests. Diagonals are
						// reached in two steps, for example west.south for the south-west corner.
						// This first test needs cliffs on all four sides and all four diagonals
						// open.
						if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs) {
							setTileArt("Cliff_4WayPinch");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs) {
							// All four sides are cliffs, and the NW, NE and SE diagonals are open;
							// NE is tested twice, as north.east and as east.north. SW is not
							// tested, and since the four-way test failed, SW is a cliff or
							// missing.
							setTileArt("Cliff_2WayPinch_SW");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs) {
							// Open diagonals here are NW, NE and SW; SE is untested, so it is a
							// cliff or missing.
							setTileArt("Cliff_2WayPinch_SE");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs) {
							// Open diagonals here are SW, SE and NE; NW is untested, so it is a
							// cliff or missing. Together with the SW, SE and NE branches, this
							// covers every case where exactly three diagonals exist and are open.
							setTileArt("Cliff_2WayPinch_NW");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs) {
							// Open diagonals here are SW, SE and NW; NE is untested, so it is a
							// cliff or missing.
							setTileArt("Cliff_2WayPinch_NE");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs) {
							// North, south and west are cliffs and east is present but open, with
							// both western diagonals open. The three T tests that follow use the
							// same shape turned to the other sides.
							setTileArt("Cliff_T_W");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs) {
							setTileArt("Cliff_T_E");
						}
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs && tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs) {
							setTileArt("Cliff_T_N");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs && tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs) {
							setTileArt("Cliff_T_S");
						}
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs) {
							// Solo needs all four neighbours present and open. For example, an
							// edge cliff with a missing west and open north, south and east fails
							// every later test as well, because each of them needs either a
							// present west or a cliff on some side, and it ends as Rock.
							setTileArt("Cliff_Solo");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs) {
							// South and east are cliffs, north and west are open, and the SE
							// diagonal is open. The same side pattern without the open diagonal
							// falls through to Cliff_Corner_NW near the end of the chain.
							setTileArt("Cliff_Corner2_NW");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs) {
							// South and west are cliffs, north and east are open, and the SW
							// diagonal is open; without that diagonal the tile later becomes
							// Cliff_Corner_NE.
							setTileArt("Cliff_Corner2_NE");
						}
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs) {
							// North and east are cliffs, south and west are open, and the NE
							// diagonal is open; without it the tile later becomes Cliff_Corner_SW.
							setTileArt("Cliff_Corner2_SW");
						}
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs) {
							// North and west are cliffs, south and east are open, and the NW
							// diagonal is open; without it the tile later becomes Cliff_Corner_SE.
							setTileArt("Cliff_Corner2_SE");
						}
						else if (tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain == TerrainType.cliffs) {
							// East is not tested here. Cliff_T_W above already took a present,
							// open east with this same pattern, so this branch is reached with
							// east a cliff or missing.
							setTileArt("Cliff_Pinch_W");
						}
						else if (tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.south && tempTile.south.terrain == TerrainType.cliffs) {
							// West and south are cliffs, north is open and SW is open. A present,
							// open east with this pattern was already taken by Cliff_Corner2_NE,
							// so east is a cliff or missing here.
							setTileArt("Cliff_Pinch_WS");
						}
						else if (tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain != TerrainType.cliffs) {
							// A present, open east with this pattern was already taken by
							// Cliff_Corner2_SE, so east is a cliff or missing here.
							setTileArt("Cliff_Pinch_WN");
						}
						else if (tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain == TerrainType.cliffs) {
							// Mirror of Cliff_Pinch_W. Cliff_T_E took a present, open west, so
							// west is a cliff or missing.
							setTileArt("Cliff_Pinch_E");
						}
						else if (tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.east.south && tempTile.east.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.south && tempTile.south.terrain == TerrainType.cliffs) {
							// Cliff_Corner2_NW already took this pattern with a present, open
							// west.
							setTileArt("Cliff_Pinch_ES");
						}
						else if (tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.east.north && tempTile.east.north.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain != TerrainType.cliffs) {
							// Cliff_Corner2_SW already took this pattern with a present, open
							// west.
							setTileArt("Cliff_Pinch_EN");
						}
						else if (tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs) {
							// South is untested; Cliff_T_N already took a present, open south, so
							// south is a cliff or missing.
							setTileArt("Cliff_Pinch_N");
						}
						else if (tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs) {
							// North and west are cliffs, east is open and NW is open; a present,
							// open south was already taken by Cliff_Corner2_SE.
							setTileArt("Cliff_Pinch_NW");
						}
						else if (tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs) {
							// A present, open south with this pattern was already taken by
							// Cliff_Corner2_SW.
							setTileArt("Cliff_Pinch_NE");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs) {
							// North is untested; Cliff_T_S already took a present, open north.
							setTileArt("Cliff_Pinch_S");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs) {
							// A present, open north with this pattern was already taken by
							// Cliff_Corner2_NE.
							setTileArt("Cliff_Pinch_SW");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs) {
							// A present, open north with this pattern was already taken by
							// Cliff_Corner2_NW.
							setTileArt("Cliff_Pinch_SE");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs) {
							// This block is reached with cliffs on all four sides. Earlier
							// branches already took four open diagonals, three open diagonals, and
							// the adjacent open pairs (Cliff_Pinch_W, E, N and S). So when every
							// diagonal exists, what remains is an opposite open pair, one open
							// diagonal, or none. The outer test has proven every side present, so
							// only the diagonals need null guards.
							if (tempTile.west.south && tempTile.west.south.terrain != TerrainType.cliffs && tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs) {
								setTileArt("Cliff_Bowtie_SW2NE");
							}
							else if (tempTile.west.north && tempTile.west.north.terrain != TerrainType.cliffs && tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs) {
								setTileArt("Cliff_Bowtie_NW2SE");
							}
							else if (tempTile.south.west && tempTile.south.west.terrain != TerrainType.cliffs) {
								setTileArt("Cliff_Concave_SW");
							}
							else if (tempTile.south.east && tempTile.south.east.terrain != TerrainType.cliffs) {
								setTileArt("Cliff_Concave_SE");
							}
							else if (tempTile.north.east && tempTile.north.east.terrain != TerrainType.cliffs) {
								setTileArt("Cliff_Concave_NE");
							}
							else if (tempTile.north.west && tempTile.north.west.terrain != TerrainType.cliffs) {
								setTileArt("Cliff_Concave_NW");
							}
							else {
								// No diagonal is open, meaning each one is a cliff or missing, so
								// the tile sits inside a cliff mass.
								setTileArt("Rock");
							}
						}
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs) {
							// Each of the four Nub tests needs all four neighbours present with
							// exactly one cliff among them. The suffix names the side opposite
							// that cliff: a north cliff gives Cliff_Nub_S, and a west cliff gives
							// Cliff_Nub_E.
							setTileArt("Cliff_Nub_S");
						}
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs) {
							setTileArt("Cliff_Nub_E");
						}
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs) {
							setTileArt("Cliff_Nub_W");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs) {
							setTileArt("Cliff_Nub_N");
						}
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs) {
							// West and east are cliffs, and north and south are present and open.
							setTileArt("Cliff_Horizontal_Narrow");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs) {
							// North and south are cliffs, and west and east are present and open.
							setTileArt("Cliff_Vertical_Narrow");
						}
						else if (tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain != TerrainType.cliffs || (!tempTile.west && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain != TerrainType.cliffs || !tempTile.east && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.south && tempTile.south.terrain != TerrainType.cliffs)) {
							setTileArt("Cliff_Horizontal_S");
						}
						else if (tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs || (!tempTile.west && tempTile.east && tempTile.east.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs || !tempTile.east && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs)) {
							setTileArt("Cliff_Horizontal_N");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs || (!tempTile.south && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs || !tempTile.north && tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs)) {
							setTileArt("Cliff_Vertical_W");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs || (!tempTile.south && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs || !tempTile.north && tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs)) {
							setTileArt("Cliff_Vertical_E");
						}
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs) {
							setTileArt("Cliff_Corner_SW");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain != TerrainType.cliffs && tempTile.east && tempTile.east.terrain == TerrainType.cliffs) {
							setTileArt("Cliff_Corner_NW");
						}
						else if (tempTile.south && tempTile.south.terrain == TerrainType.cliffs && tempTile.north && tempTile.north.terrain != TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs) {
							setTileArt("Cliff_Corner_NE");
						}
						else if (tempTile.south && tempTile.south.terrain != TerrainType.cliffs && tempTile.north && tempTile.north.terrain == TerrainType.cliffs && tempTile.west && tempTile.west.terrain == TerrainType.cliffs && tempTile.east && tempTile.east.terrain != TerrainType.cliffs) {
							setTileArt("Cliff_Corner_SE");
						}
						else {
							// Catches every cliff pattern not named above. This includes edge and
							// corner tiles whose missing neighbours fail the four-sided tests.
							setTileArt("Rock");
						}
					}
					
					//Roads
					else if (tempTile.terrain == TerrainType.road) {
						// Roads judge each side by validRoadConnection on the neighbour rather
						// than by terrain, and a missing neighbour is never a connection. This
						// first test needs all four sides connected.
						if (tempTile.north && validRoadConnection(tempTile.north) && tempTile.west && validRoadConnection(tempTile.west) && tempTile.east && validRoadConnection(tempTile.east) && tempTile.south && validRoadConnection(tempTile.south)){
							setTileArt("Road_4Way");
						}
						else if (tempTile.north && !validRoadConnection(tempTile.north) && tempTile.west && !validRoadConnection(tempTile.west) && tempTile.east && !validRoadConnection(tempTile.east) && tempTile.south && !validRoadConnection(tempTile.south)){
							// Solo needs all four neighbours present and none connected.
							setTileArt("Road_Solo");
						}
						else if (tempTile.north && validRoadConnection(tempTile.north) && tempTile.west && validRoadConnection(tempTile.west) && tempTile.east && validRoadConnection(tempTile.east)) {
							// The four T tests each need three connected sides. Since the four-way
							// test failed, the fourth side is unconnected or missing.
							setTileArt("Road_T_N");
						}
						else if (tempTile.south && validRoadConnection(tempTile.south) && tempTile.west && validRoadConnection(tempTile.west) && tempTile.east && validRoadConnection(tempTile.east)) {
							setTileArt("Road_T_S");
						}
						else if (tempTile.south && validRoadConnection(tempTile.south) && tempTile.west && validRoadConnection(tempTile.west) && tempTile.north && validRoadConnection(tempTile.north)) {
							setTileArt("Road_T_W");
						}
						else if (tempTile.south && validRoadConnection(tempTile.south) && tempTile.east && validRoadConnection(tempTile.east) && tempTile.north && validRoadConnection(tempTile.north)) {
							setTileArt("Road_T_E");
						}
						else if (tempTile.north && validRoadConnection(tempTile.north) && tempTile.east && validRoadConnection(tempTile.east)) {
							// The four corner tests each need two perpendicular connections; cases
							// with three connections were taken above. Example: north and east
							// connected, with south and west present but not roads, fails the
							// four-way, Solo and T tests and lands here.
							setTileArt("Road_Corner_SW");
						}
						else if (tempTile.north && validRoadConnection(tempTile.north) && tempTile.west && validRoadConnection(tempTile.west)) {
							setTileArt("Road_Corner_SE");
						}
						else if (tempTile.south && validRoadConnection(tempTile.south) && tempTile.west && validRoadConnection(tempTile.west)) {
							setTileArt("Road_Corner_NE");
						}
						else if (tempTile.south && validRoadConnection(tempTile.south) && tempTile.east && validRoadConnection(tempTile.east)) {
							setTileArt("Road_Corner_NW");
						}
						else if (tempTile.north && validRoadConnection(tempTile.north) && tempTile.south && validRoadConnection(tempTile.south) || !tempTile.north && tempTile.south && validRoadConnection(tempTile.south) || !tempTile.south && tempTile.north && validRoadConnection(tempTile.north)) {
							setTileArt("Road_Vertical");
						}
						else if (tempTile.west && validRoadConnection(tempTile.west) && tempTile.east && validRoadConnection(tempTile.east) || !tempTile.west && tempTile.east && validRoadConnection(tempTile.east) || !tempTile.east && tempTile.west && validRoadConnection(tempTile.west)) {
							setTileArt("Road_Horizontal");
						}
						else if (tempTile.south && validRoadConnection(tempTile.south)) {
							// Each Butt test is reached with a single connected side, because
							// pairs and triples were taken above. Its suffix names the side
							// opposite the connection.
							setTileArt("Road_Butt_N");
						}
						else if (tempTile.north && validRoadConnection(tempTile.north)) {
							setTileArt("Road_Butt_S");
						}
						else if (tempTile.east && validRoadConnection(tempTile.east)) {
							setTileArt("Road_Butt_W");
						}
						else if (tempTile.west && validRoadConnection(tempTile.west)) {
							setTileArt("Road_Butt_E");
						}	
					}
					
					//Water
					else if (tempTile.terrain == TerrainType.water) {
						// Water runs the same ordered chain as cliffs, but compares against
						// tempTile.terrain, which is water inside this branch. Any other terrain,
						// including cliffs and roads, counts as open. The reasoning about which
						// earlier branch takes which case carries over unchanged from the cliff
						// chain.
						if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain) {
							setTileArt("Water_4WayPinch");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain) {
							// Three diagonals open (NW, NE and SE, with NE tested twice); SW is
							// untested, so it is water or missing.
							setTileArt("Water_2WayPinch_SW");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain) {
							setTileArt("Water_2WayPinch_SE");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain) {
							setTileArt("Water_2WayPinch_NW");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain) {
							setTileArt("Water_2WayPinch_NE");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain) {
							// Water mirror of Cliff_T_W: water to the north, south and west, open
							// east, and both western diagonals open.
							setTileArt("Water_T_W");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain) {
							setTileArt("Water_T_E");
						}
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain && tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain) {
							setTileArt("Water_T_N");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain && tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain) {
							setTileArt("Water_T_S");
						}
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain) {
							// Needs all four neighbours present and not water. An edge tile
							// missing a neighbour cannot match here.
							setTileArt("Water_Solo");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain) {
							// The diagonal-dependent corners; the same side patterns without an
							// open diagonal fall through to the Water_Corner tests near the end.
							setTileArt("Water_Corner2_NW");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain) {
							setTileArt("Water_Corner2_NE");
						}
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain) {
							setTileArt("Water_Corner2_SW");
						}
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain) {
							setTileArt("Water_Corner2_SE");
						}
						else if (tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain == tempTile.terrain) {
							// East is untested; Water_T_W took a present, open east, so east is
							// water or missing here.
							setTileArt("Water_Pinch_W");
						}
						else if (tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.south && tempTile.south.terrain == tempTile.terrain) {
							setTileArt("Water_Pinch_WS");
						}
						else if (tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain != tempTile.terrain) {
							setTileArt("Water_Pinch_WN");
						}
						else if (tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain == tempTile.terrain) {
							setTileArt("Water_Pinch_E");
						}
						else if (tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.east.south && tempTile.east.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.south && tempTile.south.terrain == tempTile.terrain) {
							setTileArt("Water_Pinch_ES");
						}
						else if (tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.east.north && tempTile.east.north.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain != tempTile.terrain) {
							setTileArt("Water_Pinch_EN");
						}
						else if (tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain) {
							setTileArt("Water_Pinch_N");
						}
						else if (tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain) {
							setTileArt("Water_Pinch_NW");
						}
						else if (tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain) {
							setTileArt("Water_Pinch_NE");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain) {
							setTileArt("Water_Pinch_S");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain) {
							setTileArt("Water_Pinch_SW");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain) {
							setTileArt("Water_Pinch_SE");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain) {
							// All four sides are water. As with cliffs, earlier branches took
							// three or four open diagonals and adjacent open pairs, so here the
							// tests look for opposite pairs first, then one open diagonal.
							if (tempTile.west.south && tempTile.west.south.terrain != tempTile.terrain && tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain) {
								setTileArt("Water_Bowtie_SW2NE");
							}
							else if (tempTile.west.north && tempTile.west.north.terrain != tempTile.terrain && tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain) {
								setTileArt("Water_Bowtie_NW2SE");
							}
							else if (tempTile.south.west && tempTile.south.west.terrain != tempTile.terrain) {
								setTileArt("Water_Concave_SW");
							}
							else if (tempTile.south.east && tempTile.south.east.terrain != tempTile.terrain) {
								setTileArt("Water_Concave_SE");
							}
							else if (tempTile.north.east && tempTile.north.east.terrain != tempTile.terrain) {
								setTileArt("Water_Concave_NE");
							}
							else if (tempTile.north.west && tempTile.north.west.terrain != tempTile.terrain) {
								setTileArt("Water_Concave_NW");
							}
							else {								
								// Every existing diagonal is water, so the plain tile is used.
								setTileArt("Water");
							}
						}
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain) {
							setTileArt("Water_Nub_S");
						}
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain) {
							setTileArt("Water_Nub_E");
						}
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain) {
							setTileArt("Water_Nub_W");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain) {
							setTileArt("Water_Nub_N");
						}
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain) {
							// Water runs west to east with land on both the north and south.
							// Variant 2 swaps this narrow strip for Bridge_NS art; any other
							// variant keeps narrow water.
							if(tempTile.variant == 2){
								setTileArt("Bridge_NS");
							}else{
								setTileArt("Water_Horizontal_Narrow");
							}
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain) {
							// Water runs north to south with land on both the west and east.
							// Variant 2 gives Bridge_EW art.
							if(tempTile.variant == 2){
								setTileArt("Bridge_EW");
							}else{
								setTileArt("Water_Vertical_Narrow");
							}
						}
						else if (tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain != tempTile.terrain || !tempTile.west && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain != tempTile.terrain || !tempTile.east && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.south && tempTile.south.terrain != tempTile.terrain) {
							// Three alternatives, as with cliffs, so a water line running off the
							// west or east edge still gets the shore art rather than falling to
							// plain Water.
							setTileArt("Water_Horizontal_S");
						}
						else if (tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain || !tempTile.west && tempTile.east && tempTile.east.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain || !tempTile.east && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain) {
							setTileArt("Water_Horizontal_N");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain || !tempTile.south && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain || !tempTile.north && tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain) {
							setTileArt("Water_Vertical_W");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain || !tempTile.south && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain || !tempTile.north && tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain) {
							setTileArt("Water_Vertical_E");
						}
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain) {
							// Plain corners, reached when the diagonal that the matching
							// Water_Corner2 test needs is water or missing.
							setTileArt("Water_Corner_SW");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain != tempTile.terrain && tempTile.east && tempTile.east.terrain == tempTile.terrain) {
							setTileArt("Water_Corner_NW");
						}
						else if (tempTile.south && tempTile.south.terrain == tempTile.terrain && tempTile.north && tempTile.north.terrain != tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain) {
							setTileArt("Water_Corner_NE");
						}
						else if (tempTile.south && tempTile.south.terrain != tempTile.terrain && tempTile.north && tempTile.north.terrain == tempTile.terrain && tempTile.west && tempTile.west.terrain == tempTile.terrain && tempTile.east && tempTile.east.terrain != tempTile.terrain) {
							setTileArt("Water_Corner_SE");
						}
						else {
							// Catches water patterns not named above, including edge tiles that
							// fail the four-sided tests.
							setTileArt("Water");
						}
					}
					
					//Cover
					else if (tempTile.terrain == TerrainType.cover) {
						// Only variants 2, 3 and 4 have their own art. Any other value, such as 0,
						// 1 or 5, draws Cover_1.
						if (tempTile.variant == 2) {
							setTileArt("Cover_2");
						}
						else if (tempTile.variant == 3) {
							setTileArt("Cover_3");
						}
						else if (tempTile.variant == 4) {
							setTileArt("Cover_4");
						}
						else {
							setTileArt("Cover_1");
						}
					}
					
					//Rubble
					else if (tempTile.terrain == TerrainType.rubble) {
						// Rubble has a single art and ignores variant.
						setTileArt("Rubble");
					}
					
					else if (tempTile.variant == 2) {
						// Any terrain not handled by the branches above lands in this chain and
						// draws sand chosen only by variant.
						setTileArt("Sand_2");
					}
					else if (tempTile.variant == 3) {
						setTileArt("Sand_3");
					}
					else if (tempTile.variant == 4) {
						setTileArt("Sand_4");
					}
					else {
						// Variants other than 2, 3 and 4 draw plain Sand.
						setTileArt("Sand");
					}
				}
			}
		}
		
		//Special case: Animate water tiles after art is set
		if(day){
			// Both branches call toggleWaterAnimation once with a first argument of true and once
			// with false. day only decides which of the two calls gets true as its second
			// argument.
			toggleWaterAnimation(true, true);
			toggleWaterAnimation(false, false);
		}else{
			toggleWaterAnimation(true, false);
			toggleWaterAnimation(false, true);
		}

		//Save map.
		if (editorMode) {
			// saveMap runs as a coroutine, so drawTerrain can return while the save is still going
			// on over later frames. The save starts only after every tile has its new art.
			StartCoroutine(saveMap());
		}
	}
}
