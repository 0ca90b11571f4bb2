/*
 * Runs a turn-based battle scene on a tile grid, and can instead run as a map editor when
 * editorMode is set. Awake finds or creates the shared Database object and copies the four player
 * slots from it. It then sizes the cameras to the screen's aspect ratio, pins the UI anchors to
 * the view corners, and loads a map or builds a fresh grid. Each frame, Update either runs editor
 * controls or walks one chain of states: cinematic delay, victory or defeat screen, AI or human
 * turn, or the warm-up before a turn. The flags turnWarmup, cinematicMode, victory, defeat,
 * lockInput and resuming pick the branch. Update and LateUpdate also forward per-frame work to
 * units in masterUnitArray and to enabled grid tiles.
 */
using UnityEngine;
using System;

[System.Serializable]
public partial class MotherBrain : MonoBehaviour
{
    public Renderer menuIcon;
    public Renderer ffIcon;
    public TextMesh unitCountText;
    public bool showNextButton;
    public Transform nextButtonRoot;
    public bool showObjectives;
    public Transform[] objectiveStars;
    public Renderer[] bonusStars;
    public TextMesh[] objectiveText;
    public Transform UIBottomLeft;
    public Transform[] xpBars;
    public Transform levelUpText;
    public Renderer levelUpGlow;
    public bool showXPBar;
    public Transform xpBarRoot;
    public Renderer xpPortrait;
    public Animator victoryScreenAnimation;
    public Transform victoryScreenRoot;
    public int killsByPlayer;
    public int deathsByPlayer;
    public Transform tutorialArrow;
    public GameObject DBPrefab;
    public Transform roundStartTextAnchor;
    public MyButton[] menuButtons;
    public AttackAnimation[] attackAnimationList;
    public UnitPermission[] unitPermissions;
    public TextMesh[] unitInfoText;
    public TextMesh[] cashText;
    public Renderer[] cashRenderers;
    public Animator cashAnimator;
    public Transform cornerMenuAnchor;
    public Transform cornerMenuButtonAnchor;
    public Transform descriptionWindowAnchor;
    public Transform unitPurchaseAnchor;
    public Renderer unitPurchaseBG;
    public Transform unitPriceAnchor;
    public Transform shopCancelAnchor;
    public bool showCancelButton;
    public bool showUnitPrice;
    public bool showUnitPurchaseWindow;
    public bool showDescriptionWindow;
    public bool showTopLeft;
    public bool showBottomRight;
    public Texture2D[] flagColors;
    public Renderer flagRenderer;
    public Transform topLeftUIAnimator;
    public Transform bottomRightUIAnimator;
    public Effect[] globalEffects;
    public float unitMoveSpeed = 1f;
    public int activeFaction = 1;
    public int currentRound = 1;
    public TextMesh currentRoundText;
    public PlayerStatus[] players;
    public int[] teams;
    public int[] money;
    public LegendEnum[] legends;
    public LegendPowerSetting[] legendPowers;
    public int[] handicap;
    public float[] dayIncome;
    public float[] nightIncome;
    public int[] wagonHealingPower;
    public bool[] resupplyFromStructures;
    public float[] structureShields;
    public int[] graveyardHeals;
    public float[] graveyardArmor;
    public Transform portraitSpriteOpacity;
    public Renderer portraitSpriteRenderer;
    public Vector3[] lastLook;
    public Tile selectedTile;
    public bool editorMode = true;
    public Animator roundStartAnimation;
    public bool day = true;
    public Database DB;
    public TerrainType terrainBrush;
    public DoodadType doodadBrush;
    public BuildingType buildingBrush;
    public UnitType unitBrush;
    public PaintMode paintMode;
    public LayerMask neighborSearchMask;
    public GameObject[] doodadPrefabs;
    public GameObject[] buildingPrefabs;
    public GameObject[] unitPrefabs;
    public PriceList[] priceLists;
    public BuildPositions[] buildPositions;
    public Unit[] unitPreviews;
    public TextMesh editorText;
    public GameObject tilePrefab;

