// The content of the game's scenes and prefabs, as the editor would hold it: GameObjects, components and
// serialized values. No logic: the game's own scripts do the work.
using System;
using System.Collections.Generic;
using Cyvatix.PanelSystem;
using Cyvatix.Profiles;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Maps the lowercase names accepted on the command line to build indices for IndexOf.
    /// </summary>
    static readonly Dictionary<string, int> names = new Dictionary<string, int>
    {
        { "mainmenu", 1 }, { "metamap", 2 }, { "shop1", 3 }, { "game1", 4 }, { "shop2", 5 }, { "game2", 6 },
        { "shop3", 7 }, { "game3", 8 }, { "loader", 11 }, { "guides", 23 },
    };

    public static int IndexOf(string name)
    {
        int index;
        // A numeric name passes through: "4" gives 4. Other names are lowercased first, so "Game1"
        // also gives 4; an unknown name throws KeyNotFoundException.
        return int.TryParse(name, out index) ? index : names[name.ToLowerInvariant()];
    }

    public static void Register()
    {
        // Builders are keyed by TransitionManager's scene ids, the ones its transitions load.
        EngineHost.RegisterScene(TransitionManager.idSceneMainMenu, MainMenu);
        EngineHost.RegisterScene(TransitionManager.idSceneMetaMap, MetaMap);
        EngineHost.RegisterScene(TransitionManager.idSceneLoader, Loader);
        EngineHost.RegisterScene(TransitionManager.idSceneGuides, Guides);
        // All five comics ids share the one Comics builder.
        foreach (int comics in new[] { TransitionManager.idSceneComics1, TransitionManager.idSceneComics2, TransitionManager.idSceneComics3, TransitionManager.idSceneComics5, TransitionManager.idSceneComics7 })
        {
            EngineHost.RegisterScene(comics, Comics);
        }
        for (int world = 1; world <= 3; world++)
        {
            // The copy gives each lambda its own world. Capturing the loop variable itself would
            // leave every builder seeing its final value, 4.
            int w = world;
            // Shop and game ids step by 2 per world: world 3 uses idSceneShopWorld01 + 4 and
            // idSceneGameWorld01 + 4.
            EngineHost.RegisterScene(TransitionManager.idSceneShopWorld01 + 2 * (w - 1), () => Game(w, true));
            EngineHost.RegisterScene(TransitionManager.idSceneGameWorld01 + 2 * (w - 1), () => Game(w, false));
        }
        RegisterPrefabs();
    }

    #region Helpers

    public static GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // Without a parent the object stays at the scene root.
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    // adds a component and sets its serialized fields: name, value, name, value...
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    public static void Set(object target, params object[] fields)
    {
        // Fields are read as pairs: a string name at i and its value at i + 1. An odd count throws
        // IndexOutOfRangeException on the last name, and a non-string name throws
        // InvalidCastException.
        for (int i = 0; i < fields.Length; i += 2)
        {
            EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
        }
    }

    public static TextMeshProUGUI Label(GameObject parent, string name, string text = "")
    {
        var label = Obj(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    public static Text UiText(GameObject parent, string name)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    public static Button Button(GameObject parent, string name, UnityAction onClick = null)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    public static Image Picture(GameObject parent, string name)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    // a window: a page of the UiController with one panel that opens and closes through its animator
    public static GameObject Window(List<UiPage> pages, GameObject canvas, string name)
    {
        var panel = Obj(name, canvas);
        panel.AddComponent<CanvasGroup>();
        panel.AddComponent<Animator>().runtimeAnimatorController = PanelAnimator;
        panel.AddComponent<UiPanel>();
        var page = new UiPage { Name = name };
        Set(page, "m_panelsInfoList", new[] { new UiPanelInfo { Panel = panel.GetComponent<UiPanel>() } });
        pages.Add(page);
        return panel;
    }

    public static void WindowManager(GameObject canvas, List<UiPage> pages)
    {
        // UiController gets the pages list itself; an HGL_WindowManager is added on the same
        // canvas.
        Add<UiController>(canvas, "m_pagesList", pages);
        canvas.AddComponent<HGL.HGL_WindowManager>();
    }

    static RuntimeAnimatorController panelAnimator;

    /// <summary>
    /// Created on first use and then shared by every panel in every scene. It maps trigger "Open"
    /// to "Open state" and "Close" to "Entry point".
    /// </summary>
    public static RuntimeAnimatorController PanelAnimator
    {
        get
        {
            if (panelAnimator == null)
            {
                panelAnimator = new RuntimeAnimatorController();
                panelAnimator.Triggers.Add("Open", "Open state");
                panelAnimator.Triggers.Add("Close", "Entry point");
            }
            return panelAnimator;
        }
    }

    #endregion

    // the global singletons, the profile initialiser and the scene managers every scene holds
    static void Globals(string language = "en")
    {
        Obj("TransitionManager").AddComponent<TransitionManager>();
        Obj("LevelsData").AddComponent<LevelsData>();
        Obj("ConfigsData").AddComponent<ConfigsData>();
        Obj("UserData").AddComponent<UserData>();
        // The survey flag is true only when the environment variable is exactly "1".
        Add<ProjectSettings>(Obj("ProjectSettings"), "copyright", "© 2026 Program", "isTrophiesEnabled", true,
            "isLORVOZA_Survey", Environment.GetEnvironmentVariable("GAME_SURVEY_BUILD") == "1");
        Add<LocalizationManager>(Obj("LocalizationManager"), "m_language", language);
        Obj("AudioManager").AddComponent<Cyvatix.Audio.AudioManager>();
        Obj("GamePlatformManager").AddComponent<GamePlatformManager>();
        var initialiser = Obj("ProfileInitialiser");
        var crypt = Add<Cyvatix.Tools.XorCryptProvider>(initialiser, "key", "Program");
        // The crypt provider sits on the same object. PlayerFields is shared across scenes, while
        // a new "Common" prefab is created on every call.
        Add<ProfileInitialiser>(initialiser, "crypt", crypt, "defaultPlayerFields", PlayerFields, "commonFields", EngineHost.CreatePrefab("Common"), "version", 1f);
        Obj("ResourcesManager").AddComponent<ResourcesManager>();
    }

    static GameObject playerFields;

    /// <summary>
    /// Built once, on first use: the player's defaults are piasters 0 and tutorialturnstate false.
    /// </summary>
    static GameObject PlayerFields
    {
        get
        {
            if (playerFields == null)
            {
                playerFields = EngineHost.CreatePrefab("DefaultPlayer");
                Add<IntValueProvider>(playerFields, "Name", "piasters", "Value", 0);
                Add<BoolValueProvider>(playerFields, "Name", "tutorialturnstate", "Value", false);
            }
            return playerFields;
        }
    }

    // a comics scene (before levels 1, 7, 9, 21, 41): Continue goes on to the level's shop or game
    static void Comics()
    {
        Globals();
        // Continue calls LoadShop with TransitionManager.I.TargetLevel and false.
        Label(Button(Obj("Canvas"), "ButtonContinue", () => TransitionManager.I.LoadShop(TransitionManager.I.TargetLevel, false)).gameObject, "ContinueText", "Continue");
    }

    // the loader scene: shows a label and hands on to the scene TransitionManager aims at
    static void Loader()
    {
        Globals();
        Label(Obj("Canvas"), "LoadingText", "Loading...");
        // SceneLoader is the only behaviour here besides the singletons from Globals.
        Obj("SceneLoader").AddComponent<SceneLoader>();
    }
}
