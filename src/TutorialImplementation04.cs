/*
 * Runs a juice-and-freezer tutorial as a chain of notification handlers. Each handler toggles
 * scene objects, aims the tutorial arrow, shows a localized hint and picks the next notification
 * to watch. Launch hides every object except Table01, then waits for the first client and order.
 * Two counters drive the branching: countAddedToInventory moves through the blender, freezer and
 * release steps, and countRemovedFromInventory separates the juicer step from the freezer wait.
 * FreezerEndWork points back at cachedTable, and OnOrderCompleted ends the tutorial.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialImplementation04 : TutorialImplementation
{
    /// <summary>
    /// Counts AddToInventory notifications. The values 1, 2 and 3 each have a branch, and
    /// observation stops at 3, so higher values never reach a branch.
    /// </summary>
    private int countAddedToInventory;

    /// <summary>
    /// Counts RemoveFromInventory notifications. 1 starts the juicer step; 2 starts the freezer
    /// wait and stops observing removals.
    /// </summary>
    private int countRemovedFromInventory;

    /// <summary>
    /// Table of the first client. OnOrderAppear and FreezerEndWork aim the arrow at it, so it must
    /// be set before either one runs.
    /// </summary>
    private GameObject cachedTable;


    public override void Launch()
    {
        base.Launch();

        // Hides everything before turning Table01 back on, which leaves Table01 as the only active
        // object at the start.
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Table01");

        StartObserve("OnClientAppear");
        StartObserve("OnOrderAppear");
    }

    private void OnClientAppear(Notification notification)
    {
        // Freezes the timer, order opening and client leaving. CanEnd is left as it is.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;

        // Casts the notification data to InteractiveObject. Data of another type throws
        // InvalidCastException, and null data throws when gameObject is read.
        cachedTable = ((InteractiveObject)notification.data).gameObject;

        StopObserve("OnClientAppear");

        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
    }

    private void OnOrderAppear(Notification notification)
    {
        // Aims the arrow 250 to the right of the cached table. Closing the hint runs
        // OnPanelHintAfterClose01.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cachedTable, SidesTutorialArrow.Right, 250f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level4_hint1"), true, null, OnPanelHintAfterClose01, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), true, true, 7f);

        StopObserve("OnOrderAppear");
    }

    private void OnPanelHintAfterClose01()
    {
        // Returns early when IsWork is false, so a late close callback does nothing.
        if (!IsWork) { return; }

        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
        SendEventRotateArrow("Fruitbin1", 150f, SidesTutorialArrow.Top);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level4_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
        StartObserve("AddToInventory");
    }

    private void AddToInventory(Notification notification)
    {
        countAddedToInventory++;

        // Trace: the fruit from Fruitbin1 makes the count 1 and opens four blenders. The next add,
        // count 2, closes the trays and blenders and opens the Freezer. The third add, count 3,
        // closes the Freezer and hands control back to the level.
        if (countAddedToInventory.Equals(1))
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("Juicer1"), SidesTutorialArrow.Bot, 0f);
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender01");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender02");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender03");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender04");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Fruitbin1");
            // The arrow points down at Juicer1, while the hint takes the x-size offset with the
            // Left side.
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level4_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Left), false, false, 1f);
            StartObserve("RemoveFromInventory");
        }
        else if (countAddedToInventory.Equals(2))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray01");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray02");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray03");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray04");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Freezer");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender01");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender02");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender03");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender04");
        }
        else if (countAddedToInventory.Equals(3))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Freezer");
            // Restores the timer and order opening and reactivates every object. After this,
            // AddToInventory is no longer observed.
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
            LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
            NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
            StopObserve("AddToInventory");
        }
    }

    private void JuiceReady(Notification notification)
    {
        // Finds the freezer target point by name. GameObject.Find returns null when no active
        // object has that name.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("TargetArrowPointFreezer"), SidesTutorialArrow.Left, 150f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level4_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Left), false, false, 1f);
        StopObserve("JuiceReady");
    }

    private void RemoveFromInventory(Notification notification)
    {
        countRemovedFromInventory++;

        // The first removal closes three blenders, opens the four juicer trays and waits for
        // JuiceReady.
        if (countRemovedFromInventory.Equals(1))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender01");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender02");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender03");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray01");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray02");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray03");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray04");
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("Juicer1"), SidesTutorialArrow.Bot, 0f);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level4_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            StartObserve("JuiceReady");
        }
        else if (countRemovedFromInventory.Equals(2))
        {
            // The second removal clears the arrow, hides the Freezer and the hint, and waits for
            // the freezer to finish. Removals are no longer counted after this.
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Freezer");
            LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
            StartObserve("FreezerEndWork");
            StopObserve("RemoveFromInventory");
        }
    }

    private void FreezerEndWork(Notification notification)
    {
        // Reopens the Freezer and points at the cached table. This handler does not stop observing
        // FreezerEndWork, so it runs again on each such notification.
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Freezer");
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cachedTable, SidesTutorialArrow.Right, 250f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level4_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), false, false, 1f);
        StartObserve("OnOrderCompleted");
    }

    private void OnOrderCompleted(Notification notification)
    {
        // Sets the timer back to locked, after the third add had unlocked it, and then stops the
        // tutorial.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        StopTutorial();
    }
}
