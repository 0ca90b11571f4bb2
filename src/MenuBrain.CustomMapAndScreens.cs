/*
 * Runs menu screens through coroutines that lock input, play a press sound, wait a moment, then
 * flip visibility flags and show or hide UI roots by setting a local z or y to an off-screen value
 * (-50, -15) or back to 0. Story and challenge entry either resume a suspended map saved in
 * PlayerPrefs by loading the "main" scene, or open legend select; hitLegend then stores the choice
 * and builds the mission map. The custom-game preview needs generateGrid to run once before
 * displayMap, which parses a map string into the shared grid of tiles and buildings and fits it
 * between two bound markers. Shared fields such as tempTile, tempGO, lockInput and
 * selectedLegendSlot carry state between these methods.
 */
using UnityEngine;
using System.Collections;

public partial class MenuBrain : MonoBehaviour{
/// <summary>
/// Works on whatever tempTile currently holds, so the caller must set it first; art is made only
/// for tiles strictly inside the rectangle between worldBorderSW and worldBorderNE on x and z, so
/// tiles on or past the border get none.
/// </summary>
public virtual  void setTileArt(string whichArt){
	Vector3 tempV3;
	if (tempTile.myTransform.position.x > worldBorderSW.position.x && tempTile.myTransform.position.x < worldBorderNE.position.x && tempTile.myTransform.position.z > worldBorderSW.position.z && tempTile.myTransform.position.z < worldBorderNE.position.z) {
		
		tempGO=(GameObject)Instantiate (Resources.Load("TileArt/"+whichArt));
		tempGO.transform.position=tempTile.myTransform.position;
		
		tempTile.myArt=tempGO;
		// Assigning parent keeps the world scale, so under a scaled parent such as customMapParent
		// the local scale would change; saving and restoring it keeps the prefab's own scale
		// relative to the tile.
		tempV3=tempGO.transform.localScale;
		tempGO.transform.parent=tempTile.myTransform;
		tempGO.transform.localScale=tempV3;
		} 
	
}
public virtual  bool validRoadConnection(Tile whichTile){

	// Road tiles, and water tiles of variant 2, count as road connections; every other tile
	// returns false.
	return ((whichTile.terrain == TerrainType.road || (whichTile.terrain == TerrainType.water&&whichTile.variant==2))? true :false);
}

/// <summary>
/// Shows the button press for 0.15 s, then swaps the map picker out (z -50) for the details panel
/// (z 0) and refreshes the legend panels.
/// </summary>
public virtual  IEnumerator hitSelectMap(){
	Vector3 tempV3;
	lockInput=true;
	soundPool.Play (0);
	selectMapButton.press ();
	yield return new WaitForSeconds (.15f);
	
	selectMapButton.reset ();
	tempV3=customMapRoot.localPosition; tempV3.z=-50; customMapRoot.localPosition=tempV3;
	tempV3=customMapParent.localPosition; tempV3.z=-50; customMapParent.localPosition=tempV3;
	lockInput=false;
	tempV3=customDetailsRoot.localPosition; tempV3.z=0; customDetailsRoot.localPosition=tempV3;
	
	updateCustomDetails();
}

/// <summary>
/// Reverses hitSelectMap's swap, then redraws the preview for the current selectedMap and
/// customPlayerCount.
/// </summary>
public virtual  void backToMap() {
	Vector3 tempV3;
	soundPool.Play (0);
	tempV3=customMapRoot.localPosition; tempV3.z=0; customMapRoot.localPosition=tempV3;
	tempV3=customDetailsRoot.localPosition; tempV3.z=-50; customDetailsRoot.localPosition=tempV3;
	displayMap();
	
}
public virtual  void updateCustomDetails(){
	Vector3 tempV3;
	
	// All four panels are reset to y -0.59 first, so panels hidden for an earlier, smaller player
	// count come back.
	for(int i=0;i<4;i++){
		customGameLegends[i].updateInfo();
		tempV3=customGameLegends[i].myTransform.localPosition; tempV3.y=-.59f; customGameLegends[i].myTransform.localPosition=tempV3;
	}
	// The slot group shifts right 1.5 per missing player to keep the remaining panels centred: 4
	// players gives 0, 3 gives 1.5, 2 gives 3; any other count leaves both the group and the
	// panels where the loop put them.
	if(customPlayerCount==4){
		
		tempV3=legendSlotGroup.localPosition; tempV3.x=0; legendSlotGroup.localPosition=tempV3;
	}else if(customPlayerCount==3){

		tempV3=legendSlotGroup.localPosition; tempV3.x=1.5f; legendSlotGroup.localPosition=tempV3;
		tempV3=customGameLegends[3].myTransform.localPosition; tempV3.y=-50; customGameLegends[3].myTransform.localPosition=tempV3;
	}else if(customPlayerCount==2){
		
		tempV3=legendSlotGroup.localPosition; tempV3.x=3; legendSlotGroup.localPosition=tempV3;
		tempV3=customGameLegends[3].myTransform.localPosition; tempV3.y=-50; customGameLegends[3].myTransform.localPosition=tempV3;
		tempV3=customGameLegends[2].myTransform.localPosition; tempV3.y=-50; customGameLegends[2].myTransform.localPosition=tempV3;
	}
}
/// <summary>
/// Each value fills a pair of text fields (0/1, 2/3, 4/5, 6/7); slots 0/1 read Human only for
/// PlayerStatus.player and AI for any other status.
/// </summary>
public virtual  void updateDetailText(){
	if (selectedCustomLegend.playerStatus == PlayerStatus.player) {
		detailsText [0].text = "Human"; detailsText [1].text = "Human";
	}else {
		detailsText [0].text = "AI"; detailsText [1].text = "AI";
	}
	detailsText [2].text = "Team " + selectedCustomLegend.team.ToString (); detailsText [3].text = detailsText [2].text;
	if (selectedCustomLegend.legendPowers == LegendPowerSetting.normal) {
		detailsText [4].text = "额外津贴"; detailsText [5].text = "额外津贴";
	}else {
		detailsText [4].text = "取消津贴"; detailsText [5].text = "取消津贴";
	}
	detailsText [6].text = "障碍 +" + selectedCustomLegend.handicap.ToString (); detailsText [7].text = detailsText [6].text;
}


/// <summary>
/// Reopens story mission select for the slot stored in DB.lastStoryLegendSelected, without going
/// through legend select.
/// </summary>
public virtual  IEnumerator startCustomGame () {
	Vector3 tempV3;
	
	yield return new WaitForSeconds (.05f);
	
	partialDim = true;
	storyMode = true;
	challengeMode = false;
	generateValidLegendList ();
	selectedLegendSlot = DB.lastStoryLegendSelected;
	// After a first clear, advances the legend's last played story mission by one, stopping at the
	// last index: with 5 missions, 3 becomes 4, but at 4 nothing changes and firstClear stays
	// true.
	if (DB.firstClear && DB.legends [(int)DB.soloLegend].lastPlayedStoryMission < DB.legends [(int)DB.soloLegend].storyMissions.Length - 1) {
		DB.legends [(int)DB.soloLegend].lastPlayedStoryMission++;
		DB.firstClear = false;
	}
	showMissionSelect=true;
	tempV3=mapSelectMenuScaleRoot.localPosition; tempV3.z=0; mapSelectMenuScaleRoot.localPosition=tempV3;
	// The description window sits at x 0 for story; challenge mode moves it to x 50.
	tempV3=mapDescriptionWindow.localPosition; tempV3.x=0; mapDescriptionWindow.localPosition=tempV3;
	buildStoryModeMap ((int)validLegendList [selectedLegendSlot]);
}
/// <summary>
/// Same steps as startCustomGame but with challenge flags, the last challenge slot,
/// challengeMissions, and the description window at x 50.
/// </summary>
public virtual  IEnumerator hitChallenge(){
	Vector3 tempV3;
	yield return new WaitForSeconds (.05f);
	partialDim=true;
	storyMode = false;
	challengeMode = true;
	generateValidLegendList ();
	selectedLegendSlot = DB.lastChallengeLegendSelected;
	if (DB.firstClear && DB.legends [(int)DB.soloLegend].lastPlayedChallengeMission < DB.legends [(int)DB.soloLegend].challengeMissions.Length - 1) {
		DB.legends [(int)DB.soloLegend].lastPlayedChallengeMission++;
		DB.firstClear = false;
	}
	showMissionSelect=true;;
	tempV3=mapSelectMenuScaleRoot.localPosition; tempV3.z=0; mapSelectMenuScaleRoot.localPosition=tempV3;
	tempV3=mapDescriptionWindow.localPosition; tempV3.x=50; mapDescriptionWindow.localPosition=tempV3;
	buildStoryModeMap ((int)validLegendList [selectedLegendSlot]);
}

/// <summary>
/// Input stays locked on the resume branch because the scene is replaced after the 1 s wipe and
/// music fade.
/// </summary>
public virtual  IEnumerator hitStory(){
	storyMode=true;
	challengeMode = false;
	legendMode = false;
	lockInput = true;
	soundPool.Play (0);
	mainMenuButtons [0].press ();
	// A saved "SuspendStory" string is handed to DB as the map to load, so the game resumes
	// instead of opening legend select.
	if (PlayerPrefs.HasKey ("SuspendStory")){
		DB.victoryCondition = VictoryCondition.soloMission;
		DB.loadingSuspendedMap=true;
		DB.suspendedMap=PlayerPrefs.GetString ("SuspendStory");
		DB.levelToLoad=0;
		wipe=true;
		lockInput = true;
		fadeMusic = true;
		yield return new WaitForSeconds (1f);
		UnityEngine.SceneManagement.SceneManager.LoadScene ("main");
} else {
	// Dims and hides the main menu first, then after a further 0.15 s builds the legend list and
	// opens legend select at the last story slot.
	yield return new WaitForSeconds (.15f);
	partialDim=true;
	showMainMenu=false;
	yield return new WaitForSeconds (.15f);
	generateValidLegendList ();
	selectedLegendSlot = DB.lastStoryLegendSelected;
	updateLegendSelect ();
	showLegendSelect = true;
	lockInput = false;
		}
}
/// <summary>
/// Mirrors hitStory using the "SuspendChallenge" key, main menu button 1 and the last challenge
/// slot.
/// </summary>
public virtual  IEnumerator hitChallengeMain(){
	storyMode=false;
	legendMode = false;
	challengeMode = true;
	lockInput = true;
	soundPool.Play (0);
	mainMenuButtons[1].press ();
	if (PlayerPrefs.HasKey ("SuspendChallenge")){
		DB.victoryCondition = VictoryCondition.soloMission;
		DB.loadingSuspendedMap=true;
		DB.suspendedMap=PlayerPrefs.GetString ("SuspendChallenge");
		DB.levelToLoad=0;
		wipe=true;
		lockInput = true;
		fadeMusic = true;
		yield return new WaitForSeconds (1f);
			UnityEngine.SceneManagement.SceneManager.LoadScene ("main");
	} else {
		yield return new WaitForSeconds (.15f);
		partialDim = true;
		showMainMenu = false;
		yield return new WaitForSeconds (.15f);
		generateValidLegendList ();
		selectedLegendSlot = DB.lastChallengeLegendSelected;
		updateLegendSelect ();
		showLegendSelect = true;
		lockInput = false;
	}
}
/// <summary>
/// Waits 0.35 s for the swipe animation before changing the slot, with input locked throughout.
/// </summary>
public virtual  IEnumerator swipeRight(){
	lockInput = true;
	swipingRight = true;
	yield return new WaitForSeconds (.35f);
	// Moving past slot 0 wraps to the highest non-empty slot.
	selectedLegendSlot--;
	if (selectedLegendSlot < 0) {
		// Example: with list [A, B, empty, empty], slot 0 becomes -1 and wraps to 1.
		for (int i = validLegendList.Length - 1; i >= 0; i--) {
			if (validLegendList [i] != LegendEnum.empty) {
				selectedLegendSlot = i;
				break;
			}
		}
	}
	updateLegendSelect ();
	swipingRight = false;
	lockInput = false;
}
/// <summary>
/// The boost button is hidden and IAPbuttonState cleared up front, so only legend mode can show it
/// again below.
/// </summary>
public virtual  IEnumerator hitLegend(){
	Vector3 tempV3;
	tempV3=boostButton.localPosition; tempV3.y=-50; boostButton.localPosition=tempV3;
	IAPbuttonState = 0;
	lockInput = true;
	soundPool.Play (2);
	legendSelected = true;
	legendSelectPortraitRenderers [2].material.color = new Color (1, 1, 1, 1);
	yield return new WaitForSeconds (.3f);
	fadeMiddleLegend = true;
	yield return new WaitForSeconds (.3f);
	showLegendSelect = false;
	// Story and challenge each save the slot under their own PlayerPrefs key, so each mode
	// restores its own last legend; legend mode saves nothing and leaves DB.soloLegend unchanged.
	if (storyMode) {
		legendSelectMenuScaleRoot.localScale = new Vector3 (0, 0, 0);
		tempV3=legendSelectMenuScaleRoot.localPosition; tempV3.z=-15; legendSelectMenuScaleRoot.localPosition=tempV3;
		DB.soloLegend = validLegendList [selectedLegendSlot];
		DB.lastStoryLegendSelected = selectedLegendSlot;
		PlayerPrefs.SetInt ("StoryLegend", DB.lastStoryLegendSelected);
		PlayerPrefs.Save ();
		showMissionSelect = true;
		tempV3=selectMissionText.localPosition; tempV3.y=2.96f; selectMissionText.localPosition=tempV3;
		tempV3=mapDescriptionWindow.localPosition; tempV3.x=0; mapDescriptionWindow.localPosition=tempV3;
		tempV3=mapSelectMenuScaleRoot.localPosition; tempV3.z=0; mapSelectMenuScaleRoot.localPosition=tempV3;
		buildStoryModeMap ((int)validLegendList [selectedLegendSlot]);
	} else if (challengeMode) {
		legendSelectMenuScaleRoot.localScale = new Vector3 (0, 0, 0);
		tempV3=legendSelectMenuScaleRoot.localPosition; tempV3.z=-15; legendSelectMenuScaleRoot.localPosition=tempV3;
		DB.soloLegend = validLegendList [selectedLegendSlot];
		DB.lastChallengeLegendSelected = selectedLegendSlot;
		PlayerPrefs.SetInt ("ChallengeLegend", DB.lastChallengeLegendSelected);
		PlayerPrefs.Save ();
		showMissionSelect = true;
		tempV3=selectMissionText.localPosition; tempV3.y=2.96f; selectMissionText.localPosition=tempV3;
		tempV3=mapDescriptionWindow.localPosition; tempV3.x=50; mapDescriptionWindow.localPosition=tempV3;
		tempV3=mapSelectMenuScaleRoot.localPosition; tempV3.z=0; mapSelectMenuScaleRoot.localPosition=tempV3;
		buildStoryModeMap ((int)validLegendList [selectedLegendSlot]);
	} else if (legendMode) {
		tempV3=mapDescriptionWindow.localPosition; tempV3.x=0; mapDescriptionWindow.localPosition=tempV3;
		legendSelectMenuScaleRoot.localScale = new Vector3 (0, 0, 0);
		tempV3=legendSelectMenuScaleRoot.localPosition; tempV3.z=-15; legendSelectMenuScaleRoot.localPosition=tempV3;
		tempV3=selectMissionText.localPosition; tempV3.y=10f; selectMissionText.localPosition=tempV3;
		showMissionSelect = true;
		tempV3=mapSelectMenuScaleRoot.localPosition; tempV3.z=0; mapSelectMenuScaleRoot.localPosition=tempV3;
		buildStoryModeMap ((int)validLegendList [selectedLegendSlot]);
		// The boost button appears only while the legend is below DB.maxLevel, and takes the
		// legend's productID as its object name.
		if (DB.legends [(int)validLegendList [selectedLegendSlot]].level < DB.maxLevel) {
			IAPbuttonState = 1;
			tempV3=boostButton.localPosition; tempV3.y=2.91f; boostButton.localPosition=tempV3;
			boostButton.name = DB.legends [(int)validLegendList [selectedLegendSlot]].productID;
		}
	}
	lockInput = false;
}
/// <summary>
/// Builds the custom game preview once: one tile per grid cell at local (column, 0, row) under
/// customMapParent. Neighbours are linked in a second pass, once every tile exists.
/// </summary>
public virtual  void generateGrid(){
	for (int q = 0; q < grid.row.Length; q++) {
		for (int i = 0; i < grid.row[q].column.Length; i++) {
			tempGO = Instantiate(tilePrefab);
			tempGO.transform.parent = customMapParent;
			tempGO.transform.localPosition = new Vector3 (i, 0, q);
			tempTile = (Tile)tempGO.GetComponent (typeof(Tile));
			tempTile.menuBrain = this;
			tempTile.r = q;
			tempTile.c = i;
			grid.row[q].column[i] = tempTile;
		}
	}
	for (int q = 0; q < grid.row.Length; q++) {
		for (int i = 0; i < grid.row[q].column.Length; i++) {
			grid.row[q].column[i].findNeighbors_menu ();
		}
	}
}

/// <summary>
/// Shows the selected custom map in the preview: its borders, terrain and buildings, read from the
/// map string as loadMap reads it, scaled and centred between the two mapDisplayBounds markers.
/// </summary>
public virtual  void displayMap(){
	// Player counts other than 3 or 4 use twoPlayerMaps, and selectedMap must be a valid index
	// into whichever list is chosen.
	int whichMap = twoPlayerMaps [selectedMap];
	if (customPlayerCount == 3) {
		whichMap = threePlayerMaps [selectedMap];
	} else if (customPlayerCount == 4) {
		whichMap = fourPlayerMaps [selectedMap];
	}
	// The map string splits on '*': section 0 holds two digits per tile, section 1 holds the
	// borders as swX|swZ|neX|neZ, and section 3 holds building records; section 2 is not read
	// here.
	string[] sections = DB.maps [whichMap].terrain.Split ("*"[0]);
	string[] fields = sections [1].Split ("|"[0]);
	worldBorderSW.localPosition = new Vector3 (float.Parse (fields [0]), 0, float.Parse (fields [1]));
	worldBorderNE.localPosition = new Vector3 (float.Parse (fields [2]), 0, float.Parse (fields [3]));
	int thisTile = 0;
	for (int row = 0; row < grid.row.Length; row++) {
		for (int column = 0; column < grid.row[row].column.Length; column++) {
			tempTile = grid.row [row].column [column];
			// Tiles are read row by row, two characters each, so "31" gives terrain 3, variant 1;
			// section 0 needs at least twice as many digits as there are tiles.
			tempTile.terrain = (TerrainType)int.Parse (sections [0] [thisTile].ToString ());
			tempTile.variant = int.Parse (sections [0] [thisTile + 1].ToString ());
			thisTile += 2;
			// Buildings from the previous map are destroyed so switching maps does not stack them.
			if (tempTile.building) {
				Destroy (tempTile.building.gameObject);
				tempTile.building = null;
			}
		}
	}
	drawTerrain ();
	// An empty section would split into one empty field, which int.Parse rejects, so this check is
	// what lets a map have no buildings.
	if (sections [3] != string.Empty) {
		fields = sections [3].Split ("|"[0]);
		// Each record is five fields: row, column, building prefab index, faction, and a fifth
		// that is skipped here.
		for (int i = 0; i < fields.Length; i += 5) {
			tempTile = grid.row [int.Parse (fields [i])].column [int.Parse (fields [i + 1])];
			tempGO = Instantiate(buildingPrefabs[int.Parse(fields[i + 2])]);
			tempTile.building = (Building)tempGO.GetComponent (typeof(Building));
			tempTile.building.faction = int.Parse (fields [i + 3]);
			tempGO.transform.parent = tempTile.myTransform;
			tempGO.transform.localPosition = Vector3.zero;
		}
	}
	float mapWidth = worldBorderNE.localPosition.x - worldBorderSW.localPosition.x;
	float mapDepth = worldBorderNE.localPosition.z - worldBorderSW.localPosition.z;
	// Uses the smaller ratio so the whole map fits: bounds 10 wide and 6 deep with a 20 by 10 map
	// give min(0.5, 0.6) = 0.5.
	float scale = Mathf.Min ((mapDisplayBounds [1].position.x - mapDisplayBounds [0].position.x) / mapWidth, (mapDisplayBounds [1].position.z - mapDisplayBounds [0].position.z) / mapDepth);
	customMapParent.localScale = new Vector3 (scale, scale, scale);
	// Moves the parent so the scaled midpoint of the borders lands on the midpoint of the bounds;
	// with the bounds centred at 0, border midpoint (10, 0, 5) and scale 0.5, the parent goes to
	// (-5, 0, -2.5).
	customMapParent.position = (mapDisplayBounds [0].position + mapDisplayBounds [1].position) * 0.5f - (worldBorderSW.localPosition + worldBorderNE.localPosition) * 0.5f * scale;
}

/// <summary>
/// Music and sound volumes as percentages; each value is written to a pair of text fields.
/// </summary>
public virtual  void updateOptionsMenu(){
	// Volumes run from 0 to 1, so 0.75 shows as "75%".
	volumeText [0].text = Mathf.Round (DB.musicVolume * 100) + "%"; volumeText [1].text = volumeText [0].text;
	volumeText [2].text = Mathf.Round (DB.SFXVolume * 100) + "%"; volumeText [3].text = volumeText [2].text;
}

/// <summary>
/// Saves progress locally and, when the cloud database is ready, also as the cloud string, which
/// the cloud plug-in on DATABASE_CLOUD uploads.
/// </summary>
public virtual  void saveAndUpdateCloud(){
	// The local save happens whether or not the cloud is ready; the cloud branch saves again with
	// true and sends the resulting DB.cloudData.
	DB.save (false);
	if (DB_Cloud && DB_Cloud.cloudReady) {
		DB.save (true);
		DB_Cloud.cloudData = DB.cloudData;
		DB_Cloud.gameObject.SendMessage ("uploadCloudData", DB.cloudData);
	}
}

/// <summary>
/// Asks the cloud plug-in for the saved string; it answers through the CloudDataTransfer_Load
/// mailbox, which Update loads.
/// </summary>
public virtual  void grabCloudData(){
	if (DB_Cloud && DB_Cloud.cloudReady) {
		DB_Cloud.gameObject.SendMessage ("grabCloudData");
	}
}

/// <summary>
/// Fades each dialog portrait in or out at 3 alpha per second, greys the ones not speaking down to
/// half and eases every portrait back to its rest position.
/// </summary>
public virtual  void animatePortraits(){
	Color tempColor;
	Vector3 tempV3;
	for (int i = 0; i < portraitSlots.Length; i++) {
		tempColor = portraitSlots [i].rend.material.color;
		if (portraitSlots [i].activePortrait == CharacterPortraitEnum.empty) {
			// At 3 per second a full fade takes about a third of a second; the renderer turns off
			// once alpha reaches 0.
			tempColor.a = Mathf.Max (tempColor.a - Time.deltaTime * 3, 0);
			portraitSlots [i].rend.enabled = tempColor.a > 0;
		} else {
			tempColor.a = Mathf.Min (tempColor.a + Time.deltaTime * 3, 1);
			portraitSlots [i].rend.enabled = true;
		}
		if (portraitSlots [i].active) {
			tempColor.r = Mathf.Min (tempColor.r + Time.deltaTime * 3, 1);
		} else {
			tempColor.r = Mathf.Max (tempColor.r - Time.deltaTime * 3, 0.5f);
		}
		// Green and blue copy red, so the tint is always a grey between half and full brightness.
		tempColor.g = tempColor.r; tempColor.b = tempColor.r;
		portraitSlots [i].rend.material.color = tempColor;
		tempV3 = portraitSlots [i].tran.localPosition;
		// Lerping a fraction of the remaining distance each frame eases the portrait in; frames
		// longer than about 1/12 s push the factor past 1, and the portrait snaps straight to its
		// rest position.
		tempV3.x = Mathf.Lerp (tempV3.x, portraitSlots [i].defaultPosition, Time.deltaTime * 12);
		portraitSlots [i].tran.localPosition = tempV3;
	}
}
}
