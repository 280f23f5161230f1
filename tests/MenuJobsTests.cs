/*
 * Tests of the menu scenes that drive the real scenes through Run's text commands and EngineHost
 * clicks and frames. Results are checked through Show's dump of windows, texts and playing sounds,
 * or through components found by object name. Most tests load the main menu and let a frame pass
 * before UserData is touched. Save writes level results the way a finished level does. The map,
 * start panel and guides tests then read those results back to decide which levels open and what
 * each panel shows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvatix.Profiles;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The jobs of the menu scenes: main menu, world map, guides, scene travel, resources.
public class MenuJobsTests : GameTest
{
    // saves level results through the game, as a finished level does
    internal static void Save(int number, int scores, params string[] doneTasks)
    {
        // Each done task name becomes a key mapped to true, so no names give an empty dictionary;
        // ToDictionary throws if the same task name is passed twice.
        UserData.I.SaveDump(new DumpLevel { Number = number, Scores = scores, ProgressTasks = doneTasks.ToDictionary(x => x, x => true) });
    }

    /// <summary>
    /// The map test expects 2 after the menu's Play and 1 after Back; the other scenes are compared
    /// against TransitionManager's ids.
    /// </summary>
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    /// <summary>
    /// Find returns null for an unknown name, so a misspelt object name throws here instead of
    /// reading as false.
    /// </summary>
    static bool Interactable(string name) => Find(name).GetComponent<Button>().interactable;

    // The main menu lists the profiles; a click selects one, Remove deletes it; values persist encrypted
    [Fact]
    public void ProfilesAreListedSelectedRemovedAndKept()
    {
        Load("mainmenu");
        Run("frames 1");
        // The piasters go to the default profile; the restart at the end expects these 120 back
        // from disk.
        UserData.I.Piasters = 120;
        UserData.I.SavePiasters();
        // The list below is expected in the order default, then anna.
        ProfilesManager.Instance.CreateProfile("anna");
        // Reloading the menu rebuilds the profile buttons so the new profile gets one.
        Load("mainmenu");
        Run("frames 1");
        var buttons = Find("Profiles").GetComponentsInChildren<UIButtonProfile>();
        Assert.Equal(new[] { "default", "anna" }, buttons.Select(x => x.GetComponentInChildren<TextMeshProUGUI>().text));
        Assert.Equal("profile_on", buttons[0].GetComponent<Image>().sprite.name);

        EngineHost.Click(buttons[1].gameObject);
        Assert.Equal("anna", ProfilesManager.Instance.CurrentProfileName);
        // Deselecting does not swap in an off sprite: the old button loses its sprite and turns
        // fully transparent.
        Assert.Null(buttons[0].GetComponent<Image>().sprite);
        Assert.Equal(0f, buttons[0].GetComponent<Image>().color.a);
        // Switching profiles reads anna's own piasters, which start at 0; the default profile's
        // 120 are not carried over.
        Assert.Equal(0, UserData.I.Piasters);

        // Remove is a child of anna's row, and anna is the current profile at this point.
        EngineHost.Click(buttons[1].transform.Find("Remove").gameObject);
        Assert.Equal(new[] { "default" }, ProfilesManager.Instance.Profiles.Select(x => x.Name));
        Assert.False(buttons[1].gameObject.activeSelf);
        Assert.DoesNotContain("anna", Show());
        // The file lies in this test's DataPath; a plain-text search must find neither the profile
        // name nor the piasters key.
        string saved = File.ReadAllText(Path.Combine(DataPath, "profiles.json"));
        Assert.DoesNotContain("default", saved);
        Assert.DoesNotContain("piasters", saved);

        // a restart reads the profiles back from the file
        EngineHost.Reset();
        // Without clearing the static field, Instance would still hold the in-memory list and the
        // check below would prove nothing about the file.
        typeof(ProfilesManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Load("mainmenu");
        Run("frames 1");
        Assert.Equal("default", ProfilesManager.Instance.CurrentProfileName);
        Assert.Equal(120, UserData.I.Piasters);
    }

    // Localised texts and image follow the key and the language; the copyright comes from ProjectSettings
    [Fact]
    public void TextsFollowTheLanguage()
    {
        Load("mainmenu");
        Run("frames 1");
        string show = Show();
        Assert.Contains("text PlayText: Play", show);
        Assert.Contains("text GuidesText: Guides", show);
        Assert.Contains("text Copyright: © 2026 Program", show);
        var logo = Find("Logo").GetComponent<Image>();
        var english = logo.sprite;
        Assert.Equal("logo", english.name);

        // One click switches every localised text; the Russian strings are checked literally.
        Run("click LanguageRu");
        show = Show();
        Assert.Contains("text PlayText: Играть", show);
        Assert.Contains("text GuidesText: Справочник", show);
        // NotSame compares references, so it passes only if the logo's sprite object was replaced.
        Assert.NotSame(english, logo.sprite);

        // Setting KeyName refreshes the text at once, with no frame in between, in the language
        // chosen last.
        Find("PlayText").GetComponent<LocalizationText>().KeyName = "menu_txt_authors";
        Assert.Equal("Авторы", Find("PlayText").GetComponent<TextMeshProUGUI>().text);
    }

    // The map opens levels from the saved results, selects the next one, plays music; play, back, demo window
    [Fact]
    public void MapShowsTheSavedProgress()
    {
        Load("mainmenu");
        Run("frames 1");
        // Level 3's 10 does not count as passed: Level03 opens without a Passed mark, Level04
        // stays locked and the flag targets level 3. Level 20's 500 alone does not open Level22.
        Save(1, 25);
        Save(2, 40);
        Save(3, 10);
        Save(20, 500);
        // The flag is one-shot: the map opens PanelDemo and clears it, as asserted further down.
        TransitionManager.I.MustOpenDemoWindow = true;
        // Play goes through the loader scene, so frames must pass before Scene reads the map's
        // index.
        Run("click ButtonPlay", "frames 20");
        Assert.Equal(2, Scene);
        Assert.True(Interactable("Level03"));
        Assert.False(Interactable("Level04"));
        Assert.True(Find("Level02").transform.Find("Passed").gameObject.activeSelf);
        Assert.False(Find("Level03").transform.Find("Passed").gameObject.activeSelf);
        Assert.True(Find("Level04").transform.Find("Lock").gameObject.activeSelf);
        Assert.False(Interactable("Level22"));
        Assert.False(Find("CoverWorld1").activeSelf);
        Assert.Equal(3, MetaMapManager.I.UILevelFlag.TargetLevel);
        string show = Show();
        Assert.Contains("windows: PanelDemo", show);
        Assert.Contains("playing: mainmenu (loop)", show);
        Assert.False(TransitionManager.I.MustOpenDemoWindow);

        Run("click DemoClose", "click ButtonBack", "frames 20");
        Assert.Equal(1, Scene);
        // The map's Play starts the level just clicked, not the flag's target 3, and leads to the
        // world 01 shop.
        Run("click ButtonPlay", "frames 20", "click Level02", "click ButtonPlay", "frames 20");
        Assert.Equal(2, TransitionManager.I.TargetLevel);
        Assert.Equal(TransitionManager.idSceneShopWorld01, Scene);
    }

    // The start panel of a level shows its goals, best score and bonus tasks; close and play
    [Fact]
    public void StartPanelShowsTheLevel()
    {
        Load("mainmenu");
        Run("frames 1");
        Save(1, 20);
        Save(2, 40);
        Save(3, 50);
        // Level 4 is saved with 70 and NotToMissTask done, which the panel shows as best score
        // $70, Task2 marked done and green, Task1 undone.
        Save(4, 70, "NotToMissTask");
        Load("metamap");
        // The first click moves the selection to level 4 and the second opens PanelStart; once
        // selected, a single click opens it again, as the later play step shows.
        Run("frames 20", "click Level04", "click Level04", "frames 3");
        string show = Show();
        Assert.Contains("windows: PanelStart", show);
        Assert.Contains("text StartLevel: Level 4", show);
        Assert.Contains("text StartGoal: $20", show);
        Assert.Contains("text StartExpert: $30", show);
        Assert.Contains("text StartScores: $70", show);
        Assert.Contains("text Task1: Serve 2 client(s)", show);
        Assert.Contains("text Task2: Do not miss more than 1 client(s)", show);
        Assert.Equal("task_undone", Find("Task1Icon").GetComponent<Image>().sprite.name);
        Assert.Equal("task_done", Find("Task2Icon").GetComponent<Image>().sprite.name);
        Assert.Equal(Color.green, Find("Task2").GetComponent<TextMeshProUGUI>().color);

        Run("click PanelStartClose", "frames 3");
        Assert.DoesNotContain("PanelStart", Show());
        Run("click Level04", "frames 3", "click PanelStartPlay", "frames 20");
        Assert.Equal(4, TransitionManager.I.TargetLevel);
        Assert.Equal(TransitionManager.idSceneShopWorld01, Scene);
    }

    // Scenes are reached through the loader; worlds of levels and scenes; saved and level upgrades merged
    [Fact]
    public void TravelGoesThroughTheLoader()
    {
        Load("mainmenu");
        Run("frames 1");
        // Click advances no frame: the loader is active and only records guides as its target
        // until one Frame passes.
        EngineHost.Click(Find("ButtonGuides"));
        Assert.Equal(TransitionManager.idSceneLoader, Scene);
        Assert.Equal(TransitionManager.idSceneGuides, TransitionManager.I.TargetScene);
        EngineHost.Frame();
        Assert.Equal(TransitionManager.idSceneGuides, Scene);

        // Shop 7 first shows comics2, and ButtonContinue then reaches the world 01 shop.
        TransitionManager.I.LoadShop(7);
        EngineHost.Frame();
        Assert.Equal(TransitionManager.idSceneComics2, Scene);
        Run("click ButtonContinue", "frames 1");
        Assert.Equal(TransitionManager.idSceneShopWorld01, Scene);
        // With false the level's game scene loads instead of its shop: level 21 is in world 2.
        // Level 41 gives world 3 and level 61 gives 0.
        TransitionManager.I.LoadShop(21, false);
        EngineHost.Frame();
        Assert.Equal(TransitionManager.idSceneGameWorld02, Scene);
        Assert.Equal(2, TransitionManager.I.GetCurrentSceneWorld());
        Assert.Equal(3, TransitionManager.I.GetWorldNum(41));
        Assert.Equal(0, TransitionManager.I.GetWorldNum(61));

        LevelsData.I.LoadLevels();
        UserData.I.SaveUpgrade(1, "Bar1PlatesNum", 2);
        UserData.I.SaveUpgrade(1, "Bar1TraiesNum", 1);
        UserData.I.SaveUpgrade(1, "Robot", 1);
        // Saved Robot 1 comes from the save, saved Bar1TraiesNum 1 comes out as 2 from level 2's
        // data, and Bread1Ingredients appears though it was never saved.
        var merged = TransitionManager.I.GetFinalUpgrades(UserData.I.GetUpgrades(1), LevelsData.I.GetLevel(2).ObjectsUpgrades);
        Assert.Equal(2, merged["Bar1PlatesNum"]);
        Assert.Equal(2, merged["Bar1TraiesNum"]);
        Assert.Equal(1, merged["Robot"]);
        Assert.Equal(1, merged["Bread1Ingredients"]);
        // With no saved upgrades the level's own dictionary comes back, the same instance, so
        // changing the result changes LevelsData's copy.
        Assert.Same(LevelsData.I.GetLevel(2).ObjectsUpgrades, TransitionManager.I.GetFinalUpgrades(null, LevelsData.I.GetLevel(2).ObjectsUpgrades));
    }

    // A button per level up to one past the last passed; a guide shows its level; next, previous, close, back
    [Fact]
    public void GuidesShowTheUnlockedLevels()
    {
        Load("mainmenu");
        Run("frames 1");
        Save(1, 20);
        Save(2, 40);
        Save(3, 60);
        Load("guides");
        Run("frames 1");
        var buttons = Find("Content").GetComponentsInChildren<GuideUIButton>();
        // There are 60 buttons whatever the progress; with levels 1 to 3 saved, the first four
        // open and the fifth does not.
        Assert.Equal(60, buttons.Length);
        Assert.Equal(new[] { true, true, true, true, false }, buttons.Take(5).Select(x => x.GetComponent<Button>().interactable));
        // Buttons are zero-based, so index 20 is level 21.
        Assert.Equal("Level 21", buttons[20].GetComponentInChildren<Text>().text);
        Assert.Contains("text Header: Guide", Show());

        // Index 3 is level 4, the newest open level, so Next is disabled; while the guide is open
        // the level list and Back are hidden.
        EngineHost.Click(buttons[3].gameObject);
        Run("frames 2");
        string show = Show();
        Assert.Contains("windows: PanelGuide", show);
        Assert.Contains("text GuideHeader: Level 4", show);
        Assert.Contains("text GuideClients: 3", show);
        Assert.Contains("text GuideGoal: 20", show);
        Assert.Contains("text GuideExpert: 30", show);
        Assert.Contains("text GuideTasks: Bonus tasks:\nServe 2 client(s)\nDo not miss more than 1 client(s)", show);
        Assert.Contains("text GuideNew: New: juicer, freezer", show);
        Assert.Contains("text GuideUpgrades: Upgrades: blender speed, blender trays", show);
        Assert.Contains("text GuideTips: Tips:\nPut it into a blender.\nPut the juice into the freezer.", show);
        Assert.Equal("guide04", Find("GuidePicture").GetComponent<Image>().sprite.name);
        Assert.False(Find("LevelsWindow").activeSelf);
        Assert.False(Find("ButtonBack").activeSelf);
        Assert.False(Interactable("ButtonNext"));
        Assert.True(Interactable("ButtonPrev"));

        // Level 3's guide hides New, Upgrades and the picture instead of showing them empty.
        Run("click ButtonPrev");
        Assert.Equal("Level 3", Find("GuideHeader").GetComponent<Text>().text);
        Assert.False(Find("GuideNew").activeSelf);
        Assert.False(Find("GuideUpgrades").activeSelf);
        Assert.False(Find("GuidePicture").activeSelf);
        Assert.True(Interactable("ButtonNext"));

        // Closing the guide brings the level list back.
        Run("click GuideClose", "frames 2");
        Assert.DoesNotContain("PanelGuide", Show());
        Assert.True(Find("LevelsWindow").activeSelf);
        Run("click ButtonBack", "frames 1");
        Assert.Equal(1, Scene);

        // past level 10 the guides are empty: only the level's own numbers show
        for (int level = 4; level <= 10; level++)
        {
            // Saving 4 to 10 opens level 11; index 10 is level 10, and Next from there reaches 11,
            // whose own Next stays disabled.
            Save(level, 200);
        }
        Load("guides");
        Run("frames 1");
        EngineHost.Click(Find("Content").GetComponentsInChildren<GuideUIButton>()[10].gameObject);
        Run("frames 2", "click ButtonNext");
        show = Show();
        Assert.Contains("text GuideHeader: Level 11", show);
        Assert.Contains("windows: PanelGuide", show);
        Assert.False(Find("GuideNew").activeSelf || Interactable("ButtonNext"));
    }

    // Authors window closes; the sprite loader outlives scenes until Suicide; HUD pieces
    [Fact]
    public void AuthorsLoaderAndHud()
    {
        Load("mainmenu");
        Run("frames 1", "click ButtonAuthors", "frames 2");
        Assert.Contains("windows: PanelAuthors", Show());
        Run("click AuthorsOk", "frames 2");
        Assert.DoesNotContain("PanelAuthors", Show());
        // The Authors button clicks play the shared buttonclick sound.
        Assert.Contains("playing: buttonclick", Show());
        var loader = Find("SpriteLoader");
        Run("click ButtonPlay");
        // GameObject's bool conversion reads true while the object lives, so the loader survived
        // the scene change and is gone one frame after Suicide.
        Assert.True(loader);
        loader.GetComponent<SpriteLoader>().Suicide();
        EngineHost.Frame();
        Assert.False(loader);

        var hud = new GameObject("Hud");
        Scenes.Label(hud, "Money").gameObject.AddComponent<MoneyBar>();
        // MoneyBar listens for this notification; the null sender is accepted and the text is
        // written at once.
        NotificationCenter.DefaultCenter().PostNotification(null, "OnMoneyCountChanged", 120);
        Assert.Equal("$ 120", Find("Money").GetComponent<TextMeshProUGUI>().text);

        UIBar bar = null;
        // Scenes.Add takes field names and values in pairs; Build runs the setup inside the
        // engine.
        EngineHost.Build(() => bar = Scenes.Add<UIBar>(hud, "fill", Scenes.Picture(hud, "Fill"), "background", Scenes.Picture(hud, "Back"),
            "dampFill", Scenes.Picture(hud, "Damp"), "text", Scenes.Label(hud, "BarText"), "dampEnable", true, "maxValueBar", 100f, "errorDampValue", 1f, "speedDamp", 10f));
        // With a 200 wide bar and Value 30 of 100, the fill sits at -(200 - 200 × 0.3) = -140.
        Find("Back").GetComponent<RectTransform>().sizeDelta = Find("Damp").GetComponent<RectTransform>().sizeDelta = new Vector2(200, 20);
        EngineHost.Frame();
        bar.Value = 30;
        Assert.Equal("30/100", Find("BarText").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(-140f, Find("Fill").transform.localPosition.x, 3);
        // After one frame the damp trail is visible between 0 and -140; after a second it has
        // reached the fill and hides.
        EngineHost.Frame();
        float trailing = Find("Damp").transform.localPosition.x;
        Assert.True(Find("Damp").activeSelf && trailing < 0 && trailing > -140);
        EngineHost.Wait(1);
        Assert.Equal(Find("Fill").transform.localPosition.x, Find("Damp").transform.localPosition.x);
        Assert.False(Find("Damp").activeSelf);

        var mood = Scenes.Obj("Mood", hud);
        var particles = mood.AddComponent<ParticleSystem>();
        var renderer = mood.AddComponent<ParticleSystemRenderer>();
        Material up = new Material(), down = new Material();
        var controller = Scenes.Add<MoodParticleController>(mood, "moodUpMaterial", up, "moodDownMaterial", down);
        // MoodUp plays a single particle with the up material and a force curve whose second key
        // is -150; MoodDown swaps the material and turns the object to 90 degrees on x.
        controller.MoodUp();
        Assert.True(particles.isPlaying && particles.forceOverLifetime.enabled);
        Assert.Equal(1, particles.maxParticles);
        Assert.Same(up, renderer.material);
        Assert.Equal(-150f, particles.forceOverLifetime.z.curve.keys[1].value);
        controller.MoodDown();
        Assert.Same(down, renderer.material);
        Assert.Equal(90f, mood.transform.localEulerAngles.x);

        var arrow = Scenes.Obj("Arrow", hud).AddComponent<PulsationArrow>();
        // After three frames x has moved by at most 25 while y stays at 50, so the pulse runs
        // along x only.
        arrow.Init(new Vector3(100, 50, 0));
        EngineHost.Frames(3);
        var position = arrow.transform.position;
        Assert.True(position.x != 100 && Mathf.Abs(position.x - 100) <= 25);
        Assert.Equal(50f, position.y);

        // the clocks count the clients still to come: three in level 2, one fewer once the first is seated
        UserData.I.SaveTutorialTurnState(true);
        Scenes.StartLevel(2);
        Run("frames 1");
        Assert.Contains("text ClientsCount: 3", Show());
        // Three seconds give the first client time to sit down.
        Run("wait 3");
        Assert.Contains("text ClientsCount: 2", Show());
    }

    // Each loader finds its asset by its path, null when absent
    [Fact]
    public void ResourcesAreFoundByPath()
    {
        Load("mainmenu");
        var resources = ResourcesManager.I;
        Assert.Equal("mainmenu", resources.GetMusic("mainmenu").name);
        Assert.Equal("buttonclick", resources.GetSfx("buttonclick").name);
        Assert.Equal("cookmeat_2", resources.GetAchievmentIcon("cookmeat", "2").name);
        // Each loader searches only its own kind of asset, so the menu music is not found as a
        // sound effect.
        Assert.Null(resources.GetSfx("mainmenu"));
        Assert.Null(resources.GetUIPrefab("Nothing"));
        Assert.Null(resources.GetUISprite("Nothing"));
        // A bare PrefabManager returns null for an unknown name.
        Assert.Null(new GameObject("Prefabs").AddComponent<PrefabManager>().GetPrefab("Nothing"));

        // a client without its world's animator gets world 01's, and keeps it from the cache
        var animator = new RuntimeAnimatorController { name = "Client09" };
        // The animator is registered only under world 01's path, yet world 2 is asked for.
        EngineHost.RegisterAsset("Animations/Clients/09/01/Client09", animator);
        Assert.Same(animator, resources.GetClientAnimator(9, 2));
        // Removing the asset does not matter: the second call returns the cached animator.
        EngineHost.RegisterAsset("Animations/Clients/09/01/Client09", null);
        Assert.Same(animator, resources.GetClientAnimator(9, 2));
        // Client 8 has no animator in any world, so the fallback also gives null.
        Assert.Null(resources.GetClientAnimator(8, 2));
    }
}
