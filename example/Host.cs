// The host's part (what Unity would load from its editor files): builds each scene the game loads
// ("mainMenu", "main", "goToMain", "thanks") in code, fills the prefabs from data/, and feeds
// frames and input to the engine stand-in. Serialized references that no job reads are blank
// placeholders; arrays the code indexes get the size it indexes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// All state here is static, so one game runs per process. Start hands Build to the engine and
/// loads the first scene, so the engine can call Build when a scene loads. Frames, Tap, Drag, Key,
/// ScreenPointOf and ScreenText then work against whatever Build made last.
/// </summary>
public static class Host
{
    // Layers the masks select.
    public const int UILayer = 8, MapLayer = 9, SlotLayer = 10, NeighborLayer = 11, TileLayer = 12,
        PurchaseLayer = 13, CancelLayer = 14, AbsorbLayer = 15, DoodadLayer = 16;
    /// <summary>
    /// Every simulated frame advances by this fixed step. Frames rounds a duration to a whole
    /// number of steps, so 0.2 seconds becomes 6 frames.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    /// <summary>
    /// Set when the class is first used, before Start runs. The field is public, so a caller can
    /// point it elsewhere before any file is read.
    /// </summary>
    public static string DataDir = FindData();
    /// <summary>
    /// Set by Start and copied onto MotherBrain.editorMode when the battle scene is built.
    /// </summary>
    public static bool EditorMode;
    /// <summary>
    /// Menu, Brain and Store are cleared at the top of each Build and then set by that scene's
    /// builder. After "mainMenu" only Menu and Store are set, after "main" only Brain is set, and
    /// after any other scene all three stay null.
    /// </summary>
    public static MenuBrain Menu;
    public static MotherBrain Brain;
    public static StoreStandIn Store;
    /// <summary>
    /// Set by MakeCamera and not cleared by Build. After a scene that makes no camera ("goToMain",
    /// "thanks") it still refers to the previous scene's camera, which ScreenPointOf and ScreenText
    /// then use.
    /// </summary>
    public static Camera ActiveCamera;

    /// <summary>
    /// Parsed once by the first Overwrite call and then kept. BuildBattle indexes it directly, so
    /// it relies on its own earlier Overwrite call having filled it.
    /// </summary>
    static Newtonsoft.Json.Linq.JObject scenes;
    /// <summary>
    /// Built by the first MakePrefabs call and reused by every later scene load; dbPrefab being
    /// non-null is what marks them as built.
    /// </summary>
    static GameObject dbPrefab, menuTilePrefab, battleTilePrefab, emptyGroupPrefab, mapNodePrefab, mapNodePrefab2, mapLinePrefab;
    static GameObject[] unitPrefabs, buildingPrefabs, doodadPrefabs;

    /// <summary>
    /// Walks upward from the application's base directory until one folder holds
    /// data/database.json. For example, from /a/b/bin it tries /a/b/bin/data, then /a/b/data,
    /// /a/data and /data. The walk stops when Path.GetDirectoryName returns null at the root.
    /// </summary>
    static string FindData()
    {
        for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
            if (File.Exists(Path.Combine(dir, "data", "database.json"))) return Path.Combine(dir, "data");
        // With no match, this falls back to data under the working directory without checking that
        // it exists. A bad location therefore shows up only on the first Read, as a file-not-found
        // exception.
        return Path.Combine(Directory.GetCurrentDirectory(), "data");
    }
    /// <summary>
    /// File names are relative to DataDir. File.ReadAllText throws if the file is missing.
    /// </summary>
    static string Read(string file) { return File.ReadAllText(Path.Combine(DataDir, file)); }

    /// <summary>Starts the game at its first scene, or the battle scene in editor mode.</summary>
    public static void Start(bool editor)
    {
        // The reset comes before the engine settings below, so they are applied to the engine
        // state that this run uses.
        Engine.Reset();
        EditorMode = editor;
        // The fixed 1024 by 768 screen is the range that ScreenPointOf and ScreenText test
        // projected points against.
        Screen.width = 1024;
        Screen.height = 768;
        // The builder must be in place before LoadScene, because loading the scene is what calls
        // Build to create its objects.
        Engine.sceneBuilder = Build;
        SceneManager.LoadScene(editor ? "main" : "mainMenu");
        // A frame with zero elapsed time lets the loaded scene take its first step without
        // advancing the clock.
        Engine.Frame(0);
    }

    /// <summary>
    /// Every scene load passes through here. Build drops the previous scene's references, makes the
    /// prefabs if they do not exist yet, and builds the named scene between BeginLoad and EndLoad.
    /// </summary>
    public static void Build(string scene)
    {
        // Clearing these first keeps a scene that does not set them from exposing objects left
        // over from the previous scene.
        Menu = null; Brain = null; Store = null;
        // EndLoad sits in the finally block, so a failing builder still closes the load it opened.
        Engine.BeginLoad();
        try
        {
            MakePrefabs();
            // Only the names "mainMenu" and "main" have builders here. Every other name, unknown
            // ones included, gets the GoToMain object.
            if (scene == "mainMenu") BuildMenu();
            else if (scene == "main") BuildBattle();
            else new GameObject("GoToMain").AddComponent<GoToMain>();   // "goToMain" and "thanks"
        }
        finally { Engine.EndLoad(); }
    }

    // ---------------------------------------------------------------- wiring placeholders

