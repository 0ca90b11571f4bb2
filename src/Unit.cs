/*
 * Holds the stats, rendering and behaviour of one board unit and works out the numbers for its
 * attacks, captures and heals. Per-frame work arrives through RemoteUpdate and mapUpdate, which
 * move the unit and animate its health bar. walkPath and pathAnimation walk the unit along
 * animationPath and then hand control back through motherBrain.resolveMove. calculateDamage,
 * calculateCaptureDamage and calculateHealing write their result ranges into the shared
 * minPotential and maxPotential fields, so callers read those fields after each call. applyPerks
 * adds legend perk bonuses onto the same stat fields that these calculations read, and die clears
 * the unit's tile and may spawn a replacement unit there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Most multiplier fields default to 1, which means no change; perks add to bonuses and subtract
/// from armor values, so an armor below 1 means the unit takes less damage.
/// </summary>
[System.Serializable]
public class Unit : MonoBehaviour{

	public Transform targetMapNode;

	public int fleeThreshold=20;
	public int AIPriority;
	public int snakeOilPriority;
	public PriorityInfo priorityInfo;
	public bool UIelement;
	public string displayName;
	public string description;
	public AIType AI;
	public AIState state;
	public bool longRange;
	public bool canMoveAndAct=true;
	public float tenacity;
	public bool alwaysFullCapturePower;
	public bool alwaysDoFullHealing;
	public bool turnDone;//resets at the beginning of each turn - keeps track of if units fighting, given table-like power should not have a turn
	/// <summary>
	/// Found by object name in Awake. It supplies day/night state, sounds, effects, prefabs and
	/// per-faction tables, and almost every method here reads it.
	/// </summary>
	MotherBrain motherBrain;
	public Database DB;
	public bool legend;
	public UnitType unitType;
	public Tile myTile;
	public Transform myTransform;
	public Animator myJiggler;
	/// <summary>
	/// movementRange is the range in use and is what truncatePath compares against; perks raise it
	/// and baseMovementRange together, so both keep the same offset.
	/// </summary>
	public int movementRange=4;
	public int baseMovementRange=4;
	public int bonusMoveAtNight;
	public int bonusMoveDay;
	public int bonusMovementWhileOiled;
	public int movementSound;
	/// <summary>
	/// Indexed by terrain. The ignoreDifficultTerrain perk copies entry 0 into entries 4 and 5.
	/// </summary>
	public int[] movementCosts;
	/// <summary>
	/// Indexed by (int)TerrainType of the tile the unit stands on. calculateDamage multiplies
	/// incoming damage by it, so 0.8 lets through 80%.
	/// </summary>
	public float[] defenseBonuses;
	public float healOnHit;
	public int healOnKill;
	public int regen;
	public int conversion;
	/// <summary>
	/// Only one of the day and night multipliers applies per attack, chosen by motherBrain.day. The
	/// damage perk raises both.
	/// </summary>
	public float daytimeDamageMod=1f;
	public float nightDamageMod=1f;
	public float healingMod=1f;
	public float minDamageModifier=1f;
	public float maxDamageModifier=1f;
	public float moneyModifier;
	public float bonusVsHumans=1f;
	public float fullHealthDamageModifier=1f;
	/// <summary>
	/// Multiplier applied to damage taken by same-faction orthogonal neighbours, never to this unit
	/// itself. checkShielding picks the lowest value found, so shields do not stack.
	/// </summary>
	public float neighborShielding=1f;
	/// <summary>
	/// Damage multiplier granted to same-faction orthogonal neighbours. checkAuraBuffing keeps only
	/// the highest one above 1.
	/// </summary>
	public float bonusDamageAura = 1f;
	public bool buffAuraOnlyEffectsMaxDamage;
	public float bonusSelfHeal;//how much damage does he heal when he attacks?
	/// <summary>
	/// Applied in calculateDamage only when counter is true and the value is not exactly 1.
	/// </summary>
	public float counterArmor=1f;
	public float humanArmor=1f;
	public float shortRangeArmor=1f;
	public float longRangeArmor=1f;
	public float machineArmor=1f;
	public float monsterArmor=1f;
	/// <summary>
	/// Fraction taken off incoming damage when the defender stands on cover or rubble; 0.25 cuts
	/// damage to 75%.
	/// </summary>
	public float extraCoverBonus;
	public bool canCapture=true;
	public bool preferCapture=true;
	public bool canAttack=true;
	public bool healer;
	public bool canAssistHumans;
	public bool canAssistMechanical;
	public bool canAttackCliffs;
	public bool canCounter=true;
	public bool isCounterable=true;
	public bool immuneToUndeadCounters;
	public bool immuneToSlayerCounters;
	public bool isHuman=true;
	public bool isMechanical;
	public bool isMonster;
	public bool ignoreEnemyUnitCollision;
	public bool ignoreEnemyBuildingCollision;
	public bool flyOverTerrain;
	public Vector2 attackRange = new Vector2(1,1);//determine min and max attack range for a unit, set in inspector
	public int buildPrice = 100;
	public float priceMod=1f;
	public int bountyValue;
	public int airBountyValue;
	public float moneyOnHit;
	/// <summary>
	/// The snake oil effect counts as active while this is above 0. Attacking with it multiplies
	/// damage by 1 + snakeOilPower, and being hit with it multiplies damage by 1 - snakeOilPower.
	/// snakeOilBaseTurns and snakeOilBasePower below are only raised by perks here.
	/// </summary>
	public int snakeOilTurns;
	public float snakeOilPower;
	public int snakeOilBaseTurns = 2;
	public float snakeOilBasePower = .10f;
	public int snakeOilHealing;
	/// <summary>
	/// Per friendly aircraft damage bonus, counted up to 10 aircraft; see calculateDamage.
	/// </summary>
	public float airSuperiority;
	public bool parachutes;
	public bool multikill;
	public bool valentine;
	public int bonusTurns=1;
	public float graveyardCaptureBonus=1f;
	public bool gatheringPower;
	/// <summary>
	/// Each stack adds 2% damage: 5 stacks multiply both bounds by 1.1.
	/// </summary>
	public float gatheringPowerStacks;

	public int attackFactionArt=-1;//whether or not the attack animation is faction specific, -1 means no, 0-3 is a faction

	/// <summary>
	/// Indexed by (int)UnitType of the target. damage and healing are vectors whose x is the
	/// minimum and y the maximum, in target hitpoints.
	/// </summary>
	public AttackValue[] attackValues;

	/// <summary>
	/// Ranges over 1 to 4 wherever it indexes per-faction arrays as faction-1. The health bar
	/// colour picks red, blue, green or yellow for 1 to 4.
	/// </summary>
	public int faction=1;

	/// <summary>
	/// Health as a percentage from 0 to 100, not hitpoints. The damage and healing maths convert
	/// hitpoints to this scale through maxHealth.
	/// </summary>
	public int health=100;

	/// <summary>
	/// Hitpoints that equal 100% health; the health perk raises it. Damage of 30 hitpoints against
	/// maxHealth 150 becomes 20%.
	/// </summary>
	public float maxHealth=100;
	/// <summary>
	/// Percent chance from 0 to 100, rolled in die, that a non-human or killer-less death triggers
	/// ExplosiveDeath instead of the tombstone.
	/// </summary>
	public int explosiveDeath;
	public int hamedoChance;
	public int instantKillChance;
	public int instantHealChance;
	public bool stealMachines;
	public bool snakeOilOnHeal;

	public Effect transformEffect;
	/// <summary>
	/// Decides which half of a facing's renderers updateFacingArt shows. normal follows
	/// motherBrain.day, and dayOnly or nightOnly lock it to one half.
	/// </summary>
	public WerewolfMode werewolfMode;
	public BuildingType buildsAt;
	/// <summary>
	/// Facing slots by index: 0 south, 1 north, 2 east and west (west and east share art and are
	/// mirrored by x scale), 3 special. All updateFacingArt paths read these four slots.
	/// </summary>
	public Facing[] facings;
	public FacingDirection facingDirection = FacingDirection.south;
	public bool restPoseAfterAttack;
	public bool dontFlip;
	public int vampireTransformEffect=-1;
	public int vampireTransformSound=-1;
	/// <summary>
	/// Direction the unit returns to after moving on the board or on the map.
	/// </summary>
	public FacingDirection restingFacing = FacingDirection.south;

	/// <summary>
	/// Ordered tiles to walk, ended by a null entry. truncatePath clears steps to null, and
	/// pathAnimation stops when it reaches a null.
	/// </summary>
	public Tile[] animationPath;
	public ParticleSystem[] movementParticles;
	/// <summary>
	/// The first three entries are recoloured per faction from the matching healthBar sprite
	/// arrays, and showHealthBar toggles every entry.
	/// </summary>
	public SpriteRenderer[] healthBarRenderers;
	public Sprite[] healthBarRed;
	public Sprite[] healthBarBlue;
	public Sprite[] healthBarGreen;
	public Sprite[] healthBarYellow;
	public Tile tileOfOrigin;
	public Tile moveToTile;
	public bool walkingPath;
	/// <summary>
	/// Index into animationPath of the tile currently being walked to; walkPath resets it to 0.
	/// </summary>
	int currentPathStep;
	/// <summary>
	/// Base walk speed in world units per second, multiplied by the global
	/// motherBrain.unitMoveSpeed in pathAnimation.
	/// </summary>
	float unitMoveSpeed = 7.5f;

	public Transform healthBar;
	public SpriteRenderer healthBarFlash;
	/// <summary>
	/// Trailing bar that keeps the old width after damage. healthBarAnimation shrinks it so the
	/// lost health stays visible briefly.
	/// </summary>
	public Transform healthBarDeficit;

	/// <summary>
	/// Output slots shared by calculateDamage, calculateCaptureDamage and calculateHealing. Each
	/// call overwrites both values, so read them before the next calculation.
	/// </summary>
	public int minPotential;
	public int maxPotential;

	public bool defending;

	/// <summary>
	/// Seconds left before the jiggle Animator is switched off; jiggle sets it to 1 and
	/// RemoteUpdate counts it down.
	/// </summary>
	float turnOffJiggler;

	/// <summary>
	/// Starts with the jiggler off so it plays only when jiggle is called. Caches the transform and
	/// looks up the two shared objects by name. UI copies skip updateFacingArt, which reads
	/// motherBrain.day only when a facing has a werewolf cutoff.
	/// </summary>
	public void Awake(){

		if(myJiggler){
			myJiggler.enabled=false;
		}

		myTransform=transform;
		
		if(GameObject.Find("MOTHERBRAIN")){
			motherBrain=(MotherBrain)GameObject.Find("MOTHERBRAIN").GetComponent( typeof(MotherBrain) );
		}
		// An Inspector-assigned DB is kept; the name lookup runs only when none was set.
		if(DB==null && GameObject.Find("DATABASE")){
			DB=(Database)GameObject.Find("DATABASE").GetComponent( typeof(Database) );
		}
		if(UIelement==false){
			updateFacingArt();
		}

	}


	/// <summary>
	/// Coroutine that waits 0.1 seconds and then looks up DATABASE by name, for callers that create
	/// a unit before that object can be found. Unlike Awake, it does not check that the lookup
	/// succeeded.
	/// </summary>
	public IEnumerator delayedDBAssign(){
		
		yield return new WaitForSeconds(0.1f);
		DB=(Database)GameObject.Find("DATABASE").GetComponent( typeof(Database) );

	}

	/// <summary>
	/// Map-screen movement along x only: it slides at 7 units per second toward targetMapNode. When
	/// it reaches or passes the node it snaps to the node's x, faces restingFacing, clears the
	/// target and sets animation speed back to 1. Clearing targetMapNode is what ends the movement
	/// on later calls.
	/// </summary>
	public void mapUpdate(){
		if(targetMapNode){
			//speed up animation
			for(int s = 0; s < facings.Length; s++){
				for(int i=0; i < facings[s].animator.Length; i++){
					if(facings[s].animator[i]){
						facings[s].animator[i].speed=2.8f;
					}
				}
			}

			// Moving right: if this frame's step passes the node, the position is clamped to the
			// node's x so it never overshoots.
			if(targetMapNode.position.x > myTransform.position.x){
				myTransform.position=new Vector3(myTransform.position.x+Time.deltaTime*7f,myTransform.position.y,myTransform.position.z);
				if(targetMapNode.position.x <= myTransform.position.x){
					myTransform.position=new Vector3(targetMapNode.position.x ,myTransform.position.y,myTransform.position.z);
					facingDirection=restingFacing;
					updateFacingArt();
					targetMapNode=null;
					for(int s = 0; s < facings.Length; s++){
						for(int i=0; i < facings[s].animator.Length; i++){
							if(facings[s].animator[i]){
								facings[s].animator[i].speed= 1;
							}
						}
					}
				}
			}
			else if(targetMapNode.position.x < myTransform.position.x){
				myTransform.position=new Vector3(myTransform.position.x-Time.deltaTime*7f,myTransform.position.y,myTransform.position.z);
				if(targetMapNode.position.x >= myTransform.position.x){
					myTransform.position=new Vector3(targetMapNode.position.x ,myTransform.position.y,myTransform.position.z);
					facingDirection=restingFacing;
					updateFacingArt();
					targetMapNode=null;
					for(int s = 0; s < facings.Length; s++){
						for(int i=0; i < facings[s].animator.Length; i++){
							if(facings[s].animator[i]){
								facings[s].animator[i].speed= 1;
							}
						}
					}
				}
			}
			else if(targetMapNode.position.x == myTransform.position.x){
				facingDirection=restingFacing;
				updateFacingArt();
				targetMapNode=null;
				for(int s = 0; s < facings.Length; s++){
					for(int i=0; i < facings[s].animator.Length; i++){
						if(facings[s].animator[i]){
							facings[s].animator[i].speed= 1;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Not a Unity message name, so it runs only when something calls it, presumably once per
	/// frame. It advances path walking only while walkingPath is set, then animates the health bar
	/// and counts down the jiggle timer.
	/// </summary>
	public void RemoteUpdate(){
		if(walkingPath){
			pathAnimation();
		}
		
		healthBarAnimation();

		if(turnOffJiggler>0){
			turnOffJiggler-=Time.deltaTime;
			if(turnOffJiggler<=0){
				myJiggler.enabled=false;
			}
		}
		
	}

	/// <summary>
	/// First disables every renderer and animator and stops every particle system across all
	/// facings. Then it re-enables only the slot for facingDirection, so exactly one direction is
	/// visible. Animators restart their "start" state from time 0 each call.
	/// </summary>
	public void updateFacingArt(){
		for(int s = 0; s < facings.Length; s++){
			for(int i=0; i < facings[s].renderers.Length; i++){
				if(facings[s].renderers[i]){
					facings[s].renderers[i].enabled=false;
				}
			}
			for(int i=0; i < facings[s].particles.Length; i++){
				if(facings[s].particles[i]){
					facings[s].particles[i].Stop();
				}
			}
			for(int i=0; i < facings[s].animator.Length; i++){
				if(facings[s].animator[i]){
					facings[s].animator[i].enabled=false;
				}
			}
		}
		//show only the one direction facing
		int minWolf;
		int maxWolf;

		// With a werewolfCutoff c, the renderers in [0,c) show by day or in dayOnly mode and those
		// in [c,length) show by night or in nightOnly mode. A cutoff of -1 shows every renderer;
		// with 6 renderers and c=3, day shows 0 to 2 and night shows 3 to 5.
		if(facingDirection==FacingDirection.south){
			minWolf=0;
			maxWolf=facings[0].renderers.Length;
			if(facings[0].werewolfCutoff!=-1){
				if((werewolfMode==WerewolfMode.normal && motherBrain.day==true) || werewolfMode==WerewolfMode.dayOnly){
					maxWolf=facings[0].werewolfCutoff;
				}
				else if((werewolfMode==WerewolfMode.normal && motherBrain.day!=true) || werewolfMode==WerewolfMode.nightOnly){
					minWolf=facings[0].werewolfCutoff;
				}
			}

			for(int i=minWolf; i < maxWolf; i++){
				if(facings[0].renderers[i]){
					facings[0].renderers[i].enabled=true;
				}
			}
			for(int i=0; i < facings[0].animator.Length; i++){
				if(facings[0].animator[i]){
					facings[0].animator[i].enabled=true;
					facings[0].animator[i].Play("start",0,0);
				}
			}
			for(int i=0; i < facings[0].particles.Length; i++){
				if(facings[0].particles[i]){
					facings[0].particles[i].Play();
				}
			}
		}
		else if(facingDirection==FacingDirection.north){

			minWolf=0;
			maxWolf=facings[1].renderers.Length;
			if(facings[1].werewolfCutoff!=-1){
				if((werewolfMode==WerewolfMode.normal && motherBrain.day==true) || werewolfMode==WerewolfMode.dayOnly){
					maxWolf=facings[1].werewolfCutoff;
				}
				else if((werewolfMode==WerewolfMode.normal && motherBrain.day!=true) || werewolfMode==WerewolfMode.nightOnly){
					minWolf=facings[1].werewolfCutoff;
				}
			}

			for(int i=minWolf; i < maxWolf; i++){
				if(facings[1].renderers[i]){
					facings[1].renderers[i].enabled=true;
				}
			}
			for(int i=0; i < facings[1].animator.Length; i++){
				if(facings[1].animator[i]){
					facings[1].animator[i].enabled=true;
					facings[1].animator[i].Play("start",0,0);
				}
			}
			for(int i=0; i < facings[1].particles.Length; i++){
				if(facings[1].particles[i]){
					facings[1].particles[i].Play();
				}
			}

		}
		else if(facingDirection==FacingDirection.special){
			for(int i=0; i < facings[3].renderers.Length; i++){
				if(facings[3].renderers[i]){
					facings[3].renderers[i].enabled=true;
				}
			}
			for(int i=0; i < facings[3].animator.Length; i++){
				if(facings[3].animator[i]){
					facings[3].animator[i].enabled=true;
					facings[3].animator[i].Play("start",0,0);
				}
			}
			for(int i=0; i < facings[3].particles.Length; i++){
				if(facings[3].particles[i]){
					facings[3].particles[i].Play();
				}
			}
		}
		else if(facingDirection==FacingDirection.east || facingDirection==FacingDirection.west){

			minWolf=0;
			maxWolf=facings[2].renderers.Length;
			if(facings[2].werewolfCutoff!=-1){
				if((werewolfMode==WerewolfMode.normal && motherBrain.day==true) || werewolfMode==WerewolfMode.dayOnly){
					maxWolf=facings[2].werewolfCutoff;
				}
				else if((werewolfMode==WerewolfMode.normal && motherBrain.day!=true) || werewolfMode==WerewolfMode.nightOnly){
					minWolf=facings[2].werewolfCutoff;
				}
			}

			for(int i=minWolf; i < maxWolf; i++){
				if(facings[2].renderers[i]){
					facings[2].renderers[i].enabled=true;
				}
			}
			for(int i=0; i < facings[2].animator.Length; i++){
				if(facings[2].animator[i]){
					facings[2].animator[i].enabled=true;
					facings[2].animator[i].Play("start",0,0);
				}
			}
			for(int i=0; i < facings[2].particles.Length; i++){
				if(facings[2].particles[i]){
					facings[2].particles[i].Play();
				}
			}
		}
		//flip the object if it's facing east
		if(facingDirection==FacingDirection.west && UIelement==false){
			for(int i=0; i < facings[2].myTransform.Length; i++){
				if(facings[2].myTransform[i]){
					facings[2].myTransform[i].localScale=new Vector3(1,facings[2].myTransform[i].localScale.y,facings[2].myTransform[i].localScale.z);
				}
			}
		}
		else if(facingDirection==FacingDirection.east && dontFlip==false && UIelement==false){
			for(int i=0; i < facings[2].myTransform.Length; i++){
				if(facings[2].myTransform[i]){
					facings[2].myTransform[i].localScale=new Vector3(-1,facings[2].myTransform[i].localScale.y,facings[2].myTransform[i].localScale.z);
				}
			}

		}
	}

	/// <summary>
	/// Hides renderers and stops particles on every facing but leaves animators enabled. Unlike
	/// updateFacingArt, it does not skip null entries.
	/// </summary>
	public void hideFacingArt(){
		for(int s = 0; s < facings.Length; s++){
			for(int i=0; i < facings[s].renderers.Length; i++){
				facings[s].renderers[i].enabled=false;
			}
			for(int i=0; i < facings[s].particles.Length; i++){
				facings[s].particles[i].Stop();
			}
		}

	}

	/// <summary>
	/// Gives each renderer the sprite for its faction. Renderer index i maps to sprite i, i minus n
	/// or i minus 2n, where n is the art set length, so up to three renderer copies share one set.
	/// With n=4, renderer 9 gets sprite 1.
	/// </summary>
	public void updateFactionArt(){
		// update facing art faction appearance
		for(int s = 0; s < facings.Length; s++){
			if(facings[s].artSets.Length>0){
				for(int i=0; i < facings[s].renderers.Length; i++){
					if(facings[s].renderers[i]){
						// faction-1 picks the art set, so faction must be between 1 and the number
						// of art sets.
						int tempLength=facings[s].artSets[faction-1].sprites.Length;
						
						if(i>=tempLength*2){
							facings[s].renderers[i].sprite=facings[s].artSets[faction-1].sprites[i-tempLength*2];
						}
						else if(i>=tempLength){
							facings[s].renderers[i].sprite=facings[s].artSets[faction-1].sprites[i-tempLength];
						}
						else{
							facings[s].renderers[i].sprite=facings[s].artSets[faction-1].sprites[i];
						}
					}
				}
			}
		}

		//sets the faction health bar color
		for(int i=0; i < 3; i++){
			if(healthBarRenderers[i]){
				if(faction==1){
					healthBarRenderers[i].sprite=healthBarRed[i];
				}
				else if(faction==2){
					healthBarRenderers[i].sprite=healthBarBlue[i];
				}
				else if(faction==3){
					healthBarRenderers[i].sprite=healthBarGreen[i];
				}
				else if(faction==4){
					healthBarRenderers[i].sprite=healthBarYellow[i];
				}
			}
		}
	}

	/// <summary>
	/// Cuts animationPath back to a reachable, standable end and returns that tile, or null if
	/// none. Example with movementRange 3 and moveCosts 1 to 5: steps 3 and 4 are cleared and the
	/// stop point is 2. If step 2 holds a unit, it is cleared too and step 1 is returned.
	/// </summary>
	public Tile truncatePath(){
		Tile myTempTile=null;
		int deathIndex=-2;
		int lastPathStep=0;
		// Every step whose moveCost exceeds movementRange is cleared. The stop point starts as the
		// step before the first such step (-1, no stop point, when the first step is beyond the
		// range), or as the last non-null step if none exceed the range (-2 until then).
		for(int i=0; i<animationPath.Length; i++){
			if(animationPath[i]){
				lastPathStep=i;
			}
			if(animationPath[i] && animationPath[i].moveCost>movementRange){
				if(deathIndex==-2){
					deathIndex=i-1;
				}
				animationPath[i]=null;
			}
		}

		// No step exceeded the range, so the search back starts from the last non-null step.
		if(deathIndex==-2){
			deathIndex=lastPathStep;
		}

		// Walks backwards from the stop point. Steps that hold a unit or building, or are not
		// valid move targets, are nulled so that the path ends on the last free tile. Setting i to
		// -1 stops the loop at the first free tile. When the stop point is -1 the loop never runs
		// and null is returned.
		for(int i=deathIndex; i > -1; i--){
			if(animationPath[i].unit || animationPath[i].building || (animationPath[i] && animationPath[i].validMoveTarget==false)){
				animationPath[i]=null;
			}
			else{
				myTempTile=animationPath[i];
				i=-1;
			}
		}

		return myTempTile;
	}

	/// <summary>
	/// Starts the walk that pathAnimation carries out: it starts this unit's movement sound at a
	/// random point in the clip, raises the art with popUp and resets the step counter. popDown at
	/// the end of the walk undoes the popUp.
	/// </summary>
	public void walkPath(){
		
		motherBrain.stopAllMovementSounds();
		motherBrain.movementSound[movementSound].Play();
		// Starting at a random time in the clip keeps repeated moves from always sounding the
		// same.
		motherBrain.movementSound[movementSound].time=Random.Range(0,motherBrain.movementSound[movementSound].clip.length);
		motherBrain.movementSound[movementSound].volume=1*motherBrain.DB.masterVolume*motherBrain.DB.SFXVolume;
		motherBrain.moveSoundFade=false;

		if(vampireTransformEffect!=-1){
			motherBrain.globalEffects[vampireTransformEffect].Play(myTransform.position+new Vector3(0,3,0));
		}
		if(vampireTransformSound!=-1){
			motherBrain.soundPool.Play(vampireTransformSound);
		}
		popUp();
		walkingPath=true;
		currentPathStep=0;
		// speed up animation
		for(int s = 0; s < facings.Length; s++){
			for(int i=0; i < facings[s].animator.Length; i++){
				// Walk animation speed grows with the global move speed: 2.8 at a global speed of
				// 1.
				facings[s].animator[i].speed=motherBrain.unitMoveSpeed*2.8f;
			}
		}

		for(int i=0; i < movementParticles.Length; i++){
			movementParticles[i].Play();
		}
	}

	/// <summary>
	/// Called per frame while walkingPath is set. It moves along one axis toward the current step,
	/// checking x before z, with a 0.05 tolerance so that small float error does not trigger a
	/// move. When a step is reached the unit snaps onto the tile and advances to the next step. The
	/// facing art is rebuilt only when the direction changes.
	/// </summary>
	public void pathAnimation(){
		// move along path
		if(animationPath[currentPathStep].myTransform.position.x < myTransform.position.x - .05f){

			if(facingDirection!=FacingDirection.west){
				facingDirection=FacingDirection.west;
				updateFacingArt();
			}

			myTransform.position=new Vector3(myTransform.position.x-Time.deltaTime*unitMoveSpeed*motherBrain.unitMoveSpeed,myTransform.position.y,myTransform.position.z);
			// Passing the target on this frame counts as arrival, so the position is snapped
			// exactly onto the tile rather than drifting past it.
			if(animationPath[currentPathStep].myTransform.position.x >= myTransform.position.x - .05f){
				myTransform.position=animationPath[currentPathStep].myTransform.position;
				currentPathStep +=1;
			}
		}
		else if(animationPath[currentPathStep].myTransform.position.x > myTransform.position.x + .05f){

			if(facingDirection!=FacingDirection.east){
				facingDirection=FacingDirection.east;
				updateFacingArt();
			}

			myTransform.position=new Vector3(myTransform.position.x+Time.deltaTime*unitMoveSpeed*motherBrain.unitMoveSpeed,myTransform.position.y,myTransform.position.z);
			if(animationPath[currentPathStep].myTransform.position.x <= myTransform.position.x + .05f){
				myTransform.position=animationPath[currentPathStep].myTransform.position;
				currentPathStep +=1;
			}
		}
		else if(animationPath[currentPathStep].myTransform.position.z < myTransform.position.z - .05f){

			if(facingDirection!=FacingDirection.south){
				facingDirection=FacingDirection.south;
				updateFacingArt();
			}

			myTransform.position=new Vector3(myTransform.position.x,myTransform.position.y,myTransform.position.z-Time.deltaTime*unitMoveSpeed*motherBrain.unitMoveSpeed);
			if(animationPath[currentPathStep].myTransform.position.z >= myTransform.position.z - .05f){
				myTransform.position=animationPath[currentPathStep].myTransform.position;
				currentPathStep +=1;
			}
		}	
		else if(animationPath[currentPathStep].myTransform.position.z > myTransform.position.z+ .05f){
		
			if(facingDirection!=FacingDirection.north){
				facingDirection=FacingDirection.north;
				updateFacingArt();
			}

			myTransform.position=new Vector3(myTransform.position.x,myTransform.position.y,myTransform.position.z+Time.deltaTime*unitMoveSpeed*motherBrain.unitMoveSpeed);
			if(animationPath[currentPathStep].myTransform.position.z <= myTransform.position.z + .05f){
				myTransform.position=animationPath[currentPathStep].myTransform.position;
				currentPathStep +=1;
			}
		}
	
		// A null entry marks the end of the path, so the path must contain a null after its last
		// tile. At the end the walk effects are reversed and motherBrain.resolveMove takes over.
		if(animationPath[currentPathStep]==null){
			popDown();
			walkingPath=false;
			//return animation speed to normal
			for(int s = 0; s < facings.Length; s++){
				for(int i=0; i < facings[s].animator.Length; i++){
					facings[s].animator[i].speed=1;
				}
			}
			for(int i=0; i < movementParticles.Length; i++){
				movementParticles[i].Stop();
			}
			if(facingDirection!=restingFacing){
				facingDirection=restingFacing;
				updateFacingArt();
			}
			if(vampireTransformEffect!=-1){
				motherBrain.globalEffects[vampireTransformEffect].Play(myTransform.position+new Vector3(0,3,0));
			}
			motherBrain.resolveMove();
		}
	}

	/// <summary>
	/// Coroutine that greys a unit out. With a positive delay, the animators first run at normal
	/// speed and are never culled for that many seconds, letting a current animation finish. After
	/// the delay every animator is stopped, disabled and fully culled, and every renderer is tinted
	/// to 0.6 grey. thaw reverses the tint and the speed.
	/// </summary>
	public IEnumerator freeze(float tempDelay){
		if(tempDelay>0){
			for(int s = 0; s < facings.Length; s++){
				for(int i=0; i < facings[s].animator.Length; i++){
					if(facings[s].animator[i]){
						facings[s].animator[i].speed=1;
						facings[s].animator[i].enabled=true;
						facings[s].animator[i].cullingMode=AnimatorCullingMode.AlwaysAnimate;
					}
				}
			}
			yield return new WaitForSeconds(tempDelay);

		}
		for(int s = 0; s < facings.Length; s++){
			for(int i=0; i < facings[s].animator.Length; i++){
				if(facings[s].animator[i]){
					facings[s].animator[i].speed=0;
					facings[s].animator[i].enabled=false;
					facings[s].animator[i].cullingMode=AnimatorCullingMode.CullCompletely;
				}
			}
			for(int i=0; i < facings[s].renderers.Length; i++){
				if(facings[s].renderers[i]){
					facings[s].renderers[i].color=new Color(.6f,.6f,.6f,1);
				}
			}
		}
	}

	/// <summary>
	/// Only pauses animator playback speed; the animators stay enabled and the tint is untouched,
	/// unlike freeze. thawAnimations restores the speed.
	/// </summary>
	public void freezeAnimations(){
		for(int s = 0; s < facings.Length; s++){
			for(int i=0; i < facings[s].animator.Length; i++){
				facings[s].animator[i].speed=0;
			}
		}
	}

	public void stopAllAnimators(){
		for(int s = 0; s < facings.Length; s++){
			for(int i=0; i < facings[s].animator.Length; i++){
				if(facings[s].animator[i]){
					facings[s].animator[i].enabled=false;
				}
			}
		}
	}

	public void thawAnimations(){
		for(int s = 0; s < facings.Length; s++){
			for(int i=0; i < facings[s].animator.Length; i++){
				facings[s].animator[i].speed=1;
			}
		}
	}

	/// <summary>
	/// Clears turnDone, so the unit can act again, and undoes freeze. updateFacingArt re-enables
	/// only the current facing's animators, and it runs once for each non-null animator found.
	/// </summary>
	public void thaw(){
		turnDone=false;
		for(int s = 0; s < facings.Length; s++){
			for(int i=0; i < facings[s].animator.Length; i++){
				if(facings[s].animator[i]){
					facings[s].animator[i].speed=1;
					updateFacingArt();
				}
			}
			for(int i=0; i < facings[s].renderers.Length; i++){
				if(facings[s].renderers[i]){
					facings[s].renderers[i].color=new Color(1,1,1,1);
				}
			}
		}
	}

	/// <summary>
	/// Bar shows only when health is below 100; a value of 100 or more is clamped to 100 and hides
	/// the bar. The deficit bar is first set to the old bar width so that healthBarAnimation can
	/// shrink it toward the new width.
	/// </summary>
	public void updateHealthBar(){
		//remember to update appearance (display health bar if hurt)
		if(health<100){
			showHealthBar(true);
			healthBarFlash.enabled=true;
			healthBarFlash.color=new Color(healthBarFlash.color.r,healthBarFlash.color.g,healthBarFlash.color.b,1);
		}
		else{
			health=100;
			showHealthBar(false);
		}
		healthBarDeficit.localScale=new Vector3(healthBar.localScale.x,healthBarDeficit.localScale.y,healthBarDeficit.localScale.z);

		
		//by using main bar scale, you should be good with different sized health bars
		int tempHealth=health;
		//fail safe if I screw up the math
		if(tempHealth<0){
			tempHealth=0;
		}
		float tempScaler=tempHealth/100f;//converts unit health ranging from 0-100 into a float between 0 and 1

		// The bar floor is 1.2 for any unit still alive: health 5 gives 1.0, raised to 1.2, while
		// health 0 stays at 0.
		float tempScale=tempScaler*20;// scale is based on percent times max length of bar (20), so if unit has 90% health, bar is 18. The default local scale x is 1, so you can edit the prefab in editor to get the apperance you want

		healthBar.localScale=new Vector3(tempScale,healthBar.localScale.y,healthBar.localScale.z);
		if(healthBar.localScale.x<1.2 && health>0){
			healthBar.localScale=new Vector3(1.2f,healthBar.localScale.y,healthBar.localScale.z);
		}
		
	}

	/// <summary>
	/// Fades the flash out at 4 alpha per second, about 0.25 seconds from full. It also shrinks the
	/// deficit bar at 20 scale units per second while it is wider than the health bar, and never
	/// lets it go below 0.
	/// </summary>
	public void healthBarAnimation(){
		if(healthBarFlash.enabled){
			if(healthBarFlash.color.a>0){
				float tempA=healthBarFlash.color.a-Time.deltaTime*4;
				healthBarFlash.color=new Color(healthBarFlash.color.r,healthBarFlash.color.g,healthBarFlash.color.b,tempA);
				if(healthBarFlash.color.a<=0){
					healthBarFlash.enabled=false;
				}
			}
		}
		if(healthBarDeficit.localScale.x>healthBar.localScale.x){
			float tempX=healthBarDeficit.localScale.x-Time.deltaTime*20;
			healthBarDeficit.localScale=new Vector3(tempX,healthBarDeficit.localScale.y,healthBarDeficit.localScale.z);
			if(healthBarDeficit.localScale.x<0){
				int tempHealth=0;
				healthBarDeficit.localScale=new Vector3(tempHealth,healthBarDeficit.localScale.y,healthBarDeficit.localScale.z);
			}
		}

	}

	/// <summary>
	/// Lifts every facing transform by 0.5 on y; it must be paired with popDown, or the art stays
	/// raised.
	/// </summary>
	public void popUp(){
		for(int s = 0; s < facings.Length; s++){
			for (int i=0; i< facings[s].myTransform.Length; i++){
				facings[s].myTransform[i].position=new Vector3( facings[s].myTransform[i].position.x, facings[s].myTransform[i].position.y+.5f ,facings[s].myTransform[i].position.z );
			}
		}

	}

	public void popDown(){
		for(int s = 0; s < facings.Length; s++){
			for (int i=0; i< facings[s].myTransform.Length; i++){
				facings[s].myTransform[i].position=new Vector3( facings[s].myTransform[i].position.x, facings[s].myTransform[i].position.y-.5f ,facings[s].myTransform[i].position.z );
			}
		}

	}

	public void showHealthBar(bool showOrNot){
		for(int i=0; i < healthBarRenderers.Length; i++){
			healthBarRenderers[i].enabled=showOrNot;
		}
	}
	
	/// <summary>
	/// Deals 20 percentage points to each enemy unit on the four orthogonal tiles, but never below
	/// 1 health, so the blast alone cannot kill. Friendly neighbours are not affected.
	/// </summary>
	public void ExplosiveDeath(){
		motherBrain.globalEffects[11].Play(myTransform.position+new Vector3(0, 3.1f,0));
		motherBrain.soundPool.Play(14);
		Tile tempTile=myTile.north;
		if(tempTile && tempTile.unit && tempTile.unit.faction!=faction){
			tempTile.unit.health-=20;
			if(tempTile.unit.health<1){
				tempTile.unit.health=1;
			}
			tempTile.unit.updateHealthBar();

		}
		tempTile=myTile.south;
		if(tempTile && tempTile.unit && tempTile.unit.faction!=faction){
			tempTile.unit.health-=20;
			if(tempTile.unit.health<1){
				tempTile.unit.health=1;
			}
			tempTile.unit.updateHealthBar();
		}
		tempTile=myTile.west;
		if(tempTile && tempTile.unit && tempTile.unit.faction!=faction){
			tempTile.unit.health-=20;
			if(tempTile.unit.health<1){
				tempTile.unit.health=1;
			}
			tempTile.unit.updateHealthBar();
		}
		tempTile=myTile.east;
		if(tempTile && tempTile.unit && tempTile.unit.faction!=faction){
			tempTile.unit.health-=20;
			if(tempTile.unit.health<1){
				tempTile.unit.health=1;
			}
			tempTile.unit.updateHealthBar();
		}
	}

	/// <summary>
	/// Coroutine that removes this unit. Non-humans, and units with no killer, leave a tombstone or
	/// explode and may drop a parachute unit. Humans killed by a unit come back on the same tile as
	/// a unit for the killer's faction. The faction is captured first because the defeat check at
	/// the end runs after this object is destroyed.
	/// </summary>
	public IEnumerator die(Unit whoKilledMe){ 

		Tile tempTile=null;
		int myTempFaction=faction;

		if(whoKilledMe==null || isHuman==false){//non-humans, or units with no killer, just die

			// Random.Range with integers excludes the upper bound, so the roll is 1 to 100 and
			// explosiveDeath 30 gives a 30% chance.
			if(explosiveDeath>0 && Random.Range(1,101)<= explosiveDeath){
				ExplosiveDeath();
			}
			else{
				motherBrain.tombstoneEffect.Play(myTransform.position);
				motherBrain.soundPool.Play(6);
			}
			// The tile is released only if it still points at this unit. tempTile stays null
			// otherwise, and the parachute and raise steps below are then skipped.
			if(myTile && myTile.unit==this){
				tempTile= myTile;
				myTile.unit=null; 
			}
			else{
				print("whoops, tile ownership is not correct");
			}

			yield return new WaitForSeconds(.08f);
			// The parachute unit is unitPrefabs[0], of the same faction at full health, and is not
			// placed on cliffs or water.
			if(parachutes && tempTile && tempTile.terrain!=TerrainType.cliffs && tempTile.terrain!=TerrainType.water){
				
				GameObject go;
					
				go = Instantiate(motherBrain.unitPrefabs[0]);
				Unit tempUnit=(Unit)go.GetComponent( typeof(Unit) );
						
				tempUnit.faction=faction;
				tempUnit.health=100;
				tempTile.unit=tempUnit;
				tempUnit.myTile=tempTile;
					
				tempUnit.updateFactionArt();
						
				go.transform.position=tempTile.myTransform.position;
			}
			Destroy(gameObject);

		}
		else if(whoKilledMe){// if a human unit is killed they rise as a ghoul or vampire for the killer
			// Vampire and romanov killers raise a vampire. Other killers raise a ghoul, or a
			// ghoulpack from a posse. The prefab index is the UnitType value, so unitPrefabs must
			// follow the UnitType order.
			UnitType whichUnitTypeToRaise;
			if(whoKilledMe.unitType==UnitType.vampire || whoKilledMe.unitType==UnitType.romanov){
				whichUnitTypeToRaise=UnitType.vampire;
			}
			else{
				whichUnitTypeToRaise=UnitType.ghoul;
				if(unitType==UnitType.posse){
					whichUnitTypeToRaise=UnitType.ghoulpack;
				}
			}
			if(myTile && myTile.unit==this){
				tempTile= myTile;
				myTile.unit=null; 
			}
			else{
				print("whoops, tile ownership is not correct");
			}
			motherBrain.tombstoneEffect.Play(myTransform.position);
			motherBrain.soundPool.Play(6);
			yield return new WaitForSeconds(.08f);
			Destroy(gameObject);
			// The replacement spawns 0.2 seconds after the tombstone and only if the tile was
			// cleared above. It takes the killer's faction.
			yield return new WaitForSeconds(.2f);
			if(tempTile){
			GameObject go;
			
			go = Instantiate(motherBrain.unitPrefabs[(int)whichUnitTypeToRaise]);
			Unit tempUnit=(Unit)go.GetComponent( typeof(Unit) );
			
			tempUnit.faction=whoKilledMe.faction;
			tempUnit.health=100;
			tempTile.unit=tempUnit;
			tempUnit.myTile=tempTile;
			
			tempUnit.updateFactionArt();
			
			go.transform.position=tempTile.myTransform.position;
			}
		}
		yield return new WaitForSeconds(.1f);
		motherBrain.UpdateMasterUnitArray();
		motherBrain.checkForDefeat(myTempFaction);
	}

	/// <summary>
	/// Writes the damage range this unit would deal to victim into minPotential and maxPotential.
	/// Each step multiplies both bounds and truncates them to int, so rounding loss adds up along
	/// the chain. Example: health 60 and tenacity 0.5 give a multiplier of 0.8, and damage x 40 on
	/// 0.9 defense gives 28. Against maxHealth 100 that stays 28% before the modifiers below.
	/// </summary>
	public void calculateDamage(Unit victim, bool counter){


		//temp var to hold victim's unit type in case of werewolf mode adjustment
		UnitType tempVictimType=victim.unitType;
		// By day a werewolf victim is looked up in attackValues as a gunslinger, so it takes
		// gunslinger damage.
		if(tempVictimType==UnitType.werewolf){
			if(motherBrain.day==true){
				tempVictimType=UnitType.gunslinger;
			}
		}

		//calculate attacker health as a factor of damage
		float tempHealth=health;
		float tempHealthMultiplier=(float)tempHealth/100;
		float tempDamageLoss=1-tempHealthMultiplier;

		// Tenacity scales away part of the damage lost to wounds: 1 ignores wounds entirely and 0
		// loses damage in full proportion to missing health.
		tempDamageLoss*=1-tenacity;
		tempHealthMultiplier=1-tempDamageLoss;

		//the terrain defense bonus of the tile being attacked, if water, look for road bridge
		TerrainType tempTerrainType=victim.myTile.terrain;
		// Water with variant 2 is read as road for the defense lookup. The same tempTerrainType
		// also decides the cover check further down.
		if(tempTerrainType==TerrainType.water && victim.myTile.variant==2){//bridge
			tempTerrainType=TerrainType.road;
		}
		float tempDefenseBonus=victim.defenseBonuses[(int)tempTerrainType];

		//the damage calculated based on attacker health vs defenders health
		minPotential=(int)(attackValues[(int)tempVictimType].damage.x * tempHealthMultiplier * tempDefenseBonus );
		maxPotential=(int)(attackValues[(int)tempVictimType].damage.y * tempHealthMultiplier * tempDefenseBonus );


		//converts damage from hitpoints to percent of defenders health
		minPotential=(int)(minPotential / victim.maxHealth * 100);
		maxPotential=(int)(maxPotential / victim.maxHealth * 100);

		//modify damage based on day/night time
		if(motherBrain.day){
			minPotential=(int)(minPotential * daytimeDamageMod );
			maxPotential=(int)(maxPotential * daytimeDamageMod );
		}
		else if(!motherBrain.day){
			minPotential=(int)(minPotential * nightDamageMod );
			maxPotential=(int)(maxPotential * nightDamageMod );
		}

		//apply faction wide damage modifiers
		minPotential=(int)(minPotential * minDamageModifier );
		maxPotential=(int)(maxPotential * maxDamageModifier );

		//apply snake oil buff if applicable
		if(snakeOilTurns>0){
			minPotential=(int)(minPotential * (1 + snakeOilPower));
			maxPotential=(int)(maxPotential * (1 + snakeOilPower));
		}

		//check to see if unit is at full health for bonus
		if(health==100){
			minPotential=(int)(minPotential * fullHealthDamageModifier);
			maxPotential=(int)(maxPotential * fullHealthDamageModifier);
		}

		//apply the air superiority buff
		if(airSuperiority>0){
			// Counts this faction's aircraft by tag and type, stopping at 10. With airSuperiority
			// 0.05 and 4 aircraft the multiplier is 1.2.
			int airCount=0;
			GameObject[] tempGO=null;
			tempGO=GameObject.FindGameObjectsWithTag("Unit");

			for(int i=0; i < tempGO.Length; i++){
				
				Unit aUnit=(Unit)tempGO[i].GetComponent( typeof(Unit) );
				if(aUnit && aUnit.faction==faction && airCount<10){
					if(aUnit.unitType==UnitType.gyrocopter || aUnit.unitType==UnitType.biplane || aUnit.unitType==UnitType.dutch || aUnit.unitType==UnitType.zeppelin){
						airCount+=1;
					}
				}
			}

			float tempAirMod=1+airCount*airSuperiority;
			minPotential=(int)(minPotential * tempAirMod);
			maxPotential=(int)(maxPotential * tempAirMod);

		}

		//apply bonus for having money in bank
		if(moneyModifier>0){
			// The bonus grows with this faction's stored money: 2500 money with moneyModifier 0.2
			// gives 2500/5000*0.2 = 0.1, or x1.1.
			float tempMoney=motherBrain.money[faction-1];
			float tempModifier=tempMoney/5000;
			tempModifier*=moneyModifier;
			minPotential=(int)(minPotential * (tempModifier+1));
			maxPotential=(int)(maxPotential * (tempModifier+1));
		}

		//apply bonus for gathering power stacks
		if(gatheringPowerStacks>0){
			minPotential=(int)(minPotential * (1+gatheringPowerStacks*.02f));
			maxPotential=(int)(maxPotential * (1+gatheringPowerStacks*.02f));
		}

		//apply damage aura from nearby units
		float auraPotential=checkAuraBuffing(this);
		if(!buffAuraOnlyEffectsMaxDamage){
			minPotential=(int)(minPotential * (auraPotential) );
		}
		maxPotential=(int)(maxPotential * (auraPotential) );

		//damage vs humans modifier
		if(victim.isHuman){
			minPotential=(int)(minPotential * bonusVsHumans );
			maxPotential=(int)(maxPotential * bonusVsHumans );
		}

		//shortrange and longrange armor
		if(longRange){
			//apply defender's resistance to long range attacks, if any
			minPotential=(int)(minPotential * victim.longRangeArmor );
			maxPotential=(int)(maxPotential * victim.longRangeArmor );
		}
		else{
			//apply defender's resistance to short range attacks, if any
			minPotential=(int)(minPotential * victim.shortRangeArmor );
			maxPotential=(int)(maxPotential * victim.shortRangeArmor );
		}

		//apply snake oil effect on defender, if defender is under snake oil effects. Snake oil makes the victim take less damage
		if(victim.snakeOilTurns>0){
			minPotential=(int)(minPotential * (1-victim.snakeOilPower) );
			maxPotential=(int)(maxPotential * (1-victim.snakeOilPower) );
		}

		//machine armor
		if(victim.machineArmor!=1 && isMechanical){
			minPotential=(int)(minPotential * victim.machineArmor );
			maxPotential=(int)(maxPotential * victim.machineArmor );
		}

		//extra cover bonus
		if(victim.extraCoverBonus>0){
			if(tempTerrainType==TerrainType.cover || tempTerrainType==TerrainType.rubble){
				minPotential=(int)(minPotential * (1-victim.extraCoverBonus) );
				maxPotential=(int)(maxPotential * (1-victim.extraCoverBonus) );
			}
		}

		//monster armor
		if(victim.monsterArmor!=1 && isMonster){
			minPotential=(int)(minPotential * victim.monsterArmor );
			maxPotential=(int)(maxPotential * victim.monsterArmor );
		}

		//counter armor
		if(counter && victim.counterArmor!=1){
			minPotential=(int)(minPotential * victim.counterArmor );
			maxPotential=(int)(maxPotential * victim.counterArmor );
		}

		//human armor
		if(victim.humanArmor!=1 && isHuman){
			minPotential=(int)(minPotential * victim.humanArmor );
			maxPotential=(int)(maxPotential * victim.humanArmor );
		}

		//structure and unit shielding
		float tempShieldResult=checkShielding(victim);
		minPotential=(int)(minPotential * tempShieldResult );
		maxPotential=(int)(maxPotential * tempShieldResult );

		//override for unintended results, you can never hit 0 and max mustn't be less than 5
		if(minPotential<=0){
			minPotential=1;
		}
		if(maxPotential<=5){
			maxPotential=5;
		}
	}

	/// <summary>
	/// Capture strength is a flat range: base 25 scaled by the attacker's health unless
	/// alwaysFullCapturePower. Snake oil doubles it, graveyards apply this unit's bonus and the
	/// owner's armor, and the floor is 5. Example: health 60 gives 15, doubled to 30 under snake
	/// oil. maxPotential is set equal to minPotential, so there is no spread.
	/// </summary>
	public void calculateCaptureDamage(Building victim){
		//calculate attacker health as a factor of damage
		float donorHealth= health;


		//static capture damage
		int tempBaseCap=25;

		if(alwaysFullCapturePower){
			minPotential=tempBaseCap;
		}
		else{
			minPotential=(int)(tempBaseCap * (donorHealth/100));
		}

		if(snakeOilTurns>0){
			minPotential*=2;
		}

		//not all graveyards are the same!
		if(victim.buildingType==BuildingType.graveyard){
			minPotential=(int)(minPotential * graveyardCaptureBonus);

			// Faction 0 graveyards skip the armor lookup, since faction-1 would index -1.
			if(victim.faction!=0){
				minPotential=(int)(minPotential * motherBrain.graveyardArmor[victim.faction-1]);
			}
		}

		//override for unintended results, capture damage mustn't be less than 5
		if(minPotential<=5){
			minPotential=5;
		}

		maxPotential=minPotential;

	}

	/// <summary>
	/// Same conversion as calculateDamage: the healing vector for the target's type, scaled by this
	/// unit's health unless alwaysDoFullHealing. It is converted to a percent of the target's
	/// maxHealth and multiplied by healingMod. Example: healing 20, healer at 50 and maxHealth 100
	/// give 10. The same floors of 1 and 5 apply.
	/// </summary>
	public void calculateHealing(Unit victim){

		UnitType tempVictimType=victim.unitType;

		float donorHealth= health;
		float tempMod;
		if(alwaysDoFullHealing){
			tempMod=1;
		}
		else{
			tempMod=(float)donorHealth/ 100;
		}

		minPotential=(int)(attackValues[(int)tempVictimType].healing.x*tempMod);
		maxPotential=(int)(attackValues[(int)tempVictimType].healing.y*tempMod);

		//converts healing from hitpoints to percent of target's health
		minPotential=(int)(minPotential / victim.maxHealth * 100);
		maxPotential=(int)(maxPotential / victim.maxHealth * 100);


		minPotential=(int)(minPotential * healingMod);
		maxPotential=(int)(maxPotential * healingMod);

		if(minPotential<=0){
			minPotential=1;
		}
		if(maxPotential<=5){
			maxPotential=5;
		}
	}

	/// <summary>
	/// Returns the largest bonusDamageAura above 1 among the four orthogonal neighbours of
	/// whichUnit that share this unit's faction. Auras do not multiply together, and 1 means no
	/// aura. The unit's own aura is not counted.
	/// </summary>
	public float checkAuraBuffing(Unit whichUnit){
		//default
		float tempBonus=1;
		if(whichUnit.myTile.north && whichUnit.myTile.north.unit && whichUnit.myTile.north.unit.bonusDamageAura>tempBonus && whichUnit.myTile.north.unit.faction==faction){
			tempBonus=whichUnit.myTile.north.unit.bonusDamageAura;
		}
		if(whichUnit.myTile.east && whichUnit.myTile.east.unit && whichUnit.myTile.east.unit.bonusDamageAura>tempBonus && whichUnit.myTile.east.unit.faction==faction){
			tempBonus=whichUnit.myTile.east.unit.bonusDamageAura;
		}
		if(whichUnit.myTile.west && whichUnit.myTile.west.unit && whichUnit.myTile.west.unit.bonusDamageAura>tempBonus && whichUnit.myTile.west.unit.faction==faction){
			tempBonus=whichUnit.myTile.west.unit.bonusDamageAura;
		}
		if(whichUnit.myTile.south && whichUnit.myTile.south.unit && whichUnit.myTile.south.unit.bonusDamageAura>tempBonus && whichUnit.myTile.south.unit.faction==faction){
			tempBonus=whichUnit.myTile.south.unit.bonusDamageAura;
		}
		return tempBonus;
	}
				
	/// <summary>
	/// Returns the lowest damage multiplier protecting whichUnit. It first takes the smallest
	/// neighborShielding below 1 from same-faction orthogonal neighbours. The faction's
	/// structureShields value replaces it only if that value is lower and a friendly building sits
	/// on an orthogonal tile.
	/// </summary>
	public float checkShielding(Unit whichUnit){
		float tempBonus=1;
		
		if(whichUnit.myTile.north && whichUnit.myTile.north.unit && whichUnit.myTile.north.unit.neighborShielding<tempBonus && whichUnit.myTile.north.unit.faction==whichUnit.faction){
			tempBonus=whichUnit.myTile.north.unit.neighborShielding;
		}
		if(whichUnit.myTile.east && whichUnit.myTile.east.unit && whichUnit.myTile.east.unit.neighborShielding<tempBonus && whichUnit.myTile.east.unit.faction==whichUnit.faction){
			tempBonus=whichUnit.myTile.east.unit.neighborShielding;
		}
		if(whichUnit.myTile.west && whichUnit.myTile.west.unit && whichUnit.myTile.west.unit.neighborShielding<tempBonus && whichUnit.myTile.west.unit.faction==whichUnit.faction){
			tempBonus=whichUnit.myTile.west.unit.neighborShielding;
		}
		if(whichUnit.myTile.south && whichUnit.myTile.south.unit && whichUnit.myTile.south.unit.neighborShielding<tempBonus && whichUnit.myTile.south.unit.faction==whichUnit.faction){
			tempBonus=whichUnit.myTile.south.unit.neighborShielding;
		}
		if(motherBrain.structureShields[whichUnit.faction-1]!=1 && motherBrain.structureShields[whichUnit.faction-1]<tempBonus){
			if(whichUnit.myTile.north && whichUnit.myTile.north.building && whichUnit.myTile.north.building.faction==whichUnit.faction){
				tempBonus=motherBrain.structureShields[whichUnit.faction-1];
			}
			if(whichUnit.myTile.east && whichUnit.myTile.east.building && whichUnit.myTile.east.building.faction==whichUnit.faction){
				tempBonus=motherBrain.structureShields[whichUnit.faction-1];
			}
			if(whichUnit.myTile.west && whichUnit.myTile.west.building && whichUnit.myTile.west.building.faction==whichUnit.faction){
				tempBonus=motherBrain.structureShields[whichUnit.faction-1];
			}
			if(whichUnit.myTile.south && whichUnit.myTile.south.building && whichUnit.myTile.south.building.faction==whichUnit.faction){
				tempBonus=motherBrain.structureShields[whichUnit.faction-1];
			}
		}
		return tempBonus;
	}

	//apply any legend powers/perks
	public void applyPerks(int whichLegend, bool forceUnlock){
		if(whichLegend!=(int)LegendEnum.empty && motherBrain.legendPowers[faction-1]!=LegendPowerSetting.off){
			for(int i=0; i<DB.legends[whichLegend].perkList.Length; i++){
				if(DB.legends[whichLegend].perkList[i].unlocked || forceUnlock || motherBrain.legendPowers[faction-1]==LegendPowerSetting.all){
					for(int j=0; j<DB.legends[whichLegend].perkList[i].effects.Length; j++){
					
						if(DB.legends[whichLegend].perkList[i].effects[j].globalEffect==false){
							if(DB.legends[whichLegend].perkList[i].effects[j].effectAllUnits || DB.legends[whichLegend].perkList[i].effects[j].unitType==unitType || (DB.legends[whichLegend].perkList[i].effects[j].effectAllHumans && isHuman && unitType!=UnitType.werewolf)){

								//BUFF TYPES, applied once a game
								if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.damage){
									daytimeDamageMod+=DB.legends[whichLegend].perkList[i].effects[j].power;
									nightDamageMod+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.health){
									maxHealth+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.healing){
									healingMod+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.movementRange){
									movementRange+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
									baseMovementRange+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.attackRange){
									attackRange.y+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.hamedoChance){
									hamedoChance+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.maxDamage){
									maxDamageModifier+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.minDamage){
									minDamageModifier+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.shortRangeResist){
									// Armor values are damage taken multipliers, so the perk power
									// is subtracted: a power of 0.2 turns 1 into 0.8.
									shortRangeArmor-=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.longRangeResist){
									longRangeArmor-=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.ignoreDifficultTerrain){
									// Difficult terrain slots 4 and 5 are given the plain cost
									// from slot 0.
									movementCosts[4]=movementCosts[0];
									movementCosts[5]=movementCosts[0];
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.moveAndAct){
									canMoveAndAct=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.setMinimumRange){
									attackRange.x=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.valentine){
									valentine=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.fullHealthDamageBonus){
									fullHealthDamageModifier+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.neighborShielding){
									neighborShielding-=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.bonusSelfHeal){
									bonusSelfHeal+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.tenacity){
									tenacity+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.bountyPower){
									bountyValue+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.counterImmune){
									isCounterable=false;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.snakeOilDuration){
									snakeOilBaseTurns+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.snakeOilPower){
									snakeOilBasePower+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.snakeOilHealing){
									snakeOilHealing+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.moneyPower){
									moneyModifier+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.alwaysFullCapturePower){
									alwaysFullCapturePower=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.bonusMovementWhileOiled){
									bonusMovementWhileOiled+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.moneyOnHit){
									moneyOnHit+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.instantKillChance){
									instantKillChance+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.instantHealChance){
									instantHealChance+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.stealMachines){
									stealMachines=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.machineArmor){
									machineArmor-=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.snakeOilOnHeal){
									snakeOilOnHeal=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.explosiveDeath){
									explosiveDeath+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.passThroughEnemies){
									ignoreEnemyUnitCollision=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.canCapture){
									canCapture=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.airSuperiority){
									airSuperiority+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.airBountyValue){
									airBountyValue+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.parachutes){
									parachutes=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.passThroughBuildings){
									ignoreEnemyBuildingCollision=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.multikill){
									multikill=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.nightDamage){
									nightDamageMod+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.dayDamage){
									daytimeDamageMod+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.counterArmor){
									counterArmor-=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.regen){
									regen+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.conversion){
									conversion+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.dayMovement){
									bonusMoveDay+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.healOnKill){
									healOnKill+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.bonusDamageAura){
									bonusDamageAura+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.monsterArmor){
									monsterArmor-=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.graveyardCaptureBonus){
									graveyardCaptureBonus+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.immuneToUndeadCounters){
									immuneToUndeadCounters=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.extraCoverBonus){
									extraCoverBonus+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.gatheringPower){
									gatheringPower=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.maxDamageAura){
									buffAuraOnlyEffectsMaxDamage=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.bonusVsHumans){
									bonusVsHumans+=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.humanArmor){
									humanArmor-=DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.nightMovement){
									bonusMoveAtNight+=(int)DB.legends[whichLegend].perkList[i].effects[j].power;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.immuneToSlayerCounters){
									immuneToSlayerCounters=true;
								}
								else if(DB.legends[whichLegend].perkList[i].effects[j].buffType==BuffType.patch){
									// Locks the unit to west-facing and night-only werewolf art
									// and sets new attack animation indices on the first three
									// facing slots. The art is then rebuilt at once.
									facingDirection=FacingDirection.west;
									restingFacing=FacingDirection.west;
									restPoseAfterAttack=true;
									werewolfMode=WerewolfMode.nightOnly;
									this.facings[0].attackAnimation=36;
									this.facings[1].attackAnimation=38;
									this.facings[2].attackAnimation=37;
									updateFacingArt();
								}
							}
						}
						
					}
				}
			}
		}
	}

	/// <summary>
	/// Enables the jiggle Animator and plays whichClip from the start. RemoteUpdate disables it
	/// again after one second.
	/// </summary>
	public void jiggle(string whichClip){
		myJiggler.enabled=true;
		myJiggler.Play(whichClip,0,0);
		turnOffJiggler=1;
	}
	
}
