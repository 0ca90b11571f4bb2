/*
 * Runs MotherBrain's timed turn actions as step-by-step generator state machines. These cover
 * healing and buffing a unit, finishing human and AI unit purchases, opening and closing the
 * purchase menu, and the end-turn, save-and-exit and surrender buttons, plus the victory screen's
 * fields. Each outer class stores its arguments and builds a fresh Enumerator on every
 * GetEnumerator call. Each Enumerator's MoveNext switches on _state, does one step's work and
 * calls Yield with the next state and a WaitForSeconds, so Unity's coroutine runner pauses before
 * resuming at that state. YieldDefault(1) parks the machine in state 1, whose case only returns
 * false, and the steps share MotherBrain's flags such as combatInProgress, lockInput and the show*
 * switches.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public partial class MotherBrain : MonoBehaviour
{
	internal sealed partial class HealCoroutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		/// <summary>
		/// The four fields hold the constructor arguments until GetEnumerator copies them into a
		/// new Enumerator; attacker is the unit doing the healing and defender the unit whose
		/// health rises.
		/// </summary>
		internal Unit attacker;

		internal Unit defender;

		/// <summary>
		/// When true, the AI-only steps run: centring the camera on the attacker, calling
		/// calculateHealing, and the nextUnitDelay handoff at the end; when false,
		/// updateAvailableUnitCount runs instead.
		/// </summary>
		internal bool aiTriggered;

		internal MotherBrain brain;

		public HealCoroutine(Unit attacker, Unit defender, bool AItriggered, MotherBrain self_)
		{
			this.attacker = attacker;
			this.defender = defender;
			aiTriggered = AItriggered;
			brain = self_;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			// Every call builds a new Enumerator in its initial state, so enumerating twice
			// replays the whole heal rather than resuming a half-finished one.
			return new Enumerator(attacker, defender, aiTriggered, brain);
		}

		internal sealed partial class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			/// <summary>
			/// facingIndex and animatorIndex are loop counters kept as fields of the state machine
			/// and reused by the speed-up and reset loops.
			/// </summary>
			internal int facingIndex;

			internal int animatorIndex;

			/// <summary>
			/// Rolled in state 3 and used there for the defender's gain, the attacker's self heal
			/// and the floating numbers.
			/// </summary>
			internal int healAmount;

			internal Unit attacker;

			internal Unit defender;

			internal bool aiTriggered;

			internal MotherBrain brain;

			public Enumerator(Unit attacker, Unit defender, bool AItriggered, MotherBrain self_)
			{
				this.attacker = attacker;
				this.defender = defender;
				aiTriggered = AItriggered;
				brain = self_;
			}

			public override bool MoveNext()
			{
				// The default branch runs on the first MoveNext, since no Yield has set a state
				// yet; states 2, 3 and 4 are reached only through Yield, and state 1 is the
				// finished state.
				switch (_state)
				{
				default:
					brain.showBottomRight = false;
					// The hit effect point sits 3.2 units above the defender's transform.
					brain.hitEffectPosition = defender.myTransform.position + new Vector3(0f, 3.2f, 0f);
					// AI heals centre the camera and call calculateHealing before any animation; a
					// human-triggered heal skips both.
					if (aiTriggered)
					{
						brain.cameraCenter(attacker.myTransform.position);
						attacker.calculateHealing(defender);
					}
					// combatInProgress stays true until state 4 clears it, undo is disabled for
					// this action, and clearSteps runs before the attacker pops up.
					brain.combatInProgress = true;
					brain.undoAvailable = false;
					brain.clearSteps();
					brain.assistTextEffect.Stop();
					// The damage preview window is parked at the fixed position (-10, 0, -10) for
					// the rest of the action.
					brain.damagePreviewWindow.position = new Vector3(-10f, 0f, -10f);
					attacker.popUp();
					// Every animator on every facing plays at double speed during the heal; state
					// 4 sets each one back to 1.
					for (facingIndex = 0; facingIndex < attacker.facings.Length; facingIndex++)
					{
						for (animatorIndex = 0; animatorIndex < attacker.facings[facingIndex].animator.Length; animatorIndex++)
						{
							attacker.facings[facingIndex].animator[animatorIndex].speed = 2f;
						}
					}
					// Vector3.Angle gives the unsigned 0–180 degree angle between +z and the
					// direction to the defender. At 45 or less the attacker faces north; at 135 or
					// less it faces east if the defender has a strictly larger x, or west if
					// strictly smaller; anything else, including a mid angle with equal x, gives
					// south. Example: offset (2, 0, 1) gives about 63.4 degrees with larger x, so
					// east.
					if (!(Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0f, 0f, 1f)) > 45f))
					{
						attacker.jiggle("assistN");
						attacker.facingDirection = FacingDirection.north;
					}
					else if (!(Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0f, 0f, 1f)) > 135f) && !(defender.myTransform.position.x <= attacker.myTransform.position.x))
					{
						attacker.jiggle("assistE");
						attacker.facingDirection = FacingDirection.east;
					}
					else if (!(Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0f, 0f, 1f)) > 135f) && !(defender.myTransform.position.x >= attacker.myTransform.position.x))
					{
						attacker.jiggle("assistW");
						attacker.facingDirection = FacingDirection.west;
					}
					else
					{
						attacker.jiggle("assistS");
						attacker.facingDirection = FacingDirection.south;
					}
					// Runs after facingDirection is set so the shown art matches the chosen
					// direction.
					attacker.updateFacingArt();
					// Yield records 2 as the state to resume in and hands back a 0.2 second wait.
					return Yield(2, new WaitForSeconds(0.2f));
				// Reached only after YieldDefault(1); any further MoveNext returns false without
				// side effects.
				case 1:
					return false;
				case 2:
					// The sound depends on whether the defender is mechanical; global effect 12
					// then plays at the defender.
					if (defender.isMechanical)
					{
						brain.soundPool.Play(37);
					}
					else
					{
						brain.soundPool.Play(9);
					}
					brain.globalEffects[12].Play(defender.myTransform.position);
					// After another 0.1 seconds, state 3 applies the heal.
					return Yield(3, new WaitForSeconds(0.1f));
				case 3:
					defender.jiggle("pulse");
					// The int overload of Random.Range excludes its upper bound, so the +1 makes
					// maxPotential reachable: min 10 and max 20 give 10 to 20.
					healAmount = UnityEngine.Random.Range(attacker.minPotential, attacker.maxPotential + 1);
					// Range(1, 101) yields 1 to 100, so instantHealChance acts as a percentage: at
					// 25, rolls of 1 to 25 succeed. Success sets the amount that brings health to
					// exactly 100, so health 40 gives 60, and a chance of 0 skips the roll.
					if (attacker.instantHealChance > 0 && UnityEngine.Random.Range(1, 101) <= attacker.instantHealChance)
					{
						healAmount = 100 - defender.health;
					}
					defender.health += healAmount;
					defender.updateHealthBar();
					// With snakeOilOnHeal the heal also oils the defender as BuffCoroutine does.
					// The movement bonus is added only when snakeOilTurns is 0, so oiling an
					// already oiled unit refreshes turns and power without stacking movement.
					if (attacker.snakeOilOnHeal)
					{
						if (defender.snakeOilTurns == 0 && defender.bonusMovementWhileOiled > 0)
						{
							defender.movementRange += defender.bonusMovementWhileOiled;
						}
						defender.snakeOilTurns = attacker.snakeOilBaseTurns;
						defender.snakeOilPower = attacker.snakeOilBasePower;
					}
					// The self heal runs only for a positive bonusSelfHeal; the attacker gains
					// healAmount times bonusSelfHeal, cast back to int, so 30 at 0.5 adds 15.
					if (!(attacker.bonusSelfHeal <= 0))
					{
						attacker.health = (int)(attacker.health + healAmount * attacker.bonusSelfHeal);
						attacker.updateHealthBar();
					}
					// Both text entries get the same number before the healing popup plays at the
					// defender.
					brain.healingNumbersText[0].text = healAmount.ToString();
					brain.healingNumbersText[1].text = healAmount.ToString();
					brain.healingNumbers.Play(defender.myTransform.position);
					// A 0.5 second hold before state 4 restores both units.
					return Yield(4, new WaitForSeconds(0.5f));
				case 4:
					// popDown pairs with the popUp from the first step, and every animator returns
					// to normal speed.
					attacker.popDown();
					for (facingIndex = 0; facingIndex < attacker.facings.Length; facingIndex++)
					{
						for (animatorIndex = 0; animatorIndex < attacker.facings[facingIndex].animator.Length; animatorIndex++)
						{
							attacker.facings[facingIndex].animator[animatorIndex].speed = 1f;
						}
					}
					brain.combatInProgress = false;
					// A UnityEngine.Object converts to false once destroyed, so facing and turn
					// cleanup are skipped for a unit that no longer exists.
					if ((bool)attacker)
					{
						attacker.facingDirection = attacker.restingFacing;
						attacker.updateFacingArt();
						// A valentine attacker with bonus turns is not marked done; instead it
						// loses canAssistHumans and healer and its bonusTurns drop to 0, so it can
						// act again but not heal. Otherwise its turn ends and its freeze coroutine
						// starts.
						if (attacker.valentine && attacker.bonusTurns > 0)
						{
							attacker.canAssistHumans = false;
							attacker.healer = false;
							attacker.bonusTurns = 0;
						}
						else
						{
							attacker.turnDone = true;
							brain.StartCoroutine_Auto(attacker.freeze(0f));
						}
					}
					if ((bool)defender)
					{
						defender.facingDirection = defender.restingFacing;
						defender.updateFacingArt();
					}
					// AI turns clear the selection and raise nextUnitDelay to at least 0.35
					// seconds, keeping any larger value; human turns recount the available units
					// instead.
					if (aiTriggered)
					{
						brain.selectedUnit = null;
						if (!(brain.nextUnitDelay >= 0.35f))
						{
							brain.nextUnitDelay = 0.35f;
						}
					}
					else
					{
						brain.updateAvailableUnitCount();
					}
					// YieldDefault(1) moves to the finished state; returning false ends the
					// coroutine in this same step with no further wait.
					YieldDefault(1);
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class BuffCoroutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		/// <summary>
		/// Same fields as HealCoroutine; here the attacker applies snake oil to the defender
		/// instead of a rolled heal.
		/// </summary>
		internal Unit attacker;

		internal Unit defender;

		internal bool aiTriggered;

		internal MotherBrain brain;

		public BuffCoroutine(Unit attacker, Unit defender, bool AItriggered, MotherBrain self_)
		{
			this.attacker = attacker;
			this.defender = defender;
			aiTriggered = AItriggered;
			brain = self_;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			// A fresh Enumerator each call, so every enumeration replays the full buff.
			return new Enumerator(attacker, defender, aiTriggered, brain);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal int facingIndex;

			internal int animatorIndex;

			internal Unit attacker;

			internal Unit defender;

			internal bool aiTriggered;

			internal MotherBrain brain;

			public Enumerator(Unit attacker, Unit defender, bool AItriggered, MotherBrain self_)
			{
				this.attacker = attacker;
				this.defender = defender;
				aiTriggered = AItriggered;
				brain = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					brain.showBottomRight = false;
					brain.hitEffectPosition = defender.myTransform.position + new Vector3(0f, 3.2f, 0f);
					// Setup matches the heal's first step, except that AI mode only centres the
					// camera and calls no healing calculation.
					if (aiTriggered)
					{
						brain.cameraCenter(attacker.myTransform.position);
					}
					brain.combatInProgress = true;
					brain.undoAvailable = false;
					brain.clearSteps();
					brain.assistTextEffect.Stop();
					brain.damagePreviewWindow.position = new Vector3(-10f, 0f, -10f);
					attacker.popUp();
					for (facingIndex = 0; facingIndex < attacker.facings.Length; facingIndex++)
					{
						for (animatorIndex = 0; animatorIndex < attacker.facings[facingIndex].animator.Length; animatorIndex++)
						{
							attacker.facings[facingIndex].animator[animatorIndex].speed = 2f;
						}
					}
					// Same four-way facing choice as in HealCoroutine: north up to 45 degrees from
					// +z, east or west up to 135 by the sign of the x difference, south otherwise.
					if (!(Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0f, 0f, 1f)) > 45f))
					{
						attacker.jiggle("assistN");
						attacker.facingDirection = FacingDirection.north;
					}
					else if (!(Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0f, 0f, 1f)) > 135f) && !(defender.myTransform.position.x <= attacker.myTransform.position.x))
					{
						attacker.jiggle("assistE");
						attacker.facingDirection = FacingDirection.east;
					}
					else if (!(Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0f, 0f, 1f)) > 135f) && !(defender.myTransform.position.x >= attacker.myTransform.position.x))
					{
						attacker.jiggle("assistW");
						attacker.facingDirection = FacingDirection.west;
					}
					else
					{
						attacker.jiggle("assistS");
						attacker.facingDirection = FacingDirection.south;
					}
					attacker.updateFacingArt();
					return Yield(2, new WaitForSeconds(0.2f));
				case 1:
					return false;
				case 2:
					// The buff always uses sound 38 and global effect 13, whatever kind of unit
					// the defender is.
					brain.soundPool.Play(38);
					brain.globalEffects[13].Play(defender.myTransform.position);
					return Yield(3, new WaitForSeconds(0.1f));
				case 3:
					defender.jiggle("pulse");
					// The movement bonus applies only to a defender that is not already oiled;
					// turns and power are overwritten with the attacker's base values either way.
					if (defender.snakeOilTurns == 0 && defender.bonusMovementWhileOiled > 0)
					{
						defender.movementRange += defender.bonusMovementWhileOiled;
					}
					defender.snakeOilTurns = attacker.snakeOilBaseTurns;
					defender.snakeOilPower = attacker.snakeOilBasePower;
					// A positive snakeOilHealing adds a flat amount of health, with no random
					// roll.
					if (attacker.snakeOilHealing > 0)
					{
						defender.health += attacker.snakeOilHealing;
						defender.updateHealthBar();
					}
					return Yield(4, new WaitForSeconds(0.5f));
				case 4:
					attacker.popDown();
					for (facingIndex = 0; facingIndex < attacker.facings.Length; facingIndex++)
					{
						for (animatorIndex = 0; animatorIndex < attacker.facings[facingIndex].animator.Length; animatorIndex++)
						{
							attacker.facings[facingIndex].animator[animatorIndex].speed = 1f;
						}
					}
					brain.combatInProgress = false;
					if ((bool)attacker)
					{
						attacker.facingDirection = attacker.restingFacing;
						attacker.updateFacingArt();
						// The buff always ends the attacker's turn when it still exists; there is
						// no valentine exception here.
						attacker.turnDone = true;
						brain.StartCoroutine_Auto(attacker.freeze(0f));
					}
					if ((bool)defender)
					{
						defender.facingDirection = defender.restingFacing;
						defender.updateFacingArt();
					}
					// Same AI handoff as the heal: clear the selection and keep at least a 0.35
					// second delay, or recount units for a human.
					if (aiTriggered)
					{
						brain.selectedUnit = null;
						if (!(brain.nextUnitDelay >= 0.35f))
						{
							brain.nextUnitDelay = 0.35f;
						}
					}
					else
					{
						brain.updateAvailableUnitCount();
					}
					YieldDefault(1);
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class FinalizePurchaseCoroutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		/// <summary>
		/// Works entirely through brain: selectedUnit is the bought unit standing on its building's
		/// tile and selectedTile is where it walks.
		/// </summary>
		internal MotherBrain brain;

		public FinalizePurchaseCoroutine(MotherBrain self_)
		{
			brain = self_;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(brain);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal MotherBrain brain;

			public Enumerator(MotherBrain self_)
			{
				brain = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// Money is indexed by activeFaction - 1 because factions are numbered from 1,
					// so faction 2 pays truePrice out of money[1].
					brain.clearSteps();
					brain.money[brain.activeFaction - 1] -= brain.truePrice;
					brain.soundPool.Play(39);
					brain.selectedUnit.myTile.building.jiggle("pulse");
					// The unit is unlinked from the building tile before the master array refresh
					// and snapped to that tile's position, so the walk starts from the building.
					brain.selectedUnit.myTile.unit = null;
					brain.lockInput = true;
					brain.UpdateMasterUnitArray();
					brain.selectedUnit.myTransform.position = brain.selectedUnit.myTile.myTransform.position;
					// After 0.1 seconds, state 2 starts the walk.
					return Yield(2, new WaitForSeconds(0.1f));
				case 1:
					return false;
				case 2:
					brain.moveInProgress = true;
					// The first path entry is set to selectedTile before walkPath starts; the tile
					// and unit links are updated right after, so selectedTile holds the unit while
					// the walk animation still runs.
					brain.selectedUnit.animationPath[0] = brain.selectedTile;
					brain.selectedUnit.walkPath();
					brain.selectedTile.unit = brain.selectedUnit;
					brain.selectedUnit.myTile = brain.selectedTile;
					YieldDefault(1);
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class FinalizeAIPurchaseCoroutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		/// <summary>
		/// Unit and destination are passed in, unlike the human version, which reads
		/// brain.selectedUnit and brain.selectedTile.
		/// </summary>
		internal Unit unit;

		internal Tile tileToWalkTo;

		internal MotherBrain brain;

		public FinalizeAIPurchaseCoroutine(Unit theUnit, Tile tileToWalkTo, MotherBrain self_)
		{
			unit = theUnit;
			this.tileToWalkTo = tileToWalkTo;
			brain = self_;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(unit, tileToWalkTo, brain);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal Unit unit;

			internal Tile tileToWalkTo;

			internal MotherBrain brain;

			public Enumerator(Unit theUnit, Tile tileToWalkTo, MotherBrain self_)
			{
				unit = theUnit;
				this.tileToWalkTo = tileToWalkTo;
				brain = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// The first step does nothing but wait 0.1 seconds.
					return Yield(2, new WaitForSeconds(0.1f));
				case 1:
					return false;
				case 2:
					brain.moveInProgress = true;
					// Only sets the first path entry and starts the walk; no money or tile links
					// change in this coroutine.
					unit.animationPath[0] = tileToWalkTo;
					unit.walkPath();
					YieldDefault(1);
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class OpenUnitPurchaseUICoroutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal Building building;

		internal MotherBrain brain;

		public OpenUnitPurchaseUICoroutine(Building whichBuilding, MotherBrain self_)
		{
			building = whichBuilding;
			brain = self_;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(building, brain);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			/// <summary>
			/// slotCount counts filled purchase slots and decides the row layout; unitAllowed is
			/// the verdict for the current candidate.
			/// </summary>
			internal int slotCount;

			internal int unitIndex;

			internal bool unitAllowed;

			internal int index;

			internal int prefabIndex;

			internal LegendEnum legend;

			internal Building building;

			internal MotherBrain brain;

			public Enumerator(Building whichBuilding, MotherBrain self_)
			{
				building = whichBuilding;
				brain = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// Clears consideringPurchase and the slot count, enters purchase mode and
					// centres the camera on the selected tile, then waits 0.2 seconds before
					// filling slots.
					brain.consideringPurchase = null;
					slotCount = 0;
					brain.soundPool.Play(2);
					building.jiggle("pulse");
					brain.unitPurchaseMode = true;
					brain.showBottomRight = false;
					brain.cameraCenter(brain.selectedTile.myTransform.position);
					return Yield(2, new WaitForSeconds(0.2f));
				case 1:
					return false;
				case 2:
					brain.showCancelButton = true;
					brain.unitPurchaseAnchor.localScale = new Vector3(0.8f, 0.8f, 0.8f);
					// For each buildable unit, every permission entry is scanned; the unit is
					// allowed if any entry for the same type permits the active faction, read at
					// index activeFaction - 1. A type with no matching entry is skipped.
					for (unitIndex = 0; unitIndex < building.buildableUnits.Length; unitIndex++)
					{
						unitAllowed = false;
						for (index = 0; index < brain.unitPermissions.Length; index++)
						{
							if (building.buildableUnits[unitIndex] == brain.unitPermissions[index].whichUnit && brain.unitPermissions[index].allowed[brain.activeFaction - 1] == true)
							{
								unitAllowed = true;
							}
						}
						if (!unitAllowed)
						{
							continue;
						}
						// The enum value is used directly as an index into unitPreviews.
						prefabIndex = (int)building.buildableUnits[unitIndex];
						// The buildable LEGEND type is replaced by the faction's legend prefab, which is
						// offered only if it builds at this building type and the faction has no
						// living legend unit already.
						if (prefabIndex == (int)UnitType.LEGEND)
						{
							// The faction's legend selects a prefab index through DB.legends; the
							// building and living-legend checks below can still reject it.
							legend = brain.legends[brain.activeFaction - 1];
							prefabIndex = brain.DB.legends[(int)legend].unitPrefab;
							if (building.buildingType != brain.unitPreviews[prefabIndex].buildsAt)
							{
								unitAllowed = false;
							}
							// Any living unit of the active faction flagged as legend blocks the
							// offer; null or destroyed entries fail the bool check and are
							// skipped.
							for (index = 0; index < brain.masterUnitArray.Length; index++)
							{
								if ((bool)brain.masterUnitArray[index] && brain.masterUnitArray[index].faction == brain.activeFaction && brain.masterUnitArray[index].legend)
								{
									unitAllowed = false;
								}
							}
						}
						if (unitAllowed)
						{
							// Slots are filled in order with no gaps, so slotCount is also the
							// next free slot.
							brain.unitPurchaseSlots[slotCount].claimPreview(brain.unitPreviews[prefabIndex], brain.activeFaction);
							slotCount++;
						}
					}
					// Up to six slots sit in one row at z 0.69, centred with x = -(slotCount - 1)
					// * 0.75: four slots give -2.25 and one gives 0.
					if (slotCount <= 6)
					{
						Vector3 firstRowPosition = brain.firstRow.localPosition;
						firstRowPosition.z = 0.69f;
						brain.firstRow.localPosition = firstRowPosition;
						firstRowPosition = brain.firstRow.localPosition;
						firstRowPosition.x = 0 - (slotCount - 1) * 0.75f;
						brain.firstRow.localPosition = firstRowPosition;
					}
					else
					{
						// With more than six, the first row moves to z 1.274999 at x -3.75, the
						// six-slot value, and the second row is centred on the rest: nine slots
						// give -(9 - 7) * 0.75 = -1.5.
						Vector3 firstRowPosition = brain.firstRow.localPosition;
						firstRowPosition.z = 1.274999f;
						brain.firstRow.localPosition = firstRowPosition;
						firstRowPosition = brain.firstRow.localPosition;
						firstRowPosition.x = -3.75f;
						brain.firstRow.localPosition = firstRowPosition;
						Vector3 secondRowPosition = brain.secondRow.localPosition;
						secondRowPosition.x = 0 - (slotCount - 7) * 0.75f;
						brain.secondRow.localPosition = secondRowPosition;
					}
					// The anchor's scale ends at zero as the window flag is raised, replacing the
					// 0.8 set at the start of this step.
					brain.unitPurchaseAnchor.localScale = new Vector3(0f, 0f, 0f);
					brain.showUnitPurchaseWindow = true;
					YieldDefault(1);
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class CloseUnitPurchaseUICoroutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal MotherBrain brain;

		public CloseUnitPurchaseUICoroutine(MotherBrain self_)
		{
			brain = self_;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(brain);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal MotherBrain brain;

			public Enumerator(MotherBrain self_)
			{
				brain = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// All purchase UI flags are cleared at once, then a 0.15 second wait.
					brain.soundPool.Play(1);
					brain.recruitTextEffect.Stop();
					brain.showCancelButton = false;
					brain.showUnitPurchaseWindow = false;
					brain.showUnitPrice = false;
					brain.showDescriptionWindow = false;
					return Yield(2, new WaitForSeconds(0.15f));
				case 1:
					return false;
				case 2:
					// Only a positive anchor scale is shrunk to 0.0001; a zero scale is left as it
					// is. Purchase mode is cleared last.
					if (!(brain.unitPurchaseAnchor.localScale.x <= 0))
					{
						brain.unitPurchaseAnchor.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
					}
					brain.unitPurchaseMode = false;
					YieldDefault(1);
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class HitEndTurnCoroutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal MotherBrain brain;

		public HitEndTurnCoroutine(MotherBrain self_)
		{
			brain = self_;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(brain);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal MotherBrain brain;

			public Enumerator(MotherBrain self_)
			{
				brain = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// Input stays locked while end-turn button 0 shows its press for 0.3 seconds.
					brain.lockInput = true;
					brain.soundPool.Play(0);
					brain.menuButtons[0].press();
					return Yield(2, new WaitForSeconds(0.3f));
				case 1:
					return false;
				case 2:
					// Input is unlocked before changeControl(false) starts as a separate
					// coroutine, which is not awaited, so this enumerator finishes right away.
					brain.lockInput = false;
					brain.StartCoroutine_Auto(brain.changeControl(false));
					brain.cornerMenuOpen = false;
					brain.showObjectives = false;
					YieldDefault(1);
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class HitSaveAndExitCoroutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal MotherBrain brain;

		public HitSaveAndExitCoroutine(MotherBrain self_)
		{
			brain = self_;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(brain);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal MotherBrain brain;

			public Enumerator(MotherBrain self_)
			{
				brain = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					brain.lockInput = true;
					brain.soundPool.Play(2);
					brain.menuButtons[1].press();
					// Fades screen and music and starts saveMap as a separate coroutine; the fixed
					// 1.2 second wait is the only pause before the suspend key is written.
					brain.fade = true;
					brain.fadeMusic = true;
					brain.StartCoroutine_Auto(brain.saveMap());
					return Yield(2, new WaitForSeconds(1.2f));
				case 1:
					return false;
				case 2:
					// A chapter index of -1 means no chapter is active; story is checked first,
					// then challenge, otherwise custom, and editorMap is stored under the matching
					// key. PlayerPrefs.Save writes the keys to disk.
					if (brain.DB.activeStoryChapter != -1)
					{
						PlayerPrefs.SetString("SuspendStory", brain.DB.editorMap);
					}
					else if (brain.DB.activeChallengeChapter != -1)
					{
						PlayerPrefs.SetString("SuspendChallenge", brain.DB.editorMap);
					}
					else
					{
						PlayerPrefs.SetString("SuspendCustom", brain.DB.editorMap);
					}
					PlayerPrefs.Save();
					return Yield(3, new WaitForSeconds(0.2f));
				case 3:
					// After a further 0.2 seconds the goToMain scene loads.
					SceneManager.LoadScene("goToMain");
					YieldDefault(1);
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class HitSurrenderCoroutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal MotherBrain brain;

		public HitSurrenderCoroutine(MotherBrain self_)
		{
			brain = self_;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(brain);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal MotherBrain brain;

			public Enumerator(MotherBrain self_)
			{
				brain = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// In a story or challenge game, surrender sets defeat and finishes in this
					// first step, with no fade or scene change here.
					if (brain.DB.activeStoryChapter != -1 || brain.DB.activeChallengeChapter != -1)
					{
						brain.lockInput = true;
						brain.soundPool.Play(2);
						brain.menuButtons[2].press();
						brain.defeat = true;
						brain.cornerMenuOpen = false;
						brain.showObjectives = false;
						YieldDefault(1);
						return false;
					}
					// In a custom game, the screen fades, the SuspendCustom key is deleted so that
					// map cannot be resumed, and goToMain loads after 1.1 seconds.
					brain.menuButtons[2].press();
					brain.lockInput = true;
					brain.soundPool.Play(2);
					brain.fade = true;
					brain.fadeMusic = true;
					brain.cornerMenuOpen = false;
					brain.showObjectives = false;
					PlayerPrefs.DeleteKey("SuspendCustom");
					return Yield(2, new WaitForSeconds(1.1f));
				case 1:
					return false;
				case 2:
					SceneManager.LoadScene("goToMain");
					YieldDefault(1);
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed partial class VictoryScreenCoroutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal bool win;

		internal MotherBrain brain;

		public VictoryScreenCoroutine(bool win, MotherBrain self_)
		{
			win = win;
			brain = self_;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			// A new Enumerator each call, carrying the stored win flag and brain.
			return new Enumerator(win, brain);
		}

		[System.Serializable]
		internal sealed partial class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal int starCount;

			internal int xpGain;

			internal Dictionary<string, object> analyticsData;

			internal AudioClip resultMusic;

			internal bool win;

			internal MotherBrain brain;

			public Enumerator(bool win, MotherBrain self_)
			{
				win = win;
				brain = self_;
			}
		}
	}
}