    /// <summary>
    /// Fills the objective labels in pairs (0/1, 2/3, 4/5), where each odd label copies the text of
    /// the even one before it, and turns the two bonus stars on or off. A limit of N is shown as
    /// "fewer than N+1": allowedDeaths 2 prints 3. A limit of 0 gets its own text. Star 0 stays lit
    /// while deathsByPlayer &lt;= allowedDeaths, so allowed 2 with 3 deaths turns it off. Star 1
    /// stays lit while currentRound &lt;= allowedTurns, so allowed 10 goes dark on round 11.
    /// </summary>
    public virtual void updateObjectives()
    {
        this.objectiveText[0].text = "- 打败全部敌人";
        this.objectiveText[1].text = this.objectiveText[0].text;
        if (this.DB.maps[this.DB.levelToLoad].allowedDeaths == 0)
        {
            this.objectiveText[2].text = "- 0 伤亡";
        }
        else
        {
            this.objectiveText[2].text = ("- 少于" + (this.DB.maps[this.DB.levelToLoad].allowedDeaths + 1)) + " 伤亡";
        }
        this.objectiveText[3].text = this.objectiveText[2].text;
        this.objectiveText[4].text = ("- 少于" + (this.DB.maps[this.DB.levelToLoad].allowedTurns + 1)) + " 回合";
        this.objectiveText[5].text = this.objectiveText[4].text;
        if (this.DB.maps[this.DB.levelToLoad].allowedDeaths < this.deathsByPlayer)
        {
            this.bonusStars[0].enabled = false;
        }
        else
        {
            this.bonusStars[0].enabled = true;
        }
        if (this.DB.maps[this.DB.levelToLoad].allowedTurns < this.currentRound)
        {
            this.bonusStars[1].enabled = false;
        }
        else
        {
            this.bonusStars[1].enabled = true;
        }
    }

