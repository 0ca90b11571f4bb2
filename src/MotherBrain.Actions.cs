/*
 * Shows a preview window for cliff, heal, buff and capture targets, and runs the timed coroutines
 * that carry out captures, unit combat, cliff destruction and healing that costs the healer's own
 * health. The con methods read selectedTile and selectedUnit, place the preview on the target
 * tile, mirror it near the right screen edge and fill its three text labels. The action coroutines
 * first park the preview off at (-10, 0, -10), set combatInProgress, turn off undo and clear
 * steps, then wait on animation delays between visual beats and health changes. Most of them end
 * by marking the acting unit done and freezing it. For AI turns they then clear selectedUnit and
 * raise nextUnitDelay; for player turns they refresh the available unit count. heal and buff hand
 * their work to separate coroutine classes.
 */
using UnityEngine;
using System.Collections;

public partial class MotherBrain : MonoBehaviour
{
	/// <summary>
	/// Sets up the preview for destroying a cliff. It uses the attack backdrop and the even
	/// material set (0, 2, 4) and shows the fixed word "Destroy" instead of a number, so no damage
	/// calculation runs.
	/// </summary>
	public virtual  void conCliff ()
	{
		Vector3 textCenterPosition;
		textCenterPosition = damagePreviewTextCenter.localPosition;
		textCenterPosition.x = 0.02f;
		damagePreviewTextCenter.localPosition = textCenterPosition;
		damagePreviewTextCenter.localScale
		= new Vector3 ( 0.92f,  0.92f,  0.92f);
		// The tile is kept in conningCliff. Unlike the unit and building previews, this one stores
		// no attackingUnit or attackingBuilding.
		conningCliff = selectedTile;
		waitTextEffect.Stop ();
		undoTextEffect.Stop ();
		moveTextEffect.Stop ();
		attackTextEffect.Play (selectedTile.myTransform.position );
		soundPool.Play (2);
		damagePreviewWindow.position = selectedTile.myTransform.position;
		damagePreviewRenderer.sprite = damagePreviewBackdrops[ 0];
		damageNumberRenderers[ 0] .material = damageNumberMaterials[ 0];
		damageNumberRenderers[ 1] .material = damageNumberMaterials[ 2];
		damageNumberRenderers[ 2] .material = damageNumberMaterials[ 4];
		bool flipped;
		flipped = false;
		Vector3 cameraBoundaries;
		// Viewport x 0.8 is 80% of the way across the screen, and z 10 is the distance from the
		// camera at which the point is projected into the world. Only the resulting world x is
		// compared.
		cameraBoundaries = cameraLens.ViewportToWorldPoint ( new Vector3 ( 0.8f,  0,  10.0f));
		// A target at or past the 80% line gets a mirrored window. For example, if that line maps
		// to world x 14, a tile at x 15 flips and a tile at x 13 does not.
		if ((selectedTile.myTransform.position.x >= cameraBoundaries.x)) {
			flipped = true;
		}
		// Both branches write the sign and size of x explicitly, because the previous preview may
		// have left the window mirrored. The text group's magnitude (0.92 here) matches the scale
		// set on the text center above.
		if (flipped) {
			Vector3 windowScale;
			windowScale = damagePreviewWindow.localScale;
			windowScale.x = - 1;
			damagePreviewWindow.localScale = windowScale;
			Vector3 textGroupScale;
			textGroupScale = damagePreviewTextGroup.localScale;
			textGroupScale.x = - 0.92f;
			damagePreviewTextGroup.localScale = textGroupScale;
		} else {
			Vector3 windowScale;
			windowScale = damagePreviewWindow.localScale;
			windowScale.x = 1;
			damagePreviewWindow.localScale = windowScale;
			Vector3 textGroupScale;
			textGroupScale = damagePreviewTextGroup.localScale;
			textGroupScale.x = 0.92f;
			damagePreviewTextGroup.localScale = textGroupScale;
		}
		// Restarting "pulse" at normalized time 0 replays the animation from its start even if a
		// previous preview is still pulsing.
		damagePreviewAnimator.Play ( "pulse", 0,  0);
		// The same string goes into all three labels. They differ only in the materials assigned
		// above.
		damagePreviewText[ 0] .text = "Destroy";
		damagePreviewText[ 1] .text = damagePreviewText[ 0] .text;
		damagePreviewText[ 2] .text = damagePreviewText[ 0] .text;
		// damagePreviewFlashTimer is set to 0.3 at the end of every preview setup.
		damagePreviewFlashTimer = 0.3f;
	}
	
