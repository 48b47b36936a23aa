/*
 * Builds the game's objects in code and returns a Scene that holds references to the parts other
 * code drives. Build makes the cameras, light, managers and five players, then passes the same
 * inactive root to BuildCanvas, BuildLevel and BuildSamples, and activates the root only after all
 * three have run. Add, Child and Box create each object, and UI objects get a RectTransform that
 * the later casts rely on. GetField and SetField reach private fields by reflection, and JumpPath
 * reads a platform's computed path through GetField.
 */
using System.Collections.Generic;
using System.Reflection;
using GameUI;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The objects of the game's scene, as the builder made them.
/// </summary>
public class Scene
{
    public Camera mainCamera;
    public GameManager gameManager;
    public SeasonManager seasonManager;
    public AdManager adManager;
    public ThemeManager themeManager;
    public SettingsManager settings;
    /// <summary>
    /// This is the same list object that GameManager.players receives, and index 0 is the human
    /// "You".
    /// </summary>
    public List<Controller> players = new List<Controller>();
    public MainMenuUi mainMenu;
    public FinishUi finish;
    public BonusLoadingUi bonusLoading;
    public BonusFinishUi bonusFinish;
    /// <summary>
    /// A separate body that PhysicsSimulation moves, not one of the race players.
    /// </summary>
    public CollisionCheck playerCopy;
    public Trampoline trampoline;
    public PolePlatform pole;
    public RopeSpawn rope;
    public Swing swing;
    public AnimTest animTest;
    /// <summary>
    /// Holds the component of type test, and BuildSamples sets its agent, player and finish
    /// position.
    /// </summary>
    public test route;
    public HighlightNearestFace highlight;
    public MoPubNativeAdsToggler adsToggler;
}