    public virtual void Awake()
    {
        // Reuses an existing object named "DATABASE" if the scene has one. Otherwise it
        // instantiates DBPrefab under that name, so later lookups by name find the same instance.
        if (GameObject.Find("DATABASE"))
        {
            this.DB = (Database)GameObject.Find("DATABASE").GetComponent(typeof(Database));
        }
        else
        {
            this.tempGO = GameObject.Instantiate(this.DBPrefab);
            this.tempGO.transform.name = "DATABASE";
            this.DB = (Database)this.tempGO.GetComponent(typeof(Database));
        }
        {
            // Copies exactly four player slots. The local arrays legends, players, teams,
            // legendPowers and handicap, and their Database sources, must all hold at least four
            // entries or this throws IndexOutOfRangeException.
            for (int a = 0;a < 4;a++)
            {
                this.legends[a] = this.DB.activeLegends[a];
                this.players[a] = this.DB.activePlayers[a];
                this.teams[a] = this.DB.activeTeams[a];
                this.legendPowers[a] = this.DB.legendPowers[a];
                this.handicap[a] = this.DB.handicap[a];
            }
        }
        // Screens narrower than the 1.778706 reference ratio get a larger orthographic size. Wider
        // screens, or a difference below 0.001, clamp offset to 0 and keep 3.5. Example at 4:3: ar
        // 1.3333 gives offset 0.4454, divided by 0.4446768 gives about 1.0, so the size is about
        // 4.7.
        float h = Screen.height;
        float w = Screen.width;
        float ar = w / h;
        float offset = (ar - 1.778706f) * -1;
        if (!(offset >= 0.001f))
        {
            offset = 0;
        }
        offset /= 0.4446768f;
        this.cameraLens.orthographicSize = 3.5f + (1.2f * offset);
        // The night camera copies the day camera's size so both show the same area.
        this.cameraLensNight.orthographicSize = this.cameraLens.orthographicSize;
        if (!this.editorMode)
        {
            // Each anchor is set from viewport coordinates, where z is the distance from the
            // camera. This has to follow the size change above, because ViewportToWorldPoint
            // depends on it.
            this.UIBottomRight.position = this.cameraLens.ViewportToWorldPoint(new Vector3(1, 0, 4));
            this.UIBottomLeft.position = this.cameraLens.ViewportToWorldPoint(new Vector3(0, 0, 3));
            this.UITopLeft.position = this.cameraLens.ViewportToWorldPoint(new Vector3(0, 1, 3));
            this.UITopRight.position = this.cameraLens.ViewportToWorldPoint(new Vector3(1, 1, 3));
            this.UIBottomMid.position = this.cameraLens.ViewportToWorldPoint(new Vector3(0.5f, 0, 3));
            // Puts the helper at the top-right view corner on the camera plane. Its offset from
            // the camera gives the half-extent of the view, with world x stored in .x and world z
            // stored in .y.
            this.cameraBorderHelper.position = this.cameraLens.ViewportToWorldPoint(new Vector3(1, 1, 0));
            this.cameraBorderDistance.x = this.cameraBorderHelper.position.x - this.cameraTransform.position.x;
            this.cameraBorderDistance.y = this.cameraBorderHelper.position.z - this.cameraTransform.position.z;
        }
        // Starts the camera target at the current position so the camera does not slide on the
        // first frame.
        this.cameraTargetPosition = this.cameraTransform.position;
        // The drag threshold is 3% of screen width in pixels, so 57.6 at 1920 wide. dragFactor is
        // chosen so that screen width times it equals 12.5, which gives about 0.0065 at 1920.
        this.draggingThreshold = w * 0.03f;
        this.dragFactor = 12.5f / w;
        this.cameraConfig();
        if (this.editorMode)
        {
            ((Renderer)this.editorText.GetComponent(typeof(Renderer))).enabled = true;
            this.editorText.text = Convert.ToString(this.terrainBrush);
        }
        // A levelToLoad of -1 means no map was picked, so a blank grid is generated instead.
        // loadingSuspendedMap is passed through to loadMap.
        if (this.DB.levelToLoad != -1)
        {
            this.loadMap(this.DB.levelToLoad, this.DB.loadingSuspendedMap);
        }
        else
        {
            this.generateGrid();
        }
        this.drawTerrain();
        this.preloadPortraits();
        if (this.legends[0] != LegendEnum.empty && !this.editorMode)
        {
            // The portrait is found in three steps: slot 0's legend enum indexes DB.legends, that
            // entry's portrait value indexes portraitTextures.
            this.xpPortrait.material.mainTexture = this.portraitTextures[(int)this.DB.legends[((int)this.legends[0])].portrait];
        }
        if (!this.editorMode)
        {
            this.applyGlobalPerks(this.DB.allUpgradesActive);
        }
        // endTurnHelper is destroyed on every level except level 3. The bool cast skips the call
        // when the reference is unset or already destroyed.
        if (this.DB.levelToLoad != 3 && (bool)this.endTurnHelper)
        {
            UnityEngine.Object.Destroy(this.endTurnHelper.gameObject);
        }
        // Outside the editor, when neither a challenge chapter nor a story chapter is active, menu
        // button 2 gets the same new label in its two text meshes and in both its ready and
        // confirmed strings.
        if (!this.editorMode && this.DB.activeChallengeChapter == -1 && this.DB.activeStoryChapter == -1)
        {
            this.menuButtons[2].myText[0].text = "退出游戏";
            this.menuButtons[2].myText[1].text = this.menuButtons[2].myText[0].text;
            this.menuButtons[2].readyString = this.menuButtons[2].myText[0].text;
            this.menuButtons[2].confirmedString = this.menuButtons[2].myText[0].text;
        }
    }