	/// <summary>
	/// Sets up a heal preview. It differs from the cliff preview in using the assist effect,
	/// backdrop 1, the odd material set (1, 3, 5) and unscaled text. The flip test here uses the
	/// target unit's position rather than the tile's.
	/// </summary>
	public virtual  void conHeal ()
	{
		Vector3 textCenterPosition;
		textCenterPosition = damagePreviewTextCenter.localPosition;
		textCenterPosition.x = 0.035f;
		damagePreviewTextCenter.localPosition = textCenterPosition;
		damagePreviewTextCenter.localScale
		= new Vector3 ( 1,  1,  1);
		// attackingUnit must be set before the flip test below, which reads its transform. If the
		// tile holds no unit, that read fails.
		attackingUnit = selectedTile.unit;
		waitTextEffect.Stop ();
		undoTextEffect.Stop ();
		moveTextEffect.Stop ();
		attackTextEffect.Stop ();
		assistTextEffect.Play (selectedTile.myTransform.position );
		soundPool.Play (2);
		damagePreviewWindow.position = selectedTile.myTransform.position;
		damagePreviewRenderer.sprite = damagePreviewBackdrops[ 1];
		damageNumberRenderers[ 0] .material = damageNumberMaterials[ 1];
		damageNumberRenderers[ 1] .material = damageNumberMaterials[ 3];
		damageNumberRenderers[ 2] .material = damageNumberMaterials[ 5];
		bool flipped;
		flipped = false;
		Vector3 cameraBoundaries;
		cameraBoundaries = cameraLens.ViewportToWorldPoint ( new Vector3 ( 0.8f,  0,  10.0f));
		if ((attackingUnit.myTransform.position.x >= cameraBoundaries.x)) {
			flipped = true;
		}
		if (flipped) {
			Vector3 windowScale;
			windowScale = damagePreviewWindow.localScale;
			windowScale.x = - 1;
			damagePreviewWindow.localScale = windowScale;
			Vector3 textGroupScale;
			textGroupScale = damagePreviewTextGroup.localScale;
			textGroupScale.x = - 1;
			damagePreviewTextGroup.localScale = textGroupScale;
		} else {
			Vector3 windowScale;
			windowScale = damagePreviewWindow.localScale;
			windowScale.x = 1;
			damagePreviewWindow.localScale = windowScale;
			Vector3 textGroupScale;
			textGroupScale = damagePreviewTextGroup.localScale;
			textGroupScale.x = 1;
			damagePreviewTextGroup.localScale = textGroupScale;
		}
		damagePreviewAnimator.Play ( "pulse", 0,  0.0f);
		// calculateHealing has to run before the label is built, because it fills the minPotential
		// and maxPotential read on the next line.
		selectedUnit.calculateHealing (attackingUnit);
		// Shows the healing range as "min-max". For example, 12 and 18 give "12-18".
		damagePreviewText[ 0] .text = selectedUnit.minPotential.ToString () + "-" + selectedUnit.maxPotential.ToString ();
		damagePreviewText[ 1] .text = damagePreviewText[ 0] .text;
		damagePreviewText[ 2] .text = damagePreviewText[ 0] .text;
		damagePreviewFlashTimer = 0.3f;
	}
	
	/// <summary>
	/// Sets up a buff preview. The layout matches the heal preview except for a 0.92 text scale.
	/// The label shows a turn count rather than a health amount.
	/// </summary>
	public virtual  void conBuff ()
	{
		Vector3 textCenterPosition;
		textCenterPosition = damagePreviewTextCenter.localPosition;
		textCenterPosition.x = 0.035f;
		damagePreviewTextCenter.localPosition = textCenterPosition;
		damagePreviewTextCenter.localScale
		= new Vector3 ( 0.92f,  0.92f,  1);
		attackingUnit = selectedTile.unit;
		waitTextEffect.Stop ();
		undoTextEffect.Stop ();
		moveTextEffect.Stop ();
		attackTextEffect.Stop ();
		assistTextEffect.Play (selectedTile.myTransform.position );
		soundPool.Play (2);
		damagePreviewWindow.position = selectedTile.myTransform.position;
		damagePreviewRenderer.sprite = damagePreviewBackdrops[ 1];
		damageNumberRenderers[ 0] .material = damageNumberMaterials[ 1];
		damageNumberRenderers[ 1] .material = damageNumberMaterials[ 3];
		damageNumberRenderers[ 2] .material = damageNumberMaterials[ 5];
		bool flipped;
		flipped = false;
		Vector3 cameraBoundaries;
		cameraBoundaries = cameraLens.ViewportToWorldPoint ( new Vector3 ( 0.8f,  0,  10.0f));
		if ((attackingUnit.myTransform.position.x >= cameraBoundaries.x)) {
			flipped = true;
		}
		if (flipped) {
			Vector3 windowScale;
			windowScale = damagePreviewWindow.localScale;
			windowScale.x = - 1;
			damagePreviewWindow.localScale = windowScale;
			Vector3 textGroupScale;
			textGroupScale = damagePreviewTextGroup.localScale;
			textGroupScale.x = - 0.92f;
			damagePreviewTextGroup.localScale = textGroupScale;
		} else {
			Vector3 windowScale;
			windowScale = damagePreviewWindow.localScale;
			windowScale.x = 1;
			damagePreviewWindow.localScale = windowScale;
			Vector3 textGroupScale;
			textGroupScale = damagePreviewTextGroup.localScale;
			textGroupScale.x = 0.92f;
			damagePreviewTextGroup.localScale = textGroupScale;
		}
		damagePreviewAnimator.Play ( "pulse", 0,  0.0f);
		// A snakeOilBaseTurns of 3 displays as "3 Turns". No calculation is done first, so the
		// value comes straight from the selected unit.
		damagePreviewText[ 0] .text = selectedUnit.snakeOilBaseTurns.ToString () + " Turns";
		damagePreviewText[ 1] .text = damagePreviewText[ 0] .text;
		damagePreviewText[ 2] .text = damagePreviewText[ 0] .text;
		damagePreviewFlashTimer = 0.3f;
	}
	
