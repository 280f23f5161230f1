// The game and shop scenes of a world (the restaurant, the waiter, the scene managers and windows) and the prefabs
// the game loads by path: tutorial implementations, juicers, pooled items.
using System.Collections.Generic;
using System.Linq;
using Cyvatix.PanelSystem;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// GamePrefabs fills this array, and every game scene passes it to its ObjectPool as "items".
    /// Register runs GamePrefabs through RegisterPrefabs.
    /// </summary>
    static GameObject[] poolItems;

    // starts a level (or its shop) as the map does: TransitionManager, the loader scene, then the scene
    public static void StartLevel(int number, bool shop = false)
    {
        // Globals is passed to EngineHost.Build so that a TransitionManager exists before
        // TransitionManager.I is used below.
        EngineHost.Build(() => Globals());
        if (shop)
        {
            TransitionManager.I.GoShop(number);
        }
        else
        {
            TransitionManager.I.LoadLevel(number);
        }
        EngineHost.Frame();
    }

    /// <summary>
    /// Places an object on the floor plane: y is always 0, and x and z are world positions.
    /// </summary>
    static GameObject At(GameObject go, float x, float z)
    {
        go.transform.position = new Vector3(x, 0f, z);
        return go;
    }

    /// <summary>
    /// Builds a world's level scene. With shop true, the same hall also gets the shop's start and
    /// purchase buttons and the upgrade bar.
    /// </summary>
    static void Game(int world, bool shop)
    {
        Globals();
        Obj("EffectCamera");
        var canvas = Obj("Canvas");
        var pages = new List<UiPage>();
        // Each Window call appends a page to pages. WindowManager runs after the last window and
        // hands the whole list to the UiController, so a window created after that call would not
        // be among its pages.
        var hint = Window(pages, canvas, "PanelHint");
        var panelHint = Add<UIPanelHint>(hint, "textHint", Label(hint, "TextHint"));
        // The close button is stored as the panel's "button" GameObject and is also wired to
        // ClosePanel.
        Set(panelHint, "button", Button(hint, "ButtonCloseHint", panelHint.ClosePanel).gameObject);
        Button(hint, "ButtonSkip", panelHint.SkipTutorial);
        var box = Window(pages, canvas, "PanelShowBox");
        var message = Add<UIPanelBoxMessage>(box, "textMessage", Label(box, "TextMessage"), "textTitle", Label(box, "TextTitle"));
        Button(box, "ButtonYes", message.Yes);
        Button(box, "ButtonNo", message.No);
        Window(pages, canvas, "PanelStart");
        // The three finish panels share one layout: a single button back to the meta map.
        foreach (var name in new[] { "PanelFinishExpert", "PanelFinishGoal", "PanelFinishFail" })
        {
            Button(Window(pages, canvas, name), "ButtonMap", () => TransitionManager.I.LoadMetaMap());
        }
        Button(Window(pages, canvas, "PanelPause"), "ButtonResume", () => UIManagerGame.I.SetPause(false, true));
        WindowManager(canvas, pages);

        Label(canvas, "Money").gameObject.AddComponent<MoneyBar>();
        var clocks = Obj("Clocks", canvas);
        Add<ClocksController>(clocks, "countClientsText", Label(clocks, "ClientsCount"));
        Button(canvas, "ButtonPause", () => UIManagerGame.I.SetPause(true, true));
        var tutorialButton = Button(canvas, "ButtonTutorial");
        // The tutorial button and arrow start hidden; TutorialManager receives both further down.
        tutorialButton.gameObject.SetActive(false);
        var arrow = Obj("ArrowTutorial", canvas);
        arrow.AddComponent<PulsationArrow>();
        arrow.SetActive(false);
        var achievements = Obj("Achievements", canvas);
        var pointStart = Obj("AchievementStart", achievements);
        // Pop-ups start 600 units above the Achievements container; the end point is created later
        // under the same parent for AchievementManager.
        pointStart.transform.localPosition = new Vector3(0f, 600f, 0f);
        // These objects get no components.
        foreach (var name in new[] { "BoxTasks", "TriggerButtonArtifact", "TargetArrowPointFreezer" })
        {
            Obj(name, canvas);
        }
        if (shop)
        {
            Button(canvas, "ButtonStart", () => TransitionManager.I.LoadLevel(TransitionManager.I.TargetLevel));
            foreach (var name in new[] { "ButtonArtifact", "AcceptBuy", "ArtifactOk", "Refuse", "SpeedWaiter" })
            {
                Button(canvas, name);
            }
            Obj("UpgradeBar1TraiesNum", canvas).AddComponent<InteractiveObject>();
        }

        // the hall: x to the right, z away from the player; the waiter starts in the middle
        var hall = Obj("Restaurant");
        var waiter = Obj("Waiter", hall);
        waiter.AddComponent<Animator>();
        var tables = new List<InteractiveObject>();
        for (int i = 1; i <= 5; i++)
        {
            // x = 400 * i - 1200 places tables at -800, -400, 0, 400 and 800, all at z 600. {0:00}
            // names them Table01 to Table05, with seat indices 1 to 5.
            tables.Add(Seat<ClientTable>(hall, string.Format("Table{0:00}", i), i, 400 * i - 1200, 600));
        }
        // The photo zone is the sixth seat, index 6, at (1200, 200). Entries 0 to 4 stay the five
        // tables that SirenUpgradesManager receives one by one.
        tables.Add(Seat<PhotoZone>(hall, "Photozone", 6, 1200, 200));
        var camera = At(Obj("Photocamera", hall), 1200, 0);
        // A click on the camera calls ExecuteSnapshoot on the PhotocameraObject, whose "ps" is the
        // Flash child's particle system.
        camera.AddComponent<Button>().onClick.AddListener(Add<PhotocameraObject>(camera, "ps", Obj("Flash", camera).AddComponent<ParticleSystem>()).ExecuteSnapshoot);

        var bar = Obj("Bar", hall);
        var plates = new List<BarPlate>();
        var trays = new List<TrayObject>();
        for (int i = 1; i <= 4; i++)
        {
            // The plates sit at x -850, -700, -550 and -400, z -500. Odd-numbered plates hold
            // ingredient 10 and even-numbered ones 11, and each tray sits in front of its plate at
            // z -300.
            plates.Add(Add<BarPlate>(At(Obj("Plate0" + i, bar), 150 * i - 1000, -500), "ingredientValue", i % 2 == 1 ? 10 : 11));
            trays.Add(At(Obj("BarTray0" + i, bar), 150 * i - 1000, -300).AddComponent<TrayObject>());
            trays[i - 1].gameObject.AddComponent<SpriteRenderer>();
        }
        var progress = Obj("BarProgress", bar).AddComponent<Slider>();
        progress.gameObject.SetActive(false);
        var barController = Add<BarController>(bar, "barTraies", trays, "progressBar", progress, "BarPlates", plates, "offsetProgressBar", 60f, "pointArrow", Obj("BarArrowPoint", bar));

        var juicer = At(Obj("Juicer1", hall), 400, -500);
        var juiceProgress = Obj("JuicerProgress", juicer);
        var points = new[] { Obj("JuicerPoint1", juicer), Obj("JuicerPoint2", juicer) };
        // Append adds the progress object to the two points, so all three get the "ControllerUtil"
        // tag.
        foreach (var util in points.Append(juiceProgress))
        {
            util.tag = "ControllerUtil";
        }
        var juicerController = Add<JuicerController>(juicer, "ProgressBar", juiceProgress.AddComponent<Slider>(), "pointsProgressBar", points);
        // The progress object is hidden only after its Slider has been handed to the
        // JuicerController.
        juiceProgress.SetActive(false);

        // Bins stand at x -1300 and z -300, 0 and 300, holding ingredients 1, 2 and 3. The array
        // keeps that order for fruitbin1 to fruitbin3.
        var bins = Enumerable.Range(1, 3).Select(i => Add<FruitbinController>(At(Obj("Fruitbin" + i, hall), -1300, 300 * i - 600), "ingredientValue", i)).ToArray();
        At(Obj("Trashbin", hall), 1300, -500).AddComponent<TrashbinController>();

        var managers = Obj("Managers");
        Add<LevelInitManager>(managers, "characterSpriteController", waiter.AddComponent<CharacterSpriteController>());
        Add<UpgradesManager>(managers, "upgradeObjects", new List<MonoBehaviour> { barController, juicerController });
        Add<AchievementManager>(managers, "parent", achievements, "pointStart", pointStart.transform, "pointEnd", Obj("AchievementEnd", achievements).transform);
        managers.AddComponent<OrdersManager>();
        var tutorials = Add<TutorialManager>(managers, "ArrowTutorial", arrow, "TutorialButton", tutorialButton.gameObject);
        tutorialButton.onClick.AddListener(tutorials.TurnOffTutorials);
        // The bread stand's pipes run from x -240 to 0 and give ingredient 12; the sauces stand's
        // run from 160 to 400 and give ingredient 14.
        Add<SirenUpgradesManager>(managers, "breadStand", Stand(hall, "BreadStand", "BreadPipe", -300, 12), "bar", barController,
            "table01", tables[0], "table02", tables[1], "table03", tables[2], "table04", tables[3], "table05", tables[4],
            "fruitbin1", bins[0], "fruitbin2", bins[1], "fruitbin3", bins[2], "saucesStand", Stand(hall, "SaucesStand", "SaucePipe0", 100, 14));
        Add<LevelLoopManager>(managers, "clocks", clocks.AddComponent<SpriteProgressBarController>(), "expertEffects", new[] { Obj("Fireworks", hall).AddComponent<ParticleSystem>() });
        Add<CustomerManager>(managers, "tables", tables);
        managers.AddComponent<BonusTaskManager>();
        Add<EffectsManager>(managers, "fader", Obj("Fader", canvas).AddComponent<CanvasGroup>());
        Add<UIManagerGame>(managers, "panelHint", panelHint);
        Add<QueueManager>(managers, "agentController", waiter.AddComponent<AgentController>());
        Add<TablesManager>(managers, "tables", tables);
        Add<ObjectPool>(managers, "items", poolItems);
    }

    // a table or the photo zone with its client seat; index = the level's table number
    static T Seat<T>(GameObject hall, string name, int index, float x, float z) where T : InteractiveObject
    {
        // The highlight is a hidden child with a placeholder sprite. The ClientController, which
        // gets the seat index and the highlight, is created before the seat component T so that T
        // can be handed it as "clientController".
        var place = At(Obj(name, hall), x, z);
        var highlight = Obj(name + "Highlight", place);
        highlight.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "highlight" };
        highlight.SetActive(false);
        var client = Add<ClientController>(Obj("Client", place), "index", index, "highlight", highlight);
        client.gameObject.AddComponent<Animator>();
        return Add<T>(place, "clientController", client);
    }

    // a stand with its instance holding five ingredient pipes; the first gives the stand's ingredient
    static StandController Stand(GameObject hall, string name, string pipe, float x, int ingredient)
    {
        var stand = Obj(name, hall);
        var instance = Obj(name + "Instance", stand);
        // Pipes are spaced 60 apart from x + 60 at z -800. Only pipe 1 has an ingredient; pipes 2
        // to 5 get 0. StandObject goes on the Instance child and StandController on the outer
        // object.
        Add<StandObject>(instance, "pipes", Enumerable.Range(1, 5).Select(i => Add<PipeObject>(At(Obj(pipe + i, instance), x + 60 * i, -800), "ingredientValue", i == 1 ? ingredient : 0).gameObject).ToArray());
        return stand.AddComponent<StandController>();
    }

    static void GamePrefabs()
    {
        // Each postfix gives a prefab TutorialImplement{postfix} carrying the type
        // TutorialImplementation{postfix}, looked up by name in the assembly that holds
        // TutorialManager. It is registered under "TutorialImplementations/".
        foreach (var postfix in "01 02 03 04 07 10 12 14 17 21 41 Shop Collection Robot Window".Split(' '))
        {
            var tutorial = EngineHost.CreatePrefab("TutorialImplement" + postfix);
            tutorial.AddComponent(typeof(TutorialManager).Assembly.GetType("TutorialImplementation" + postfix));
            EngineHost.RegisterAsset("TutorialImplementations/" + tutorial.name, tutorial);
        }
        // This runs after registration, so Resources.Load returns the Window tutorial prefab just
        // built and sets its localization key.
        Set(Resources.Load<TutorialImplementationWindow>("TutorialImplementations/TutorialImplementWindow"), "_tutorialTextLocalizationKey", "tutorial_hnt_level1_hint1");

        // juicers by upgrades: Juicer1_{blenders}{trays}
        for (int blenders = 1; blenders <= 2; blenders++)
        {
            for (int trays = 1; trays <= 2; trays++)
            {
                // The first digit is the blender count and the second the tray count: Juicer1_11,
                // Juicer1_12, Juicer1_21, Juicer1_22.
                var juicer = EngineHost.CreatePrefab(string.Format("Juicer1_{0}{1}", blenders, trays));
                var parts = Obj("Blenders", juicer);
                for (int i = 1; i <= blenders; i++)
                {
                    // Blenders and trays are spaced 120 apart from x 0; trays sit at z 200.
                    At(Obj("Blender0" + i, parts), 120 * i - 120, 0).AddComponent<BlenderObject>();
                }
                parts = Obj("Trays", juicer);
                for (int i = 1; i <= trays; i++)
                {
                    At(Obj("JuicerTray0" + i, parts), 120 * i - 120, 200).AddComponent<SpriteRenderer>().gameObject.AddComponent<TrayObject>();
                }
                for (int world = 1; world <= 3; world++)
                {
                    // The same prefab object is registered under each world's path, for example
                    // "World02/Objects/Default/Prefabs/Juicer1_21".
                    EngineHost.RegisterAsset(string.Format("World{0:00}/Objects/Default/Prefabs/{1}", world, juicer.name), juicer);
                }
            }
        }

        // ObjectPool items by id: 1 tap pointer, 2 coin, 7 achievement pop-up, 10 grill effect
        poolItems = new GameObject[11];
        // An array of size 11 makes 10 the highest id. Ids without a prefab stay null.
        poolItems[1] = EngineHost.CreatePrefab("Pointer");
        poolItems[1].AddComponent<SpriteRenderer>();
        poolItems[2] = EngineHost.CreatePrefab("Coin");
        poolItems[2].AddComponent<CoinObject>();
        var popup = poolItems[7] = EngineHost.CreatePrefab("AchievementPopup");
        // Speeds of 1200 in and out, 1.5 seconds stopped, and 0.2 for "timePool", passed as
        // floats.
        Add<UIAchievment>(popup, "canvasGroup", popup.AddComponent<CanvasGroup>(), "iconAchievment", Picture(popup, "AchievementIcon"),
            "speedIn", 1200f, "speedOut", 1200f, "timeStop", 1.5f, "timePool", 0.2f, "description", Label(popup, "AchievementText"));
        poolItems[10] = EngineHost.CreatePrefab("GrillEffect");
        poolItems[10].AddComponent<ParticleSystem>();
    }
}