/// <summary>
/// Builds the game's scene in code, as the scene file would: objects, their components and the
/// values set on them. Everything is made under one inactive root that is then activated, so each
/// Awake sees its fields set.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Layer numbers for the boxes. Ground (0) is the only layer in the player copy's ground mask,
    /// and Area (1) marks the break-force box and the pole.
    /// </summary>
    public const int Ground = 0, Area = 1, IgnoreRaycast = 2;

    public static Scene Build()
    {
        EngineLoop.Reset();
        var scene = new Scene();
        var root = new GameObject("Scene").transform;
        // Everything from here to the activation below must be made while the root is inactive.
        root.gameObject.SetActive(false);

        scene.mainCamera = Add<Camera>(root, "Main Camera");
        // Camera.main finds cameras by this tag.
        scene.mainCamera.gameObject.tag = "MainCamera";
        var light = Add<Light>(root, "Directional Light");
        var managers = Child(root, "Managers").transform;
        scene.seasonManager = Add<SeasonManager>(managers, "SeasonManager");
        scene.seasonManager.stageCount = 3;
        // Its Awake sets the static Instance once the root activates.
        Add<BasicCoroutineHandler>(managers, "BasicCoroutineHandler");
        scene.adManager = Add<AdManager>(managers, "AdManager");

        scene.gameManager = Add<GameManager>(managers, "GameManager");
        scene.gameManager.lightSource = light;
        // The order matters: GameManager.StartMatch activates the first activePlayerCount players
        // of this list, so with fewer slots the bots drop from the end, Zoom first.
        foreach (var playerName in new[] { "You", "Bolt", "Dash", "Flip", "Zoom" })
        {
            var player = Add<Controller>(root, playerName);
            player.playerName = playerName;
            // Only "You" is human, and GameManager opens finish screens only for a non-AI player.
            player.isAIPlayer = playerName != "You";
            scene.players.Add(player);
        }
        scene.gameManager.players = scene.players;
        // The camera follows players[0], the human.
        scene.mainCamera.gameObject.AddComponent<CameraFollower>().target = scene.players[0].transform;

        scene.themeManager = Add<ThemeManager>(managers, "ThemeManager");
        scene.themeManager.bgPlaneTileTexture = Child(root, "BG Tile Texture");
        scene.themeManager.bgPlaneOneColor = Child(root, "BG One Color");
        scene.themeManager.bgPlaneGradinet = Child(root, "BG Gradient");
        scene.themeManager.levelMaterial = new Material { name = "Level" };
        scene.themeManager.themeColors = new List<Color> { new Color(0.9f, 0.5f, 0.2f), new Color(0.3f, 0.6f, 0.9f) };
        scene.themeManager.newThemeColors = new List<Color> { new Color(0.5f, 0.9f, 0.4f), new Color(0.8f, 0.3f, 0.7f), new Color(1f, 0.9f, 0.3f) };

        // These builders must run before the activation below, since each of them sets fields that
        // components read.
        BuildCanvas(scene, root);
        BuildLevel(scene, root);
        BuildSamples(scene, root);
        // Activation makes the components under the root wake, now with their fields set.
        root.gameObject.SetActive(true);
        return scene;
    }

    static void BuildCanvas(Scene scene, Transform root)
    {
        // The Canvas object carries UiManagerNew, and each panel below is stored on both the
        // manager and the Scene.
        var ui = Add<UiManagerNew>(root, "Canvas", true);
        ui.uiCamera = Add<Camera>(root, "UI Camera");
        var canvas = ui.transform;

        var menu = scene.mainMenu = ui.mainMenuUi = Add<MainMenuUi>(canvas, "MainMenu", true);
        // The menu is hidden here and shown when GameManager.Start calls Show(true).
        menu.gameObject.SetActive(false);
        menu.progressBarScript = Bar(menu.transform);
        menu.nicknameInputField = Add<TMP_InputField>(menu.transform, "Nickname", true);
        menu.playButton = Add<Button>(menu.transform, "Play", true);
        menu.mainPanel = Child(menu.transform, "MainPanel", true);
        menu.popupPanel = Child(menu.transform, "MapPopup", true);
        // Hidden at first, and Program prints this flag on the opening menu.
        menu.popupPanel.SetActive(false);
        menu.openStoreButton = Add<Button>(menu.transform, "OpenStore", true);
        menu.closeStoreButton = Add<Button>(menu.transform, "CloseStore", true);
        menu.storePanel = Child(menu.transform, "Store", true);
        menu.bonusLevelTitle = Child(menu.transform, "BonusLevelTitle", true);
        menu.goldText = Add<TextMeshProUGUI>(menu.transform, "Gold", true);

        var finish = scene.finish = ui.finishUi = Add<FinishUi>(canvas, "Finish", true);
        finish.gameObject.SetActive(false);
        finish.progressBarScript = Bar(finish.transform);
        var board = Add<VerticalLayoutGroup>(finish.transform, "Leaderboard", true);
        board.padding.top = 10;
        board.spacing = 5;
        // LeaderboardPanel is a plain object made with new, not a component, holding the layout
        // group's RectTransform. The cast needs rect true above, because a plain Transform would
        // throw InvalidCastException.
        finish.leaderBoardPanel = new LeaderboardPanel { leaderBoard = (RectTransform)board.transform, leaderBoardLayout = board };
        // Ten rows of 300 by 50 are built, and rows not in use are left inactive by the finish
        // screen's own code.
        for (int i = 0; i < 10; i++)
        {
            var row = Add<LeaderboardItem>(board.transform, "Row" + i, true);
            ((RectTransform)row.transform).sizeDelta = new Vector2(300, 50);
            row.gameObject.AddComponent<Image>();
            row.rankText = Add<TextMeshProUGUI>(row.transform, "Rank", true);
            row.playerNameText = Add<TextMeshProUGUI>(row.transform, "Name", true);
            row.crownImage = Add<Image>(row.transform, "Crown", true);
            // Colours set on each row: the first-place pair against the default pair.
            row.firstPlayerBgColor = new Color(1f, 0.8f, 0.2f);
            row.defaultBgColor = Color.white;
            row.firstPlayerNameColor = Color.blue;
            row.defaultNameColor = Color.black;
            finish.leaderBoardPanel.leaderBoardItems.Add(row);
        }
        // These GameObject names are the ones Program.ShownButtons prints.
        finish.returnToMainMenuButton = Add<Button>(finish.transform, "ReturnToMainMenu", true);
        finish.tryAgainWithoutVideoButton = Add<Button>(finish.transform, "TryAgain", true);
        finish.tryAgainVideoButton = Add<Button>(finish.transform, "TryAgainVideo", true);
        finish.seasonCompletedButton = Add<Button>(finish.transform, "SeasonCompleted", true);
        finish.nextMatchButton = Add<Button>(finish.transform, "NextMatch", true);
        // The triangle starts 100 below the finish panel's centre, and Program prints its x when
        // it is shown.
        finish.triangle = (RectTransform)Child(finish.transform, "Triangle", true).transform;
        finish.triangle.localPosition = new Vector3(0, -100, 0);

        var loading = scene.bonusLoading = ui.bonusLoadingUi = Add<BonusLoadingUi>(canvas, "BonusLoading", true);
        loading.gameObject.SetActive(false);
        loading.loadingBar = (RectTransform)Add<Image>(loading.transform, "LoadingBar", true).transform;
        // 400 wide at the start, which is the full width Program compares the loading bar against.
        loading.loadingBar.sizeDelta = new Vector2(400, 20);
        loading.bonusLetters = new List<Transform>();
        // One text object per character of "BONUS", five in all, each named by its letter.
        foreach (var letter in "BONUS")
            loading.bonusLetters.Add(Add<TextMeshProUGUI>(loading.transform, letter.ToString(), true).transform);
        loading.bonusAnimCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        loading.levelText = (RectTransform)Add<TextMeshProUGUI>(loading.transform, "LevelText", true).transform;

        var bonusFinish = scene.bonusFinish = ui.bonusFinishUi = Add<BonusFinishUi>(canvas, "BonusFinish", true);
        bonusFinish.gameObject.SetActive(false);
        bonusFinish.goldCount = Add<TextMeshProUGUI>(bonusFinish.transform, "Gold", true);
        // This is a GameObject rather than a Button, so Program reads only its activeSelf.
        bonusFinish.raceAgainButton = Child(bonusFinish.transform, "RaceAgain", true);

        scene.settings = Add<SettingsManager>(canvas, "Settings", true);
        // The settings manager writes the camera distance and AI level into these two texts.
        scene.settings.distanceText = Add<TextMeshProUGUI>(scene.settings.transform, "Distance", true);
        scene.settings.aiLevelText = Add<TextMeshProUGUI>(scene.settings.transform, "AILevel", true);
    }

    /// <summary>
    /// Used for both the menu and finish panels, each getting its own bar with a 300 by 20 fill
    /// placed at (-150, 200).
    /// </summary>
    static ProgressBarScript Bar(Transform panel)
    {
        var bar = Add<ProgressBarScript>(panel, "ProgressBar", true);
        bar.transform.localPosition = new Vector3(-150, 200, 0);
        bar.fillBar = (RectTransform)Add<Image>(bar.transform, "Fill", true).transform;
        bar.fillBar.sizeDelta = new Vector2(300, 20);
        return bar;
    }

    static void BuildLevel(Scene scene, Transform root)
    {
        var level = Child(root, "Level").transform;
        // 400 wide around x 0 and one unit high around y -0.5, so the ground spans x -200 to 200
        // with its top surface at y 0.
        Box(level, "Ground", new Vector3(0, -0.5f, 0), new Vector3(400, 1, 10), Ground);
        // Stands at x 20 and rises from y 0 to 20, a climbable wall in front of the start.
        Box(level, "Wall", new Vector3(20, 10, 0), new Vector3(1, 20, 10), Ground);
        Box(level, "SlidePlatform", new Vector3(40, 0.5f, 0), new Vector3(10, 1, 10), Ground).gameObject.AddComponent<SlidePlatform>();
        // Sits on the Area layer at x -80, with a break direction that points toward negative x.
        Box(level, "BreakForceArea", new Vector3(-80, 5, 0), new Vector3(4, 10, 10), Area).gameObject.AddComponent<BreakForce>().breakDirection = new Vector3(-5, 0, 0);

        var platforms = Child(level, "Platforms").transform;
        // Children below add this offset: the trampoline sits at world x -10, the pole at -30, the
        // rope at -50 and the swing at -70.
        platforms.localPosition = new Vector3(-10, 0, 0);
        scene.trampoline = Box(platforms, "Trampoline", new Vector3(0, 0.25f, 0), new Vector3(2, 0.5f, 2), Ground).gameObject.AddComponent<Trampoline>();
        scene.trampoline.jumpPower = 15;
        // A unit vector, since 0.6² + 0.8² = 1, so jumpPower alone sets the launch strength.
        scene.trampoline.jumpDirection = new Vector3(0.6f, 0.8f, 0);
        scene.pole = Add<PolePlatform>(platforms, "Pole");
        scene.pole.transform.localPosition = new Vector3(-20, 0, 0);
        scene.pole.transform.localScale = new Vector3(1, 6, 1);
        // The pole's scale y of 6 stretches the centre to 3 and the default unit size to 6, so the
        // collider spans y 0 to 6.
        scene.pole.gameObject.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        scene.pole.gameObject.layer = Area;
        scene.pole.downGravity = 1.2f;
        // The field is private, so it is set by reflection, as the scene file would serialize it.
        SetField(scene.pole, "exitForce", new Vector3(0, 8, 0));
        scene.rope = Add<RopeSpawn>(platforms, "Rope");
        // World position (-50, 8, 0). Program asks for the rope part closest to (-50, 4, 0), four
        // units lower.
        scene.rope.transform.localPosition = new Vector3(-40, 8, 0);
        scene.rope.exitForce = new Vector3(0, 6, 0);
        scene.rope.ropeMultiplier = 1.5f;
        var swingRotate = Add<SwingRotate>(platforms, "SwingRotate");
        swingRotate.transform.localPosition = new Vector3(-60, 10, 0);
        // The swing's parent is placed at world (-70, 10, 0) and is disabled here, and the swing
        // itself hangs 3 below it at (-70, 7, 0).
        swingRotate.enabled = false;
        scene.swing = Add<Swing>(swingRotate.transform, "Swing");
        scene.swing.transform.localPosition = new Vector3(0, -3, 0);

        var copy = scene.playerCopy = Add<CollisionCheck>(level, "PlayerCopy");
        copy.transform.localPosition = new Vector3(-100, 1, 0);
        // Its own layer keeps the copy out of the ground mask it probes with.
        copy.gameObject.layer = IgnoreRaycast;
        // 1 << 0 = 1, so only layer 0 (Ground) counts as ground for the copy.
        copy.groundLayerMask = 1 << Ground;
        copy.gameObject.AddComponent<SimulateController>().startDirection = PhysicsSimulation.Direction.Right;
        // These three private fields get the copy's own Rigidbody, collider and Controller, a
        // Controller that is separate from scene.players.
        SetField(copy, "rigid", copy.gameObject.AddComponent<Rigidbody>());
        SetField(copy, "coll", copy.gameObject.AddComponent<CapsuleCollider>());
        SetField(copy, "control", copy.gameObject.AddComponent<Controller>());
        // PhysicsSimulation runs its path simulations on this copy.
        Add<PhysicsSimulation>(level, "PhysicsSimulation").player = copy;
    }

    static void BuildSamples(Scene scene, Transform root)
    {
        var samples = Child(root, "Samples").transform;
        scene.animTest = Add<AnimTest>(samples, "AnimTest");
        scene.animTest.testTime = 0.25f;
        // The Animator sits on a child, which is why Program finds it with GetComponentInChildren.
        Add<Animator>(scene.animTest.transform, "Model");
        scene.route = Add<test>(samples, "Route");
        scene.route.agent = Add<NavMeshAgent>(scene.route.transform, "Agent");
        // The route follows the human player.
        scene.route.player = scene.players[0].gameObject;
        scene.route.finishPosition = Child(samples, "Finish").transform;
        // The samples sit under the root at the origin, so the finish point is at world x 150.
        scene.route.finishPosition.position = new Vector3(150, 0, 0);
        scene.highlight = Add<HighlightNearestFace>(samples, "HighlightNearestFace");
        scene.adsToggler = Add<MoPubNativeAdsToggler>(samples, "MoPubNativeAds");
        // The static ad object carries the click handler, under the toggler that Program reads the
        // enabled state of.
        Add<MoPubStaticNativeAd>(scene.adsToggler.transform, "SampleStaticNativeAd").gameObject.AddComponent<NativeAdClickHandler>();
    }

    public static T Add<T>(Transform parent, string name, bool rect = false) where T : Component
    {
        // The component goes on a new child object, so each Add makes a separate GameObject.
        return Child(parent, name, rect).AddComponent<T>();
    }

    public static GameObject Child(Transform parent, string name, bool rect = false)
    {
        // With rect true the object gets a RectTransform, which the UI code casts its transforms
        // to.
        var gameObject = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        gameObject.transform.parent = parent;
        return gameObject;
    }

    static BoxCollider Box(Transform parent, string name, Vector3 position, Vector3 size, int layer)
    {
        // The collider's object is placed at the local position, and size is the collider's extent
        // in that object's local units.
        var box = Add<BoxCollider>(parent, name);
        box.transform.localPosition = position;
        box.size = size;
        box.gameObject.layer = layer;
        return box;
    }

    /// <summary>The path a pole or rope keeps from its last CalculateJumpPath, as the editor's gizmos
    /// read it.</summary>
    public static List<Vector3> JumpPath(PlatformBase platform)
    {
        // The cast expects the field to hold a List<Vector3>, which stays as CalculateJumpPath
        // last left it.
        return (List<Vector3>)GetField(platform, "jumpPath");
    }

    /// <summary>Reads a private field, as the editor's inspector does.</summary>
    public static object GetField(object target, string field)
    {
        // The lookup uses the runtime type, so a private field declared only on a base class is
        // not found. A misspelt name makes GetField return null, and GetValue then throws
        // NullReferenceException.
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    /// <summary>Sets a serialized private field, as the scene file does.</summary>
    public static void SetField(object target, string field, object value)
    {
        // This uses the same lookup as GetField, and the value must match the field's type or
        // SetValue throws ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
