/*
 * Runs the end-of-match flow and a few per-frame helpers for the game controller. Portrait
 * textures for the level's cinematics, the chosen legends and the briefing are loaded once into
 * the shared portraitTextures cache. checkForDefeat marks a faction's slot in players as defeated,
 * and checkForVictory reads those slots against the map's victory condition, possibly starting the
 * victory cinematic. The victoryScreen coroutine scores the mission, saves the best score and
 * plays the music, sounds, stars and XP bar; when no XP is shown it schedules releaseToMenu. Unit
 * cycling, the fast-forward toggle and cash-gain display are also here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;


public partial class MotherBrain : MonoBehaviour
{
	/// <summary>
	/// Fills portraitTextures, indexed by CharacterPortraitEnum, from three sources: every
	/// cinematic listed for the map, each legend slot, and the briefing cinematic. A slot is loaded
	/// through Resources.Load only while it is still null, so a portrait used many times is read
	/// once. Nothing is loaded in editorMode.
	/// </summary>
	public virtual void preloadPortraits()
	{
		if (!editorMode) {
			int h = 0;
			// Each map cinematic entry points to a cinematic in DB.cinematics; every step's
			// portrait commands are walked.
			while (h < DB.maps[DB.levelToLoad].cinematics.Length) {
			int i = DB.maps[DB.levelToLoad].cinematics[h].whichCinematic;
				int j = 0;
				while (j < DB.cinematics[i].steps.Length) {
					int k = 0;
					while (k < DB.cinematics[i].steps[j].portraitCommands.Length) {
						// The empty portrait has no texture to load and is skipped.
						if (DB.cinematics[i].steps[j].portraitCommands[k].whichPortrait != CharacterPortraitEnum.empty && portraitTextures[(int)DB.cinematics[i].steps[j].portraitCommands[k].whichPortrait] == null) {
							portraitTextures[(int)DB.cinematics[i].steps[j].portraitCommands[k].whichPortrait] = (Texture2D)Resources.Load(DB.portraits[(int)DB.cinematics[i].steps[j].portraitCommands[k].whichPortrait].texturePath);
						}
                        k++;
					};
                    j++;
				};
                h++;
			};

			/*LEGEND PORTRAITS*/
			h = 0;
			while (h < legends.Length) {
				if (legends[h] != LegendEnum.empty) {//game crashes if this spot in the array was never filled with a legend
					// The legend's portrait enum doubles as the index into both portraitTextures
					// and DB.portraits.
					CharacterPortraitEnum orangeName = DB.legends[(int)legends[h]].portrait;
					if (portraitTextures[(int)orangeName] == null) {
						portraitTextures[(int)orangeName] = (Texture2D)Resources.Load(DB.portraits[(int)orangeName].texturePath);
					}
				}
                h++;
			};

			/*BRIEFING PORTRAITS*/
			if (DB.maps[DB.levelToLoad].firstCinematic != -1) {
				int i = DB.maps[DB.levelToLoad].firstCinematic;
				int j = 0;
				while (j < DB.cinematics[i].steps.Length) {
					int k = 0;
					while (k < DB.cinematics[i].steps[j].portraitCommands.Length) {
						if (DB.cinematics[i].steps[j].portraitCommands[k].whichPortrait != CharacterPortraitEnum.empty && portraitTextures[(int)DB.cinematics[i].steps[j].portraitCommands[k].whichPortrait] == null) {
							portraitTextures[(int)DB.cinematics[i].steps[j].portraitCommands[k].whichPortrait] = (Texture2D)Resources.Load(DB.portraits[(int)DB.cinematics[i].steps[j].portraitCommands[k].whichPortrait].texturePath);
						}
                        k++;
					};
                    j++;
				};
			}
		}
    }

    /// <summary>
    /// Places each label on the grid tile stored in cinematicTiles, using x as the row and y as the
    /// column. A tile of (-1,-1) marks an unused entry, and that label, like every label when show
    /// is false, is moved to the fixed point (-10,0,-10).
    /// </summary>
    public virtual void updateCinematicTileLabels(bool show)
	{
		int i = 0;
		while (i < cinematicTiles.Length) {
			if (show) {
				if (cinematicTiles[i] == new Vector2(-1, -1)) {
					cinematicTileLabels[i].position = new Vector3(-10,0,-10);
				} else {
					cinematicTileLabels[i].position = grid.row[(int)cinematicTiles[i].x].column[(int)cinematicTiles[i].y].myTransform.position;
				}
			} else {
				cinematicTileLabels[i].position = new Vector3(-10,0,-10);
			}
            i++;
        };
    }

    /// <summary>
    /// Every object tagged "Unit" is expected to carry a Unit component. Defenders are frozen only
    /// while paintMode is defend; every other unit, and all units in other modes, are thawed.
    /// </summary>
    public virtual void displayDefenders()
	{
		GameObject[] obj = null;
		obj = GameObject.FindGameObjectsWithTag("Unit");
		Unit[] unit = new Unit[obj.Length];
		int i = 0;
		while (i < obj.Length) {
			unit[i] = (Unit)obj[i].GetComponent(typeof(Unit));
			if (unit[i].defending && paintMode == PaintMode.defend) {
				StartCoroutine(unit[i].freeze(0));
			} else {
				unit[i].thaw();
			}
            i++;
        };
    }

    /// <summary>
    /// Resetting the step to 0 before executeCinematicStep makes the chosen cinematic start from
    /// its first step.
    /// </summary>
    public virtual void forceCinematic(int whichOne)
	{
		cinematicMode = true;
		currentCinematicStep = 0;
		activeCinematic = whichOne;
		executeCinematicStep();
    }

    /// <summary>
    /// A faction counts as defeated when none of its units in masterUnitArray has health above 0;
    /// destroyed or null entries are skipped. Factions are 1-based while players is 0-based, so
    /// faction 2 writes players[1]. The status is only ever set here, never cleared, and an empty
    /// array marks the faction defeated.
    /// </summary>
    public virtual void checkForDefeat(int whichFaction)
	{
        bool dead = true;

        foreach (Unit g in masterUnitArray)
        {
            if (g)
            {
                if (g.faction == whichFaction)
                {
                    if (g.health > 0)
                    {
                        dead = false;
                    }
                }
            }
        }

        if (dead)
		{
			players[whichFaction-1] = PlayerStatus.defeated;
		}
	}

	public virtual void checkForVictory()
	{
		// countedTeam is always true, so the team tally below counts the true entries.
		bool countedTeam = true;
		// Victory is tested before defeat in each branch, so if both sides are down in the same
		// check, victory wins. players[0], faction 1's slot, losing sets defeat.
		if (DB.victoryCondition == VictoryCondition.soloMission) {
			if (players[1] == PlayerStatus.defeated) {
				victory = true;
				int i = 0;
				// Only the first cinematic flagged onVictory is started; setting i to Length makes
				// the following i++ end the loop.
				while (i < DB.maps[DB.levelToLoad].cinematics.Length) {
					if (DB.maps[DB.levelToLoad].cinematics[i].onVictory) {
						currentCinematicStep = 0;
						playingFinalCinematic = true;
						cinematicMode = true;
						activeCinematic = DB.maps[DB.levelToLoad].cinematics[i].whichCinematic;
						executeCinematicStep();
						i = DB.maps[DB.levelToLoad].cinematics.Length;
					}
                    i++;
                };
			} else if (players[0] == PlayerStatus.defeated) {
				defeat = true;
			}
		} else if (DB.victoryCondition == VictoryCondition.defeat2and4) {
			// This condition needs factions 2 and 4 defeated; faction 3's status is ignored.
			if (players[1] == PlayerStatus.defeated && players[3] == PlayerStatus.defeated) {
				victory = true;
				int i = 0;
				while (i < DB.maps[DB.levelToLoad].cinematics.Length) {
					if (DB.maps[DB.levelToLoad].cinematics[i].onVictory) {
						currentCinematicStep = 0;
						playingFinalCinematic = true;
						cinematicMode = true;
						activeCinematic = DB.maps[DB.levelToLoad].cinematics[i].whichCinematic;
						executeCinematicStep();
						i = DB.maps[DB.levelToLoad].cinematics.Length;
					}
                    i++;
                };
			} else if (players[0] == PlayerStatus.defeated) {
				defeat = true;
			}
		} else if (DB.victoryCondition == VictoryCondition.defeatAll) {
			/*
			kill all
			*/
			if (players[1] == PlayerStatus.defeated && players[2] == PlayerStatus.defeated && players[3] == PlayerStatus.defeated) {
				victory = true;
				int i = 0;
				while (i < DB.maps[DB.levelToLoad].cinematics.Length) {
					if (DB.maps[DB.levelToLoad].cinematics[i].onVictory) {
						currentCinematicStep = 0;
						playingFinalCinematic = true;
						cinematicMode = true;
						activeCinematic = DB.maps[DB.levelToLoad].cinematics[i].whichCinematic;
						executeCinematicStep();
						i = DB.maps[DB.levelToLoad].cinematics.Length;
					}
                    i++;
                };
			} else if (players[0] == PlayerStatus.defeated) {
				defeat = true;
			}
		} else if (DB.victoryCondition == VictoryCondition.lastTeamStanding) {
			// Rebuilds countedTeams from scratch, marking the team of every slot still held by a
			// player or AI; teams holds 1-based numbers. Example: teams {1,1,2,2} with slots 2 and
			// 3 defeated and 4 defeated leaves only team 1 marked, so the total is 1 and victory
			// is set. This branch never sets defeat or starts a cinematic.
			int i = 0;
			while (i < countedTeams.Length) {
				countedTeams[i] = false;
				i++;
			};
			i = 0;
			while (i < players.Length) {
				if (players[i] == PlayerStatus.player || players[i] == PlayerStatus.AI) {
					countedTeams[teams[i]-1] = true;
				}
				i++;
			};
			int totalActiveTeams = 0;
			i = 0;
			while (i < countedTeams.Length) {
				if (countedTeams[i] == countedTeam) {
					totalActiveTeams++;
				}
                i++;
            };
			if (totalActiveTeams == 1) {
				victory = true;
			}
		}
	}

	/// <summary>
	/// Chapter numbers select the legend to unlock on a story win. Chapter 24 also sets
	/// thanksforplaying, but only the first time, because the storyvictory key stays in PlayerPrefs
	/// afterwards.
	/// </summary>
	public IEnumerator victoryScreen(bool win)
	{
		/*if story chapter, unlock legends under certain conditions*/
		if (DB.activeStoryChapter != -1 && win != false) {
			if (DB.activeStoryChapter == 3) {
				DB.unlockLegend = 3;
			} else if (DB.activeStoryChapter == 5) {
				DB.unlockLegend = 5;
			} else if (DB.activeStoryChapter == 7) {
				DB.unlockLegend = 4;
			} else if (DB.activeStoryChapter == 17) {
				DB.unlockLegend = 6;
			} else if (DB.activeStoryChapter == 18) {
				DB.unlockLegend = 7;
			} else if (DB.activeStoryChapter == 24) {
				DB.unlockLegend = 8;
				if (PlayerPrefs.HasKey("storyvictory") == false) {
					PlayerPrefs.SetInt("storyvictory", 1);
					DB.thanksforplaying = true;
				}
			}
			// The transform's x is set to a chapter-specific value from 1 to 6 while y and z are
			// kept.
			if (DB.activeStoryChapter == 1) {
				achievementCommunication.position = new Vector3(1, achievementCommunication.position.y, achievementCommunication.position.z);
			} else if (DB.activeStoryChapter == 10) {
				achievementCommunication.position = new Vector3(2, achievementCommunication.position.y, achievementCommunication.position.z);
			} else if (DB.activeStoryChapter == 14) {
				achievementCommunication.position = new Vector3(3, achievementCommunication.position.y, achievementCommunication.position.z);
			} else if (DB.activeStoryChapter == 21) {
				achievementCommunication.position = new Vector3(4, achievementCommunication.position.y, achievementCommunication.position.z);
			} else if (DB.activeStoryChapter == 24) {
				achievementCommunication.position = new Vector3(5, achievementCommunication.position.y, achievementCommunication.position.z);
			}
		} else if (DB.activeChallengeChapter != -1) {
			if (win) {
				achievementCommunication.position = new Vector3(6, achievementCommunication.position.y, achievementCommunication.position.z);
			}
		}
		// Deletes the suspended-session key for the mode that just ended; a custom game is
		// anything that is neither story nor challenge.
		if (DB.activeStoryChapter != -1) {
			PlayerPrefs.DeleteKey("SuspendStory");
		} else if (DB.activeChallengeChapter != -1) {
			PlayerPrefs.DeleteKey("SuspendChallenge");
		} else {
			PlayerPrefs.DeleteKey("SuspendCustom");
		}
		int tempScore = 0;
        int earnedXP = 0;
        
		// A win in story or challenge starts at one star and adds one for deaths within
		// allowedDeaths and one for rounds within allowedTurns. Example: 2 deaths with 1 allowed
		// and round 8 with 10 allowed gives 2. Custom games and losses stay at 0.
		if (win) {
			/*mission goals*/
			if (DB.activeStoryChapter != -1 || DB.activeChallengeChapter != -1) {
				tempScore = 1;
				/*no deaths*/
				if (deathsByPlayer <= DB.maps[DB.levelToLoad].allowedDeaths) {
					tempScore ++;
				}
				/*on time*/
				if (currentRound <= DB.maps[DB.levelToLoad].allowedTurns) {
					tempScore ++;
				}
			}
		}
		/*xp*/
		if (DB.activeStoryChapter != -1 || DB.activeChallengeChapter != -1) {
			// XP is 5 per kill in story or challenge, even on a loss, so 7 kills give 35; custom
			// games give none.
			earnedXP = killsByPlayer * 5;
		} else {
			earnedXP = 0;
        }

		// A score of 0 hides all three star holes.
		if (tempScore == 0) {
			starHoles[0].enabled = false;
			starHoles[1].enabled = false;
			starHoles[2].enabled = false;
		} else {
			/*save score*/
			if (DB.activeStoryChapter != -1) {
				// Scores are kept per legend in legends[0]'s record, with missions indexed by
				// chapter minus one. Only an improvement is saved. When the old score was 0 the
				// mission counts as a first clear: 100 bonus XP and an analytics event named after
				// the chapter.
				if (DB.legends[(int)legends[0]].storyMissions[DB.activeStoryChapter-1].score < tempScore) {
					if (DB.legends[(int)legends[0]].storyMissions[DB.activeStoryChapter-1].score == 0) {
						DB.firstClear = true;
						earnedXP += 100;
						Dictionary<string, object> parameters = new Dictionary<string, object>();
						parameters.Add("Deaths", deathsByPlayer);
						parameters.Add("TurnsTaken", currentRound);
						parameters.Add("Legend", (int)legends[0]);
						Analytics.CustomEvent("Story_" + DB.activeStoryChapter, parameters);
					}
					DB.legends[(int)legends[0]].storyMissions[DB.activeStoryChapter-1].score = tempScore;
				}
			} else if (DB.activeChallengeChapter != -1) {
				if (DB.legends[(int)legends[0]].challengeMissions[DB.activeChallengeChapter-1].score < tempScore) {
					if (DB.legends[(int)legends[0]].challengeMissions[DB.activeChallengeChapter-1].score == 0) {
						DB.firstClear = true;
						earnedXP += 100;
						Dictionary<string, object> parameters = new Dictionary<string, object>();
						parameters.Add("Deaths", deathsByPlayer);
						parameters.Add("TurnsTaken", currentRound);
						parameters.Add("Legend", (int)legends[0]);
						Analytics.CustomEvent("Challenge_" + DB.activeChallengeChapter, parameters);
					}
					DB.legends[(int)legends[0]].challengeMissions[DB.activeChallengeChapter-1].score = tempScore;
				}
			}
		}
		/*music*/
		AudioClip theClip;

		if (win) {
			victoryText[0].text = "Victory!";
			theClip = (AudioClip)Resources.Load("Music/win");
		} else {
			victoryText[0].text = "Defeat";
			// On defeat both text layers are shifted down by 0.4 and the second one repeats the
			// first one's text.
			victoryText[0].transform.localPosition = new Vector3(victoryText[0].transform.localPosition.x, victoryText[0].transform.localPosition.y - (float)0.4, victoryText[0].transform.localPosition.z);
			victoryText[1].transform.localPosition = new Vector3(victoryText[1].transform.localPosition.x, victoryText[1].transform.localPosition.y - (float)0.4, victoryText[1].transform.localPosition.z);
			theClip = (AudioClip)Resources.Load("Music/lose");
		}
		victoryText[1].text = victoryText[0].text;

		showTopLeft = false;
		showBottomRight = false;

		musicSpeaker.Stop();
		musicSpeaker.loop = false;
		musicSpeaker.clip = theClip;
		// Example: master 1 and music 0.8 give a volume of 0.28.
		musicSpeaker.volume = 1.0f * DB.masterVolume * DB.musicVolume * (float)0.35;
		musicSpeaker.Play();

		float rollOut = (float)0.32;
		victoryScreenRoot.localPosition = new Vector3(victoryScreenRoot.localPosition.x, rollOut, victoryScreenRoot.localPosition.z);

		victoryScreenAnimation.Play("start",0,0);

		// The waits space the pooled sounds into a fixed sequence after the panel animation
		// starts.
		yield return new WaitForSeconds(0.38f);

		soundPool.Play(4);
		yield return new WaitForSeconds(0.15f);
		soundPool.Play(41);
		yield return new WaitForSeconds(0.15f);
		soundPool.Play(13);
		yield return new WaitForSeconds(0.15f);
		soundPool.Play(42);

		yield return new WaitForSeconds(0.05f);
		soundPool.Play(4);
		yield return new WaitForSeconds(0.15f);
		soundPool.Play(43);

		yield return new WaitForSeconds(0.8f);
		// One star per point is revealed, with 0.2 seconds between them.
		if (tempScore > 0) {
			soundPool.Play(44);
			stars[0].enabled = true;
			starGlows[0].enabled = true;

			yield return new WaitForSeconds(0.2f);
		}
		if (tempScore > 1) {
			soundPool.Play(44);
			stars[1].enabled = true;
			starGlows[1].enabled = true;

			yield return new WaitForSeconds(0.2f);
		}
		if (tempScore > 2) {
			soundPool.Play(44);
			stars[2].enabled = true;
			starGlows[2].enabled = true;
		}

		// The XP bar appears only when XP was earned and the legend is below DB.maxLevel; neededXP
		// comes from levelUpTable at level minus one.
		if (earnedXP > 0 && DB.legends[(int)legends[0]].level < DB.maxLevel) {
			yield return new WaitForSeconds(0.5f);
			showXPBar = true;
			currentXP = DB.legends[(int)legends[0]].xp;
			neededXP = DB.levelUpTable[DB.legends[(int)legends[0]].level-1];
			xpBars[1].localScale = new Vector3(0, xpBars[1].localScale.y, xpBars[1].localScale.z);
			// xpBars[0] shows the progress before this match, and xpBars[1] the progress after it.
			xpBars[0].localScale = new Vector3(currentXP / neededXP, xpBars[0].localScale.y, xpBars[0].localScale.z);

			yield return new WaitForSeconds(1);
			soundPool.Play(44);
			currentXP = currentXP + earnedXP;
			xpBars[1].localScale = new Vector3(currentXP / neededXP, xpBars[1].localScale.y, xpBars[1].localScale.z);
			// The gained bar is clamped to a full width of 1 when the new total passes the level
			// threshold.
			if (!(xpBars[1].localScale.x <= 1)) {
				xpBars[1].localScale = new Vector3(1, xpBars[1].localScale.y, xpBars[1].localScale.z);
			}
			animateXPBar = true;
			xpGainTextTran.localScale = new Vector3(0.2f,0.2f,0.2f);
			xpGainTextTran.localPosition = new Vector3(xpGainTextTran.localPosition.x, (float)0.57, xpGainTextTran.localPosition.z);
			xpGainText[0].text = "+" + earnedXP + "xp";
			xpGainText[1].text = xpGainText[0].text;

			yield return new WaitForSeconds(0.8f);
			// After 0.8 seconds the gain text is moved to y = -3.
			xpGainTextTran.localPosition = new Vector3(xpGainTextTran.localPosition.x, -3, xpGainTextTran.localPosition.z);
		} else {
			// With no XP bar to show, the return to the menu starts after 2 seconds.
			StartCoroutine(releaseToMenu(2));
        }
	}

	/// <summary>
	/// After the delay it sets fade, then waits 1.2 seconds before loading. It flags which mode is
	/// being returned from and loads "thanks" when thanksforplaying is set, otherwise "goToMain".
	/// </summary>
	public IEnumerator releaseToMenu(float timeDelay)
	{
		yield return new WaitForSeconds(timeDelay);
		fade = true;
		yield return new WaitForSeconds(1.2f);
    	if (DB.activeStoryChapter != -1) {
			DB.returningFromStoryMode = true;
		} else if (DB.activeChallengeChapter != -1) {
			DB.returningFromChallengeMode = true;
		}
		if (DB.thanksforplaying) {
			SceneManager.LoadScene("thanks");
		} else {
			SceneManager.LoadScene("goToMain");
	    }
	}

	/// <summary>
	/// Cycles through masterUnitArray starting just after lastSelectedArrayMember and wrapping at
	/// the end, checking at most Length entries. It picks the first existing unit of activeFaction
	/// whose turn is not done. Example: with 5 units and last index 3 it checks 4,0,1,2,3. Setting
	/// i to Length stops the scan after a selection.
	/// </summary>
	public virtual void selectNextUnit()
	{
		int i = 0;
		while (i < masterUnitArray.Length) {
			lastSelectedArrayMember ++;
			if (lastSelectedArrayMember >= masterUnitArray.Length) {
				lastSelectedArrayMember = 0;
			}
			if (masterUnitArray[lastSelectedArrayMember]) {
				if (masterUnitArray[lastSelectedArrayMember].turnDone == false) {
					if (masterUnitArray[lastSelectedArrayMember].faction == activeFaction) {
						selectedTile = masterUnitArray[lastSelectedArrayMember].myTile;
						selectUnitInTile(true);
                        cameraCenter(selectedTile.myTransform.position);
						tileSelectEffect.Play(selectedTile.myTransform.position);
						i = masterUnitArray.Length;
					}
				}
			}
            i++;
        };
    }
	
	/// <summary>
	/// Sets each movement sound's volume to zero and stops it.
	/// </summary>
	public virtual void stopAllMovementSounds()
	{
		int i = 0;
		while (i < movementSound.Length) {
			movementSound[i].volume = 0;
			movementSound[i].Stop();
            i++;
        };
    }

	/// <summary>
	/// Reads input every call, and acts only on the frame a touch ends, when the count drops from
	/// above 0 to 0. On macOS editor and player builds, mouse button 0 is read as one touch and the
	/// mouse position is tracked.
	/// </summary>
	public virtual void FastForwardCommand()
	{
		bool wasTouching = false;
		if (TouchCount > 0) {
			wasTouching = true;
		}
		previousFrameTouchCount = TouchCount;
		TouchCount = 0;
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
			if (Input.GetMouseButton(0)) {
				TouchCount = 1;
			}
			TouchPosition = Input.mousePosition;
		} else {
			TouchCount = Input.touchCount;
		}
		bool released = false;
		if (wasTouching && TouchCount == 0) {
			released = true;
		}
		if (TouchCount > 0) {
			if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.OSXPlayer) {
				// The last touch position is kept, so the raycast on release uses the point where
				// the finger lifted.
				TouchPosition = Input.GetTouch(0).position;
			}
		} else if (TouchCount == 0) {
			if (released) {
				ray = cameraLens.ScreenPointToRay(TouchPosition);
				// A hit on any menu-layer object within 10 units, except the one named "next",
				// toggles timeScale between 1 and 2.5. Any other scale is left unchanged.
				if (Physics.Raycast(ray, out hit, 10, menuMask)) {
					Transform touched = hit.transform;
					if (touched.name != "next") {
						if (Time.timeScale == 1f) {
							soundPool.Play(0);
							Time.timeScale = 2.5f;
						} else if (Time.timeScale == 2.5f) {
							soundPool.Play(1);
							Time.timeScale = 1f;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// For the active faction it waits 0.5 seconds and shows the gain with a pulse, swapping
	/// renderers 0/1 off and 2/3 on for 0.6 seconds. Other factions only hear the sound.
	/// </summary>
	public IEnumerator showCashGained(int howMuch, int whichFaction)
	{/*display amountATM gained in each player's region while recording it*/
		if (whichFaction == activeFaction) {
			yield return new WaitForSeconds(0.5f);
			soundPool.Play(39);
			cashText[2].text = "+$" + howMuch;
			cashText[3].text = cashText[2].text;
			cashRenderers[0].enabled = false;
			cashRenderers[1].enabled = false;
			cashRenderers[2].enabled = true;
			cashRenderers[3].enabled = true;
			cashAnimator.Play("pulse",0,0);
			yield return new WaitForSeconds(0.6f);
			cashRenderers[0].enabled = true;
			cashRenderers[1].enabled = true;
			cashRenderers[2].enabled = false;
			cashRenderers[3].enabled = false;
		} else {
			soundPool.Play(39);
		}
		// The money is added after the display finishes, about 1.1 seconds later for the active
		// faction and at once for the others; whichFaction is 1-based.
		money[whichFaction-1] += howMuch;
	}
}
