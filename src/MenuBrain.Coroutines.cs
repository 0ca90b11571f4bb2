/*
 * Menu transitions for MenuBrain, written as hand-built generator state machines instead of C#
 * iterator blocks. Each public method creates a generator bound to the menu and returns a new
 * enumerator. That enumerator's MoveNext switches on _state: the default case runs the immediate
 * changes, Yield(n, WaitForSeconds) stores the next state so Unity's wait resumes at case n, and
 * case 1 is terminal. Most transitions set menu.lockInput while they run and clear it at the end.
 * Panels are shown or hidden by moving their roots along z or y, and IAPbuttonState (0, 1 or 2)
 * links centerIAPButton, executeIAP and cancelToLegendSelect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class MenuBrain : MonoBehaviour
{
	/// <summary>
	/// Each call builds a fresh generator and enumerator, so overlapping runs keep separate
	/// progress and position scratch values.
	/// </summary>
	public virtual IEnumerator cancelToMain()
	{
		return new CancelToMainCoroutine(this).GetEnumerator();
	}

	public virtual IEnumerator cancelToLegendSelect()
	{
		return new CancelToLegendSelectCoroutine(this).GetEnumerator();
	}

	public virtual IEnumerator centerIAPButton()
	{
		return new CenterIAPButtonCoroutine(this).GetEnumerator();
	}

	public virtual IEnumerator executeIAP()
	{
		return new ExecuteIAPCoroutine(this).GetEnumerator();
	}

	public virtual IEnumerator hitOptions()
	{
		return new HitOptionsCoroutine(this).GetEnumerator();
	}

	public virtual IEnumerator hitCustom()
	{
		return new HitCustomCoroutine(this).GetEnumerator();
	}

	public virtual IEnumerator hitCloud()
	{
		return new HitCloudCoroutine(this).GetEnumerator();
	}

	/// <summary>
	/// initialDelay is copied into the generator and then into the enumerator, which waits that
	/// many seconds before showing a toast.
	/// </summary>
	public virtual IEnumerator levelUpToast(float initialDelay)
	{
		return new LevelUpToastCoroutine(initialDelay, this).GetEnumerator();
	}

	internal sealed partial class CancelToMainCoroutine : GenericGenerator<WaitForSeconds>
	{
		/// <summary>
		/// The MenuBrain whose fields every step reads and writes; it is passed on to the
		/// enumerator.
		/// </summary>
		internal MenuBrain menu;

		public CancelToMainCoroutine(MenuBrain self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(menu);
		}

		internal sealed partial class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			/// <summary>
			/// Unity returns positions as Vector3 copies, so each change reads a copy into one of
			/// these fields, edits one component and writes it back.
			/// </summary>
			internal Vector3 customMapPosition;

			internal Vector3 customParentPosition;

			internal Vector3 optionsPosition;

			internal MenuBrain menu;

			public Enumerator(MenuBrain self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				// The starting state matches no listed case, so the first MoveNext runs the
				// default branch.
				switch (_state)
				{
				default:
					// Clears all three mode flags, so the next mode choice starts from a clean
					// state.
					menu.storyMode = false;
					menu.challengeMode = false;
					menu.legendMode = false;
					// Input stays locked until case 2 runs after the 0.15 s wait.
					menu.lockInput = true;
					menu.soundPool.Play(1);
					menu.mainMenuButtons[0].reset();
					menu.mainMenuButtons[1].reset();
					menu.mainMenuButtons[2].reset();
					menu.mainMenuButtons[3].reset();
					menu.mainMenuButtons[4].reset();
					menu.partialDim = false;
					menu.showLegendSelect = false;
					// The check has to come before showOptionsMenu is cleared below; otherwise the
					// options would never be saved.
					if (menu.showOptionsMenu)
					{
						menu.DB.saveOptionsOnly();
					}
					menu.showOptionsMenu = false;
					// hitCustom moves this root to z 0 when the custom setup opens; here it goes
					// back to -15.
					customMapPosition = menu.customMapRoot.localPosition;
					customMapPosition.z = -15;
					menu.customMapRoot.localPosition = customMapPosition;
					// The parent is moved through its world position, while hitSelectMap moves the
					// same transform through localPosition.
					customParentPosition = menu.customMapParent.position;
					customParentPosition.z = -50;
					menu.customMapParent.position = customParentPosition;
					menu.settingUpCustomGame = false;
					// hitOptions places the options root at z 0 when it opens; moving it to -50
					// undoes that.
					optionsPosition = menu.optionsRoot.localPosition;
					optionsPosition.z = -50;
					menu.optionsRoot.localPosition = optionsPosition;
					// Returns true with a 0.15 s wait; the next MoveNext resumes at case 2.
					return Yield(2, new WaitForSeconds(0.15f));
				case 2:
					menu.showMainMenu = true;
					menu.lockInput = false;
					// YieldDefault only records state 1; its result is ignored and the method
					// returns false, so the coroutine ends, and any later MoveNext also returns
					// false through case 1.
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class CancelToLegendSelectCoroutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuBrain menu;

		public CancelToLegendSelectCoroutine(MenuBrain self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal Vector3 pricePosition;

			internal Vector3 mapPosition;

			internal Vector3 chapterPosition;

			internal Vector3 legendSelectPosition;

			internal Vector3 mapSelectPosition;

			internal MenuBrain menu;

			public Enumerator(MenuBrain self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// State 2 is set by centerIAPButton while the purchase prompt is centred. In
					// that case cancel only backs out of the prompt and stays on the current
					// screen.
					if (menu.IAPbuttonState == 2.0f)
					{
						menu.soundPool.Play(1);
						// State 1 is also what a failed purchase leaves, so the next
						// centerIAPButton press shows the prompt again.
						menu.IAPbuttonState = 1;
						pricePosition = menu.priceRoot.localPosition;
						pricePosition.y = -50;
						menu.priceRoot.localPosition = pricePosition;
						// Puts the map back at y 0.7 and the chapter text at 0.41, the same values
						// executeIAP restores after a purchase.
						mapPosition = menu.missionMapRoot.localPosition;
						mapPosition.y = 0.7f;
						menu.missionMapRoot.localPosition = mapPosition;
						chapterPosition = menu.chapterTextRoot.localPosition;
						chapterPosition.y = 0.41f;
						menu.chapterTextRoot.localPosition = chapterPosition;
						menu.IAPCollisionC.enabled = false;
						// Unity's bool conversion is false for a missing or destroyed node, so the
						// description is only reprinted when a node is selected.
						if ((bool)menu.selectedMapNode)
						{
							// validLegendList[selectedLegendSlot] gives an index into DB.legends;
							// the node's myScore then selects the perk whose description is
							// reprinted.
							menu.mapTextPrint.printText(menu.DB.legends[(int)menu.validLegendList[menu.selectedLegendSlot]].perkList[menu.selectedMapNode.myScore].description);
							menu.chapterText[0].text = "Level " + menu.selectedMapNode.chapterNumber;
							menu.chapterText[1].text = menu.chapterText[0].text;
						}
					}
					else
					{
						menu.soundPool.Play(1);
						menu.lockInput = true;
						// The list is rebuilt before the slot is restored, so the saved slot is
						// read against the current list.
						menu.generateValidLegendList();
						if (menu.storyMode)
						{
							menu.selectedLegendSlot = menu.DB.lastStoryLegendSelected;
						}
						// Story is checked first, so if both mode flags were set the challenge
						// slot wins.
						if (menu.challengeMode)
						{
							menu.selectedLegendSlot = menu.DB.lastChallengeLegendSelected;
						}
						return Yield(2, new WaitForSeconds(0.1f));
					}
					// The prompt-cancel branch finishes on this first call without waiting.
					YieldDefault(1);
					break;
				case 2:
					// Shows legend select at full scale and z 0, and parks mission select at z
					// -15.
					menu.showLegendSelect = true;
					menu.legendSelectMenuScaleRoot.localScale = new Vector3(1, 1, 1);
					legendSelectPosition = menu.legendSelectMenuScaleRoot.localPosition;
					legendSelectPosition.z = 0;
					menu.legendSelectMenuScaleRoot.localPosition = legendSelectPosition;
					menu.showMissionSelect = false;
					mapSelectPosition = menu.mapSelectMenuScaleRoot.localPosition;
					mapSelectPosition.z = -15;
					menu.mapSelectMenuScaleRoot.localPosition = mapSelectPosition;
					menu.legendSelected = false;
					menu.fadeMiddleLegend = false;
					// Refreshes the legend display only after the slot and flags above are set.
					menu.updateLegendSelect();
					menu.lockInput = false;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class CenterIAPButtonCoroutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuBrain menu;

		public CenterIAPButtonCoroutine(MenuBrain self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal Vector3 pricePosition;

			internal Vector3 chapterPosition;

			internal Vector3 mapPosition;

			internal Vector3 cancelPosition;

			internal Vector3 hiddenPricePosition;

			internal Vector3 processingPosition;

			internal MenuBrain menu;

			public Enumerator(MenuBrain self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// Chapter text is cleared on both presses.
					menu.chapterText[0].text = string.Empty;
					menu.chapterText[1].text = string.Empty;
					menu.soundPool.Play(0);
					// A second press while the prompt is centred (state 2) starts the purchase.
					// The cancel button moves to y 100, the price moves away, and the processing
					// root takes the price's y of -0.497.
					if (menu.IAPbuttonState == 2.0f)
					{
						cancelPosition = menu.cancelButtonRoot.localPosition;
						cancelPosition.y = 100;
						menu.cancelButtonRoot.localPosition = cancelPosition;
						hiddenPricePosition = menu.priceRoot.localPosition;
						hiddenPricePosition.y = -50;
						menu.priceRoot.localPosition = hiddenPricePosition;
						processingPosition = menu.processingRoot.localPosition;
						processingPosition.y = -0.497f;
						menu.processingRoot.localPosition = processingPosition;
						menu.purchaseProcessing = true;
						menu.IAPButtonAnimation.press();
						// This branch ends on the first call with no wait; executeIAP later
						// handles the outcome.
						YieldDefault(1);
						break;
					}
					// First press: shows the price, pushes the chapter text and map up to y 50,
					// sets state 2 and prints the explanation text.
					pricePosition = menu.priceRoot.localPosition;
					pricePosition.y = -0.497f;
					menu.priceRoot.localPosition = pricePosition;
					chapterPosition = menu.chapterTextRoot.localPosition;
					chapterPosition.y = 50;
					menu.chapterTextRoot.localPosition = chapterPosition;
					menu.IAPbuttonState = 2;
					mapPosition = menu.missionMapRoot.localPosition;
					mapPosition.y = 50;
					menu.missionMapRoot.localPosition = mapPosition;
					menu.mapTextPrint.printText("这是一次@b 应用程序式购买@n 可以迅速提升你的@b 角色至@n 最大级, 解锁其全部能力.  再次点击按钮继续购买");
					// IAPCollisionC is enabled only in case 2, after the 0.1 s wait.
					return Yield(2, new WaitForSeconds(0.1f));
				case 2:
					menu.IAPCollisionC.enabled = true;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class ExecuteIAPCoroutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuBrain menu;

		public ExecuteIAPCoroutine(MenuBrain self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			/// <summary>
			/// boosterIndex persists across waits, so after each resume the loop continues from
			/// where it yielded.
			/// </summary>
			internal int boosterIndex;

			internal Vector3 boostedPosition;

			internal Vector3 cancelPosition;

			internal Vector3 processingPosition;

			internal Vector3 mapPosition;

			internal Vector3 chapterPosition;

			internal Color successColor;

			internal Vector3 resetPosition;

			internal Vector3 failCancelPosition;

			internal Vector3 failProcessingPosition;

			internal Vector3 failMapPosition;

			internal Vector3 failChapterPosition;

			internal Color failColor;

			internal MenuBrain menu;

			public Enumerator(MenuBrain self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				// State 1 returns false at once, so a finished enumerator does nothing more.
				case 1:
					return false;
				// Success after a prompt purchase: restores the cancel button, processing root,
				// map and chapter positions, resets IAPbuttonState to 0 and rebuilds the story map
				// for the selected legend.
				case 2:
					menu.soundPool.Play(4);
					cancelPosition = menu.cancelButtonRoot.localPosition;
					cancelPosition.y = 2.990995f;
					menu.cancelButtonRoot.localPosition = cancelPosition;
					menu.IAPButtonAnimation.reset();
					menu.purchaseProcessing = false;
					menu.IAPbuttonState = 0;
					processingPosition = menu.processingRoot.localPosition;
					processingPosition.y = -50;
					menu.processingRoot.localPosition = processingPosition;
					mapPosition = menu.missionMapRoot.localPosition;
					mapPosition.y = 0.7f;
					menu.missionMapRoot.localPosition = mapPosition;
					chapterPosition = menu.chapterTextRoot.localPosition;
					chapterPosition.y = 0.41f;
					menu.chapterTextRoot.localPosition = chapterPosition;
					menu.buildStoryModeMap((int)menu.validLegendList[menu.selectedLegendSlot]);
					menu.purchaseText.text = "购买成功！";
					menu.purchaseSuccess.enabled = true;
					successColor = menu.purchaseSuccess.material.color;
					// Success and failure both enable purchaseSuccess and set alpha 3; only
					// purchaseText differs.
					successColor.a = 3f;
					menu.purchaseSuccess.material.color = successColor;
					// Every resume case advances past the booster it handled before the loop
					// continues.
					boosterIndex++;
					break;
				// Restore success only resets the restore controls. The map and prompt are left
				// unchanged.
				case 3:
					menu.soundPool.Play(4);
					menu.restoringPurchases = false;
					menu.spinny2Renderer.enabled = false;
					menu.restoreButtonAnimation.reset();
					menu.restorePurchaseCollider.enabled = true;
					boosterIndex++;
					break;
				case 4:
					menu.soundPool.Play(5);
					failCancelPosition = menu.cancelButtonRoot.localPosition;
					failCancelPosition.y = 2.990995f;
					menu.cancelButtonRoot.localPosition = failCancelPosition;
					menu.IAPButtonAnimation.reset();
					menu.purchaseProcessing = false;
					// Failure leaves IAPbuttonState at 1 rather than 0, the same value cancel uses
					// when backing out of the prompt.
					menu.IAPbuttonState = 1;
					failProcessingPosition = menu.processingRoot.localPosition;
					failProcessingPosition.y = -50;
					menu.processingRoot.localPosition = failProcessingPosition;
					failMapPosition = menu.missionMapRoot.localPosition;
					failMapPosition.y = 0.7f;
					menu.missionMapRoot.localPosition = failMapPosition;
					failChapterPosition = menu.chapterTextRoot.localPosition;
					failChapterPosition.y = 0.41f;
					menu.chapterTextRoot.localPosition = failChapterPosition;
					menu.purchaseText.text = "购买失败！";
					menu.purchaseSuccess.enabled = true;
					failColor = menu.purchaseSuccess.material.color;
					failColor.a = 3f;
					menu.purchaseSuccess.material.color = failColor;
					boosterIndex++;
					break;
				case 5:
					menu.soundPool.Play(5);
					menu.restoringPurchases = false;
					menu.spinny2Renderer.enabled = false;
					menu.restoreButtonAnimation.reset();
					menu.restorePurchaseCollider.enabled = true;
					boosterIndex++;
					break;
				default:
					// The first call scans from booster 0.
					boosterIndex = 0;
					break;
				}
				// Booster i corresponds to DB.legends[i]. x above 0.5 applies a boost and x below
				// -0.5 reports a failure; either way x is reset to 0, so each mark is handled
				// once. Example: boosters at x 0, 1, -1 with state 2. Index 1 is boosted and the
				// coroutine yields to case 2, which sets the state to 0. Index 2 is then reset
				// without a failure message unless restoringPurchases is set.
				for (; boosterIndex < menu.boosters.Length; boosterIndex++)
				{
					if (menu.boosters[boosterIndex].position.x > 0.5f)
					{
						boostedPosition = menu.boosters[boosterIndex].position;
						boostedPosition.x = 0;
						menu.boosters[boosterIndex].position = boostedPosition;
						// The boosted legend is set to DB.maxLevel with xp 0, then perks are
						// unlocked and progress is saved before any wait.
						menu.DB.legends[boosterIndex].level = menu.DB.maxLevel;
						menu.DB.legends[boosterIndex].xp = 0;
						print("Boosting " + menu.DB.legends[boosterIndex].shortName);
						menu.DB.unlockPerks();
						menu.saveAndUpdateCloud();
						// With neither the prompt state nor restoringPurchases set, nothing is
						// shown and the loop goes on to the next booster in the same call.
						if (menu.IAPbuttonState == 2.0f)
						{
							return Yield(2, new WaitForSeconds(0.5f));
						}
						if (menu.restoringPurchases)
						{
							return Yield(3, new WaitForSeconds(0.5f));
						}
					}
					else if (menu.boosters[boosterIndex].position.x < -0.5f)
					{
						resetPosition = menu.boosters[boosterIndex].position;
						resetPosition.x = 0;
						menu.boosters[boosterIndex].position = resetPosition;
						if (menu.IAPbuttonState == 2.0f)
						{
							return Yield(4, new WaitForSeconds(0.5f));
						}
						if (menu.restoringPurchases)
						{
							return Yield(5, new WaitForSeconds(0.5f));
						}
					}
				}
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class HitOptionsCoroutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuBrain menu;

		public HitOptionsCoroutine(MenuBrain self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal Vector3 optionsPosition;

			internal MenuBrain menu;

			public Enumerator(MenuBrain self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					menu.lockInput = true;
					menu.soundPool.Play(0);
					menu.mainMenuButtons[4].press();
					// Saves before the options menu opens; cancelToMain saves only the options on
					// the way back.
					menu.DB.save(false);
					// Two 0.15 s waits: first the button press, then the dim and the hidden main
					// menu, and only then the options panel.
					return Yield(2, new WaitForSeconds(0.15f));
				case 2:
					menu.partialDim = true;
					menu.showMainMenu = false;
					return Yield(3, new WaitForSeconds(0.15f));
				case 3:
					// The options content is refreshed before the panel is flagged visible and
					// moved to z 0.
					menu.updateOptionsMenu();
					menu.lockInput = false;
					menu.showOptionsMenu = true;
					optionsPosition = menu.optionsRoot.localPosition;
					optionsPosition.z = 0;
					menu.optionsRoot.localPosition = optionsPosition;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class HitCustomCoroutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuBrain menu;

		public HitCustomCoroutine(MenuBrain self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal Vector3 customMapPosition;

			internal MenuBrain menu;

			public Enumerator(MenuBrain self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					menu.lockInput = true;
					menu.soundPool.Play(0);
					menu.mainMenuButtons[2].press();
					// A stored "SuspendCustom" map skips custom setup and resumes that match. It
					// sets last-team-standing victory, loads the map string, fades the music and
					// wipes, then loads scene "main" after 1 s.
					if (PlayerPrefs.HasKey("SuspendCustom"))
					{
						menu.DB.victoryCondition = VictoryCondition.lastTeamStanding;
						menu.DB.loadingSuspendedMap = true;
						menu.DB.suspendedMap = PlayerPrefs.GetString("SuspendCustom");
						menu.DB.levelToLoad = 0;
						menu.wipe = true;
						menu.lockInput = true;
						menu.fadeMusic = true;
						return Yield(2, new WaitForSeconds(1f));
					}
					// madeGrid makes generateGrid run at most once per MenuBrain.
					if (!menu.madeGrid)
					{
						menu.generateGrid();
						menu.madeGrid = true;
					}
					return Yield(3, new WaitForSeconds(0.15f));
				case 2:
					SceneManager.LoadScene("main");
					YieldDefault(1);
					break;
				case 3:
					menu.partialDim = true;
					menu.showMainMenu = false;
					return Yield(4, new WaitForSeconds(0.15f));
				// Unlocks input, brings the custom map root to z 0 (cancelToMain returns it to
				// -15), flags custom setup and draws the map.
				case 4:
					menu.lockInput = false;
					customMapPosition = menu.customMapRoot.localPosition;
					customMapPosition.z = 0;
					menu.customMapRoot.localPosition = customMapPosition;
					menu.settingUpCustomGame = true;
					menu.displayMap();
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class HitCloudCoroutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuBrain menu;

		public HitCloudCoroutine(MenuBrain self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuBrain menu;

			public Enumerator(MenuBrain self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					menu.lockInput = true;
					menu.soundPool.Play(4);
					menu.iCloudButton.press();
					// The button is reset and input unlocked after a fixed 0.5 s, independent of
					// any result from grabCloudData.
					menu.grabCloudData();
					return Yield(2, new WaitForSeconds(0.5f));
				case 2:
					menu.iCloudButton.reset();
					menu.lockInput = false;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class LevelUpToastCoroutine : GenericGenerator<WaitForSeconds>
	{
		internal float initialDelay;

		internal MenuBrain menu;

		public LevelUpToastCoroutine(float initialDelay, MenuBrain self_)
		{
			this.initialDelay = initialDelay;
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(initialDelay, menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal string legendName;

			internal int level;

			internal int previousLevel;

			internal int perkIndex;

			internal string perkDescription;

			internal float initialDelay;

			internal MenuBrain menu;

			public Enumerator(float initialDelay, MenuBrain self_)
			{
				this.initialDelay = initialDelay;
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					menu.lockInput = true;
					// Input stays locked for initialDelay seconds before any toast decision is
					// made.
					return Yield(2, new WaitForSeconds(initialDelay));
				case 2:
					// A pending unlock is shown only if that legend is still at level 0, and it
					// takes priority over level-up toasts. It sets level 1, shows the toast, uses
					// a separate message for index 8, clears the pending unlock and saves.
					if (menu.DB.unlockLegend != -1 && (menu.DB.legends[menu.DB.unlockLegend].level == 0.0f))
					{
						menu.toastTitleText[0].text = "Unlock!";
						menu.toastTitleText[1].text = "Unlock!";
						menu.DB.legends[menu.DB.unlockLegend].level = 1;
						menu.soundPool.Play(4);
						menu.toastAnimator.localScale = new Vector3(0, 0, 0);
						menu.showToastWindow = true;
						legendName = menu.DB.legends[menu.DB.unlockLegend].shortName;
						if (menu.DB.unlockLegend == 8.0f)
						{
							menu.toastField.printText("@b所有的传奇人物@n 都已解锁.  此外, 你可以在情景关w@b 玩任意的传奇角色.");
						}
						else
						{
							menu.toastField.printText("@b" + legendName + "@n 已在@b 挑战模式@n 和@b 做游戏中解锁.");
						}
						menu.DB.unlockLegend = -1;
						menu.DB.unlockPerks();
						menu.saveAndUpdateCloud();
					}
					else if (menu.DB.levelsGained > 0)
					{
						menu.toastTitleText[0].text = "升级！";
						menu.toastTitleText[1].text = "升级！";
						menu.soundPool.Play(4);
						menu.toastAnimator.localScale = new Vector3(0, 0, 0);
						menu.showToastWindow = true;
						level = menu.DB.legends[(int)menu.DB.soloLegend].level;
						previousLevel = level - menu.DB.levelsGained;
						perkIndex = menu.DB.legends[(int)menu.DB.soloLegend].perkOrder[previousLevel];
						perkDescription = menu.DB.legends[(int)menu.DB.soloLegend].perkList[perkIndex].description;
						menu.toastField.printText(perkDescription);
						menu.DB.levelsGained = menu.DB.levelsGained - 1;
					}
					// A pending unlock for a legend whose level is already non-zero is dropped
					// without a toast. In that case the level-up branch above may have run in this
					// same call.
					if (menu.DB.unlockLegend != -1 && (menu.DB.legends[menu.DB.unlockLegend].level != 0.0f))
					{
						menu.DB.unlockLegend = -1;
					}
					menu.lockInput = false;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class HitSelectMapCoroutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuBrain menu;

		public HitSelectMapCoroutine(MenuBrain self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal Vector3 customMapPosition;

			internal Vector3 customParentPosition;

			internal Vector3 detailsPosition;

			internal MenuBrain menu;

			public Enumerator(MenuBrain self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					menu.lockInput = true;
					menu.soundPool.Play(0);
					menu.selectMapButton.press();
					return Yield(2, new WaitForSeconds(0.15f));
				case 2:
					menu.selectMapButton.reset();
					customMapPosition = menu.customMapRoot.localPosition;
					customMapPosition.z = -50;
					menu.customMapRoot.localPosition = customMapPosition;
					// The parent is moved through localPosition here, while cancelToMain moves it
					// through world position.
					customParentPosition = menu.customMapParent.localPosition;
					customParentPosition.z = -50;
					menu.customMapParent.localPosition = customParentPosition;
					// Input is unlocked before the details root reaches z 0 and
					// updateCustomDetails refreshes it; all of this happens in the same MoveNext
					// call.
					menu.lockInput = false;
					detailsPosition = menu.customDetailsRoot.localPosition;
					detailsPosition.z = 0;
					menu.customDetailsRoot.localPosition = detailsPosition;
					menu.updateCustomDetails();
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}
}
