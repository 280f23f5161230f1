/*
 * Scripts a juice-order tutorial as a chain of notification handlers. Each handler turns scene
 * objects on or off, aims the tutorial arrow, shows a localized hint, and chooses which
 * notification to observe next. The chain runs from the first client and order to the hint close.
 * It then goes through the first inventory add, the inventory removal, the juice being ready and a
 * later add, and ends with order completion, which unlocks the timer and stops the tutorial.
 * cachedTable, taken from the client notification, is where the arrow points at the end.
 * countAdded tells the first add apart from the later ones.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialImplementation03 : TutorialImplementation
{
    /// <summary>
    /// Table object of the first client, taken from OnClientAppear. The second add aims the arrow
    /// at it, so a client must have appeared before that add.
    /// </summary>
    private GameObject cachedTable;

    /// <summary>
    /// Number of AddToInventory notifications received. The value 1 opens the blenders; every later
    /// value takes the else branch, which sends the player to the table.
    /// </summary>
    private int countAdded;

    private DataTutorialArrow dataTutorialArrow;


    public override void Launch()
    {
        base.Launch();

        // Each string equals the name of a handler method in this class. Both are observed
        // together, and each handler stops its own observation after its first run.
        StartObserve("OnClientAppear");
        StartObserve("OnOrderAppear");
    }


    private void OnClientAppear(Notification notification)
    {
        // Holds the level loop still while the tutorial runs: orders, timer, client leaving and
        // level end are all set false. Only TimerIsUnlock is set back, in OnOrderCompleted.
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = false;

        // Casts the notification data to InteractiveObject. Data of another type throws
        // InvalidCastException, and null data throws when gameObject is read.
        cachedTable = ((InteractiveObject)notification.data).gameObject;

        StopObserve("OnClientAppear");

        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
    }

    private void OnOrderAppear(Notification notification)
    {
        // Hides every object first, so only the objects turned on by later steps are active.
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

        SendEventRotateArrow("Table03", 220, SidesTutorialArrow.Right);

        // Offsets the hint by the panel's x size so it sits to the right. OnPanelHintAfterClose01
        // is passed as a callback and carries the chain on.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint1"), true, null, OnPanelHintAfterClose01, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), true, true, 7f);

        StopObserve("OnOrderAppear");
    }

    private void OnPanelHintAfterClose01()
    {
        // A callback arriving after IsWork turned false returns here and changes nothing.
        if (!IsWork) { return; }

        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin3");
        SendEventRotateArrow("Fruitbin3", 150f, SidesTutorialArrow.Top);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
        // Add counting starts only after this hint, so pickups made earlier are not counted.
        StartObserve("AddToInventory");
    }

    private void AddToInventory(Notification notification)
    {
        countAdded++;

        // Trace: the fruit taken from Fruitbin3 makes countAdded 1, which opens three blenders and
        // closes the bin. The next add makes it 2 and takes the else branch.
        if (countAdded.Equals(1))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender01");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender02");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender03");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Fruitbin3");
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("Juicer1"), SidesTutorialArrow.Bot, -50f);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
            // Removals are watched only after the first add; the removal step leads on to
            // JuiceReady.
            StartObserve("RemoveFromInventory");
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Table03");
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cachedTable, SidesTutorialArrow.Right, 220f);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), false, false, 1f);
            // Adds stop being counted after the second one, and from here on only order completion
            // advances the tutorial.
            StopObserve("AddToInventory");
            StartObserve("OnOrderCompleted");
        }
    }

    private void OnOrderCompleted(Notification notification)
    {
        // Releases only the timer. The other flags that OnClientAppear set false are not touched
        // here.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;

        StopTutorial();
    }

    private void RemoveFromInventory(Notification notification)
    {
        // Once the item leaves the inventory, closes the three blenders again and points down at
        // Juicer1 for the next hint.
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender01");
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender02");
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender03");
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("Juicer1"), SidesTutorialArrow.Bot, -50f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        StartObserve("JuiceReady");
        StopObserve("RemoveFromInventory");
    }

    private void JuiceReady(Notification notification)
    {
        // Opens all four juicer trays and aims at the first one. Observation of JuiceReady stops
        // afterwards, so this runs once.
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray01");
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray02");
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray03");
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray04");
        SendEventRotateArrow("JuicerTray01", 150, SidesTutorialArrow.Right);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), false, false, 1f);
        StopObserve("JuiceReady");
    }
}
