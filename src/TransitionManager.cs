/*
 * Maps game levels and menu screens to scene build indices and loads them, either directly or by
 * first storing the destination in TargetScene and loading the loader scene. For levels, LoadShop
 * may divert to a comic scene. Otherwise GoShop picks the world's shop scene, or for some levels
 * goes straight to the game scene through LoadLevel. The world is chosen from the level number in
 * blocks of 20, and TargetLevel records the level being headed to. The class also reports which
 * world the active scene belongs to, and merges or checks object upgrade dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TransitionManager : GlobalSingletonBehaviour<TransitionManager> {
    /// <summary>
    /// Build indices, passed to SceneManager.LoadScene and compared with the active scene's
    /// buildIndex.
    /// </summary>
    public const int idSceneSplash = 0;
    public const int idSceneMainMenu = 1;
    public const int idSceneMetaMap = 2;
    public const int idSceneShopWorld01 = 3;
    public const int idSceneGameWorld01 = 4;
    public const int idSceneShopWorld02 = 5;
    public const int idSceneGameWorld02 = 6;
    public const int idSceneShopWorld03 = 7;
    public const int idSceneGameWorld03 = 8;
    public const int idSceneBasketball = 9;
    public const int idSceneTrophyScreen = 10;
    public const int idSceneLoader = 11;
    public const int idSceneComics1 = 12;
    public const int idSceneComics2 = 13;
    public const int idSceneComics3 = 14;
    public const int idSceneComics4 = 15;
    public const int idSceneComics5 = 16;
    public const int idSceneComics6 = 17;
    /// <summary>
    /// Comics 8 and 7 use build indices 21 and 22, outside the order the other comics follow.
    /// </summary>
    public const int idSceneComics8 = 21;
    public const int idSceneComics7 = 22;
    public const int idSceneConcepts = 18;
    public const int idSceneSoundtrack = 19;
    public const int idSceneGuides = 23;

    public int TargetLevel {
        get;
        set;
    }

    public float TargetTimeMinigame {
        get;
        set;
    }

    /// <summary>
    /// Holds the destination build index whenever LoadScene routes through the loader scene.
    /// </summary>
    public int TargetScene {
        get;
        set;
    }

    public bool MustOpenDemoWindow {
        get;
        set;
    }

    public int GetIDCurrentScene() {
        return SceneManager.GetActiveScene().buildIndex;
    }

    /// <summary>
    /// With showComics, levels 1, 7, 9, 21 and 41 load comics 1, 2, 3, 5 and 7 instead of any level
    /// scene, after recording TargetLevel. Every other level, and every level when showComics is
    /// false, goes to GoShop.
    /// </summary>
    public void LoadShop(int numberLevel, bool showComics = true, int previously = 0) {
        if (showComics) {
            TargetLevel = numberLevel;
            switch (numberLevel) {
                case 1:
                    LoadComics(1);
                    return;
                case 7:
                    LoadComics(2);
                    return;
                case 9:
                    LoadComics(3);
                    return;
                case 21:
                    LoadComics(5);
                    return;
                case 41:
                    LoadComics(7);
                    return;
                default:
                    break;
            }
        }
        GoShop(numberLevel);
    }

    private void GoMinigame() {
        LoadScene(idSceneBasketball);
    }

    /// <summary>
    /// Example: GoShop(5) loads shop world 1, GoShop(25) shop world 2, GoShop(21) the game scene of
    /// world 2 directly. Levels above 60 only set TargetLevel and load nothing.
    /// </summary>
    public void GoShop(int numberLevel) {
        TargetLevel = numberLevel;

        // Level 1 and below, and the world openers 21 and 41, skip the shop. For numbers below 1,
        // LoadLevel matches no range and loads nothing.
        if (numberLevel < 2 || numberLevel.Equals(21) || numberLevel.Equals(41)) {
            LoadLevel(numberLevel);
            return;
        }

        if (numberLevel >= 1 && numberLevel <= 20) {
            LoadScene(idSceneShopWorld01);
        } else if (numberLevel >= 21 && numberLevel <= 40) {
            LoadScene(idSceneShopWorld02);
        } else if (numberLevel >= 41 && numberLevel <= 60) {
            LoadScene(idSceneShopWorld03);
        }
    }

    /// <summary>
    /// Picks the game scene of the level's world in blocks of 20: 1–20, 21–40 and 41–60. Any other
    /// number records TargetLevel but loads no scene.
    /// </summary>
    public void LoadLevel(int numberLevel) {
        TargetLevel = numberLevel;

        if (numberLevel >= 1 && numberLevel <= 20) {
            LoadScene(idSceneGameWorld01);
        }
        else if (numberLevel >= 21 && numberLevel <= 40) {
            LoadScene(idSceneGameWorld02);
        }
        else if (numberLevel >= 41 && numberLevel <= 60) {
            LoadScene(idSceneGameWorld03);
        }
    }

    public void LoadMetaMap(bool loaderEnabled = true) {
        LoadScene(idSceneMetaMap, loaderEnabled);
    }

    public void LoadMainMenu(bool loaderEnabled = true) {
        LoadScene(idSceneMainMenu, loaderEnabled);
    }

    public void LoadTrophyScreen() {
        LoadScene(idSceneTrophyScreen, false);
    }

    public void LoadConceptsScreen(bool loaderEnabled = true) {
        LoadScene(idSceneConcepts, loaderEnabled);
    }

    public void LoadSoundtrackScreen(bool loaderEnabled = true) {
        LoadScene(idSceneSoundtrack, loaderEnabled);
    }

    public void LoadGuidesScreen(bool loaderEnabled = true) {
        LoadScene(idSceneGuides, loaderEnabled);
    }

    /// <summary>
    /// Both branches use SceneManager.LoadScene's default single mode, replacing the open scenes;
    /// with the loader, the real destination is only remembered in TargetScene.
    /// </summary>
    public void LoadScene(int idScene, bool loaderEnabled = true) {
        if (loaderEnabled) {
            TargetScene = idScene;
            SceneManager.LoadScene(idSceneLoader);
        }
        else {
            SceneManager.LoadScene(idScene);
        }
    }

    /// <summary>
    /// Comics 1 to 8 go through the loader scene. The default of -1 and any other number do
    /// nothing.
    /// </summary>
    public void LoadComics(int numberComics = -1) {
        switch (numberComics) {
            case 1:
                LoadScene(idSceneComics1);
                break;
            case 2:
                LoadScene(idSceneComics2);
                break;
            case 3:
                LoadScene(idSceneComics3);
                break;
            case 4:
                LoadScene(idSceneComics4);
                break;
            case 5:
                LoadScene(idSceneComics5);
                break;
            case 6:
                LoadScene(idSceneComics6);
                break;
            case 7:
                LoadScene(idSceneComics7);
                break;
            case 8:
                LoadScene(idSceneComics8);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// True only while the active scene is one of the three game world scenes; shop and menu scenes
    /// give false.
    /// </summary>
    public bool CurrentSceneIsGame() {
        if (GetIDCurrentScene().Equals(idSceneGameWorld01)) {
            return true;
        }
        if (GetIDCurrentScene().Equals(idSceneGameWorld02)) {
            return true;
        }
        if (GetIDCurrentScene().Equals(idSceneGameWorld03)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Example: level 20 gives 1, 21 gives 2, 60 gives 3, and 0 or 61 gives 0.
    /// </summary>
    public int GetWorldNum(int numberLevel) {
        if (numberLevel >= 1 && numberLevel <= 20) {
            return 1;
        }
        if (numberLevel >= 21 && numberLevel <= 40) {
            return 2;
        }
        if (numberLevel >= 41 && numberLevel <= 60) {
            return 3;
        }
        return 0;
    }

    /// <summary>
    /// Returns true at the first key with a nonzero level whose config entry for the property named
    /// key_level, such as Fruitbin1_2, has CanUpgradeNext converting to true. Zero levels are
    /// skipped, and an empty dictionary gives false.
    /// </summary>
    private bool CanUpgrade(Dictionary<string, int> dumpUpgrades) {
        bool canUp = false;
        foreach (string keyUpgrade in dumpUpgrades.Keys) {
            if (dumpUpgrades[keyUpgrade].Equals(0)) {
                continue;
            }
            canUp = Convert.ToBoolean(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}", keyUpgrade, dumpUpgrades[keyUpgrade]), "CanUpgradeNext"));
            if (canUp) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Merges two upgrade maps into their union, keeping the higher level for shared keys. Example:
    /// dump {A:2, B:1} with level {A:3, C:1} gives {A:3, C:1, B:1}. A null dump returns
    /// levelUpgrades itself, not a copy.
    /// </summary>
    public Dictionary<string, int> GetFinalUpgrades(Dictionary<string, int> dumpUpgrades, Dictionary<string, int> levelUpgrades) {
        if (dumpUpgrades == null) {
            return levelUpgrades;
        }

        Dictionary<string, int> finalUpgrade = new Dictionary<string, int>();

        foreach (string keyUpgrade in levelUpgrades.Keys) {
            if (dumpUpgrades.ContainsKey(keyUpgrade)) {
                if (levelUpgrades[keyUpgrade] > dumpUpgrades[keyUpgrade]) {
                    finalUpgrade.Add(keyUpgrade, levelUpgrades[keyUpgrade]);
                }
                else {
                    finalUpgrade.Add(keyUpgrade, dumpUpgrades[keyUpgrade]);
                }
            }
            else {
                finalUpgrade.Add(keyUpgrade, levelUpgrades[keyUpgrade]);
            }
        }

        // Keys only in the dump are added. For shared keys the first loop has already kept the
        // larger value, so this reassignment never changes the result.
        foreach (string keyUpgrade in dumpUpgrades.Keys) {
            if (finalUpgrade.ContainsKey(keyUpgrade)) {
                if (dumpUpgrades[keyUpgrade] > levelUpgrades[keyUpgrade]) {
                    finalUpgrade[keyUpgrade] = dumpUpgrades[keyUpgrade];
                }
            }
            else {
                finalUpgrade.Add(keyUpgrade, dumpUpgrades[keyUpgrade]);
            }
        }

        return finalUpgrade;
    }

    /// <summary>
    /// Unlike GetWorldNum, this falls back to world 1 for any scene that is not a shop or game
    /// scene, such as menus or the meta map.
    /// </summary>
    public int GetCurrentSceneWorld() {
        switch (GetIDCurrentScene()) {
            case idSceneGameWorld01:
                return 1;
            case idSceneGameWorld02:
                return 2;
            case idSceneGameWorld03:
                return 3;
            case idSceneShopWorld01:
                return 1;
            case idSceneShopWorld02:
                return 2;
            case idSceneShopWorld03:
                return 3;
            default:
                return 1;
        }
    }
}