    public virtual void Update()
    {
        if (this.editorMode)
        {
            this.editorControls();
        }
        else
        {
            // The V key opens the victory screen at once, setting the same flags as a natural
            // victory so the later victory branch does not start a second screen.
            if (Input.GetKeyDown("v") && !this.victoryScreenEnabled)
            {
                this.victory = true;
                this.victoryScreenEnabled = true;
                this.lockInput = true;
                StartCoroutine(this.victoryScreen(true));
            }
            // Holding D moves the camera target along +x at one world unit per second.
            if (Input.GetKey("d"))
            {
                this.cameraTargetPosition.x = this.cameraTargetPosition.x + (1f * Time.deltaTime);
            }
            // Victory is checked every frame except during turn warm-up or after victory is
            // already set, and before the state chain below.
            if (!this.victory && !this.turnWarmup)
            {
                this.checkForVictory();
            }
            // A pending cinematic delay takes priority over every other branch. It only counts
            // down while no move is in progress. When it reaches 0 it is clamped to 0 and the next
            // step runs: a 0.5 delay with nothing moving advances the step after about half a
            // second.
            if (!(this.cinematicDelay <= 0))
            {
                if (!this.moveInProgress)
                {
                    this.cinematicDelay -= Time.deltaTime;
                }
                if (!(this.cinematicDelay > 0))
                {
                    this.cinematicDelay = 0;
                    this.currentCinematicStep++;
                    this.executeCinematicStep();
                }
            }
            else if (this.cinematicMode)
            {
                // In cinematic mode with no delay pending, input still goes through PlayerInput.
                this.PlayerInput();
            }
            else if (this.victory && !this.victoryScreenEnabled)
            {
                this.victoryScreenEnabled = true;
                this.lockInput = true;
                StartCoroutine(this.victoryScreen(true));
            }
            else if (this.defeat && !this.victoryScreenEnabled)
            {
                this.victoryScreenEnabled = true;
                this.lockInput = true;
                StartCoroutine(this.victoryScreen(false));
            }
            else if (!this.turnWarmup && !this.defeat && !this.victory)
            {
                // activeFaction is 1-based, so faction 1 reads players[0].
                if (this.players[this.activeFaction - 1] == PlayerStatus.AI)
                {
                    this.AggroDefenders();
                    this.AI();
                    this.FastForwardCommand();
                }
                else if (this.players[this.activeFaction - 1] == PlayerStatus.defeated)
                {
                    // A defeated faction's turn is ended at once. It is started on every frame
                    // this state holds, so changeControl itself has to guard against repeats.
                    StartCoroutine(this.changeControl(false));
                }
                else if (!this.lockInput)
                {
                    this.PlayerInput();
                }
            }
            else if (this.turnWarmup && !this.fader.enabled)
            {
                // The map's first cinematic plays once, and only on round 1 for faction 1 when not
                // resuming and when the map defines one (-1 means none). It replaces the normal
                // warm-up for that frame.
                if (!this.resuming && this.fireFirstCinematic && this.currentRound == 1 && this.activeFaction == 1 && this.DB.maps[this.DB.levelToLoad].firstCinematic != -1)
                {
                    this.startMusic();
                    this.fireFirstCinematic = false;
                    this.cinematicMode = true;
                    this.currentCinematicStep = 0;
                    this.activeCinematic = this.DB.maps[this.DB.levelToLoad].firstCinematic;
                    this.executeCinematicStep();
                }
                else
                {
                    // The warm-up timer starts at 1.75 seconds. The round-start animation starts
                    // once, guarded by roundStartAnimationPlaying. The active faction's legend
                    // portrait is shown; without a legend the texture is cleared and the round
                    // text moves left into the empty space.
                    this.turnWarmupTimer -= Time.deltaTime;
                    if (!this.roundStartAnimationPlaying)
                    {
                        this.roundStartAnimation.Play("effect", 0, 0);
                        this.roundStartAnimationPlaying = true;
                        if (this.legends[this.activeFaction - 1] != LegendEnum.empty)
                        {
                            this.portraitSpriteRenderer.material.mainTexture = this.portraitTextures[(int)this.DB.legends[((int)this.legends[this.activeFaction - 1])].portrait];
                            this.roundStartTextAnchor.localPosition = new Vector3(0, -0.6f, 4);
                        }
                        else
                        {
                            this.portraitSpriteRenderer.material.mainTexture = null;
                            this.roundStartTextAnchor.localPosition = new Vector3(-1, 0, 4);
                        }
                    }
                    // Once the timer runs out, music starts and startCinematic may switch on
                    // cinematicMode. In that case triggeredCinematicAlready blocks a second
                    // trigger and the first step runs at once. A resumed turn skips the cinematic.
                    if (!(this.turnWarmupTimer > 0) && !this.cinematicMode && !this.triggeredCinematicAlready)
                    {
                        this.startMusic();
                        if (!this.resuming)
                        {
                            this.currentCinematicStep = 0;
                            this.startCinematic();
                            if (this.cinematicMode)
                            {
                                this.triggeredCinematicAlready = true;
                                this.executeCinematicStep();
                            }
                        }
                    }
                    // The turn-start UI waits until the timer has run out, no cinematic is active
                    // and no resupply is running. The flag texture is chosen by faction. Human
                    // players get the menu icon; every other status gets the fast-forward icon.
                    if (!(this.turnWarmupTimer > 0) && !this.cinematicMode && !this.resupplyActive)
                    {
                        this.flagRenderer.material.mainTexture = this.flagColors[this.activeFaction - 1];
                        this.showTopLeft = true;
                        if (this.players[this.activeFaction - 1] == PlayerStatus.player)
                        {
                            this.menuIcon.enabled = true;
                            this.ffIcon.enabled = false;
                        }
                        else
                        {
                            this.menuIcon.enabled = false;
                            this.ffIcon.enabled = true;
                        }
                        // A fresh turn runs doUpkeep, which ends the warm-up. A resumed turn skips
                        // doUpkeep and ends the warm-up right away, so no units are resupplied
                        // twice.
                        if (!this.resuming)
                        {
                            this.updateAvailableUnitCount();
                            StartCoroutine(this.doUpkeep());
                        }
                        else
                        {
                            this.updateAvailableUnitCount();
                            this.turnWarmup = false;
                            this.resuming = false;
                            this.fireFirstCinematic = false;
                        }
                        // Clamps the timer so it stays expired for the checks above on later
                        // frames.
                        this.turnWarmupTimer = 0;
                    }
                }
            }
        }
        // misc runs only in play mode, while music, camera, crossfade and UI animation run in both
        // modes.
        if (!this.editorMode)
        {
            this.misc();
        }
        this.FadeMusic();
        this.crossFadeAnimation();
        this.cameraAnimation();
        this.UIAnimation();
        // Units do not use their own per-frame update; they are driven here through RemoteUpdate.
        // Destroyed or null entries test false in the bool cast and are skipped.
        for (int a = 0; a < this.masterUnitArray.Length; a++)
        {
            if ((bool)this.masterUnitArray[a])
            {
                this.masterUnitArray[a].RemoteUpdate();
            }
        }
    }