    static readonly HashSet<Type> Made = new HashSet<Type> { typeof(Transform), typeof(Renderer), typeof(MeshRenderer), typeof(SpriteRenderer),
        typeof(TextMesh), typeof(Animator), typeof(AudioSource), typeof(ParticleSystem), typeof(Collider), typeof(BoxCollider),
        typeof(Effect), typeof(TextPrint), typeof(MyButton), typeof(AttackAnimation), typeof(TileAnimationInfo) };
    /// <summary>
    /// Keys have the form "DeclaringType.field" and are matched by Wire against the field's
    /// declaring type. A listed field is never filled, so it keeps whatever the code or the JSON
    /// gave it, including null.
    /// </summary>
    static readonly HashSet<string> Unset = new HashSet<string> { "Unit.targetMapNode", "MotherBrain.endTurnHelper", "Effect.backupEffect" };
    /// <summary>
    /// These are minimum array lengths for Wire, keyed by "Type.field" and looked up through base
    /// types by Size. For example, Unit.facings 4 makes Wire grow a shorter or missing facings
    /// array to 4 and fill every slot. An array that is not listed and is null becomes a length-0
    /// array. A listed or unlisted array that is already longer keeps its length.
    /// </summary>
    static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        {"MenuBrain.iosOnlyButtons", 2}, {"MenuBrain.portraitArt", 6}, {"MotherBrain.portraitTextures", 6}, {"MenuBrain.mainMenuTransforms", 5}, {"MenuBrain.mainMenuButtons", 5}, {"MenuBrain.speakers", 4},
        {"MenuBrain.legendSelectPortraits", 5}, {"MenuBrain.legendSelectPortraitRenderers", 5}, {"MenuBrain.countedTeams", 4},
        {"MenuBrain.portraitSlots", 4}, {"MenuBrain.volumeText", 4}, {"MenuBrain.detailsText", 8}, {"MenuBrain.mapDisplayBounds", 2},
        {"MotherBrain.speakers", 4}, {"MotherBrain.tilesToTest", 100}, {"MotherBrain.tilesToTestNext", 100}, {"MotherBrain.tempPath", 100}, {"Unit.animationPath", 100}, {"MotherBrain.portraitSlots", 4}, {"MotherBrain.menuButtons", 3}, {"MotherBrain.countedTeams", 4},
        {"MotherBrain.globalEffects", 16}, {"MotherBrain.attackAnimationList", 2}, {"MotherBrain.movementSound", 2},
        {"MotherBrain.flagColors", 5}, {"MotherBrain.unitPurchaseSlots", 12}, {"MotherBrain.damageNumberMaterials", 6},
        {"MotherBrain.objectiveText", 6}, {"MotherBrain.cinematicTileLabels", 20}, {"MotherBrain.blueGlowSprites", 4},
        {"MotherBrain.yellowGlowSprites", 4}, {"MotherBrain.redGlowSprites", 4}, {"MotherBrain.clearGlowSprites", 4}, {"MotherBrain.greenGlowSprites", 4},
        {"Unit.facings", 4}, {"Unit.healthBarRenderers", 3}, {"Unit.healthBarRed", 3}, {"Unit.healthBarBlue", 3}, {"Unit.healthBarGreen", 3},
        {"Unit.healthBarYellow", 3}, {"Unit.movementParticles", 1}, {"Facing.renderers", 1}, {"Facing.animator", 1}, {"Facing.myTransform", 1},
        {"Facing.artSets", 4}, {"ArtSet.sprites", 1}, {"Building.variants", 5}, {"Building.healthBarRenderers", 3}, {"Building.healthBarWhite", 3},
        {"Building.healthBarRed", 3}, {"Building.healthBarBlue", 3}, {"Building.healthBarGreen", 3}, {"Building.healthBarYellow", 3},
        {"Tile.glowRenderers", 4}, {"Tile.glowAlpha", 4}, {"Effect.animators", 1}, {"Effect.renderers", 1}, {"Effect.alpha", 1}, {"Effect.initialAlpha", 1},
        {"MapNode.starHoles", 3}, {"MapNode.stars", 3}, {"MyButton.myText", 2}, {"MyButton.myTextRenderer", 2}, {"TextPrint.rows", 3},
        {"TextPrint.textColors", 2}, {"TextRow.textMesh", 4}, {"TextRow.textTransform", 4}, {"TextRow.textRenderer", 4},
        {"CustomGameLegendSlot.iconRenderers", 3}, {"CustomGameLegendSlot.playerSprites", 2}, {"CustomGameLegendSlot.teamSprites", 4},
        {"CustomGameLegendSlot.powerSprites", 2}, {"AttackAnimation.myAnimator", 1}, {"AttackAnimation.renderers", 1}, {"AttackAnimation.flippers", 1},
        {"AttackAnimation.colorSets", 5}, {"SpriteSet.sprites", 1},
        {"TileAnimationInfo.waterAnimations", 1}, {"MotherBrain.objectiveStars", 3}, {"MotherBrain.bonusStars", 3}, {"MotherBrain.cashRenderers", 4},
        {"MotherBrain.cashText", 4}, {"MotherBrain.damageNumberRenderers", 3}, {"MotherBrain.damageNumbersText", 2}, {"MotherBrain.damagePreviewBackdrops", 2},
        {"MotherBrain.damagePreviewText", 3}, {"MotherBrain.healingNumbersText", 2}, {"MotherBrain.infoPanelSnakeOilArrow", 2}, {"MotherBrain.priceMaterials", 2},
        {"MotherBrain.starGlows", 3}, {"MotherBrain.starHoles", 3}, {"MotherBrain.stars", 3}, {"MotherBrain.unitBuyName", 4}, {"MotherBrain.unitBuyNameText", 4},
        {"MotherBrain.unitInfoText", 4}, {"MotherBrain.victoryText", 2}, {"MotherBrain.xpBars", 2}, {"MotherBrain.xpGainText", 2},
        {"MenuBrain.cancelText", 2}, {"MenuBrain.chapterText", 2}, {"MenuBrain.legendNameText", 2}, {"MenuBrain.playerCountText", 2}, {"MenuBrain.toastTitleText", 2},
    };

    /// <summary>
    /// Checks the owner type first, then each base type in turn, and returns the first match. It
    /// returns -1 when no type in the chain has an entry.
    /// </summary>
    static int Size(Type owner, string field)
    {
        for (Type t = owner; t != null; t = t.BaseType)
        {
            int n;
            if (Sizes.TryGetValue(t.Name + "." + field, out n)) return n;
        }
        return -1;
    }

    /// <summary>Fills the unset serialized references of a component or [Serializable] value.</summary>
    public static void Wire(object target, Transform home, int depth = 0)
    {
        // Only public instance fields are visited. Private fields, even serialized ones, are left
        // as they are.
        foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Fields declared by the engine's own types are skipped, and so are the Unset entries.
            // Only fields declared by the game's classes are filled.
            if (f.DeclaringType.Assembly == typeof(GameObject).Assembly || Unset.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
            object value = f.GetValue(target);
            Type t = f.FieldType;
            // A Transform field named myTransform on a component gets that component's own
            // transform instead of a new child. The "as Transform" test uses the engine's object
            // truth check, which is false for null.
            if (f.Name == "myTransform" && t == typeof(Transform) && target is Component && !(value as Transform))
                f.SetValue(target, ((Component)target).transform);
            else if (t.IsArray)
            {
                // Size returns -1 for arrays that have no entry in Sizes.
                int n = Size(target.GetType(), f.Name);
                Array a = value as Array;
                // The array is replaced only when it is missing or shorter than the listed size.
                // Existing elements are copied to the front. For example, if the JSON gave
                // Unit.facings two entries, the new array has 4 slots, keeps the first two and has
                // the last two made below.
                if (a == null || a.Length < n)
                {
                    // Math.Max turns the -1 for an unlisted array into length 0, because a
                    // negative length would throw.
                    Array b = Array.CreateInstance(t.GetElementType(), Math.Max(n, 0));
                    if (a != null) Array.Copy(a, b, a.Length);
                    a = b;
                    f.SetValue(target, a);
                }
                // Every slot goes through Make, including filled ones, so existing game components
                // inside the array get their own fields wired. New children take the field name
                // plus the index, for example "stars0".
                for (int i = 0; i < a.Length; i++)
                {
                    object e = a.GetValue(i);
                    object made = Make(t.GetElementType(), e, home, f.Name + i, depth);
                    // This is a reference comparison, so the slot is written only when Make
                    // produced a new object.
                    if (made != e) a.SetValue(made, i);
                }
            }
            else
            {
                object made = Make(t, value, home, f.Name, depth);
                if (made != value) f.SetValue(target, made);
            }
        }
    }

    /// <summary>
    /// The cases are tried in this order. A live engine object is kept, and is wired deeper if it
    /// is one of the game's Made types. A Made type gets a new child object carrying that
    /// component. An asset type gets a bare named instance. One of the game's [Serializable]
    /// classes is created if null and then wired. Anything else, such as a GameObject, string, enum
    /// or struct, comes back unchanged.
    /// </summary>
    static object Make(Type t, object value, Transform home, string name, int depth)
    {
        // The engine's truth check is false for null, so only a live object takes this branch.
        if (value is UnityEngine.Object && (UnityEngine.Object)value)
        {
            // Of the Made types, only the game's own (Effect, TextPrint, MyButton,
            // AttackAnimation, TileAnimationInfo) get their fields wired. The depth limit of 4
            // ends chains where such a component refers to another one.
            if (Made.Contains(value.GetType()) && value.GetType().Assembly == typeof(MotherBrain).Assembly && depth < 4)
                Wire(value, ((Component)value).transform, depth + 1);
            return value;
        }
        if (Made.Contains(t))
        {
            // worldPositionStays is false, so the new child sits at its owner's origin.
            GameObject go = new GameObject(name);
            go.transform.SetParent(home, false);
            // A Transform field gets the new child's own transform.
            if (t == typeof(Transform)) return go.transform;
            // Fields typed Renderer or Collider get a MeshRenderer or BoxCollider, so a concrete
            // component is added for a base-typed field.
            Type concrete = t == typeof(Renderer) ? typeof(MeshRenderer) : t == typeof(Collider) ? typeof(BoxCollider) : t;
            Component c = go.AddComponent(concrete);
            // The clip is named after the field, so any code that reads the source's clip finds an
            // object.
            if (c is AudioSource) ((AudioSource)c).clip = new AudioClip { name = name };
            // A newly made game component is wired one level deeper, still under the cap of 4.
            if (depth < 4 && c.GetType().Assembly == typeof(MotherBrain).Assembly) Wire(c, go.transform, depth + 1);
            return c;
        }
        // Assets are created with their parameterless constructor and named after the field or
        // slot, for example "portraitArt3".
        if (t == typeof(Material) || t == typeof(Sprite) || t == typeof(Texture2D) || t == typeof(Texture) || t == typeof(AudioClip))
        {
            UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(t);
            o.name = name;
            return o;
        }
        // The recursion cap for serializable classes is 6, deeper than the cap of 4 for
        // components. Classes from other assemblies are left alone, and so are classes without
        // [Serializable].
        if (t.Assembly == typeof(MotherBrain).Assembly && t.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && depth < 6)
        {
            // An existing instance is kept and only has its gaps filled. Children it needs are
            // placed under home, which is the object that owns the field.
            if (value == null) value = Activator.CreateInstance(t);
            Wire(value, home, depth + 1);
        }
        return value;
    }

    /// <summary>
    /// With a null parent the object becomes a scene root, and local is then its world position.
    /// </summary>
    static GameObject Child(Transform parent, string name, Vector3 local)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = local;
        return go;
    }

    /// <summary>A tap target: a collider named as the input code compares, on the layer its mask selects.</summary>
    static GameObject Button(Transform parent, string name, Vector3 local, int layer, Vector3 size)
    {
        GameObject go = Child(parent, name, local);
        go.layer = layer;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>
    /// FromJsonOverwrite sets only the fields present in the scene's JSON and leaves the rest
    /// untouched. A missing key makes the index return null, and the ToString call then throws.
    /// </summary>
    static void Overwrite(object target, string sceneKey)
    {
        if (scenes == null) scenes = Newtonsoft.Json.Linq.JObject.Parse(Read("scenes.json"));
        JsonUtility.FromJsonOverwrite(scenes[sceneKey].ToString(), target);
    }

    /// <summary>
    /// The "MainCamera" tag makes the camera reachable through Camera.main. Each call replaces
    /// ActiveCamera, so the scene's last-made camera is the one that input and ScreenText use.
    /// </summary>
    static Camera MakeCamera(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.tag = "MainCamera";
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(90, 0, 0);   // looks down; screen up is +z
        ActiveCamera = go.AddComponent<Camera>();
        return ActiveCamera;
    }

    // ---------------------------------------------------------------- prefabs from data/

    static void MakePrefabs()
    {
        // dbPrefab doubles as the built-once flag for all prefabs below.
        if (dbPrefab != null) return;
        dbPrefab = new GameObject("DBPrefab");
        Database db = dbPrefab.AddComponent<Database>();
        // Values from database.json overwrite the component's defaults.
        JsonUtility.FromJsonOverwrite(Read("database.json"), db);
        Engine.MakePrefab(dbPrefab);

        // The menu and the battle each get their own tile prefab, built the same way, so they
        // never share one object.
        menuTilePrefab = MakeTile("tilePrefab");
        battleTilePrefab = MakeTile("tilePrefab");
        emptyGroupPrefab = Prefab(new GameObject("emptyGroupPrefab"));
        mapNodePrefab = MakeMapNode("mapNode");
        mapNodePrefab2 = MakeMapNode("levelNode");
        mapLinePrefab = Prefab(new GameObject("mapLinePrefab"));
        mapLinePrefab.AddComponent<SpriteRenderer>();

        // unitPrefabs keeps the order of units.json, and the battle's unit previews follow the
        // same order. The menu's mini heroes all use entry 0, so the file must not be empty.
        var units = Newtonsoft.Json.Linq.JArray.Parse(Read("units.json"));
        unitPrefabs = new GameObject[units.Count];
        for (int i = 0; i < units.Count; i++)
        {
            GameObject go = new GameObject("unit " + units[i]["displayName"]);
            go.tag = "Unit";
            Unit u = go.AddComponent<Unit>();
            go.AddComponent<SpriteRenderer>();
            // The JSON is applied before Wire, so Wire only fills what the JSON left null or
            // shorter than its listed size.
            JsonUtility.FromJsonOverwrite(units[i].ToString(), u);
            Wire(u, go.transform);
            // Facing slot s is labelled with FacingDirection value s. With the listed size of 4,
            // slot 2 gets FacingDirection value 2, so the facings must follow the enum's order.
            for (int s = 0; s < u.facings.Length; s++) u.facings[s].facingDirection = (FacingDirection)s;
            unitPrefabs[i] = Prefab(go);
        }
        var buildings = Newtonsoft.Json.Linq.JArray.Parse(Read("buildings.json"));
        buildingPrefabs = new GameObject[buildings.Count];
        for (int i = 0; i < buildings.Count; i++)
        {
            // The prefab's name comes from casting the position in buildings.json to BuildingType,
            // so entry i is named after enum value i.
            GameObject go = new GameObject("building " + (BuildingType)i);
            go.tag = "Building";
            Building b = go.AddComponent<Building>();
            JsonUtility.FromJsonOverwrite(buildings[i].ToString(), b);
            Wire(b, go.transform);
            buildingPrefabs[i] = Prefab(go);
        }
        // There is one doodad prefab. Its 1 by 1 collider is nearly flat and sits on DoodadLayer,
        // so raycasts with the battle's doodadMask can hit it.
        GameObject doodad = new GameObject("doodad dust_large");
        doodad.tag = "Doodad";
        doodad.layer = DoodadLayer;
        doodad.AddComponent<SpriteRenderer>();
        doodad.AddComponent<BoxCollider>().size = new Vector3(1, 0.001f, 1);
        doodadPrefabs = new[] { Prefab(doodad) };
    }

    /// <summary>
    /// This helper lets the prefab calls in MakePrefabs nest inside assignments.
    /// </summary>
    static GameObject Prefab(GameObject go) { Engine.MakePrefab(go); return go; }

    /// <summary>
    /// Builds a Tile on TileLayer, the layer selected by tileMask, and wires it.
    /// </summary>
    static GameObject MakeTile(string name)
    {
        GameObject go = new GameObject(name);
        go.layer = TileLayer;
        Tile tile = go.AddComponent<Tile>();
        Wire(tile, go.transform);
        // Wire has just made these text fields, and they are set back to null here, so a tile
        // prefab ends up without them.
        tile.debugCostText = tile.debugPureText = tile.debugLongText = tile.validText = tile.reachText = null;
        // The neighbour search hits this child and reads the Tile from its parent.
        Button(go.transform, "neighborCollider", Vector3.zero, NeighborLayer, new Vector3(0.9f, 0.9f, 0.9f));
        return Prefab(go);
    }

    /// <summary>
    /// The 1 by 1 by 1 box on MapLayer is what the menu's mapMask raycasts hit.
    /// </summary>
    static GameObject MakeMapNode(string name)
    {
        GameObject go = new GameObject(name);
        go.layer = MapLayer;
        go.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
        MapNode node = go.AddComponent<MapNode>();
        Wire(node, go.transform);
        return Prefab(go);
    }

    /// <summary>
    /// Each call parses sounds.json again, so each SoundMachine gets its own soundDetails and
    /// clips, and any earlier mySounds array is replaced.
    /// </summary>
    static void Sounds(SoundMachine machine)
    {
        var sounds = Newtonsoft.Json.Linq.JArray.Parse(Read("sounds.json"));
        machine.mySounds = new soundDetails[sounds.Count];
        for (int i = 0; i < sounds.Count; i++)
        {
            soundDetails d = new soundDetails();
            JsonUtility.FromJsonOverwrite(sounds[i].ToString(), d);
            // Each name in the entry's "clips" array becomes an AudioClip carrying that name. An
            // entry without "clips" makes Select throw.
            d.theAudio = sounds[i]["clips"].Select(c => { AudioClip a = new AudioClip(); a.name = (string)c; return a; }).ToArray();
            machine.mySounds[i] = d;
        }
    }

    // ---------------------------------------------------------------- main menu scene

    static void BuildMenu()
    {
        // The menu camera sits 5 units up and looks straight down. orthographicSize 3.5 is the
        // vertical half-extent used when the camera is orthographic.
        Camera cam = MakeCamera("MenuCamera", new Vector3(0, 5, 0));
        cam.orthographicSize = 3.5f;
        GameObject brainObject = new GameObject("MENUBRAIN");
        MenuBrain menu = brainObject.AddComponent<MenuBrain>();
        Menu = menu;
        // The scene JSON comes first, so the assignments below take precedence over it for the
        // fields they set.
        Overwrite(menu, "MenuBrain");
        menu.cameraLens = cam;
        menu.DBPrefab = dbPrefab;
        menu.tilePrefab = menuTilePrefab;
        menu.emptyGroupPrefab = emptyGroupPrefab;
        menu.mapNodePrefab = mapNodePrefab;
        menu.mapNodePrefab2 = mapNodePrefab2;
        menu.mapLinePrefab = menu.mapLinePrefab2 = mapLinePrefab;
        menu.buildingPrefabs = buildingPrefabs;
        // UILayer 8 gives mask 256, so menu raycasts only find objects placed on that layer.
        menu.menuMask = 1 << UILayer;
        menu.mapMask = 1 << MapLayer;
        menu.customLegendMask = 1 << SlotLayer;
        menu.neighborSearchMask = 1 << NeighborLayer;
        Transform root = brainObject.transform;
        // This is the default menu tap box: 1.4 wide, 0.1 along the camera's view axis, and 0.5 in
        // screen-up z.
        Vector3 hit = new Vector3(1.4f, 0.1f, 0.5f);

        // Main menu: five buttons that slide in from the left edge.
        menu.side = Child(null, "side", Vector3.zero).transform;
        string[] mainButtons = { "StoryMode", "Challenge", "Custom", "Legends", "Options" };
        menu.mainMenuTransforms = new Transform[5];
        menu.mainMenuButtons = new MyButton[5];
        for (int i = 0; i < 5; i++)
        {
            // Button i sits at x -2 - i and z 1.6 - 0.8i. Button 0 is at (-2, -1, 1.6) and button
            // 4 at (-6, -1, -1.6), so the buttons step down the screen and each starts further
            // left.
            menu.mainMenuTransforms[i] = Child(menu.side, "mainMenu" + i, new Vector3(-2 - i, -1, 1.6f - 0.8f * i)).transform;
            GameObject b = Button(menu.mainMenuTransforms[i], mainButtons[i], Vector3.zero, UILayer, hit);
            menu.mainMenuButtons[i] = b.AddComponent<MyButton>();
            // Wire must run first: it sizes myText to 2 and makes its TextMeshes, and the next
            // line writes to myText[0].
            Wire(menu.mainMenuButtons[i], b.transform, 1);
            menu.mainMenuButtons[i].myText[0].text = menu.mainMenuButtons[i].readyString = mainButtons[i];
        }

        // Hero picker.
        menu.legendSelectMenuScaleRoot = Child(null, "legendSelect", new Vector3(0, 0, -15)).transform;
        Transform picker = menu.legendSelectMenuScaleRoot;
        Button(picker, "SwipeLeft", new Vector3(-3.2f, 0, 0), UILayer, new Vector3(1, 0.1f, 2));
        Button(picker, "SwipeRight", new Vector3(3.2f, 0, 0), UILayer, new Vector3(1, 0.1f, 2));
        Button(picker, "Select", new Vector3(0, 0, -2), UILayer, hit);
        Button(picker, "Cancel", new Vector3(3.6f, 0, -2.8f), UILayer, hit);
        menu.legendSelectPortraits = new Transform[5];
        menu.legendSelectPortraitRenderers = new Renderer[5];
        for (int i = 0; i < 5; i++)
        {
            // The five portraits are spaced 1.75 apart, from x -3.5 to x 3.5.
            GameObject p = Child(picker, "portrait" + i, new Vector3(-3.5f + 1.75f * i, -0.5f, 0.3f));
            menu.legendSelectPortraits[i] = p.transform;
            menu.legendSelectPortraitRenderers[i] = p.AddComponent<MeshRenderer>();
        }
        // The second TextMesh sits 0.1 lower as the shadow copy, which matches the listed size of
        // 2 for legendNameText.
        menu.legendNameText = new[] { Child(picker, "legendName", new Vector3(-1, 0, 1.6f)).AddComponent<TextMesh>(), Child(picker, "legendNameShadow", new Vector3(-1, -0.1f, 1.6f)).AddComponent<TextMesh>() };
        menu.legendLevelText = Child(picker, "legendLevel", new Vector3(1, 0, 1.6f)).AddComponent<TextMesh>();

        // Mission map (story, challenge and hero levels).
        menu.mapSelectMenuScaleRoot = Child(null, "mapSelect", new Vector3(0, 0, -15)).transform;
        Transform mapPanel = menu.mapSelectMenuScaleRoot;
        menu.missionMapRoot = Child(mapPanel, "missionMap", new Vector3(0, 0.7f, 0.3f)).transform;
        menu.miniHeroGroup = Child(mapPanel, "miniHeroes", new Vector3(0, 50, 0)).transform;
        menu.mapCancelButtonRoot = Child(mapPanel, "mapCancel", Vector3.zero).transform;
        Button(menu.mapCancelButtonRoot, "Cancel", new Vector3(3.6f, 0, -2.8f), UILayer, hit);
        menu.boostButton = Child(mapPanel, "boostButton", new Vector3(4.52f, -50, 0)).transform;
        Button(menu.boostButton, "JSBoostButton", Vector3.zero, UILayer, hit);
        menu.chapterTextRoot = Child(mapPanel, "chapterText", new Vector3(0, 0.41f, 1.5f)).transform;
        menu.chapterText = new[] { Child(menu.chapterTextRoot, "chapter", Vector3.zero).AddComponent<TextMesh>(), Child(menu.chapterTextRoot, "chapterShadow", Vector3.zero).AddComponent<TextMesh>() };
        menu.mapDescriptionWindow = Child(mapPanel, "mapDescription", new Vector3(0, 0, -1.8f)).transform;
        menu.mapTextPrint = MakeTextPrint(menu.mapDescriptionWindow, "mapTextPrint");
        menu.processingRoot = Child(mapPanel, "processing", new Vector3(0, -50, 0)).transform;
        menu.priceRoot = Child(mapPanel, "price", new Vector3(0, -50, 0)).transform;
        menu.cancelButtonRoot = Child(mapPanel, "cancelButtonRoot", new Vector3(0, 2.99f, 0)).transform;
        // Layer 0 is outside menuMask (1 << 8), so menu taps do not reach this collider.
        menu.IAPCollisionC = Button(menu.boostButton, "IAPCollision", Vector3.zero, 0, hit).GetComponent<BoxCollider>();
        menu.miniHeroes = new Unit[4];
        // All four mini heroes are copies of unit prefab 0.
        for (int i = 0; i < 4; i++) menu.miniHeroes[i] = Preview(unitPrefabs[0]);

        // Custom game: map picker and the four player slots.
        menu.customMapRoot = Child(null, "customMap", new Vector3(0, 0, -50)).transform;
        Transform custom = menu.customMapRoot;
        Button(custom, "LeftArrow_Map", new Vector3(-3.8f, 0, 0.5f), UILayer, hit);
        Button(custom, "RightArrow_Map", new Vector3(3.8f, 0, 0.5f), UILayer, hit);
        Button(custom, "LeftArrow_Players", new Vector3(-3.8f, 0, 2.5f), UILayer, hit);
        Button(custom, "RightArrow_Players", new Vector3(3.8f, 0, 2.5f), UILayer, hit);
        Button(custom, "ContinueButton", new Vector3(3.4f, 0, -2.8f), UILayer, hit);
        Button(custom, "Cancel", new Vector3(-3.4f, 0, -2.8f), UILayer, hit);
        menu.playerCountText = new[] { Child(custom, "players", new Vector3(-1, 0, 2.5f)).AddComponent<TextMesh>(), Child(custom, "playersShadow", new Vector3(-1, -0.1f, 2.5f)).AddComponent<TextMesh>() };
        menu.customMapParent = Child(null, "customMapParent", new Vector3(0, 0, -50)).transform;
        menu.worldBorderSW = Child(menu.customMapParent, "worldBorderSW", Vector3.zero).transform;
        menu.worldBorderNE = Child(menu.customMapParent, "worldBorderNE", Vector3.zero).transform;
        menu.mapDisplayBounds = new[] { Child(custom, "mapBoundsSW", new Vector3(-2.5f, -0.5f, -2)).transform, Child(custom, "mapBoundsNE", new Vector3(2.5f, -0.5f, 2)).transform };
        menu.selectMapButton = Child(custom, "selectMapButton", Vector3.zero).AddComponent<MyButton>();

        menu.customDetailsRoot = Child(null, "customDetails", new Vector3(0, 0, -50)).transform;
        Transform details = menu.customDetailsRoot;
        menu.legendSlotGroup = Child(details, "legendSlots", new Vector3(3, 0, 0.5f)).transform;
        menu.customGameLegends = new CustomGameLegendSlot[4];
        for (int i = 0; i < 4; i++)
        {
            // The slots sit at local x -4.5, -1.5, 1.5 and 4.5 under a group at x 3, on SlotLayer
            // where customLegendMask finds them.
            GameObject s = Button(menu.legendSlotGroup, "legendSlot" + i, new Vector3(-4.5f + 3 * i, 0, -0.59f), SlotLayer, new Vector3(1.4f, 0.1f, 1.6f));
            CustomGameLegendSlot slot = s.AddComponent<CustomGameLegendSlot>();
            slot.menuBrain = menu;
            slot.myTransform = s.transform;
            // The legends cycle as 0, 1, 2, 0. Slot 0 is the player, the rest are AI, and the
            // teams are numbered 1 to 4.
            slot.myLegend = (LegendEnum)(i % 3);
            slot.playerStatus = i == 0 ? PlayerStatus.player : PlayerStatus.AI;
            slot.team = i + 1;
            // Wire runs after these assignments, so the values set here are kept and only the
            // remaining gaps are filled.
            Wire(slot, s.transform, 1);
            menu.customGameLegends[i] = slot;
        }
        menu.startBattle = Child(details, "startBattle", new Vector3(0, -2.76f, 0)).transform;
        // The root sits at y -2.76 and this child at +2.76, so the tap box ends up level with the
        // rest of the details panel.
        Button(menu.startBattle, "StartBattle", new Vector3(3.4f, 2.76f, -2.8f), UILayer, hit);
        menu.startCustomGameButton = menu.startBattle.gameObject.AddComponent<MyButton>();
        Button(details, "BackToMap", new Vector3(-3.4f, 0, -2.8f), UILayer, hit);
        Button(details, "Cancel", new Vector3(-3.4f, 0, 2.8f), UILayer, hit);
        menu.cancelText = new[] { Child(details, "cancelText", new Vector3(-3.4f, 0, 2.8f)).AddComponent<TextMesh>(), Child(details, "cancelTextShadow", new Vector3(-3.4f, -0.1f, 2.8f)).AddComponent<TextMesh>() };
        menu.detailButtonGroup = Child(details, "detailButtons", new Vector3(0, -10, 0)).transform;
        for (int i = 0; i < 5; i++)
        {
            // There are five rows of arrow pairs at z 1.6, 1.0, 0.4, -0.2 and -0.8, and the row
            // index is in each name.
            Button(menu.detailButtonGroup, "LeftArrow_" + i, new Vector3(-1.5f, 0, 1.6f - 0.6f * i), UILayer, new Vector3(0.5f, 0.1f, 0.5f));
            Button(menu.detailButtonGroup, "RightArrow_" + i, new Vector3(1.5f, 0, 1.6f - 0.6f * i), UILayer, new Vector3(0.5f, 0.1f, 0.5f));
        }
        menu.invalidGameText = Child(details, "invalidGame", new Vector3(0, 0, -50)).transform;
        menu.invalidGameText.gameObject.AddComponent<TextMesh>().text = "A battle needs at least two teams.";

        // Options.
        menu.optionsRoot = Child(null, "options", new Vector3(0, 0, -50)).transform;
        Transform options = menu.optionsRoot;
        Button(options, "LeftArrow", new Vector3(-1.5f, 0, 1), UILayer, hit);
        Button(options, "RightArrow", new Vector3(1.5f, 0, 1), UILayer, hit);
        Button(options, "LeftArrow2", new Vector3(-1.5f, 0, 0), UILayer, hit);
        Button(options, "RightArrow2", new Vector3(1.5f, 0, 0), UILayer, hit);
        Button(options, "RestoreIAP", new Vector3(-1.5f, 0, -1.2f), UILayer, hit);
        Button(options, "iCloud", new Vector3(1.5f, 0, -1.2f), UILayer, hit);
        Button(options, "Cancel", new Vector3(-3.6f, 0, -2.8f), UILayer, hit);
        GameObject printout = Child(options, "cloudPrintout", new Vector3(0, 0, -2.2f));
        printout.AddComponent<AndroidCloudPrintout>().myTextMesh = printout.AddComponent<TextMesh>();
        menu.volumeText = new TextMesh[4];
        // Entries 0 and 1 are the music volume text at z 1, and entries 2 and 3 are the sound
        // volume text at z 0. Odd entries sit 0.1 lower as the shadow copy.
        for (int i = 0; i < 4; i++) menu.volumeText[i] = Child(options, i < 2 ? "musicVolume" : "soundVolume", new Vector3(0, -0.1f * (i % 2), i < 2 ? 1 : 0)).AddComponent<TextMesh>();

        menu.toastScaleRoot = Child(null, "toast", new Vector3(0, 0, -50)).transform;
        menu.toastAnimator = Child(menu.toastScaleRoot, "toastAnimator", Vector3.zero).transform;
        menu.toastField = MakeTextPrint(menu.toastAnimator, "toastField");
        menu.descriptionTextPrint = MakeTextPrint(picker, "descriptionTextPrint");

        // The grid is 10 by 10, and every tile slot starts as null.
        menu.grid = new Grid { row = new Row[10] };
        for (int r = 0; r < 10; r++) menu.grid.row[r] = new Row { column = new Tile[10] };

        menu.soundPool = Child(root, "soundPool", Vector3.zero).AddComponent<SoundMachine>();
        Sounds(menu.soundPool);
        menu.CloudDataTransfer_Load = Child(null, "CloudDataTransfer_Load", new Vector3(0, -50, 0)).AddComponent<TextMesh>();
        // ScreenText skips the text "_", so this mailbox stays out of the screen dump until
        // something writes to it.
        menu.CloudDataTransfer_Load.text = "_";
        menu.tapToContinueText = Child(null, "tapToContinue", new Vector3(-1, 0, -2.5f)).AddComponent<MeshRenderer>();
        menu.tapToContinueText.gameObject.AddComponent<TextMesh>().text = "Tap to continue";
        menu.lostFrontierTextRenderer = Child(null, "title", new Vector3(-1, 0, 2.5f)).AddComponent<MeshRenderer>();
        menu.lostFrontierText = menu.lostFrontierTextRenderer.transform;
        menu.lostFrontierText.gameObject.AddComponent<TextMesh>().text = "Title";
        menu.purchaseSuccess = Child(mapPanel, "purchaseResult", new Vector3(0, 0, -1)).AddComponent<MeshRenderer>();
        // With its renderer disabled, this text is left out of ScreenText until the renderer is
        // enabled.
        menu.purchaseSuccess.enabled = false;
        menu.purchaseText = menu.purchaseSuccess.gameObject.AddComponent<TextMesh>();
        menu.spinny2Renderer = Child(options, "restoreSpinner", Vector3.zero).AddComponent<MeshRenderer>();
        menu.spinny2Renderer.enabled = false;
        // Wire runs last, so everything assigned by hand above is kept and only the fields still
        // empty are filled.
        Wire(menu, root);

        // The cloud plug-in's database and the store plug-in.
        GameObject cloudObject = new GameObject("DATABASE_CLOUD");
        Database cloud = cloudObject.AddComponent<Database>();
        // This is a second Database built from the same file, separate from the prefab's, and it
        // is marked ready at once.
        JsonUtility.FromJsonOverwrite(Read("database.json"), cloud);
        cloud.cloudReady = true;
        cloudObject.AddComponent<CloudSaveStandIn>().mailbox = menu.CloudDataTransfer_Load;
        Store = new GameObject("Store").AddComponent<StoreStandIn>();
        Store.productButton = menu.boostButton;
        // The store and the menu hold the same array of four booster transforms.
        Store.boosters = menu.boosters = Enumerable.Range(0, 4).Select(i => Child(null, "booster" + i, Vector3.zero).transform).ToArray();
        // The product ids follow the order of the database's legends.
        Store.productIds = JsonIds();
        // These lambdas read the menu's state at the moment they are called, not when they were
        // set up.
        Store.purchasing = () => menu.purchaseProcessing;
        Store.restoring = () => menu.spinny2Renderer.enabled;
    }

    /// <summary>A copy of a unit prefab shown in the UI, not on the board.</summary>
    static Unit Preview(GameObject prefab)
    {
        // The copy gets the engine's "(Clone)" suffix, which ScreenPointOf also accepts, and its
        // Unit tag is removed.
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.tag = "Untagged";
        Unit u = go.GetComponent<Unit>();
        u.UIelement = true;
        return u;
    }

    static string[] JsonIds()
    {
        // Returns one productID per entry of "legends", in file order. A database without
        // "legends" makes Select throw.
        return Newtonsoft.Json.Linq.JObject.Parse(Read("database.json"))["legends"].Select(l => (string)l["productID"]).ToArray();
    }

    /// <summary>A text printer whose rows go down the screen (along -z on the menu's flat layout, -y on the camera's).</summary>
    static TextPrint MakeTextPrint(Transform parent, string name)
    {
        // A parent whose root holds a Camera is under the battle camera, so rows step along -y.
        // Otherwise rows step along -z. Row 2 sits 0.6 below row 0.
        Vector3 rowStep = parent.root.GetComponent<Camera>() ? new Vector3(0, -0.3f, 0) : new Vector3(0, 0, -0.3f);
        GameObject go = Child(parent, name, Vector3.zero);
        TextPrint print = go.AddComponent<TextPrint>();
        print.leftEdge = Child(go.transform, "leftEdge", new Vector3(-3, 0, 0)).transform;
        print.rightEdge = Child(go.transform, "rightEdge", new Vector3(3, 0, 0)).transform;
        print.rows = new TextRow[3];
        for (int r = 0; r < 3; r++)
        {
            print.rows[r] = new TextRow { textMesh = new TextMesh[4], textTransform = new Transform[4], textRenderer = new Renderer[4] };
            for (int m = 0; m < 4; m++)
            {
                // All four meshes of a row share one position at the left edge, and each name
                // carries its row and mesh number.
                GameObject t = Child(go.transform, name + " row" + r + " mesh" + m, new Vector3(-3, 0, 0) + rowStep * r);
                print.rows[r].textMesh[m] = t.AddComponent<TextMesh>();
            }
        }
        // Material 0 is the plain text colour, and material 1 is the highlight colour (1, 0.8,
        // 0.2).
        print.textColors = new[] { new Material { name = "text" }, new Material { name = "highlight", color = new Color(1, 0.8f, 0.2f) } };
        return print;
    }

    // ---------------------------------------------------------------- battle scene

    static void BuildBattle()
    {
        // The battle camera sits 10 units up over the board, whose tile (row, column) lies at x =
        // column and z = row.
        Camera cam = MakeCamera("cameraLens", new Vector3(5, 10, 5));
        // The brain rides on the camera, so the placeholder texts wired under it stay in view.
        GameObject brainObject = Child(cam.transform, "MOTHERBRAIN", new Vector3(0, 0, 3));
        MotherBrain brain = brainObject.AddComponent<MotherBrain>();
        Brain = brain;
        // This Overwrite also loads the scenes JSON that the loop below reads.
        Overwrite(brain, "MotherBrain");
        // The scene's victory rules, each one for its map.
        foreach (var rule in scenes["ChangeVictoryCondition"])
            JsonUtility.FromJsonOverwrite(rule.ToString(), new GameObject("ChangeVictoryCondition").AddComponent<ChangeVictoryCondition>());
        brain.editorMode = EditorMode;
        brain.cameraLens = cam;
        brain.cameraTransform = cam.transform;
        // This second Camera sits on the same object and starts disabled.
        brain.cameraLensNight = cam.gameObject.AddComponent<Camera>();
        brain.cameraLensNight.enabled = false;
        brain.DBPrefab = dbPrefab;
        brain.tilePrefab = battleTilePrefab;
        brain.unitPrefabs = unitPrefabs;
        brain.buildingPrefabs = buildingPrefabs;
        brain.doodadPrefabs = doodadPrefabs;
        brain.menuMask = 1 << UILayer;
        brain.tileMask = 1 << TileLayer;
        brain.neighborSearchMask = 1 << NeighborLayer;
        brain.unitPurchaseMask = 1 << PurchaseLayer;
        brain.cancelMask = 1 << CancelLayer;
        brain.absorbMask = 1 << AbsorbLayer;
        brain.doodadMask = 1 << DoodadLayer;
        Transform camT = cam.transform;
        Vector3 hit = new Vector3(1.2f, 0.1f, 0.4f);

        // UI anchors ride on the camera; their local x and y are the screen's.
        brain.UITopRight = Child(camT, "UITopRight", new Vector3(0, 0, 3)).transform;
        brain.UITopLeft = Child(camT, "UITopLeft", new Vector3(0, 0, 3)).transform;
        // The bottom-right anchor sits at local z 4, while the other anchors sit at 3.
        brain.UIBottomRight = Child(camT, "UIBottomRight", new Vector3(0, 0, 4)).transform;
        brain.UIBottomLeft = Child(camT, "UIBottomLeft", new Vector3(0, 0, 3)).transform;
        brain.UIBottomMid = Child(camT, "UIBottomMid", new Vector3(0, 0, 3)).transform;
        brain.cornerMenuButtonAnchor = Child(brain.UITopRight, "cornerMenuButton", Vector3.zero).transform;
        Button(brain.cornerMenuButtonAnchor, "Menu", new Vector3(-0.5f, -0.4f, 0), UILayer, new Vector3(0.8f, 0.1f, 0.6f));
        brain.cornerMenuAnchor = Child(brain.UITopRight, "cornerMenu", new Vector3(4, 0, 0)).transform;
        string[] corner = { "EndTurn", "SaveAndExit", "Surrender" };
        brain.menuButtons = new MyButton[3];
        for (int i = 0; i < 3; i++)
        {
            // The three corner buttons sit at y -1.2, -1.9 and -2.6 under the corner menu anchor.
            GameObject b = Button(brain.cornerMenuAnchor, corner[i], new Vector3(-1.2f, -1.2f - 0.7f * i, 0), UILayer, hit);
            brain.menuButtons[i] = b.AddComponent<MyButton>();
            Wire(brain.menuButtons[i], b.transform, 1);
            brain.menuButtons[i].myText[0].text = brain.menuButtons[i].readyString = corner[i];
            brain.menuButtons[i].primedString = "Sure?";
        }
        brain.nextButtonRoot = Child(brain.UIBottomLeft, "nextButton", new Vector3(0, -1.69f, 0)).transform;
        Button(brain.nextButtonRoot, "next", new Vector3(0.8f, 0.5f, 0), UILayer, hit);
        brain.shopCancelAnchor = Child(brain.UITopRight, "shopCancel", new Vector3(0, 1, 0)).transform;
        // This Cancel sits on CancelLayer, so cancelMask finds it and menuMask does not.
        Button(brain.shopCancelAnchor, "Cancel", new Vector3(-0.8f, -0.4f, 0), CancelLayer, hit);
        brain.unitPurchaseAnchor = Child(brain.UIBottomMid, "unitPurchase", new Vector3(0, 2.6f, 5.2f)).transform;
        // A zero scale makes the purchase panel and its slots start collapsed.
        brain.unitPurchaseAnchor.localScale = Vector3.zero;
        brain.descriptionWindowAnchor = Child(brain.UIBottomMid, "descriptionWindow", new Vector3(0, -2.2f, 0)).transform;
        brain.bottomRightUIAnimator = Child(brain.UIBottomRight, "bottomRightUI", new Vector3(0, -1.7f, 0)).transform;
        brain.topLeftUIAnimator = Child(brain.UITopLeft, "topLeftUI", new Vector3(0, 2.25f, 0)).transform;
        brain.unitPurchaseSlots = new UnitPurchaseSlot[12];
        for (int i = 0; i < 12; i++)
        {
            // Slots fill rows of six, with column i % 6 and row i / 6. Slot 7 lands at x -1.5 and
            // y -0.2.
            GameObject s = Button(brain.unitPurchaseAnchor, "slot" + i, new Vector3(-2.5f + 1.0f * (i % 6), 0.8f - 1.0f * (i / 6), 0), PurchaseLayer, new Vector3(0.9f, 0.1f, 0.9f));
            UnitPurchaseSlot slot = s.AddComponent<UnitPurchaseSlot>();
            slot.myTransform = s.transform;
            slot.myCollider = s.GetComponent<BoxCollider>();
            brain.unitPurchaseSlots[i] = slot;
        }
        // A wide collider on AbsorbLayer spans the purchase panel, behind the slots in local z.
        Button(brain.unitPurchaseAnchor, "absorb", new Vector3(0, 0, 0.2f), AbsorbLayer, new Vector3(6.5f, 0.1f, 2.4f));
        brain.worldBorderSW = Child(null, "worldBorderSW", Vector3.zero).transform;
        // The world corners run from (0, 0) to (9.5, 9.5), half a tile past the last tile of the
        // 10 by 10 grid.
        brain.worldBorderNE = Child(null, "worldBorderNE", new Vector3(9.5f, 0, 9.5f)).transform;
        // The view's corner markers move with the camera, as the clamp in cameraAnimation expects.
        brain.viewBorderSW = Child(cam.transform, "viewBorderSW", Vector3.zero).transform;
        brain.viewBorderNE = Child(cam.transform, "viewBorderNE", Vector3.zero).transform;
        brain.cameraBorderHelper = Child(null, "cameraBorderHelper", Vector3.zero).transform;
        brain.grid = new Grid { row = new Row[10] };
        for (int r = 0; r < 10; r++) brain.grid.row[r] = new Row { column = new Tile[10] };
        brain.editorText = Child(brain.UITopLeft, "editorText", new Vector3(0.5f, -0.3f, 0)).AddComponent<TextMesh>();
        // With the renderer disabled, ScreenText leaves the editor text out.
        brain.editorText.gameObject.AddComponent<MeshRenderer>().enabled = false;
        brain.dialogText = MakeTextPrint(brain.descriptionWindowAnchor, "dialogText");
        brain.dialogText.transform.localPosition = new Vector3(0, 0.9f, 0);
        // The parchment frame around the dialog text: blank pieces, corners 0 and 8 around its rows.
        GameObject frame = Child(brain.descriptionWindowAnchor, "dialogWindow", Vector3.zero);
        DialogWindow window = frame.AddComponent<DialogWindow>();
        window.groupParent = frame.transform;
        // There are nine parchment pieces, named parchment0 to parchment8.
        window.parchmentRenderer = Pieces(frame.transform, "parchment", 9);
        window.parchmentTransform = window.parchmentRenderer.Select(r => r.transform).ToArray();
        window.parchmentTransform[0].localPosition = new Vector3(-4, 1.5f, 0.1f);
        window.parchmentTransform[8].localPosition = new Vector3(3, 0, 0.1f);
        window.poleRenderer = Pieces(frame.transform, "pole", 2);
        window.poleTransform = window.poleRenderer.Select(r => r.transform).ToArray();
        window.longWoodRenderer = Pieces(frame.transform, "longWood", 6);
        window.longWoodTransform = window.longWoodRenderer.Select(r => r.transform).ToArray();
        // There is one preview per unit prefab, in the same order as unitPrefabs.
        brain.unitPreviews = unitPrefabs.Select(p => Preview(p)).ToArray();
        brain.soundPool = Child(brainObject.transform, "soundPool", Vector3.zero).AddComponent<SoundMachine>();
        Sounds(brain.soundPool);
        // Wire runs last, so the hand-set references above are kept and only the gaps are filled.
        Wire(brain, brainObject.transform);
    }

    static SpriteRenderer[] Pieces(Transform parent, string name, int count)
    {
        // The children are named with the base name plus their index, for example pole0 and pole1.
        return Enumerable.Range(0, count).Select(i => Child(parent, name + i, Vector3.zero).AddComponent<SpriteRenderer>()).ToArray();
    }

    // ---------------------------------------------------------------- frames and input

    public static void Frames(float seconds)
    {
        // Rounds to the nearest whole frame and runs at least one. 0.2 seconds gives 6 frames, and
        // 0.01 seconds rounds to 0 and is raised to 1.
        int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < n; i++) Engine.Frame(FrameTime);
    }

    /// <summary>
    /// The screen point of an active tap target with that name (a copy made by Instantiate counts)
    /// that the camera ray reaches first; of several, the one nearest the middle of the screen.
    /// </summary>
    public static Vector3? ScreenPointOf(string name)
    {
        Vector3? best = null;
        // Integer division places the middle at (512, 384) on the fixed screen.
        Vector3 middle = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        foreach (GameObject go in Engine.SceneObjects())
        {
            // Only active objects that carry a collider are considered, under the exact name or
            // the name with the "(Clone)" suffix.
            if ((go.name != name && go.name != name + "(Clone)") || !go.activeInHierarchy || go.GetComponent<Collider>() == null) continue;
            Vector3 p = ActiveCamera.WorldToScreenPoint(go.transform.position);
            p.z = 0;
            // Points that project outside the screen cannot be tapped, so they are dropped.
            if (p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) continue;
            RaycastHit hit;
            // The ray reaches 10 units on every layer and has to hit this object first. A target
            // covered by another collider is skipped.
            if (!Physics.Raycast(ActiveCamera.ScreenPointToRay(p), out hit, 10, ~0) || hit.transform.gameObject != go) continue;
            // Of the targets that can be reached, the one nearest the middle of the screen wins.
            if (best == null || (p - middle).magnitude < (best.Value - middle).magnitude) best = p;
        }
        return best;
    }

    public static Vector3 ScreenPointOfTile(int row, int column)
    {
        // Tile (row, column) lies at x = column, z = row and y 0 in the world.
        return ActiveCamera.WorldToScreenPoint(new Vector3(column, 0, row));
    }

    /// <summary>A finger down at a point for a frame, then lifted.</summary>
    public static void Tap(Vector3 point)
    {
        // The finger stays down for exactly one frame, then lifts, and then 0.2 seconds (6 frames)
        // run so the tap's effects play out.
        Input.SetTouch(new Vector2(point.x, point.y));
        Engine.Frame(FrameTime);
        Input.SetTouch(null);
        Frames(0.2f);
    }

    public static void Drag(Vector2 from, Vector2 to)
    {
        // There are 11 samples, for i = 0 to 10, covering both ends: one frame at "from", nine in
        // between, and one at "to".
        for (int i = 0; i <= 10; i++) { Input.SetTouch(from + (to - from) * (i / 10f)); Engine.Frame(FrameTime); }
        Input.SetTouch(null);
        Frames(0.2f);
    }

    public static void Key(string key)
    {
        // The key is held for one frame and released on the next, so both the press and the
        // release fall on a frame.
        Input.PressKey(key);
        Engine.Frame(FrameTime);
        Input.ReleaseKey(key);
        Engine.Frame(FrameTime);
    }

    /// <summary>What the screen would show: the visible texts and, in battle, the board.</summary>
    public static string ScreenText()
    {
        List<string> lines = new List<string>();
        lines.Add("scene: " + SceneManager.GetActiveScene().name);
        Camera cam = ActiveCamera;
        // Keeps the active, non-empty TextMeshes other than "_" whose renderer is missing or
        // enabled and whose point is on screen and in front of the camera. Points are bucketed by
        // y / 8, so y 400 and y 403 share bucket 50. The highest buckets come first.
        var texts = Engine.SceneObjects().Select(go => go.GetComponent<TextMesh>())
            .Where(t => t != null && !string.IsNullOrEmpty(t.text) && t.text != "_" && t.gameObject.activeInHierarchy)
            .Where(t => { Renderer r = t.GetComponent<Renderer>(); return r == null || r.enabled; })
            .Select(t => new { t, p = cam.WorldToScreenPoint(t.transform.position) })
            .Where(x => x.p.x >= 0 && x.p.y >= 0 && x.p.x <= Screen.width && x.p.y <= Screen.height && x.p.z >= 0)
            .GroupBy(x => Math.Round(x.p.y / 8)).OrderByDescending(g => g.Key);
        string last = null;
        foreach (var row in texts)
        {
            // Pieces on one screen row read as one line; a text and its shadow copy once.
            string line = string.Join("  ", row.OrderBy(x => x.p.x).Select(x => x.t.text.Trim()).Distinct());
            // A shadow copy that lands in the next bucket would print the same line twice, so a
            // line equal to the one before it is dropped.
            if (line == last) continue;
            last = line;
            lines.Add("text: " + line);
        }
        if (Brain != null && Brain.grid != null && Brain.grid.row != null)
        {
            lines.Add("board (row 0 at the bottom; d desert, r road, c cover, w water, x cliffs, u rubble; unit type/faction/health, [building type/faction]):");
            for (int r = Brain.grid.row.Length - 1; r >= 0; r--)
            {
                List<string> cells = new List<string>();
                for (int c = 0; c < Brain.grid.row[r].column.Length; c++)
                {
                    Tile t = Brain.grid.row[r].column[c];
                    if (!t) { cells.Add("  .  "); continue; }
                    // The terrain value indexes the letter string, so terrain 3 prints "w".
                    string cell = "drcwxu".Substring((int)t.terrain, 1);
                    // A unit is shown in preference to a building on the same tile.
                    if (t.unit) cell += " " + t.unit.displayName + "/" + t.unit.faction + "/" + t.unit.health;
                    else if (t.building) cell += " [" + t.building.buildingType + "/" + t.building.faction + "]";
                    cells.Add(cell);
                }
                // Rows are printed from the top down, with a two-digit label such as "03".
                lines.Add(r.ToString("00") + ": " + string.Join(" | ", cells));
            }
            // The money array is printed as its entries joined with "/".
            lines.Add("faction " + Brain.activeFaction + ", round " + Brain.currentRound + ", money " + string.Join("/", Brain.money));
        }
        return string.Join("\n", lines);
    }
}
