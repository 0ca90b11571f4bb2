/*
 * Runs the main menu as a Unity component. Awake resets the time scale and finds or creates the
 * shared "DATABASE" object, then scales the menu roots to the screen's aspect ratio, sets the
 * touch thresholds, starts the music, and may jump straight into a resume flow after story or
 * challenge play. Update then works every frame: it advances a warmup timer that reveals the title
 * and the tap prompt, reads input unless it is locked, and runs the animation helpers and mini
 * heroes. It also loads any cloud save text that has been dropped into a TextMesh. All of these
 * steps share state through the fields below.
 */
using UnityEngine;

[System.Serializable]
public partial class MenuBrain 
: MonoBehaviour 
{
    /// <summary>
    /// Update uses this TextMesh's text as a mailbox. Any value other than "_" is passed to
    /// DB.load, and the text is then reset to "_" so the same data loads only once.
    /// </summary>
    public TextMesh       CloudDataTransfer_Load;

	/// <summary>
	/// Awake destroys elements 0 and 1 whatever the platform, so this array must hold at least two
	/// entries or Awake throws.
	/// </summary>
	public GameObject[]     iosOnlyButtons;

    public GameObject[] androidOnlyButtons;
    // Details Setup
    public                TextMesh[]  detailsText;
    public                Transform   detailButtonGroup;
    public                Transform   editDetailsText;
    public                Transform   startBattle;
    public                TextMesh[]  cancelText;
    public                LayerMask   customLegendMask;
    public                int         selectedMap = 0;
    public                int[]       twoPlayerMaps;
    public                int[]       threePlayerMaps;
    public                int[]       fourPlayerMaps;
    public                TextMesh[] playerCountText;
    public                Transform   customDetailsRoot;
    public                Transform   customDetailsScaleRoot; 
    public                Transform   customMapRoot;
    public                Transform   customMapScaleRoot;
    public                Transform   mapDescriptionWindow;
    public                Transform   boostButton;
    public                Unit[]      miniHeroes;
    public                Transform   miniHeroGroup;
    public                GameObject  mapNodePrefab;
    public                GameObject  mapNodePrefab2;
    public                GameObject  mapLinePrefab;
    public                GameObject  mapLinePrefab2;
    public                GameObject  emptyGroupPrefab;
    public                Transform   missionMapRoot;
    public                bool        showLegendSelect;
    // Menu Controls
    public                Transform   legendSelectMenuScaleRoot;
    public                Transform   legendSelectMenuRoot;
    public                Transform   mapSelectMenuRoot;
    public                Transform   mapSelectMenuScaleRoot;
    public                Transform   toastScaleRoot;
    public                Transform   side;
    public                AudioSource music;
    // Database
    public                GameObject  DBPrefab;
    public                Database    DB;
    public                Database    DB_Cloud;

    /// <summary>
    /// Counts up to 5 seconds in Update. Awake sets it to 10 on a return from story or challenge
    /// play; Update only adds while it is below 5, so 10 stays put and the reveal checks (which
    /// need less than 10) never fire.
    /// </summary>
    private               float       warmupTimer         = 0;
    public                Camera      cameraLens;
    public                Transform   lostFrontierText;
    public                Renderer    lostFrontierTextRenderer;
    public                Transform   lostFrontierTextAnchor;
    public                Transform   lostFrontierArtAnchor;
    public                Renderer    lostFrontierArt;
    private               GameObject  tempGO;
    /// <summary>
    /// Awake overwrites this default with 12.5 divided by the screen width, for example 12.5 / 1920
    /// ≈ 0.0065 per pixel.
    /// </summary>
    private               float       dragFactor          = 0.016f;
    public                Transform   spinny3;
    public                Renderer    spinny3Renderer;
    public                bool        showLostFrontier    = false;
    public                bool        showTapToContinue   = false;
    public                bool        zoom                = false;
    /// <summary>
    /// Awake starts the camera one unit tighter than this (2.5). The return flows set it straight
    /// to 3.5.
    /// </summary>
    public                float       defaultOrthoSize    = 3.5f;
    public                Renderer    tapToContinueText;
    public                bool        showMainMenu        = false;
    public                Transform[] mainMenuTransforms;
    private               float       swipeSpeed          = 2f;
    private               bool        legendSelected      = false;
    private               bool        fadeMiddleLegend    = false;
    public                int         IAPbuttonState      = 0;

    public                SoundMachine soundPool;
    private               float       fadeSpeed           = .7f;
    public                bool        fade                = false;
    public                bool        wipe                = false;
    public                Renderer    fader;
    public                Transform   wiper;
    public                AudioSource[] speakers;
    private               int         nextSpeaker         = 0;
    private               int         TouchCount          = 0;
    private               int         previousFrameTouchCount = 0;
    public                LayerMask   menuMask;
    public                LayerMask   mapMask;
    private               Ray         ray;
    public                RaycastHit  hit;
    private               Vector2     contactPosition;
    private               bool        dragMode;
    /// <summary>
    /// Awake sets this to 3% of the screen width and swipeThreshold to 8%. At 1920 px that gives
    /// 57.6 px and 153.6 px.
    /// </summary>
    private               float       draggingThreshold;
    private               float       swipeThreshold;
    private               Vector2     TouchPosition;
    public                bool        partialDim          = false;
    private               bool        performedSwipe      = false;
    private               bool        showMissionSelect   = false;
    private               Vector3     mapStartPosition;
    private               Vector3     mapTargetPosition;
    public                Transform   testObject;

    private               bool        editingLegendDetails = false;
    public                CustomGameLegendSlot selectedCustomLegend;
    public MyButton[] mainMenuButtons;
    private               bool        lockInput           = false;
    public                Texture2D[] portraitArt;
    public                LegendEnum[] validLegendList;
    public                int         selectedLegendSlot  = 0;
    public                Transform[] legendSelectPortraits;
    public                Renderer[]  legendSelectPortraitRenderers;
    public                TextMesh[]  legendNameText;
    public                bool        swipingLeft         = false;
    public                bool        swipingRight        = false;
    public                TextMesh    legendLevelText;
    public TextPrint    descriptionTextPrint;
    private               bool        storyMode           = false;
    private               bool        challengeMode       = false;
    private               bool        legendMode          = false;
    public                Transform   boostButtonRoot;
    public                Sprite      lockedMapSprite;
    private               int         totalMapNodes       = 0;
    private               MapNode     selectedMapNode;
    public                TextMesh[]  chapterText;
    public TextPrint    mapTextPrint;
    public                bool        cinematicMode       = false;
    public                int         currentCinematicStep= 0;
    public                int         activeCinematic     = -1;
    public                PortraitSlotBits[] portraitSlots;
    public                AudioSource musicSpeaker;
    public                bool        fadeMusic;
    public                Transform   selectMissionText;
    public                Transform   chapterTextRoot;
    public                Transform   mapCancelButtonRoot;
    public                Collider    IAPCollisionC;
    public                Transform   priceRoot;
    public                Transform[] boosters;
    public                MyButton    IAPButtonAnimation;
    public                bool        purchaseProcessing;
    public                Transform   processingRoot;
    public                Transform   spinny;
    public                Transform   spinny2;
    public                Renderer    spinny2Renderer;
    private               bool        restoringPurchases;
    private               bool        showOptionsMenu     = false;
    public                int         customPlayerCount   = 2;
    private               bool        settingUpCustomGame = false;
    private               bool        madeGrid            = false;
    public                TextMesh[]  volumeText;
    public                Transform   optionsRoot;
    public                Transform   optionsScaleRoot;
    public                Transform   cancelButtonRoot;
    public                Renderer    purchaseSuccess;
    public                TextMesh    purchaseText;
    public                Collider    restorePurchaseCollider;
    public                MyButton    restoreButtonAnimation;
    public                MyButton    iCloudButton;
    public                Renderer    iCloudText;
    public                bool        showToastWindow;
    public                Transform   toastAnimator;
    public                TextPrint   toastField;
    public                TextMesh[]  toastTitleText;
    public                Transform   customMapParent;
    public                GameObject  tilePrefab;
    public                Grid        grid;
    public                Transform   worldBorderSW;
    public                Transform   worldBorderNE;
    public                LayerMask   neighborSearchMask;
    public                GameObject[] buildingPrefabs;
    public                Transform[] mapDisplayBounds;
    private               Tile        tempTile;
    public                MyButton    selectMapButton;
    public                Transform   previousMap;
    public                Transform   nextMap;
    public                Transform   legendSlotGroup;
    public                CustomGameLegendSlot[] customGameLegends;
    public                MyButton    startCustomGameButton;
    public                bool[]      countedTeams;
    private               float       invalidGameWarning;
    public                Transform   invalidGameText;

    /// <summary>
    /// The order matters here: DB must be found or created before the music volume and the return
    /// flags are read from it.
    /// </summary>
    public virtual void  Awake (){
        // Time.deltaTime scales with timeScale, so a timeScale of 0 left by an earlier scene would
        // freeze the warmup timer.
        if ((Time.timeScale) != 1) {
            Time.timeScale = 1;
        }
        Destroy(iosOnlyButtons[0]);
        Destroy(iosOnlyButtons[1]);
        // Reuses a Database object that already exists under this name. Otherwise it instantiates
        // the prefab and gives it the name, so the next Find call locates it.
        if (((bool)(GameObject.Find("DATABASE")))) {
            DB = ((Database)(GameObject.Find("DATABASE").GetComponent(typeof(Database))));
        } else {
            tempGO = GameObject.Instantiate(DBPrefab);
            tempGO.transform.name = "DATABASE";
            DB = ((Database)(tempGO.GetComponent(typeof(Database))));
        }
        // DB_Cloud is assigned only when this object exists; otherwise it stays null, which Update
        // allows for with its bool check.
        if (((bool)(GameObject.Find("DATABASE_CLOUD")))) {
            DB_Cloud = ((Database)(GameObject.Find("DATABASE_CLOUD").GetComponent(typeof(Database))));
        }
        cameraLens.orthographicSize = (defaultOrthoSize - 1);
        float originalWidth = Screen.width;
        float originalHeight = Screen.height;
        float currentAspect = (originalWidth / originalHeight);
        // Subtracts the aspect from a fixed constant and negates the result. For 1024x768 the
        // aspect is 1.3333, so the result is 0.445373, and dividing by 0.4446768 gives about
        // 1.0016.
        float widescreenAdjAmt = ((currentAspect - 1.778706f) * -1);
        // Any value below 0.001, including every negative value from a wider screen, becomes 0, so
        // those screens get no shift or shrink.
        if (widescreenAdjAmt < 0.001f) {
            widescreenAdjAmt = 0;
        }
        widescreenAdjAmt /= 0.4446768f;
        Vector3 artPosition = lostFrontierArtAnchor.localPosition;
        // At an adjustment of 1 the art anchor moves to x = -0.5 and the text anchor to x = 2.9.
        // At an adjustment of 0 both sit at x = 0.
        artPosition.x = -0.5f * widescreenAdjAmt;
        lostFrontierArtAnchor.localPosition = artPosition;
        Vector3 textPosition = lostFrontierTextAnchor.localPosition;
        textPosition.x = 2.9f * widescreenAdjAmt;
        lostFrontierTextAnchor.localPosition = textPosition;
        Vector3 legendRootScale = legendSelectMenuRoot.localScale;
        // x = 1 - 0.26 × adjustment, which is about 0.74 at 4:3. localScale returns a copy, so y
        // and z are set from x in separate read-modify-write steps to make the scale uniform.
        legendRootScale.x = 1 - (widescreenAdjAmt * 0.26f);
        legendSelectMenuRoot.localScale = legendRootScale;
        legendRootScale = legendSelectMenuRoot.localScale;
        legendRootScale.y = legendRootScale.x;
        legendSelectMenuRoot.localScale = legendRootScale;
        legendRootScale = legendSelectMenuRoot.localScale;
        legendRootScale.z = legendRootScale.x;
        legendSelectMenuRoot.localScale = legendRootScale;
        // These roots copy the legend root's scale, so these lines must come after that scale is
        // set.
        mapSelectMenuRoot.localScale = legendSelectMenuRoot.localScale;
        optionsScaleRoot.localScale = legendSelectMenuRoot.localScale;
        toastScaleRoot.localScale = legendSelectMenuRoot.localScale;
        customMapScaleRoot.localScale = legendSelectMenuRoot.localScale;
        customDetailsScaleRoot.localScale = legendSelectMenuRoot.localScale;
        draggingThreshold = (originalWidth * 0.03f);
        swipeThreshold = (originalWidth * 0.08f);
        dragFactor = (12.5f / originalWidth);
        // The volume is 0.35 × music volume × master volume. With music at 1 and master at 0.5 it
        // comes to 0.175.
        music.volume = ((0.35f * DB.musicVolume) * DB.masterVolume);
        music.Play();
        // A zero scale hides the legend select menu, and the scale root is moved to z = -15.
        legendSelectMenuScaleRoot.localScale = new Vector3(0, 0, 0);
        Vector3 legendScaleRootPosition = legendSelectMenuScaleRoot.localPosition;
        legendScaleRootPosition.z = -15;
        legendSelectMenuScaleRoot.localPosition = legendScaleRootPosition;
        // Places side at the left edge of the viewport, halfway up, at a distance of 0 from the
        // camera.
        side.position = cameraLens.ViewportToWorldPoint(new Vector3(0, 0.5f, 0));
        // Each return flag is cleared before its coroutines start, so a later reload of the menu
        // does not replay the resume. Story is checked first: if both flags are set, only the
        // story flag is cleared and the challenge flag stays set.
        if (DB.returningFromStoryMode) {
            DB.returningFromStoryMode = false;
            DB.unlockPerks();
            saveAndUpdateCloud();
            warmupTimer = 10;
            cameraLens.orthographicSize = defaultOrthoSize;
            StartCoroutine(startCustomGame());
            StartCoroutine(levelUpToast(1));
        } else {
            if (DB.returningFromChallengeMode) {
                DB.returningFromChallengeMode = false;
                DB.unlockPerks();
                saveAndUpdateCloud();
                warmupTimer = 10;
                cameraLens.orthographicSize = defaultOrthoSize;
                StartCoroutine(hitChallenge());
                StartCoroutine(levelUpToast(1));
            }
        }
        // Runs on every Awake, whichever path was taken above.
        DB.unlockStoryMode();
    }
    public virtual void  Update (){
        // Starts a new executeIAP coroutine instance on every frame.
        StartCoroutine(executeIAP());
        // Clamps the timer at 5. A value of 10 bypasses this block entirely.
        if (warmupTimer < 5) {
            warmupTimer += Time.deltaTime;
            if (warmupTimer > 5) {
                warmupTimer = 5;
            }
        }
        // The title appears after 1.5 s and the tap prompt after 4.5 s. Neither flag is cleared
        // here once it is set.
        if (warmupTimer > 1.5f && warmupTimer < 10) {
            showLostFrontier = true;
        }
        if (warmupTimer > 4.5f && warmupTimer < 10) {
            showTapToContinue = true;
        }
        // lockInput blocks only PlayerInput; the fader, UI, portrait and music animations below
        // still run.
        if (!lockInput) {
            PlayerInput();
        }
        faderAnimation();
        UIAnimation();
        animatePortraits();
        FadeMusic();
        // Every mini hero is updated once per frame. The array must not contain null entries.
        for (var i = 0; i < miniHeroes.Length; i++) {
            miniHeroes[i].mapUpdate();
        }
        // The bool cast is false when DB_Cloud is null or destroyed. The spinner is hidden the
        // first frame the cloud reports ready.
        if (((bool)(DB_Cloud)) && DB_Cloud.cloudReady && spinny3Renderer.enabled) {
            spinny3Renderer.enabled = false;
        }
        // The value is copied into a local before it is reset, so DB.load receives the text that
        // was set this frame.
        if (((CloudDataTransfer_Load.text) != "_")) {
            string loadThis = CloudDataTransfer_Load.text;
            DB.load(loadThis);
            CloudDataTransfer_Load.text = "_";
        }
    }

    /// <summary>
    /// Sets activeCinematic to -1, the same value as its field initializer.
    /// </summary>
    public MenuBrain (){
        activeCinematic = -1;
    }
}
