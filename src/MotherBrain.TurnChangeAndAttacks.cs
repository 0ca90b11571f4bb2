/*
 * Hands the turn from one faction to the next and resolves the three kinds of attack: a unit
 * capturing a building, a unit fighting a unit, and a unit turning a tile to rubble. changeControl
 * steps activeFaction through slots 1 to 4, skipping empty or defeated players and starting a new
 * round on wrap-around. It then resets per-turn UI state, thaws every unit and recentres the
 * camera. The attack coroutines share the combatInProgress, undoAvailable, selectedUnit and
 * nextUnitDelay fields with the rest of the class. They pace visuals with WaitForSeconds, so they
 * must be started with StartCoroutine rather than called directly.
 */
using UnityEngine;
using System.Collections;

public partial class MotherBrain : MonoBehaviour
{
    /// <summary>
    /// Coroutine that ends the current faction's turn. When endTurnPause is set, turnEnding stays
    /// true for half a second before any state changes, and everything after that runs in a single
    /// frame.
    /// </summary>
    public IEnumerator changeControl(bool endTurnPause)
    {
        if (endTurnPause)
        {
            turnEnding = true;
            yield return new WaitForSeconds(0.5f);
            turnEnding = false;
        }

        purchaseDelay = 0;
        AIpurchaseMode = false;
        showTopLeft = false;
        // Stores the outgoing faction's camera position before activeFaction changes; the array is
        // indexed by faction minus one.
        lastLook[activeFaction - 1] = cameraTransform.position;

        roundStartAnimationPlaying = false;

        clearSteps();
        attackTextEffect.Stop();
        selectedUnit = null;
        selectedTile = null;

        soundPool.Play(3);

        // Stays at 0.1 seconds unless the faction counter wraps, in which case it becomes 2.1 so
        // the new faction starts after the crossFade begun alongside it.
        float initialDelay = 0.1f;

        int fromFaction = activeFaction;
        // Factions are numbered 1 to 4, so reaching 5 wraps to 1 and starts a new round. Example:
        // faction 4 ends, the counter becomes 5, then 1, and currentRound goes up by one.
        activeFaction++;
        if (activeFaction == 5)
        {
            initialDelay = 2.1f;
            StartCoroutine(crossFade());
            activeFaction = 1;
            currentRound++;
            currentRoundText.text = currentRound.ToString();
        }

        // Skips slots that are empty or defeated, repeating the wrap logic so that skipping past
        // slot 4 also advances the round. The loop only ends if at least one slot holds a live
        // player or AI.
        while (players[activeFaction - 1] == PlayerStatus.empty || players[activeFaction - 1] == PlayerStatus.defeated)
        {
            activeFaction++;
            if (activeFaction == 5)
            {
                initialDelay = 2.1f;
                StartCoroutine(crossFade());
                activeFaction = 1;
                currentRound++;
                currentRoundText.text = currentRound.ToString();
            }
        }

        // For a human player, a time scale strictly between 1 and 2.6 is reset to 1, while values
        // at or below 1 or at or above 2.6 are left alone. Example: 2.0 becomes 1, but 3.0 stays
        // 3.0.
        if (players[activeFaction - 1] == PlayerStatus.player && !(Time.timeScale <= 1 || Time.timeScale >= 2.6f))
            Time.timeScale = 1;

        // findNewActiveFaction runs as its own coroutine after initialDelay, while the rest of
        // this method carries on in the same frame.
        StartCoroutine(findNewActiveFaction(initialDelay));

        // Flags a music fade only when the new faction has a legend and that legend's track
        // differs from lastLoadedMusic.
        if (legends[activeFaction - 1] != LegendEnum.empty)
            if (DB.legends[(int)legends[activeFaction - 1]].music != lastLoadedMusic)
                fadeMusic = true;

        GameObject[] unitList;

        unitList = null;
        // Thaws every object tagged Unit. Tagged objects with no Unit component are skipped by the
        // null check.
        unitList = GameObject.FindGameObjectsWithTag("Unit");
        for (int i = 0; i < unitList.Length; i++)
        {
            Unit tempUnit = (Unit)unitList[i].GetComponent(typeof(Unit));
            if (tempUnit)
                tempUnit.thaw();
        }

        // Recentres only for non-AI factions. A stored look of (-1,-1,-1) is treated as having no
        // saved position, so the camera is not moved.
        if (players[activeFaction - 1] != PlayerStatus.AI && lastLook[activeFaction - 1] != new Vector3(-1,-1,-1))
            cameraCenter(lastLook[activeFaction - 1]);

        aggroDefenders = true;

        // These timers are set last, after all the resets above, so the new turn's warm-up starts
        // from a clean state.
        turnWarmup = true;
        turnWarmupTimer = 1.75f;
        nextUnitDelay = 1.5f;
    }

