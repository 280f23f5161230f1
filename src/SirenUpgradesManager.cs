/*
 * Walks the player through the object upgrades a level gained over the previous level before play
 * begins. A caller runs DoInit as a coroutine. DoInit either hands straight over to the tutorial
 * implementation or freezes the level (timer and orders locked, SetActiveAllObjects posted with
 * false). It then shows an arrow and hint panel through HandlerUpgrade for each upgrade key whose
 * value rose, waiting for each hint to close. Afterwards it restores the level and launches the
 * tutorial. StopSiren, also bound to the Z key, aborts the sequence and performs the same restore,
 * and SirenEnd keeps that restore from running once the sequence is over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SirenUpgradesManager : LocalSingletonBehaviour<SirenUpgradesManager> {
    [SerializeField]
    private StandController breadStand;
    [SerializeField]
    private BarController bar;
    [SerializeField]
    private ClientTable table01;
    [SerializeField]
    private ClientTable table02;
    [SerializeField]
    private ClientTable table03;
    [SerializeField]
    private ClientTable table04;
    [SerializeField]
    private ClientTable table05;
    [SerializeField]
    private FruitbinController fruitbin1;
    [SerializeField]
    private FruitbinController fruitbin2;
    [SerializeField]
    private FruitbinController fruitbin3;
    [SerializeField]
    private StandController saucesStand;

    private List<string> objectsNoSkip = new List<string> {
        "Fruitbin1",
        "Fruitbin2",
        "Fruitbin3"
    };

    /// <summary>
    /// Set false when DoInit starts and true on each of its exits and in StopSiren; StopSiren
    /// checks it so the restore steps are not repeated after the walkthrough has ended.
    /// </summary>
    public bool SirenEnd;

    public IEnumerator DoInit() {
        SirenEnd = false;
        // When the user data reports the tutorial turn state, the whole upgrade walkthrough is
        // skipped, and the tutorial implementation is not launched from here.
        if (GlobalSingletonBehaviour<UserData>.I.GetTutorialTurnState()) {
            SirenEnd = true;
            yield break;
        }
        // Levels 1, 21 and 41 get no walkthrough: the tutorial implementation launches at once,
        // and the level was never frozen, so there is nothing to restore.
        if (LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number.Equals(1) || (LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number.Equals(21) || LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number.Equals(41))) {
            LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation();
            SirenEnd = true;
            yield break;
        }
        // Freeze the level for the walkthrough: button shown, objects deactivated through the
        // notification, timer and orders locked; the end of DoInit and StopSiren both undo every
        // one of these.
        LocalSingletonBehaviour<TutorialManager>.I.TutorialButton.SetActive(true);
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        
        Level currentLevel = LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel;
        // Stays empty when there is no earlier level (number 1 or lower), so every key of the
        // current level then counts as new.
        Dictionary<string, int> previousUpgrades = new Dictionary<string, int>();

        if ((currentLevel.Number - 1) > 0) {
            previousUpgrades = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(currentLevel.Number - 1).ObjectsUpgrades;
        }
        // Levels 21 and 41 are the first levels of worlds 2 and 3 (see
        // TransitionManager.GetWorldNum), so they compare against an empty set and all their
        // upgrades count as new.
        switch (currentLevel.Number) {
            case 21:
                previousUpgrades = new Dictionary<string, int>();
                break;
            case 41:
                previousUpgrades = new Dictionary<string, int>();
                break;
        }
        // Example: previous {Bar1PlatesNum:2}, current {Bar1PlatesNum:3, Fruitbin1:1} shows the
        // bar hint for value 3 and the Fruitbin1 hint; a key whose value stayed equal or dropped
        // shows nothing.
        foreach (string keyUpgrade in currentLevel.ObjectsUpgrades.Keys) {
            // Before each key the coroutine idles frame by frame while the level loop is paused,
            // so no arrow or panel appears during a pause.
            while (LocalSingletonBehaviour<LevelLoopManager>.I.IsPause) {
                yield return null;
            }
            if (previousUpgrades.ContainsKey(keyUpgrade)) {
                if (currentLevel.ObjectsUpgrades[keyUpgrade] - previousUpgrades[keyUpgrade] > 0) {
                    // Yielding the nested IEnumerator makes Unity run HandlerUpgrade to its end
                    // before the next key is taken.
                    yield return HandlerUpgrade(keyUpgrade, currentLevel.ObjectsUpgrades[keyUpgrade]);
                }
            }
            else {
                yield return HandlerUpgrade(keyUpgrade, currentLevel.ObjectsUpgrades[keyUpgrade]);
            }
        }
        // Undo the freeze and hand over to the tutorial implementation; SirenEnd is set last so a
        // later StopSiren returns without redoing this.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
        LocalSingletonBehaviour<TutorialManager>.I.TutorialButton.SetActive(false);
        LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation();
        SirenEnd = true;
    }

    /// <summary>
    /// Linear search by Table.Number that returns the first match, or null when nothing matches or
    /// the list is empty.
    /// </summary>
    private Table GetTable(int index, List<Table> tables) {
        for (int i = 0, length = tables.Count; i < length; i++) {
            if (tables[i].Number.Equals(index)) {
                return tables[i];
            }
        }
        return null;
    }

    /// <summary>
    /// For a known key, points the tutorial arrow at the upgraded object, shows a localized hint
    /// panel on the same side as the arrow, waits for the panel to close, then calls SetArrow with
    /// no arguments. Unknown keys show nothing. value is the key's upgrade level in the current
    /// level.
    /// </summary>
    private IEnumerator HandlerUpgrade(string nameObject, int value) {
        switch (nameObject) {
            case "Bread1Ingredients":
                // The pipe for the new ingredient level is taken from the stand's instance, and
                // the arrow goes on the Bot side of it with offset 150, where the other cases use
                // 200.
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow(breadStand.GetInstance().GetComponent<StandObject>().GetPipe(value).transform.position, SidesTutorialArrow.Bot, 150);
                // The panel position comes from the hint panel's z size plus 100, placed on the
                // same side as the arrow.
                LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt_upgrade_update02"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z + 100f), SidesTutorialArrow.Bot), true, true, 5f);
                yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
                break;
            case "Bar1PlatesNum":
                // value counts plates while BarPlates is indexed from zero, so value 3 points the
                // arrow at BarPlates[2].
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow(bar.BarPlates[value - 1].gameObject.transform.position, SidesTutorialArrow.Bot, 200);
                LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt_upgrade_update01"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z + 100f), SidesTutorialArrow.Bot), true, true, 5f);
                yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
                break;
            // The three fruit bins share one hint text and differ only in which bin the arrow
            // targets, always on the Top side.
            case "Fruitbin1":
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow(fruitbin1.gameObject.transform.position, SidesTutorialArrow.Top, 200);
                LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt_upgrade_update05"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z + 100f), SidesTutorialArrow.Top), true, true, 5f);
                yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
                break;
            case "Fruitbin2":
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow(fruitbin2.gameObject.transform.position, SidesTutorialArrow.Top, 200);
                LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt_upgrade_update05"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z + 100f), SidesTutorialArrow.Top), true, true, 5f);
                yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
                break;
            case "Fruitbin3":
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow(fruitbin3.gameObject.transform.position, SidesTutorialArrow.Top, 200);
                LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt_upgrade_update05"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z + 100f), SidesTutorialArrow.Top), true, true, 5f);
                yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
                break;
            case "Sauces1Ingredients":
                // A sauces level of 1 or less shows no hint, so the pipe is only pointed out from
                // level 2 upward.
                if (value <= 1) {
                    break;
                }
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow(saucesStand.GetInstance().GetComponent<StandObject>().GetPipe(value).transform.position, SidesTutorialArrow.Bot, 200);
                LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt_upgrade_update04"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z + 100f), SidesTutorialArrow.Bot), true, true, 5f);
                yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
                break;
        }
        // One more frame passes after every key, including keys that showed no hint, before DoInit
        // continues.
        yield return null;
    }

    /// <summary>
    /// Pressing Z aborts the walkthrough through StopSiren; once SirenEnd is true the press has no
    /// effect.
    /// </summary>
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Z)) {
            StopSiren();
        }
    }

    /// <summary>
    /// Aborts the walkthrough and runs the same restore as the end of DoInit, returning at once
    /// when SirenEnd is already true.
    /// </summary>
    public void StopSiren() {
        if (SirenEnd) {
            return;
        }
        // Stops the coroutines running on this behaviour, which ends the walkthrough and any hint
        // it is waiting on when DoInit was started here.
        StopAllCoroutines();
        // An open hint panel that is not already closing is closed and the arrow reset, so neither
        // outlives the walkthrough.
        if (!LocalSingletonBehaviour<HGL.HGL_WindowManager>.I.IsClosing("PanelHint")) {
            LocalSingletonBehaviour<HGL.HGL_WindowManager>.I.CloseWindow(null, null, "PanelHint", false, true);
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        }

        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
        LocalSingletonBehaviour<TutorialManager>.I.TutorialButton.SetActive(false);
        LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation();
        SirenEnd = true;
    }
}
