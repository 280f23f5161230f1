// The menu scenes: main menu, world map and guides.
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvatix.PanelSystem;
using RENDATIA;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Register calls this once, after registering the scene builders. MenuPrefabs adds nothing, so
    /// the pool array and the tutorial and juicer prefabs all come from GamePrefabs.
    /// </summary>
    static void RegisterPrefabs()
    {
        MenuPrefabs();
        GamePrefabs();
    }

    // the menu scenes load no prefab by path
    static void MenuPrefabs()
    {
    }

    /// <summary>
    /// Adds the LocalizationObject subtype to the label's own GameObject, with "m_keyName" set to
    /// key. It returns the localizer, not the label.
    /// </summary>
    static T Localized<T>(Component label, string key) where T : LocalizationObject
    {
        return Add<T>(label.gameObject, "m_keyName", key);
    }

    static void MainMenu()
    {
        Globals();
        var canvas = Obj("Canvas");
        var pages = new List<UiPage>();
        var authors = Window(pages, canvas, "PanelAuthors");
        // UIPanelAuthors is added in the same call that wires its Ok method to the button.
        Label(authors, "AuthorsText", "Made by the Program team");
        Button(authors, "AuthorsOk", authors.AddComponent<UIPanelAuthors>().Ok);
        WindowManager(canvas, pages);

        // The profile button exists only as a prefab. MainMenuManager gets its UIButtonProfile
        // component as "buttonProfilePrefab" and the Profiles object as "containerProfiles".
        var prefab = EngineHost.CreatePrefab("ButtonProfile");
        var image = prefab.AddComponent<Image>();
        var click = prefab.AddComponent<Button>();
        var profile = Add<UIButtonProfile>(prefab, "textNameProfile", Label(prefab, "ProfileName"), "spriteOn", new Sprite { name = "profile_on" }, "image", image);
        click.onClick.AddListener(profile.Click);
        // Listeners run in the order they were added: Remove first, then the prefab object is
        // deactivated.
        Button(prefab, "Remove", profile.Remove).onClick.AddListener(() => prefab.SetActive(false));

        var menu = Add<MainMenuManager>(Obj("MainMenuManager"), "buttonProfilePrefab", profile, "containerProfiles", Obj("Profiles", canvas).transform);
        // Play and Authors use TextMeshPro labels with LocalizationText; Guides uses a legacy Text
        // with LocalizationTextUI. Each localizer sits on the label inside its button.
        Localized<LocalizationText>(Label(Button(canvas, "ButtonPlay", menu.Play).gameObject, "PlayText"), "menu_txt_play");
        Localized<LocalizationTextUI>(UiText(Button(canvas, "ButtonGuides", menu.Guides).gameObject, "GuidesText"), "menu_txt_guides");
        // The window is opened by name, so the string must match the name given to Window above.
        Localized<LocalizationText>(Label(Button(canvas, "ButtonAuthors", () => RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelAuthors", false, false)).gameObject, "AuthorsLabel"), "menu_txt_authors");
        Button(canvas, "LanguageEn", () => LocalizationManager.I.ChangeLanguage("en"));
        Button(canvas, "LanguageRu", () => LocalizationManager.I.ChangeLanguage("ru"));
        Localized<LocalizationImage>(Picture(canvas, "Logo"), "logo");
        Label(canvas, "Copyright").gameObject.AddComponent<CopyrightText>();
        Obj("SpriteLoader").AddComponent<SpriteLoader>();
    }

    static void MetaMap()
    {
        Globals();
        var canvas = Obj("Canvas");
        var pages = new List<UiPage>();
        var start = Window(pages, canvas, "PanelStart");
        // Besides labels and icons, the level panel gets green for completed and white for
        // in-progress tasks, with the sprites task_done and task_undone.
        var panel = Add<UIPanelLevel>(start, "textLevel", Label(start, "StartLevel"), "textGoal", Label(start, "StartGoal"),
            "textExpert", Label(start, "StartExpert"), "textScores", Label(start, "StartScores"),
            "imageStateTask1Icon", Picture(start, "Task1Icon"), "imageStateTask2Icon", Picture(start, "Task2Icon"),
            "textMessageTask1", Label(start, "Task1"), "textMessageTask2", Label(start, "Task2"),
            "ColorCompeleteTask", Color.green, "ColorProgressTask", Color.white,
            "spriteCompleteTask", new Sprite { name = "task_done" }, "spriteUncompleteTask", new Sprite { name = "task_undone" });
        Button(start, "PanelStartPlay", panel.Play);
        Button(start, "PanelStartClose", panel.Close);
        var demo = Window(pages, canvas, "PanelDemo");
        Label(demo, "DemoText", "The demo ends here. Thank you for playing!");
        Button(demo, "DemoClose", () => RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelDemo", false, true));
        WindowManager(canvas, pages);

        var map = Obj("Map", canvas);
        var fields = new List<object>();
        // fields collects name/value pairs for MetaMapManager. Each world adds "worldNN_levels"
        // with its 20 buttons and "worldN" with its cover object.
        for (int world = 1; world <= 3; world++)
        {
            var buttons = new UILevelButton[20];
            for (int i = 0; i < 20; i++)
            {
                // Level numbers run 1 to 20, 21 to 40 and 41 to 60: world 2 with i 0 gives Level21
                // and numberLevel 21.
                var level = Obj(string.Format("Level{0:00}", 20 * (world - 1) + i + 1), map);
                level.AddComponent<Button>();
                buttons[i] = Add<UILevelButton>(level, "numberLevel", 20 * (world - 1) + i + 1, "textNumber", Label(level, "Number"),
                    "lockObject", Obj("Lock", level), "passedObject", Obj("Passed", level));
            }
            fields.AddRange(new object[] { string.Format("world{0:00}_levels", world), buttons, "world" + world, Picture(map, "CoverWorld" + world).gameObject });
        }
        var manager = Add<MetaMapManager>(Obj("MetaMapManager"), fields.ToArray());
        // UILevelFlag is assigned as a member directly rather than through Set.
        manager.UILevelFlag = Obj("LevelFlag", map).AddComponent<UILevelSelection>();
        Button(canvas, "ButtonPlay", manager.Play);
        Button(canvas, "ButtonBack", manager.BackToMainMenu);

        var achievements = Obj("Achievements", canvas);
        // On the map, AchievementManager and EffectsManager each get their own object, while the
        // game scene groups its managers under Managers.
        Add<AchievementManager>(Obj("AchievementManager"), "parent", achievements,
            "pointStart", Obj("AchievementStart", achievements).transform, "pointEnd", Obj("AchievementEnd", achievements).transform);
        Add<EffectsManager>(Obj("EffectsManager"), "fader", Obj("Fader", canvas).AddComponent<CanvasGroup>());
    }

    static void Guides()
    {
        Globals();
        var canvas = Obj("Canvas");
        var pages = new List<UiPage>();
        var guide = Window(pages, canvas, "PanelGuide");
        var window = Add<GuideWindow>(guide, "_headereader", UiText(guide, "GuideHeader"), "_clientCount", UiText(guide, "GuideClients"),
            "_moneyGoal", UiText(guide, "GuideGoal"), "_moneyExpert", UiText(guide, "GuideExpert"), "_bonusTasks", UiText(guide, "GuideTasks"),
            "_newObjects", UiText(guide, "GuideNew"), "_hintUpgrade", UiText(guide, "GuideUpgrades"), "_image", Picture(guide, "GuidePicture"),
            "_tips", UiText(guide, "GuideTips"));
        // CloseGuide is wired now; two listeners added after GuideManager exists then show the
        // levels window and the back button again.
        var close = Button(guide, "GuideClose", window.CloseGuide);
        var next = Button(guide, "ButtonNext");
        var prev = Button(guide, "ButtonPrev");
        WindowManager(canvas, pages);

        // a level button opens the guide window, then GuideManager fills it
        var prefab = EngineHost.CreatePrefab("GuideButton");
        // The button is a prefab that only opens PanelGuide by name; GuideManager receives it as
        // "_buttonPrefab".
        prefab.AddComponent<Button>().onClick.AddListener(() => RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelGuide", false, false));
        prefab.AddComponent<GuideUIButton>();
        UiText(prefab, "LevelText");

        var levels = Obj("LevelsWindow", canvas);
        var back = Button(canvas, "ButtonBack");
        var manager = Add<GuideManager>(Obj("GuideManager"), "_buttonPrefab", prefab, "_content", Obj("Content", levels).transform,
            "_guideWindow", window, "_levelsWindow", levels, "_guideLevelsData", GuideData(), "_header", UiText(levels, "Header"),
            "_nextGuideButton", next, "_prevGuideButton", prev, "_backButton", back.gameObject);
        next.onClick.AddListener(manager.OpenNextGuide);
        prev.onClick.AddListener(manager.OpenPreviousGuide);
        back.onClick.AddListener(manager.ChangeScene);
        close.onClick.AddListener(() => levels.SetActive(true));
        close.onClick.AddListener(() => back.gameObject.SetActive(true));
    }

    // the guide of each of the map's 60 levels: picture|new objects|upgrades|tips; past level 10 they are empty
    static List<GuideLevelData> GuideData()
    {
        // Rows 1 to 10 are levels 1 to 10. Each row holds four '|' fields: sprite name, new
        // objects, upgrades, tips. An empty field means none, and space separates several entries.
        string[] rows =
        {
            "guide01|fruitbin||tutorial_hnt_level1_hint2 tutorial_hnt_level1_hint9", "|newbarstand|traies|tutorial_hnt_level2_hint4", "|||",
            "guide04|juicer freezer|speedBlender traiesBlender|tutorial_hnt_level4_hint3 tutorial_hnt_level4_hint4", "||cooking|tutorial_hnt_level5_hint4",
            "|||", "guide07|photozone||tutorial_hnt_level7_hint1", "||photozone tables|", "|firework||tutorial_hnt_level9_hint1",
            "guide10|table|floor walls|tutorial_hnt_level1_hint14",
        };
        var list = new List<GuideLevelData>();
        // Rows of "|||" pad the list to 60 entries, one per map level.
        foreach (var row in rows.Concat(Enumerable.Repeat("|||", 60 - rows.Length)))
        {
            var f = row.Split('|');
            var data = ScriptableObject.CreateInstance<GuideLevelData>();
            // An empty picture field gives a null sprite. Names are parsed to the enums as
            // written, with case counting: "speedBlender traiesBlender" gives two UpgradeObject
            // values. Tips stay localization key strings.
            Set(data, "_sprite", f[0] == "" ? null : new Sprite { name = f[0] },
                "_newObjects", Words(f[1]).Select(Enum.Parse<GuideLevelData.NewObject>).ToList(),
                "_upgradeObjects", Words(f[2]).Select(Enum.Parse<GuideLevelData.UpgradeObject>).ToList(), "_tips", Words(f[3]).ToList());
            list.Add(data);
        }
        return list;
    }

    static string[] Words(string text)
    {
        // Empty entries are dropped, so an empty field gives an empty array and an empty list.
        return text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    }
}