    /// <summary>
    /// A snapshot of the scene's units. It does not change until UpdateMasterUnitArray rebuilds it.
    /// </summary>
    public Unit[] masterUnitArray;

    /// <summary>
    /// Rebuilds the snapshot from every object tagged "Unit", in the order FindGameObjectsWithTag
    /// returns them. A tagged object without a Unit component leaves a null slot, which Update
    /// skips.
    /// </summary>
    public virtual void UpdateMasterUnitArray()
    {
        GameObject[] sourceArray = null;
        sourceArray = GameObject.FindGameObjectsWithTag("Unit");
        this.masterUnitArray = new Unit[sourceArray.Length];
        for (int a = 0; a < sourceArray.Length; a++)
        {
            this.masterUnitArray[a] = (Unit)sourceArray[a].GetComponent(typeof(Unit));
        }
    }

    /// <summary>
    /// Forwards RemoteLateUpdate to each tile that exists and is enabled. Row lengths are read one
    /// by one, so rows may differ in length.
    /// </summary>
    public virtual void LateUpdate()
    {
        for (int a = 0; a < this.grid.row.Length; a++)
        {
            for (int b = 0; b < this.grid.row[a].column.Length; b++)
            {
                if ((bool)this.grid.row[a].column[b] && this.grid.row[a].column[b].enabled)
                {
                    this.grid.row[a].column[b].RemoteLateUpdate();
                }
            }
        }
    }

