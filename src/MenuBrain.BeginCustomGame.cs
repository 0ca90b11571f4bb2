/*
 * Checks the custom-game setup and, if it is valid, copies every slot's settings into the database
 * before loading the main scene. Teams are counted across the first customPlayerCount slots of
 * customGameLegends. The map is chosen from the list that matches the player count. The wipe,
 * music fade and input lock run for one second before the scene loads. An invalid setup only shows
 * a warning and plays a sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public partial class MenuBrain : MonoBehaviour {
	
	/************************************
	 * Button Functions                 *
	 ************************************/
	
	public IEnumerator beginCustomGame() {
		bool validGame = true;
		for (int i=0; i < countedTeams.Length; i++) {
			countedTeams[i] = false;
		}
		for (int i=0; i < 4; i++) {
			if (i < customPlayerCount) {
				// Team numbers start at 1. For example, teams 1, 1 and 2 mark entries 0 and 1, so
				// teamCount is 2.
				countedTeams[customGameLegends[i].team - 1] = true;
			}
		}
		int teamCount = 0;
		for (int i=0; i < countedTeams.Length; i++) {
			if (countedTeams[i]) {
				teamCount++;
			}
		}
		//A match needs at least two different teams
		if (teamCount == 1) {
			validGame = false;
		}
		
		if (validGame) {
			soundPool.Play(4);
			startCustomGameButton.press();
			// With any other player count, levelToLoad keeps its previous value.
			if (customPlayerCount == 2) {
				DB.levelToLoad = twoPlayerMaps[selectedMap];
			} else if (customPlayerCount == 3) {
				DB.levelToLoad = threePlayerMaps[selectedMap];
			} else if (customPlayerCount == 4) {
				DB.levelToLoad = fourPlayerMaps[selectedMap];
			}
			// A value of -1 for both chapters marks the match as neither story nor challenge.
			DB.activeStoryChapter = -1;
			DB.activeChallengeChapter = -1;
			DB.victoryCondition = VictoryCondition.lastTeamStanding;
			// All four slots are written. Slots past the player count are marked empty but still
			// pass on their legend, team and settings.
			for (int i=0; i < 4; i++) {
				DB.activeLegends[i] = customGameLegends[i].myLegend;
				if (i < customPlayerCount) {
					DB.activePlayers[i] = customGameLegends[i].playerStatus;
				} else {
					DB.activePlayers[i] = PlayerStatus.empty;
				}
				DB.activeTeams[i] = customGameLegends[i].team;
				DB.legendPowers[i] = customGameLegends[i].legendPowers;
				DB.handicap[i] = customGameLegends[i].handicap;
			}
			wipe = true;
			lockInput = true;
			fadeMusic = true;
			yield return new WaitForSeconds(1f);
			SceneManager.LoadScene("main");
		} else {
			// Sets the warning display value to 1.
			invalidGameWarning = 1f;
			soundPool.Play(5);
		}
	}
}