	/// <summary>
	/// Sets up a capture preview against the building on the selected tile, using the attack effect
	/// and the even material set.
	/// </summary>
	public virtual  void conBuilding ()
	{
		// conTutorial is raised every time this preview opens, in addition to the preview setup.
		conTutorial = true;
		Vector3 textCenterPosition;
		textCenterPosition = damagePreviewTextCenter.localPosition;
		textCenterPosition.x = 0.053f;
		damagePreviewTextCenter.localPosition = textCenterPosition;
		damagePreviewTextCenter.localScale
		= new Vector3 ( 1,  1,  1);
		// attackingBuilding feeds both the flip test and the capture calculation. A tile with no
		// building fails at the flip test.
		attackingBuilding = selectedTile.building;
		waitTextEffect.Stop ();
		undoTextEffect.Stop ();
		moveTextEffect.Stop ();
		attackTextEffect.Play (selectedTile.myTransform.position );
		soundPool.Play (2);
		damagePreviewWindow.position = selectedTile.myTransform.position;
		damagePreviewRenderer.sprite = damagePreviewBackdrops[ 0];
		damageNumberRenderers[ 0] .material = damageNumberMaterials[ 0];
		damageNumberRenderers[ 1] .material = damageNumberMaterials[ 2];
		damageNumberRenderers[ 2] .material = damageNumberMaterials[ 4];
		bool flipped;
		flipped = false;
		Vector3 cameraBoundaries;
		cameraBoundaries = cameraLens.ViewportToWorldPoint ( new Vector3 ( 0.8f,  0,  10.0f));
		if ((attackingBuilding.myTransform.position.x >= cameraBoundaries.x)) {
			flipped = true;
		}
		if (flipped) {
			Vector3 windowScale;
			windowScale = damagePreviewWindow.localScale;
			windowScale.x = - 1;
			damagePreviewWindow.localScale = windowScale;
			Vector3 textGroupScale;
			textGroupScale = damagePreviewTextGroup.localScale;
			textGroupScale.x = - 1;
			damagePreviewTextGroup.localScale = textGroupScale;
		} else {
			Vector3 windowScale;
			windowScale = damagePreviewWindow.localScale;
			windowScale.x = 1;
			damagePreviewWindow.localScale = windowScale;
			Vector3 textGroupScale;
			textGroupScale = damagePreviewTextGroup.localScale;
			textGroupScale.x = 1;
			damagePreviewTextGroup.localScale = textGroupScale;
		}
		damagePreviewAnimator.Play ( "pulse", 0,  0);
		// calculateCaptureDamage fills selectedUnit.minPotential. Only that value is shown, with a
		// percent sign, so 40 displays as "40%".
		selectedUnit.calculateCaptureDamage (attackingBuilding);
		damagePreviewText[ 0] .text = selectedUnit.minPotential.ToString () + "%";
		damagePreviewText[ 1] .text = damagePreviewText[ 0] .text;
		damagePreviewText[ 2] .text = damagePreviewText[ 0] .text;
		damagePreviewFlashTimer = 0.3f;
	}
	