	/// <summary>
	/// Capture attack on a building. Damage is always the attacker's minPotential, with no random
	/// roll. When the building's health reaches zero it switches to the attacker's faction and
	/// resets to 100 health. AI-triggered captures centre the camera and compute capture damage
	/// first.
	/// </summary>
	public IEnumerator attackUnit(Unit attacker, Building defender, bool AItriggered)
	{
        combatTutorial = true;
        showBottomRight = false;
        if (AItriggered)
        {
            cameraCenter(attacker.myTransform.position);
            attacker.calculateCaptureDamage(defender);
        }

        combatInProgress = true;
        undoAvailable = false;

        clearSteps();
        attackTextEffect.Stop();
        // Moving the damage preview to (-10,0,-10) takes it off the play area for the duration of
        // the attack.
        damagePreviewWindow.position = new Vector3(-10, 0, -10);

        if (attacker.vampireTransformEffect != -1)
            globalEffects[attacker.vampireTransformEffect].Play(attacker.myTransform.position + new Vector3(0, 3, 0));

        attacker.popUp();

        // Picks a facing from the angle between the direction to the target and +Z. Up to 45° is
        // north; up to 135° is east or west depending on which side the target's x lies; anything
        // else is south. Example: a target straight along +X gives 90° with a larger x, so east. A
        // target in the 45°–135° band with exactly equal x falls through to south.
        if (Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0, 0, 1)) <= 45)
        {
            attacker.jiggle("attackN");
            attacker.facingDirection = FacingDirection.north;
        }

        else if (Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0, 0, 1)) <= 135 && defender.myTransform.position.x > attacker.myTransform.position.x)
        {
            attacker.jiggle("attackE");
            attacker.facingDirection = FacingDirection.east;
        }

        else if (Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0, 0, 1)) <= 135 && defender.myTransform.position.x < attacker.myTransform.position.x)
        {
            attacker.jiggle("attackW");
            attacker.facingDirection = FacingDirection.west;
        }

        else
        {
            attacker.jiggle("attackS");
            attacker.facingDirection = FacingDirection.south;
        }

        attacker.updateFacingArt();
		// Short wind-up so the damage lands after the attack jiggle starts.
		yield return new WaitForSeconds(0.3f);

        defender.jiggle("pulse");
        soundPool.Play(7);
        // Example: minPotential 40 against a building at 100 health leaves 60, and the same number
        // is written to both damage-number texts.
        int finalDamage = attacker.minPotential;
        defender.health -= finalDamage;
        defender.updateHealthBar();

        damageNumbersText[0].text = finalDamage.ToString();
        damageNumbersText[1].text = finalDamage.ToString();
        damageNumbers.Play(defender.myTransform.position);
        yield return new WaitForSeconds(0.5f);

		attacker.popDown();
		// Capture succeeds at zero or below. The extra 0.35 s pause lets the damage number show
		// before the faction art changes.
		if (defender.health <= 0)
        {
            captureCompleteTutorial = true;
            yield return new WaitForSeconds(0.35f);

            defender.jiggle("pulse");
            defender.faction = attacker.faction;
            defender.updateFactionArt();
            defender.health = 100;
            defender.showHealthBar(false);
            captureEffect.Play(defender.myTransform.position);
            soundPool.Play(8);

            // An AI capture sets a 1.0 s delay before its next unit. The 0.35 s floor below only
            // raises smaller values.
            if (AItriggered) nextUnitDelay = 1.0f;
        }

        combatInProgress = false;

        attacker.facingDirection = attacker.restingFacing;
        attacker.updateFacingArt();

        // The vampire effect plays again here, mirroring the one at the start, so it marks both
        // the beginning and the end of the attack.
        if (attacker.vampireTransformEffect != -1)
            globalEffects[attacker.vampireTransformEffect].Play(attacker.myTransform.position + new Vector3(0, 3, 0));

        // Marks the attacker as finished for the turn and freezes it.
        attacker.turnDone = true;
		StartCoroutine(attacker.freeze(0));

        if (AItriggered)
        {
			selectedUnit = null;
            // AI-triggered attacks clear the selection and guarantee at least 0.35 s before the AI
            // moves its next unit.
            if (nextUnitDelay < 0.35f)
                nextUnitDelay = 0.35f;
        }
        else
        {
            // Player-triggered attacks refresh the count of units that can still act.
            updateAvailableUnitCount();
        }
        
	}

    /// <summary>
    /// Unit-on-unit combat: a possible ambush role swap, the main strike, then either a
    /// counter-strike or kill handling, and finally turn bookkeeping for the unit that started the
    /// fight. Damage values are not clamped, so health can go below zero and on-hit rewards use the
    /// full rolled damage.
    /// </summary>
    public IEnumerator attackUnit(Unit attacker, Unit defender, bool AItriggered)
    {
        // An AI unit that cannot attack ends its turn at once with a 0.1 s minimum delay. This
        // branch plays no animation and does not call showTurnEnd.
        if (AItriggered && !attacker.canAttack)
        {
            attacker.turnDone = true;
            StartCoroutine(attacker.freeze(0));
            selectedUnit = null;
            if (nextUnitDelay < 0.1f)
                nextUnitDelay = 0.1f;
        }

        else
        {

            // AI attacks compute their damage range here. Player-triggered attacks use whatever
            // minPotential and maxPotential the unit already holds.
            if (AItriggered)
                attacker.calculateDamage(defender, false);

            combatTutorial = true;
            showBottomRight = false;
            
            bool defenseSwap = false;
            // Ambush check. When the defender passes its chance roll and could legally hit back,
            // the two units trade roles so the defender strikes first. Range(1, 101) draws 1 to
            // 100 inclusive, so a hamedoChance of 100 always fires. Everything below until the
            // swap back uses the swapped roles.
            if (defender.hamedoChance > 0 && UnityEngine.Random.Range(1, 101) <= defender.hamedoChance && defender.canCounter && attacker.isCounterable && validTarget(defender, attacker))
            {
                // The defender's damage range is computed before the swap, so after the swap the
                // new attacker already has its potentials set.
                defender.calculateDamage(attacker, false);
                Unit swap = attacker;
                attacker = defender;
                defender = swap;
                defenseSwap = true;
            }

            // The hit effect sits 3.2 units above whichever unit is receiving the first strike
            // after any swap.
            hitEffectPosition = defender.myTransform.position + new Vector3(0,3.2f,0);
            if (AItriggered) cameraCenter(attacker.myTransform.position);

            bool turnBack = false;
            int animationNumber;
            int equippedNumber;

            combatInProgress = true;
            undoAvailable = false;

            clearSteps();
            attackTextEffect.Stop();
            damagePreviewWindow.position = new Vector3(-10, 0, -10);

            attacker.hideFacingArt();

            // An attackFactionArt of -1 means the unit's own faction colour is used for the attack
            // animation.
            if (attacker.attackFactionArt == -1)
                equippedNumber = attacker.faction;

            else equippedNumber = attacker.attackFactionArt;

            // Same facing rule as the building attack. North uses facings[1], south facings[0],
            // and east and west share facings[2], with the last Play argument true only for east.
            if (Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0, 0, 1)) <= 45)
            {
                attacker.facingDirection = FacingDirection.north;
                animationNumber = attacker.facings[1].attackAnimation;
                attackAnimationList[animationNumber].Play(attacker.myTransform.position, equippedNumber, false);
            }

            else if (Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0, 0, 1)) <= 135 && defender.myTransform.position.x > attacker.myTransform.position.x)
            {
                attacker.facingDirection = FacingDirection.east;
                animationNumber = attacker.facings[2].attackAnimation;
                attackAnimationList[animationNumber].Play(attacker.myTransform.position, equippedNumber, true);
            }

            else if (Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0, 0, 1)) <= 135 && defender.myTransform.position.x < attacker.myTransform.position.x)
            {
                attacker.facingDirection = FacingDirection.west;
                animationNumber = attacker.facings[2].attackAnimation;
                attackAnimationList[animationNumber].Play(attacker.myTransform.position, equippedNumber, false);
            }

            else
            {
                attacker.facingDirection = FacingDirection.south;
                animationNumber = attacker.facings[0].attackAnimation;
                attackAnimationList[animationNumber].Play(attacker.myTransform.position, equippedNumber, false);
            }

            // Damage is applied after the chosen animation's damageDelay, so the number appears in
            // time with the hit.
            yield return new WaitForSeconds(attackAnimationList[animationNumber].damageDelay);

            defender.jiggle("pulse");
            // Random.Range with int arguments excludes the upper bound, hence the +1. Example: min
            // 20 and max 30 can roll any value from 20 to 30.
            int finalDamage = UnityEngine.Random.Range(attacker.minPotential, attacker.maxPotential + 1);
            // An instant kill sets damage to exactly the defender's current health, bringing it to
            // zero.
            if (attacker.instantKillChance > 0 && UnityEngine.Random.Range(1, 101) <= attacker.instantKillChance)
                finalDamage = defender.health;
            defender.health -= finalDamage;

            if (attacker.moneyOnHit > 0)
            {
                // Money is damage times moneyOnHit, truncated toward zero. Example: 25 damage at
                // 0.2 gives 5. Because damage is unclamped, overkill damage also counts.
                int cashGenerated = (int)(finalDamage * attacker.moneyOnHit);
                money[attacker.faction - 1] += cashGenerated;
            }

            if (attacker.healOnHit > 0)
            {
                // Healing uses the same truncated product. No cap on the attacker's health is
                // applied here.
                int healingGenerated = (int)(finalDamage * attacker.healOnHit);
                attacker.health += healingGenerated;
                attacker.updateHealthBar();
            }

            // A defender that drops to zero is frozen straight away, before its health bar updates
            // and before any death handling.
            if (defender.health <= 0)
                defender.freezeAnimations();

            defender.updateHealthBar();

            damageNumbersText[0].text = finalDamage.ToString();
            damageNumbersText[1].text = finalDamage.ToString();
            damageNumbers.Play(defender.myTransform.position);

            yield return new WaitForSeconds(attackAnimationList[animationNumber].finishDelay);

            attackAnimationList[animationNumber].Stop();
            if (attacker.restPoseAfterAttack)
                attacker.facingDirection = attacker.restingFacing;
            attacker.updateFacingArt();

            // A counter needs a surviving defender that can counter, an attacker that can be
            // countered, and both validTarget and validCounter to pass. After an ambush swap, the
            // original attacker is the one countering here.
            if (defender.health > 0 && defender.canCounter && attacker.isCounterable && validTarget(defender, attacker) && validCounter(attacker, defender))
            {

                hitEffectPosition = attacker.myTransform.position + new Vector3(0, 3.2f, 0);
                // The true argument marks this as counter damage, unlike the false passed for the
                // opening strike.
                defender.calculateDamage(attacker, true);
                defender.hideFacingArt();

                if (defender.attackFactionArt == -1)
                    equippedNumber = defender.faction;

                else equippedNumber = defender.attackFactionArt;

                // Same facing and animation choice as the opening strike, with the two roles
                // reversed.
                if (Vector3.Angle(attacker.myTransform.position - defender.myTransform.position, new Vector3(0, 0, 1)) <= 45)
                {
                    defender.facingDirection = FacingDirection.north;
                    animationNumber = defender.facings[1].attackAnimation;
                    attackAnimationList[animationNumber].Play(defender.myTransform.position, equippedNumber, false);
                }

                else if (Vector3.Angle(attacker.myTransform.position - defender.myTransform.position, new Vector3(0, 0, 1)) <= 135 &&
                    attacker.myTransform.position.x > defender.myTransform.position.x)
                {
                    defender.facingDirection = FacingDirection.east;
                    animationNumber = defender.facings[2].attackAnimation;
                    attackAnimationList[animationNumber].Play(defender.myTransform.position, equippedNumber, true);
                }

                else if (Vector3.Angle(attacker.myTransform.position - defender.myTransform.position, new Vector3(0, 0, 1)) <= 135 &&
                    attacker.myTransform.position.x < defender.myTransform.position.x)
                {
                    defender.facingDirection = FacingDirection.west;
                    animationNumber = defender.facings[2].attackAnimation;
                    attackAnimationList[animationNumber].Play(defender.myTransform.position, equippedNumber, false);
                }

                else
                {
                    defender.facingDirection = FacingDirection.south;
                    animationNumber = defender.facings[0].attackAnimation;
                    attackAnimationList[animationNumber].Play(defender.myTransform.position, equippedNumber, false);
                }

                yield return new WaitForSeconds(attackAnimationList[animationNumber].damageDelay);
	            
                attacker.jiggle("pulse");
                // Counter damage is rolled inclusively from the defender's range, exactly as in
                // the opening strike.
                finalDamage = UnityEngine.Random.Range(defender.minPotential, defender.maxPotential + 1);
                if (defender.instantKillChance > 0 && UnityEngine.Random.Range(1, 101) <= defender.instantKillChance)
                    finalDamage = attacker.health;
                attacker.health -= finalDamage;

                if (defender.moneyOnHit > 0)
                {
                    int cashGenerated = (int)(finalDamage * defender.moneyOnHit);
                    money[defender.faction - 1] += cashGenerated;
                }

                if (defender.healOnHit > 0)
                {
                    int healingGenerated = (int)(finalDamage * defender.healOnHit);
                    defender.health += healingGenerated;
                    defender.updateHealthBar();
                }

                if (attacker.health <= 0)
                    attacker.freezeAnimations();

                attacker.updateHealthBar();

                damageNumbersText[0].text = finalDamage.ToString();
                damageNumbersText[1].text = finalDamage.ToString();
                damageNumbers.Play(attacker.myTransform.position);

                yield return new WaitForSeconds(attackAnimationList[animationNumber].finishDelay);

                attackAnimationList[animationNumber].Stop();
                defender.updateFacingArt();

                // The attacker died to the counter. Kill and death tallies count faction 1: a
                // faction 1 attacker adds a death, otherwise a faction 1 defender adds a kill.
                if (attacker.health <= 0)
                {
                    yield return new WaitForSeconds(0.35f);

                    if (attacker.faction == 1)
                        deathsByPlayer += 1;

                    else if (defender.faction == 1)
                        killsByPlayer += 1;

                    // The surviving defender collects every on-kill reward here: gathering-power
                    // stack, heal, and bounty.
                    if (defender.gatheringPower)
                        defender.gatheringPowerStacks += 1;

                    if (defender.healOnKill > 0)
                    {
                        defender.health += defender.healOnKill;
                        defender.updateHealthBar();
                    }

                    if (defender.bountyValue > 0)
                        StartCoroutine(showCashGained(defender.bountyValue, defender.faction));

                    // A ghast or warlock killer is always passed to die. Other units are passed
                    // only when their conversion roll succeeds, and die(null) is used otherwise.
                    if (defender.unitType == UnitType.ghast || defender.unitType == UnitType.warlock || 
                        (defender.conversion > 0 && UnityEngine.Random.Range(1, 101) <= defender.conversion))
                        StartCoroutine(attacker.die(defender));
                    else StartCoroutine(attacker.die(null));

                    // The counter produced a death, so an AI-triggered attack waits a longer 1.3 s
                    // before the next unit.
                    if (AItriggered) nextUnitDelay = 1.3f;
                }
            }

            else if (defender.health <= 0)
            {
                // Reached when no counter happened and the defender died. turnBack records the
                // kill for the multikill check further down.
                turnBack = true;

                if (attacker.faction == 1)
                    killsByPlayer += 1;

                else if (defender.faction == 1)
                    deathsByPlayer += 1;

                // A mechanical defender taken by a machine-stealing attacker is not killed. It
                // changes faction, comes back at 30 health with animations thawed, and gives no
                // on-kill rewards, though the kill tally above still counts it.
                if (attacker.stealMachines && defender.isMechanical)
                {
                    yield return new WaitForSeconds(0.35f);
                    defender.faction = attacker.faction;
                    defender.health = 30;
                    defender.updateFactionArt();
                    defender.updateHealthBar();
                    defender.thawAnimations();
                }

                else
                {
                    yield return new WaitForSeconds(0.35f);
                    if (attacker.gatheringPower)
                        attacker.gatheringPowerStacks += 1;

                    if (attacker.healOnKill > 0)
                    {
                        attacker.health += attacker.healOnKill;
                        attacker.updateHealthBar();
                    }

                    if (attacker.bountyValue > 0)
                        StartCoroutine(showCashGained(attacker.bountyValue, attacker.faction));

                    // The air bounty is paid in addition to the normal bounty, and only for the
                    // four listed flying unit types.
                    if (attacker.airBountyValue > 0)
                        if (defender.unitType == UnitType.biplane || defender.unitType == UnitType.zeppelin || defender.unitType == UnitType.gyrocopter || defender.unitType == UnitType.dutch)
                            StartCoroutine(showCashGained(attacker.airBountyValue, attacker.faction));

                    // Same conversion rule as the counter branch, this time with the roles
                    // reversed.
                    if (attacker.unitType == UnitType.ghast || attacker.unitType == UnitType.warlock ||
                        (attacker.conversion > 0 && UnityEngine.Random.Range(1, 101) <= attacker.conversion))
                        StartCoroutine(defender.die(attacker));
                    else StartCoroutine(defender.die(null));
                }

                if (AItriggered) nextUnitDelay = 1.3f;
            }

            combatInProgress = false;

            // Swaps the roles back after an ambush, so the bookkeeping below applies to the unit
            // that started the action.
            if (defenseSwap)
            {
                Unit swap = attacker;
                attacker = defender;
                defender = swap;
            }
                
            // Uses the UnityEngine.Object boolean check, so a unit whose object has been destroyed
            // tests false and is skipped.
            if (attacker)
            {
                attacker.facingDirection = attacker.restingFacing;
                attacker.updateFacingArt();

                // A valentine unit with bonus turns loses its ability to attack and all bonus
                // turns, but is not marked done or frozen. A multikill unit that just killed
                // spends one bonus turn and stays active; example: bonusTurns 1 becomes 0, so its
                // next kill ends the turn.
                if (attacker.valentine && attacker.bonusTurns > 0)
                {
                    attacker.canAttack = false;
                    attacker.bonusTurns = 0;
                }
                else if (turnBack && attacker.multikill == true && attacker.bonusTurns > 0)
                    attacker.bonusTurns -= 1;
                else
                {
                    attacker.turnDone = true;
                    StartCoroutine(attacker.freeze(0));
                }
            }

            if (defender)
            {
                defender.facingDirection = defender.restingFacing;
                defender.updateFacingArt();
            }

            if (AItriggered)
            {
                selectedUnit = null;
                if (nextUnitDelay < 0.35f)
                    nextUnitDelay = 0.35f;
            }
            else
            {
                updateAvailableUnitCount();
            }

            // showTurnEnd runs only after a real fight, not on the early AI exit at the top.
            showTurnEnd();
        }
    }

    /// <summary>
    /// Attack on a map tile. The tile's terrain becomes rubble when the animation reaches its
    /// damage point, with no damage, counter or rewards. The animation always uses the attacker's
    /// faction colour, ignoring attackFactionArt.
    /// </summary>
    public IEnumerator attackTile(Unit attacker, Tile defender)
    {
        showBottomRight = false;

        hitEffectPosition = defender.myTransform.position + new Vector3(0, 3.2f, 0);

        int animationNumber;

        combatInProgress = true;
        undoAvailable = false;

        clearSteps();
        attackTextEffect.Stop();
        damagePreviewWindow.position = new Vector3(-10, 0, -10);

        attacker.hideFacingArt();

        if (Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0, 0, 1)) <= 45)
        {
            attacker.facingDirection = FacingDirection.north;
            animationNumber = attacker.facings[1].attackAnimation;
            attackAnimationList[animationNumber].Play(attacker.myTransform.position, attacker.faction, false);
        }

        else if (Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0, 0, 1)) <= 135 && defender.myTransform.position.x > attacker.myTransform.position.x)
        {
            attacker.facingDirection = FacingDirection.east;
            animationNumber = attacker.facings[2].attackAnimation;
            attackAnimationList[animationNumber].Play(attacker.myTransform.position, attacker.faction, true);
        }

        else if (Vector3.Angle(defender.myTransform.position - attacker.myTransform.position, new Vector3(0, 0, 1)) <= 135 && defender.myTransform.position.x < attacker.myTransform.position.x)
        {
            attacker.facingDirection = FacingDirection.west;
            animationNumber = attacker.facings[2].attackAnimation;
            attackAnimationList[animationNumber].Play(attacker.myTransform.position, attacker.faction, false);
        }

        else
        {
            attacker.facingDirection = FacingDirection.south;
            animationNumber = attacker.facings[0].attackAnimation;
            attackAnimationList[animationNumber].Play(attacker.myTransform.position, attacker.faction, false);
        }

        yield return new WaitForSeconds(attackAnimationList[animationNumber].damageDelay);

        // The terrain change only shows once drawTerrain redraws the map.
        defender.terrain = TerrainType.rubble;
        drawTerrain();

        yield return new WaitForSeconds(attackAnimationList[animationNumber].finishDelay);

        attackAnimationList[animationNumber].Stop();
        if (attacker.restPoseAfterAttack)
            attacker.facingDirection = attacker.restingFacing;
        attacker.updateFacingArt();

        combatInProgress = false;

        // Ends the attacker's turn. There is no AI branch here, so nextUnitDelay and selectedUnit
        // are left unchanged.
        if (attacker)
        {
            attacker.facingDirection = attacker.restingFacing;
            attacker.updateFacingArt();
            attacker.turnDone = true;
            StartCoroutine(attacker.freeze(0));
        }

        // Refreshes the count of units that can still act, whatever triggered the attack.
        updateAvailableUnitCount();
    }
}