    public Grid grid;
    public Transform worldBorderSW;
    public Transform worldBorderNE;
    public Camera cameraLens;
    public Camera cameraLensNight;
    public Transform cameraTransform;
    public Transform viewBorderSW;
    public Transform viewBorderNE;
    public Transform cameraBorderHelper;
    /// <summary>
    /// The view half-extent from the camera: x holds world x, and y holds world z.
    /// </summary>
    public Vector2 cameraBorderDistance;
    public Transform endTurnHelper;
    private GameObject tempGO;
    private Ray ray;
    public RaycastHit hit = new RaycastHit();
    private Tile tempTile;
    public LayerMask tileMask;
    public LayerMask doodadMask;
    public LayerMask UIMask;
    /// <summary>
    /// Set in Awake from screen width.
    /// </summary>
    private float draggingThreshold;
    private float dragFactor = 0.016f;
    private float pixelsPerWorldUnit;
    public Transform UIBottomRight;
    public Transform UITopLeft;
    public Transform UITopRight;
    public Transform UIBottomMid;
    public Effect tileSelectEffect;
    public Effect tombstoneEffect;
    public AudioListener audioListener;
    public Effect waitTextEffect;
    public Effect undoTextEffect;
    public Effect attackTextEffect;
    public Effect assistTextEffect;
    public Effect moveTextEffect;
    public Effect recruitTextEffect;

    public Renderer fader;
    public bool fade;
    public float fadeSpeed = 1f;
    /// <summary>
    /// Starts true so the first play frame enters the warm-up branch.
    /// </summary>
    public bool turnWarmup = true;
    /// <summary>
    /// Counted down only in the warm-up branch, and set to 0 once the turn-start UI is shown.
    /// </summary>
    private float turnWarmupTimer = 1.75f;
    private bool roundStartAnimationPlaying;
    /// <summary>
    /// When set, Update does not pass input to PlayerInput on a human turn.
    /// </summary>
    private bool lockInput;
    private int currentCinematicStep;
    /// <summary>
    /// Keeps startCinematic from firing again during the same warm-up once a cinematic has begun.
    /// </summary>
    private bool triggeredCinematicAlready;
    public bool fireFirstCinematic = true;
    public Vector2 restrictInputToTile;
    /// <summary>
    /// Keeps the victory or defeat screen coroutine from being started twice.
    /// </summary>
    private bool victoryScreenEnabled;
    /// <summary>
    /// When set, the warm-up skips cinematics and doUpkeep and ends directly; it is cleared at that
    /// point.
    /// </summary>
    private bool resuming;
    public int cashDisplayCurrent;
    private int availableUnitCount;
    /// <summary>
    /// While set, the warm-up does not show the turn-start UI.
    /// </summary>
    private bool resupplyActive;
    private Texture tex;
    private RenderTexture renderTex;
    private float fadeAlpha;
    private bool transitionsOff;
    private Transform draggingDoodad;
    private float scrollSpeed = 9f;
    public LayerMask unitPurchaseMask;
    public LayerMask menuMask;
    public LayerMask absorbMask;
    private int TouchCount;
    private int previousFrameTouchCount;
    private Vector2 TouchPosition;
    private Vector2 contactPosition;
    private bool dragMode;
    private Vector3 cameraStartPosition;
    private Vector3 cameraTargetPosition;