	/// <summary>
	/// Runs one capture hit of a unit against a building. The damage is the attacker's
	/// minPotential, with no random roll. When the building's health falls to zero or below, it
	/// changes to the attacker's faction at full health.
	/// </summary>
	public virtual IEnumerator capture ( Unit attacker ,  Building defender ,  bool AItriggered )
	{
		combatTutorial = true;
		showBottomRight = false;
		// AI-triggered captures never went through conBuilding, so they center the camera and
		// compute the capture damage here. For player captures, minPotential is used as it already
		// stands.
		if (AItriggered) {
			cameraCenter (attacker.myTransform.position);
			attacker.calculateCaptureDamage (defender);
		}
		// combatInProgress stays true from here until the capture has fully resolved.
		// undoAvailable is cleared so the move that led to this action cannot be reverted.
		combatInProgress = true;
		undoAvailable = false;
		clearSteps ();
		attackTextEffect.Stop ();
		damagePreviewWindow.position = new Vector3 ( - 10,  0,  - 10);
		// A vampireTransformEffect of -1 means no effect. Any other value indexes globalEffects
		// and plays 3 units above the unit, once before the capture and once after it.
		if ((attacker.vampireTransformEffect != - 1)) {
			globalEffects[ attacker.vampireTransformEffect] .Play (attacker.myTransform.position  + 
			new Vector3 ( 0,  3.0f,  0));
		}
		attacker.popUp ();
		// Picks a facing from the angle between the direction to the target and world +Z. Up to 45
		// degrees gives north. From 45 to 135 degrees gives east or west by which side the
		// target's x is on. Anything else gives south. For example, a target offset of (2, 0, 0)
		// is at 90 degrees with a larger x, so east; an offset of (0, 0, -2) is at 180 degrees, so
		// south.
		if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
		new Vector3 ( 0,  0,  1)) > 45)) {
			if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
			new Vector3 ( 0,  0,  1)) <= 135) && ((defender.myTransform.position.x > attacker.myTransform.position.x))) {
				attacker.jiggle ( "attackE");
				attacker.facingDirection = FacingDirection.east;
			} else {
				if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
				new Vector3 ( 0,  0,  1)) <= 135) && ((defender.myTransform.position.x < attacker.myTransform.position.x))) {
					attacker.jiggle ( "attackW");
					attacker.facingDirection = FacingDirection.west;
				} else {
					attacker.jiggle ( "attackS");
					attacker.facingDirection = FacingDirection.south;
				}
			}
		} else {
			attacker.jiggle ( "attackN");
			attacker.facingDirection = FacingDirection.north;
		}
		attacker.updateFacingArt ();
		// The 0.3 second pause lets the attack jiggle play before the building reacts and the
		// number appears.
		yield return new WaitForSeconds ( 0.3f);
		defender.jiggle ( "pulse");
		soundPool.Play (7);
		int damageDone;
		// For example, a building at 60 hit for 40 ends at 20 and stays with its faction. A second
		// hit of 40 takes it to -20 and triggers the change of faction.
		damageDone = attacker.minPotential;
		defender.health = defender.health - damageDone;
		defender.updateHealthBar ();
		damageNumbersText[ 0] .text = damageDone.ToString ();
		damageNumbersText[ 1] .text = damageDone.ToString ();
		damageNumbers.Play (defender.myTransform.position);
		yield return new WaitForSeconds ( 0.5f);
		attacker.popDown ();
		if ((defender.health <= 0)) {
			captureCompleteTutorial = true;
			yield return new WaitForSeconds ( 0.35f);
			defender.jiggle ( "pulse");
			defender.faction = attacker.faction;
			defender.updateFactionArt ();
			// Health is reset to 100 after the faction change, so the captured building starts its
			// new ownership at full health with its bar hidden.
			defender.health = 100;
			defender.showHealthBar ( false);
			captureEffect.Play (defender.myTransform.position);
			soundPool.Play (8);
			// A completed AI capture waits 1 second before the next unit. The floor applied
			// further down only raises shorter delays, so this value survives.
			if (AItriggered) {
				nextUnitDelay = 1.0f;
			}
		}
		combatInProgress = false;
		// The unit returns to its resting facing whether or not the capture completed.
		attacker.facingDirection = attacker.restingFacing;
		attacker.updateFacingArt ();
		if ((attacker.vampireTransformEffect != - 1)) {
			globalEffects[ attacker.vampireTransformEffect] .Play (attacker.myTransform.position  + 
			new Vector3 ( 0,  3.0f,  0));
		}
		// The capturing unit always ends its turn here. Bonus turns are handled only in combat.
		attacker.turnDone = true;
		StartCoroutine_Auto (attacker.freeze ( 0.0f));
		// nextUnitDelay is raised to at least 0.35 seconds and never lowered, so a 1.0 value set
		// after a capture is kept.
		if (AItriggered) {
			selectedUnit = null;
			if (nextUnitDelay < 0.35f) {
				nextUnitDelay = 0.35f;
			}
		} else {
			updateAvailableUnitCount ();
		}
	}
	
	/// <summary>
	/// Factions are 1-based indexes into teams, and faction 0 is never an ally of anyone. For
	/// example, with teams {1, 1, 2}, factions 1 and 2 are allies, while 1 and 3 are not. myFaction
	/// must be at least 1, or teams is read at -1.
	/// </summary>
	public virtual  bool isAlly ( int whichFaction ,  int myFaction )
	{
		if (((whichFaction != 0) && ((teams[ whichFaction - 1]) == teams[ myFaction - 1]))) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Resolves one attack between two units with optional extras: a defender first strike, a
	/// counter, instant kills, money or healing per hit, and kill rewards. It also covers
	/// conversion or machine theft on death, and bonus turns for the side that started the fight.
	/// </summary>
	public virtual IEnumerator combat ( Unit attacker ,  Unit defender ,  bool AItriggered )
	{
		// hamedoTriggered records whether the roles were swapped, so they can be swapped back
		// before end-of-turn bookkeeping.
		bool hamedoTriggered;
		hamedoTriggered = false;
		// An AI unit that cannot attack only ends its turn, with a short delay of at least 0.1
		// seconds. showTurnEnd is not called on this path.
		if (AItriggered && !attacker.canAttack) {
			attacker.turnDone = true;
			StartCoroutine_Auto (attacker.freeze ( 0.0f));
			selectedUnit = null;
			if (nextUnitDelay < 0.1f) {
				nextUnitDelay = 0.1f;
			}
		} else {
			// Only AI calls compute the attacker's damage range here. Player calls use whatever
			// minPotential and maxPotential already hold.
			if (AItriggered) {
				attacker.calculateDamage (defender, false);
			}
			combatTutorial = true;
			showBottomRight = false;
			// Random.Range(1, 101) with ints returns 1..100, so a chance of 100 always fires and a
			// chance of 25 fires on 25 of the 100 rolls.
			// When it fires, the defender strikes first by swapping the two roles for the rest of
			// the exchange.
			if ((defender.hamedoChance > 0) && ((UnityEngine.Random.Range(1, 101) <= defender.hamedoChance) && (defender.canCounter && (attacker.isCounterable && (validTarget(defender, attacker)))))) {
				// The defender's damage range is computed before the swap, so it is ready when the
				// defender acts as the attacker in the steps below.
				defender.calculateDamage (attacker, false);
				Unit tempUnit;
				tempUnit = attacker;
				attacker = defender;
				defender = tempUnit;
				hamedoTriggered = true;
			}
			// This is set after any swap, so the hit effect goes above whichever unit takes the
			// first strike.
			hitEffectPosition = defender.myTransform.position  + new Vector3 ( 0,  3.2f,  0);
			if (AItriggered) {
				cameraCenter (attacker.myTransform.position);
			}
			bool weKilledSomeone;
			weKilledSomeone = false;
			combatInProgress = true;
			undoAvailable = false;
			clearSteps ();
			attackTextEffect.Stop ();
			damagePreviewWindow.position = new Vector3 ( - 10,  0,  - 10);
			attacker.hideFacingArt ();
			int factionArtSet;
			// An attackFactionArt of -1 means the unit's own faction picks the art set. Any other
			// value overrides it.
			if ((attacker.attackFactionArt == - 1)) {
				factionArtSet = attacker.faction;
			} else {
				factionArtSet = attacker.attackFactionArt;
			}
			int whichAttackAnimation;
			// This uses the same angle rule as capture. East and west share facings[2] and differ
			// only in the flag passed to Play, which is true only for east. South uses facings[0]
			// and north uses facings[1].
			if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
			new Vector3 ( 0,  0,  1)) > 45)) {
				if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
				new Vector3 ( 0,  0,  1)) <= 135) && ((defender.myTransform.position.x > attacker.myTransform.position.x))) {
					attacker.facingDirection = FacingDirection.east;
					whichAttackAnimation = attacker.facings[ 2] .attackAnimation;
					attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
					factionArtSet,  true);
				} else {
					if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
					new Vector3 ( 0,  0,  1)) <= 135) && ((defender.myTransform.position.x < attacker.myTransform.position.x))) {
						attacker.facingDirection = FacingDirection.west;
						whichAttackAnimation = attacker.facings[ 2] .attackAnimation;
						attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
						factionArtSet,  false);
					} else {
						attacker.facingDirection = FacingDirection.south;
						whichAttackAnimation = attacker.facings[ 0] .attackAnimation;
						attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
						factionArtSet,  false);
					}
				}
			} else {
				attacker.facingDirection = FacingDirection.north;
				whichAttackAnimation = attacker.facings[ 1] .attackAnimation;
				attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
				factionArtSet,  false);
			}
			// The damage waits for the chosen animation's damageDelay, so damage numbers line up
			// with that animation's hit.
			yield return new WaitForSeconds ( attackAnimationList[ whichAttackAnimation] .damageDelay);
			defender.jiggle ( "pulse");
			int damageDone;
			// The integer Random.Range excludes its upper bound, so the +1 makes maxPotential
			// reachable. For example, 5 and 8 roll 5, 6, 7 or 8.
			damageDone = UnityEngine.Random.Range(attacker.minPotential, attacker.maxPotential + 1);
			// An instant kill sets the damage to the target's remaining health, so the target
			// lands on exactly 0. The damage number shown is that remaining health.
			if ((attacker.instantKillChance > 0) && ((UnityEngine.Random.Range(1, 101) <= attacker.instantKillChance))) {
				damageDone = defender.health;
			}
			defender.health = defender.health - damageDone;
			// moneyOnHit multiplies the damage dealt, truncated toward zero, and goes to the
			// attacker's 1-based faction slot. For example, 17 damage at 0.5 pays 8.
			if (!(attacker.moneyOnHit <= 0)) {
				int tempMoneyGain;
				tempMoneyGain = (int)(damageDone * attacker.moneyOnHit);
				money[ attacker.faction - 1] = money[ attacker.faction - 1] + tempMoneyGain;
			}
			int healAmount;
			// healOnHit works the same way on the attacker's own health. For example, 17 damage at
			// 0.3 heals 5.
			if (!(attacker.healOnHit <= 0)) {
				healAmount = (int)(damageDone * attacker.healOnHit);
				attacker.health = attacker.health + healAmount;
				attacker.updateHealthBar ();
			}
			// A defender at or below zero has its animations frozen here. Whether it dies is
			// decided after the finish delay below.
			if ((defender.health <= 0)) {
				defender.freezeAnimations ();
			}
			defender.updateHealthBar ();
			damageNumbersText[ 0] .text = damageDone.ToString ();
			damageNumbersText[ 1] .text = damageDone.ToString ();
			damageNumbers.Play (defender.myTransform.position);
			yield return new WaitForSeconds ( attackAnimationList[ whichAttackAnimation] .finishDelay);
			attackAnimationList[ whichAttackAnimation] .Stop ();
			if (attacker.restPoseAfterAttack) {
				attacker.facingDirection = attacker.restingFacing;
			}
			attacker.updateFacingArt ();
			// A counter needs all of these: the defender survived, it can counter, the attacker
			// can be countered, the attacker is a valid target, and validCounter allows it. After
			// a first-strike swap, the unit that started the fight is the one countering here.
			if (((defender.health > 0) && (defender.canCounter && (attacker.isCounterable && (validTarget(defender, attacker) && (validCounter(attacker, defender))))))) {
				hitEffectPosition = attacker.myTransform.position  + 
				new Vector3 ( 0,  3.2f,  0);
				// The true argument marks this range calculation as a counter. The range replaces
				// the defender's previous minPotential and maxPotential.
				defender.calculateDamage (attacker, true);
				defender.hideFacingArt ();
				if ((defender.attackFactionArt == - 1)) {
					factionArtSet = defender.faction;
				} else {
					factionArtSet = defender.attackFactionArt;
				}
				// This mirrors the facing rule from the counterattacker's side, using the
				// direction from it back to the attacker.
				if ((Vector3.Angle(attacker.myTransform.position - defender.myTransform.position, 
				new Vector3 ( 0,  0,  1)) > 45)) {
					if ((Vector3.Angle(attacker.myTransform.position - defender.myTransform.position, 
					new Vector3 ( 0,  0,  1)) <= 135) && ((attacker.myTransform.position.x > defender.myTransform.position.x))) {
						defender.facingDirection = FacingDirection.east;
						whichAttackAnimation = defender.facings[ 2] .attackAnimation;
						attackAnimationList[ whichAttackAnimation] .Play (defender.myTransform.position, 
						factionArtSet,  true);
					} else {
						if ((Vector3.Angle(attacker.myTransform.position - defender.myTransform.position, 
						new Vector3 ( 0,  0,  1)) <= 135) && ((attacker.myTransform.position.x < defender.myTransform.position.x))) {
							defender.facingDirection = FacingDirection.west;
							whichAttackAnimation = defender.facings[ 2] .attackAnimation;
							attackAnimationList[ whichAttackAnimation] .Play (defender.myTransform.position, 
							factionArtSet,  false);
						} else {
							defender.facingDirection = FacingDirection.south;
							whichAttackAnimation = defender.facings[ 0] .attackAnimation;
							attackAnimationList[ whichAttackAnimation] .Play (defender.myTransform.position, 
							factionArtSet,  false);
						}
					}
				} else {
					defender.facingDirection = FacingDirection.north;
					whichAttackAnimation = defender.facings[ 1] .attackAnimation;
					attackAnimationList[ whichAttackAnimation] .Play (defender.myTransform.position, 
					factionArtSet,  false);
				}
				yield return new WaitForSeconds ( attackAnimationList[ whichAttackAnimation] .damageDelay);
				attacker.jiggle ( "pulse");
				// The counter follows the same inclusive roll, instant-kill, money and heal-on-hit
				// rules as the first strike.
				damageDone = UnityEngine.Random.Range(defender.minPotential, defender.maxPotential + 1);
				if ((defender.instantKillChance > 0) && ((UnityEngine.Random.Range(1, 101) <= defender.instantKillChance))) {
					damageDone = attacker.health;
				}
				attacker.health = attacker.health - damageDone;
				if (!(defender.moneyOnHit <= 0)) {
					money[ defender.faction - 1] = money[ defender.faction - 1] + (int)(damageDone * defender.moneyOnHit);
				}
				if (!(defender.healOnHit <= 0)) {
					healAmount = (int)(damageDone * defender.healOnHit);
					defender.health = defender.health + healAmount;
					defender.updateHealthBar ();
				}
				if ((attacker.health <= 0)) {
					attacker.freezeAnimations ();
				}
				attacker.updateHealthBar ();
				damageNumbersText[ 0] .text = damageDone.ToString ();
				damageNumbersText[ 1] .text = damageDone.ToString ();
				damageNumbers.Play (attacker.myTransform.position);
				yield return new WaitForSeconds ( attackAnimationList[ whichAttackAnimation] .finishDelay);
				attackAnimationList[ whichAttackAnimation] .Stop ();
				defender.updateFacingArt ();
				// The attacker died to the counter. Kill rewards then go to the defender: power
				// stacks, healing, bounty and the conversion roll.
				if ((attacker.health <= 0)) {
					yield return new WaitForSeconds ( 0.35f);
					// Only one tally moves per death. A faction 1 unit dying adds to
					// deathsByPlayer; otherwise a faction 1 killer adds to killsByPlayer.
					if (attacker.faction == 1) {
						deathsByPlayer++;
					} else {
						if (defender.faction == 1) {
							killsByPlayer++;
						}
					}
					if (defender.gatheringPower) {
						defender.gatheringPowerStacks = defender.gatheringPowerStacks + 1;
					}
					if (defender.healOnKill > 0) {
						defender.health = defender.health + defender.healOnKill;
						defender.updateHealthBar ();
					}
					if (defender.bountyValue > 0) {
						StartCoroutine_Auto (showCashGained (defender.bountyValue, defender.faction));
					}
					// Ghast and warlock killers are always passed to die. Any other killer is
					// passed only if a roll of 1 to 100 falls within its conversion chance;
					// otherwise die gets null.
					if ((defender.unitType == UnitType.ghast) || ((defender.unitType == UnitType.warlock) || ((defender.conversion > 0) && ((UnityEngine.Random.Range(1, 101) <= defender.conversion))))) {
						StartCoroutine_Auto (attacker.die (defender));
					} else {
						StartCoroutine_Auto (attacker.die (null));
					}
					if (AItriggered) {
						nextUnitDelay = 1.3f;
					}
				}
			} else {
				// This branch also runs when no counter happened. Kill handling applies only if
				// the defender reached zero or below, and then weKilledSomeone enables the
				// multikill rule.
				if ((defender.health <= 0)) {
					weKilledSomeone = true;
					if (attacker.faction == 1) {
						killsByPlayer++;
					} else {
						if (defender.faction == 1) {
							deathsByPlayer++;
						}
					}
					// A unit with stealMachines takes a mechanical victim instead of killing it.
					// The victim switches faction with 30 health and thawed animations, and the
					// attacker gets no kill rewards.
					if ((attacker.stealMachines && defender.isMechanical)) {
						yield return new WaitForSeconds ( 0.35f);
						defender.faction = attacker.faction;
						defender.health = 30;
						defender.updateFactionArt ();
						defender.updateHealthBar ();
						defender.thawAnimations ();
					} else {
						yield return new WaitForSeconds ( 0.35f);
						if (attacker.gatheringPower) {
							attacker.gatheringPowerStacks = attacker.gatheringPowerStacks + 1;
						}
						if (attacker.healOnKill > 0) {
							attacker.health = attacker.health + attacker.healOnKill;
							attacker.updateHealthBar ();
						}
						if (attacker.bountyValue > 0) {
							StartCoroutine_Auto (showCashGained (attacker.bountyValue, attacker.faction));
						}
						// airBountyValue is paid on top of the normal bounty, and only for kills
						// of the four listed unit types.
						if ((attacker.airBountyValue > 0) && ((defender.unitType == UnitType.biplane) || ((defender.unitType == UnitType.zeppelin) || ((defender.unitType == UnitType.gyrocopter) || ((defender.unitType == UnitType.dutch)))))) {
							StartCoroutine_Auto (showCashGained (attacker.airBountyValue, attacker.faction));
						}
						if ((attacker.unitType == UnitType.ghast) || ((attacker.unitType == UnitType.warlock) || ((attacker.conversion > 0) && ((UnityEngine.Random.Range(1, 101) <= attacker.conversion))))) {
							StartCoroutine_Auto (defender.die (attacker));
						} else {
							StartCoroutine_Auto (defender.die (null));
						}
					}
					if (AItriggered) {
						nextUnitDelay = 1.3f;
					}
				}
			}
			// combatInProgress is cleared before the swap back and the turn bookkeeping, and
			// before either die coroutine has necessarily finished.
			combatInProgress = false;
			// Swapping back restores the unit that started the fight as attacker, so bonus turns
			// and turn ending apply to it and not to the first striker.
			if (hamedoTriggered) {
				Unit tempUnit2;
				tempUnit2 = attacker;
				attacker = defender;
				defender = tempUnit2;
			}
			// A UnityEngine.Object tests false when it is null or destroyed, so a unit already
			// removed skips the reset.
			if ((attacker)) {
				attacker.facingDirection = attacker.restingFacing;
				attacker.updateFacingArt ();
				// A valentine unit with bonus turns loses its ability to attack and all its bonus
				// turns, but its turn is not marked done here.
				if ((attacker.valentine && (attacker.bonusTurns > 0))) {
					attacker.canAttack = false;
					attacker.bonusTurns = 0;
				} else {
					// A multikill unit that killed with bonus turns left spends one and keeps
					// acting. For example, with 2 bonus turns a kill leaves 1 and the unit stays
					// unfrozen. Otherwise the turn ends.
					if ((weKilledSomeone && (attacker.multikill && attacker.bonusTurns > 0))) {
						attacker.bonusTurns = attacker.bonusTurns - 1;
					} else {
						attacker.turnDone = true;
						StartCoroutine_Auto (attacker.freeze ( 0.0f));
					}
				}
			}
			if ((defender)) {
				defender.facingDirection = defender.restingFacing;
				defender.updateFacingArt ();
			}
			// The AI path clears the selection and keeps any longer death delay, such as 1.3,
			// while raising shorter ones to 0.35.
			if (AItriggered) {
				selectedUnit = null;
				if (nextUnitDelay < 0.35f) {
					nextUnitDelay = 0.35f;
				}
			} else {
				updateAvailableUnitCount ();
			}
			// showTurnEnd runs after every resolved combat, including the first-strike and counter
			// paths.
			showTurnEnd ();
		}
	}
	
	/// <summary>
	/// Decides whether defender may counter attacker. Immunity to undead counters blocks ghoul,
	/// ghoulpack and vampire counterattackers. Immunity to slayer counters blocks slayer
	/// counterattackers. Everything else is allowed.
	/// </summary>
	public virtual  bool validCounter ( Unit attacker ,  Unit defender )
	{
		if (attacker.immuneToUndeadCounters) {
			if (((defender.unitType == UnitType.ghoul) || ((defender.unitType == UnitType.ghoulpack) || ((defender.unitType == UnitType.vampire))))) {
				return false;
			}
		}
		if ((attacker.immuneToSlayerCounters && (defender.unitType == UnitType.slayer))) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Turns a tile into rubble with an attack animation. It has no AI branch, always refreshes the
	/// available unit count and does not call showTurnEnd.
	/// </summary>
	public virtual IEnumerator destroyCliff ( Unit attacker ,  Tile defender )
	{
		showBottomRight = false;
		hitEffectPosition = defender.myTransform.position  + new Vector3 ( 0,  3.2f,  0);
		combatInProgress = true;
		undoAvailable = false;
		clearSteps ();
		attackTextEffect.Stop ();
		damagePreviewWindow.position = new Vector3 ( - 10,  0,  - 10);
		attacker.hideFacingArt ();
		// The animation art here always uses the attacker's own faction. attackFactionArt is not
		// consulted.
		int whichAttackAnimation;
		if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
		new Vector3 ( 0,  0,  1)) > 45)) {
			if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
			new Vector3 ( 0,  0,  1)) <= 135) && ((defender.myTransform.position.x > attacker.myTransform.position.x))) {
				attacker.facingDirection = FacingDirection.east;
				whichAttackAnimation = attacker.facings[ 2] .attackAnimation;
				attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
				attacker.faction,  true);
			} else {
				if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
				new Vector3 ( 0,  0,  1)) <= 135) && ((defender.myTransform.position.x < attacker.myTransform.position.x))) {
					attacker.facingDirection = FacingDirection.west;
					whichAttackAnimation = attacker.facings[ 2] .attackAnimation;
					attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
					attacker.faction,  false);
				} else {
					attacker.facingDirection = FacingDirection.south;
					whichAttackAnimation = attacker.facings[ 0] .attackAnimation;
					attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
					attacker.faction,  false);
				}
			}
		} else {
			attacker.facingDirection = FacingDirection.north;
			whichAttackAnimation = attacker.facings[ 1] .attackAnimation;
			attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
			attacker.faction,  false);
		}
		yield return new WaitForSeconds ( attackAnimationList[ whichAttackAnimation] .damageDelay);
		// The terrain changes at the animation's damageDelay, and drawTerrain redraws the map so
		// the rubble shows before the animation finishes.
		defender.terrain = TerrainType.rubble;
		drawTerrain ();
		yield return new WaitForSeconds ( attackAnimationList[ whichAttackAnimation] .finishDelay);
		attackAnimationList[ whichAttackAnimation] .Stop ();
		if (attacker.restPoseAfterAttack) {
			attacker.facingDirection = attacker.restingFacing;
		}
		attacker.updateFacingArt ();
		combatInProgress = false;
		// The resting facing is applied here whether or not restPoseAfterAttack set it above.
		if ((attacker)) {
			attacker.facingDirection = attacker.restingFacing;
			attacker.updateFacingArt ();
			attacker.turnDone = true;
			StartCoroutine_Auto (attacker.freeze ( 0.0f));
		}
		updateAvailableUnitCount ();
	}
	
	/// <summary>
	/// Hands the heal sequence to HealCoroutine, passing this instance so it can reach the shared
	/// state, and returns its enumerator for StartCoroutine.
	/// </summary>
	public virtual IEnumerator heal ( Unit attacker ,  Unit defender ,  bool AItriggered )
	{
		return new HealCoroutine(attacker, defender, AItriggered, this).GetEnumerator();
	}

	/// <summary>
	/// Moves health from the healer to the target. The same rolled amount leaves one and enters the
	/// other, and a healer that drops to zero or below dies with kill credit given to the target.
	/// </summary>
	public virtual IEnumerator healAtOwnCost ( Unit attacker ,  Unit defender ,  bool AItriggered )
	{
		showBottomRight = false;
		hitEffectPosition = defender.myTransform.position  + new Vector3 ( 0,  3.2f,  0);
		combatInProgress = true;
		undoAvailable = false;
		clearSteps ();
		assistTextEffect.Stop ();
		damagePreviewWindow.position = new Vector3 ( - 10,  0,  - 10);
		attacker.hideFacingArt ();
		int factionArtSet;
		if ((attacker.attackFactionArt == - 1)) {
			factionArtSet = attacker.faction;
		} else {
			factionArtSet = attacker.attackFactionArt;
		}
		int whichAttackAnimation;
		if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
		new Vector3 ( 0,  0,  1)) > 45)) {
			if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
			new Vector3 ( 0,  0,  1)) <= 135) && ((defender.myTransform.position.x > attacker.myTransform.position.x))) {
				attacker.facingDirection = FacingDirection.east;
				whichAttackAnimation = attacker.facings[ 2] .attackAnimation;
				attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
				factionArtSet,  true);
			} else {
				if ((Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, 
				new Vector3 ( 0,  0,  1)) <= 135) && ((defender.myTransform.position.x < attacker.myTransform.position.x))) {
					attacker.facingDirection = FacingDirection.west;
					whichAttackAnimation = attacker.facings[ 2] .attackAnimation;
					attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
					factionArtSet,  false);
				} else {
					attacker.facingDirection = FacingDirection.south;
					whichAttackAnimation = attacker.facings[ 0] .attackAnimation;
					attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
					factionArtSet,  false);
				}
			}
		} else {
			attacker.facingDirection = FacingDirection.north;
			whichAttackAnimation = attacker.facings[ 1] .attackAnimation;
			attackAnimationList[ whichAttackAnimation] .Play (attacker.myTransform.position, 
			factionArtSet,  false);
		}
		yield return new WaitForSeconds ( attackAnimationList[ whichAttackAnimation] .damageDelay);
		defender.jiggle ( "pulse");
		int healAmount;
		// The heal amount is an inclusive roll from minPotential to maxPotential, using the same
		// +1 as combat.
		healAmount = UnityEngine.Random.Range(attacker.minPotential, attacker.maxPotential + 1);
		attacker.health = attacker.health - healAmount;
		defender.health = defender.health + healAmount;
		// Only the target is capped at 100, after the full amount has left the healer. For
		// example, a healer at 40 and a target at 90 with a roll of 15 end at 25 and 100.
		if ((defender.health > 100)) {
			defender.health = 100;
		}
		attacker.updateHealthBar ();
		defender.updateHealthBar ();
		damageNumbersText[ 0] .text = healAmount.ToString ();
		damageNumbersText[ 1] .text = healAmount.ToString ();
		// The damage numbers switch to the odd material set used by heal previews. Nothing here
		// switches them back.
		damageNumberRenderers[ 0] .material = damageNumberMaterials[ 1];
		damageNumberRenderers[ 1] .material = damageNumberMaterials[ 3];
		damageNumberRenderers[ 2] .material = damageNumberMaterials[ 5];
		damageNumbers.Play (defender.myTransform.position);
		yield return new WaitForSeconds ( attackAnimationList[ whichAttackAnimation] .finishDelay);
		attackAnimationList[ whichAttackAnimation] .Stop ();
		if (attacker.restPoseAfterAttack) {
			attacker.facingDirection = attacker.restingFacing;
		}
		attacker.updateFacingArt ();
		// The healer's death is handled like an attacker killed by a counter, with the target in
		// the killer's role for stacks, healing and the conversion roll. No bounty is paid on this
		// path.
		if ((attacker.health <= 0)) {
			yield return new WaitForSeconds ( 0.35f);
			// A faction 1 healer dying counts toward deathsByPlayer. Otherwise a faction 1 target
			// is credited with a kill.
			if (attacker.faction == 1) {
				deathsByPlayer++;
			} else {
				if (defender.faction == 1) {
					killsByPlayer++;
				}
			}
			if (defender.gatheringPower) {
				defender.gatheringPowerStacks = defender.gatheringPowerStacks + 1;
			}
			if (defender.healOnKill > 0) {
				defender.health = defender.health + defender.healOnKill;
				defender.updateHealthBar ();
			}
			if ((defender.unitType == UnitType.ghast) || ((defender.unitType == UnitType.warlock) || ((defender.conversion > 0) && ((UnityEngine.Random.Range(1, 101) <= defender.conversion))))) {
				StartCoroutine_Auto (attacker.die (defender));
			} else {
				StartCoroutine_Auto (attacker.die (null));
			}
			if (AItriggered) {
				nextUnitDelay = 1.3f;
			}
		}
		combatInProgress = false;
		if ((attacker)) {
			attacker.facingDirection = attacker.restingFacing;
			attacker.updateFacingArt ();
			attacker.turnDone = true;
			StartCoroutine_Auto (attacker.freeze ( 0.0f));
		}
		if (AItriggered) {
			selectedUnit = null;
			if (nextUnitDelay < 0.35f) {
				nextUnitDelay = 0.35f;
			}
		} else {
			updateAvailableUnitCount ();
		}
		showTurnEnd ();
	}
	
	/// <summary>
	/// Hands the buff sequence to BuffCoroutine with the same arguments plus this instance, and
	/// returns its enumerator.
	/// </summary>
	public virtual IEnumerator buff ( Unit attacker ,  Unit defender ,  bool AItriggered )
	{
		return new BuffCoroutine(attacker, defender, AItriggered, this).GetEnumerator();
	}
}