    public bool moveInProgress;
    private Unit attackingUnit;
    public Unit consideringPurchase;
    private bool cornerMenuOpen;
    public Tile lastTappedTile;
    public bool purchaseTutorial;
    public bool advanceCinematicOnFingerDown;
    public bool attackMode;
    private bool autoConHeal;
    private bool autoConBuff;
    private bool autoConCliff;
    public bool selectingEnemy;
    public AudioSource[] movementSound;
    private Unit selectedUnit;
    public Tile[] tilesToTest;
    public Tile[] tilesToTestNext;
    public Tile[] tempPath;
    private bool undoAvailable;
    public bool moveSoundFade;
    private bool autoCon;
    private bool autoConBuilding;
    private bool cinematicMoveInProgress;
    public bool finalizePurchaseTutorial;
    private string lastLoadedMusic;
    private bool turnEnding;
    public AudioSource[] speakers;
    private int nextSpeaker;
    public SoundMachine soundPool;
    public Transform damagePreviewWindow;
    public Transform damagePreviewTextGroup;
    public Animator damagePreviewAnimator;
    public TextMesh[] damagePreviewText;
    public Transform damagePreviewTextCenter;
    public SpriteRenderer damagePreviewRenderer;
    public Sprite[] damagePreviewBackdrops;
    public Renderer[] damageNumberRenderers;
    public Material[] damageNumberMaterials;
    public bool conTutorial;
    private Tile conningCliff;
    public Building attackingBuilding;
    private float damagePreviewFlashTimer;
    public Renderer damagePreviewFlash;
    private bool combatInProgress;
    public Effect damageNumbers;
    public TextMesh[] damageNumbersText;
    public Effect healingNumbers;
    public TextMesh[] healingNumbersText;
    public Effect captureEffect;
    public Sprite[] blueGlowSprites;
    public Sprite[] yellowGlowSprites;
    public Sprite[] redGlowSprites;
    public Sprite[] greenGlowSprites;
    public Sprite[] clearGlowSprites;
    public bool combatTutorial;
    public bool captureCompleteTutorial;
    public Vector3 hitEffectPosition;
    private int currentAIPass;
    private float nextUnitDelay = 1.5f;
    private float purchaseDelay;
    private bool AIpurchaseMode;
    private bool aggroDefenders = true;
    public bool riflemanTutorial;
    public Unit bestTarget;
    public Tile bestTile;
    public int storedComparisonScore;
    public Tile bestCapture;
    public bool considerOccupiedSlots;
    public Transform targetMarker;
    public Transform tileMarker;
    public AudioSource musicSpeaker;
    private float mostRecentAdjust = 0.35f;
    private bool fadeMusic;
    public Transform infoPanelIconRoot;
    public Renderer[] infoPanelSnakeOilArrow;
    public Animator infoPanelSnakeOilAnimator;
    public TextMesh infoPanelSnakeOilText;
    private bool unitPurchaseMode;
    public UnitPurchaseSlot[] unitPurchaseSlots;
    public Transform firstRow;
    public Transform secondRow;
    public Transform[] unitBuyName;
    public TextMesh[] unitBuyNameText;
    public Renderer unitBuyNameTextRenderer;
    public Renderer priceTextRenderer;
    public Material[] priceMaterials;
    public TextMesh unitBuyDescriptionText;
    public int truePrice;
    public bool finalizingPurchase;
    public TextPrint dialogText;
    public LayerMask cancelMask;
    /// <summary>
    /// A starting score far below any normal one.
    /// </summary>
    private int bestStoredComparisonScore = -10000;
    public bool cinematicMode;
    /// <summary>
    /// -1 means no cinematic is active; otherwise the value is a cinematic index taken from the map
    /// data.
    /// </summary>
    public int activeCinematic = -1;
    /// <summary>
    /// Positive values pause the cinematic chain in Update until they count down to 0.
    /// </summary>
    private float cinematicDelay;
    public PortraitSlotBits[] portraitSlots;
    public Texture2D[] portraitTextures;
    public Vector2[] cinematicTiles;
    public Transform[] cinematicTileLabels;
    public bool playingFinalCinematic;
    public bool victory;
    public bool defeat;
    public Renderer[] stars;
    public Renderer[] starGlows;
    public Renderer[] starHoles;
    public TextMesh[] victoryText;
    public Transform achievementCommunication;
    private bool animateXPBar;
    private float currentXP;
    private float neededXP;
    public Transform xpGainTextTran;
    public TextMesh[] xpGainText;
    public int lastSelectedArrayMember;
    public bool[] countedTeams;
}
