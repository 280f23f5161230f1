/// <summary>
/// Scripted tutorials for several game levels, each a TutorialImplementation subclass that moves
/// forward step by step as game notifications arrive. A step subscribes with StartObserve to a
/// notification name that matches one of its handler methods, reacts to it, and usually calls
/// StopObserve so that it runs only once. Steps toggle scene objects by posting
/// SetActiveAllObjects, TurnOnObject and TurnOffObject through NotificationCenter, point the
/// tutorial arrow, and show localized hint panels whose callbacks chain to the next step. They also
/// hold LevelLoopManager flags such as TimerIsUnlock off while the player is guided, and each
/// script ends by reaching StopTutorial.
/// </summary>
public class TutorialImplementation12 : TutorialImplementation
{
    public override void Launch()
    {
        base.Launch();
        // Nothing visible happens at launch; the tutorial waits for the first client before it
        // starts.
        StartObserve("OnClientAppear");
    }

    /// <summary>
    /// Runs for the first client only, because it stops its own observation at the end.
    /// </summary>
    void OnClientAppear(Notification _notification)
    {
        // Freezes the level loop while the hints run: the client cannot leave, the timer stays
        // locked and orders stay closed.
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;

        // Asks every listener to deactivate its object, so that later TurnOnObject posts can
        // enable only the object the player should use next.
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        // OnPanelHintAfterClose01 is handed to the panel as a callback, so the next step starts
        // from the hint rather than from a game notification.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level11_hint1"), true, null, OnPanelHintAfterClose01, null, true, true, 7);
        // Without this line, every later client arrival would reset the flags and show the first
        // hint again.
        StopObserve("OnClientAppear");
    }

    void OnPanelHintAfterClose01()
    {
        // Returns early when IsWork is false, so a hint callback that arrives after the tutorial
        // has stopped changes nothing.
        if (!IsWork)
            return;

        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
        // The arrow and the hint both use the Top side, so the hint sits on the same side of the
        // fruit bin as the arrow.
        SendEventRotateArrow("Fruitbin1", 150, SidesTutorialArrow.Top);

        // The offset passed to GetPositionPanelHint uses only the panel's z size for a Top
        // placement, while Left and Right placements elsewhere use its x size.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level11_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
        // The step ends here and only continues once AddToInventory fires.
        StartObserve("AddToInventory");
    }

    void AddToInventory(Notification _notification)
    {
        // Moves the highlight from the fruit bin to the photozone: the photozone is enabled and
        // the bin is disabled, with a longer arrow distance (450) pointing from the left.
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Photozone");

        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Fruitbin1");
        SendEventRotateArrow("Photozone", 450, SidesTutorialArrow.Left);

        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level11_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Left), false, false, 1f);
        // Two listeners run in parallel. OnClientSnapshoted fires once and leads to the end of the
        // tutorial, and OnOrderCompleted only tidies the hint and arrow.
        StartObserve("OnClientSnapshoted");
        StartObserve("OnOrderCompleted");
        // Stopped so that picking up later items does not repeat the photozone step.
        StopObserve("AddToInventory");
    }

    /// <summary>
    /// This handler never calls StopObserve, so it repeats on every OnOrderCompleted notification
    /// for as long as the tutorial observes it.
    /// </summary>
    void OnOrderCompleted(Notification _notification)
    {
        LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
        // SetArrow is called here with no arguments, unlike the targeted calls elsewhere in this
        // file.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
    }

    void OnClientSnapshoted(Notification _notification)
    {
        // The final hint's callback, OnPanelHintAfterClose02, is what ends the tutorial.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level11_hint4"), true, null, OnPanelHintAfterClose02, null, true, true, 7f);
        StopObserve("OnClientSnapshoted");
    }

    void OnPanelHintAfterClose02()
    {
        // Same IsWork guard as OnPanelHintAfterClose01, so StopTutorial is reached only while the
        // tutorial is still working.
        if (!IsWork)
            return;

        StopTutorial();
    }
}

/// <summary>
/// Single-step tutorial. Launch hides all objects, points the arrow at Firework, and shows one hint
/// above it whose callback is StopTutorial itself, with no IsWork check in between.
/// </summary>
public class TutorialImplementation14 : TutorialImplementation
{
    public override void Launch()
    {
        base.Launch();

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        SendEventRotateArrow("Firework", 150, SidesTutorialArrow.Top);
        // The hint offset uses the panel's z size for a Top placement, matching the arrow's side.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level14_hint1"), true, null, StopTutorial, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), true, true, 7f);
    }
}

/// <summary>
/// Waits for both a client and an order, then points at the client's table with one hint whose
/// callback ends the tutorial.
/// </summary>
public class TutorialImplementation17 : TutorialImplementation
{
    public override void Launch()
    {
        base.Launch();
        StartObserve("OnOrderAppear");
        // Both observations are started together; the arrow in OnOrderAppear needs cacheTable,
        // which only OnClientAppear sets.
        StartObserve("OnClientAppear");
    }

    /// <summary>
    /// Set from the notification data in OnClientAppear. If OnOrderAppear fires first, it is still
    /// null when passed to SetArrow.
    /// </summary>
    UnityEngine.GameObject cacheTable;

    void OnClientAppear(Notification _notification)
    {
        // Only the timer is locked here; CanClientLeave and OrderIsOpen are left as they are.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        // The notification data must be an InteractiveObject, otherwise the cast throws an
        // InvalidCastException.
        cacheTable = ((InteractiveObject)_notification.data).gameObject;
        StopObserve("OnClientAppear");
    }

    void OnOrderAppear(Notification _notification)
    {
        // Points at the cached table from the right at distance 220, and the hint below is placed
        // on the same side using the panel's x size.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable, SidesTutorialArrow.Right, 220);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level9_hint1"), true, null, null, OnPanelHintAfterClose01, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Right), true, true, 7f);
        StopObserve("OnOrderAppear");
    }

    /// <summary>
    /// Guarded by IsWork so that a late callback cannot stop a tutorial that is no longer working.
    /// </summary>
    void OnPanelHintAfterClose01()
    {
        if (!IsWork)
            return;

        StopTutorial();
    }
}

/// <summary>
/// Guided juice tutorial with up to three clients and orders, where counters decide which step each
/// notification triggers. The first order walks through fruit, blender and juicer trays. The second
/// walks through the same steps and, when the order is iced juice, continues to the freezer. The
/// third order's hint ends the tutorial.
/// </summary>
public class TutorialImplementation21 : TutorialImplementation
{
    /// <summary>
    /// Notification counters. Handlers branch only on the values 1, 2 and 3, so from the fourth
    /// notification on, the counter keeps growing but no branch runs.
    /// </summary>
    int countAppearClients = 0, countMenuGived = 0, countOrdersAppear = 0, countOrdersComplete = 0;
    /// <summary>
    /// InteractiveObjects of the first three clients, stored in arrival order. cacheSushi is the
    /// arrow target and is made clickable in the juice steps, and cacheSushiWrapped is targeted
    /// after the freezer step.
    /// </summary>
    InteractiveObject cacheSushi, cacheSushiWrapped, cacheTwoFood;
    /// <summary>
    /// Ingredient name of the most recent order. AddToInventory compares it with "004_Juice01" or
    /// "007_juice01_ice" to choose between the plain-juice and iced-juice paths.
    /// </summary>
    string orderName;

    public override void Launch()
    {
        base.Launch();

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        // Opening hint with no callback; the flow only advances through the observed
        // notifications.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level42_hint6"), true, null, null, null, true, true, 7);
        StartObserve("OnClientAppear");
        StartObserve("OnOrderAppear");
    }

    void OnClientAppear(Notification _notification)
    {
        // Every client arrival locks the level loop again. OnOrderCompletedClientReturn reopens
        // orders and unlocks the timer after the first and second completions.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;

        countAppearClients++;

        // Example: the first client is cached in cacheSushi, the second in cacheSushiWrapped and
        // the third in cacheTwoFood. A fourth client still locks the flags and increments the
        // counter but is not cached.
        if (countAppearClients == 1)
        {
            cacheSushi = (InteractiveObject)_notification.data;
            cacheSushi.CanClick = true;
            StartObserve("OnOrderAppear");
            // From the first client on, completed orders are counted in
            // OnOrderCompletedClientReturn.
            StartObserve("OnOrderCompletedClientReturn");
        }
        if (countAppearClients == 2)
        {
            cacheSushiWrapped = (InteractiveObject)_notification.data;
            cacheSushiWrapped.CanClick = true;

        }
        if (countAppearClients == 3)
        {
            cacheTwoFood = (InteractiveObject)_notification.data;
            cacheTwoFood.CanClick = true;
        }
    }

    void OnOrderAppear(Notification _notification)
    {
        countOrdersAppear++;
        // Overwritten before the count checks, so the juice branches in AddToInventory always see
        // the latest order.
        orderName = ((ClientOrder)_notification.data).ingredient.Name;
        // Example: the first order leads to OnPanelHintAfterClose01, the second to
        // OnPanelHintAfterClose02 with a different hint text, and the third to
        // OnPanelHintAfterClose03, which stops the tutorial.
        if (countOrdersAppear == 1)
        {
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level22_hint1"), true, null, OnPanelHintAfterClose01, null, true, true, 7);
        }
        if (countOrdersAppear == 2)
        {
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level42_hint8"), true, null, OnPanelHintAfterClose02, null, true, true, 7);
        }
        if (countOrdersAppear == 3)
        {
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level9_hint1"), true, null, OnPanelHintAfterClose03, null, true, true, 7);
        }
    }

    void OnPanelHintAfterClose01()
    {
        // Hides everything again and enables only the fruit bin, so each order's walkthrough
        // starts from the same scene state.
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
        SendEventRotateArrow("Fruitbin1", 150, SidesTutorialArrow.Top);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level41_hint1"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
        // AddToInventory is never stopped in this class, so it keeps handling every later pickup.
        StartObserve("AddToInventory");
    }

    void OnPanelHintAfterClose02()
    {
        // Repeats the steps of OnPanelHintAfterClose01 for the second order.
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
        SendEventRotateArrow("Fruitbin1", 150, SidesTutorialArrow.Top);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level41_hint1"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
        StartObserve("AddToInventory");
    }

    void OnPanelHintAfterClose03()
    {
        StopTutorial();
    }

    void AddToInventory(Notification _notification)
    {
        // The ifs below are independent, so a single pickup is checked against every branch. A
        // fruit pickup starts the blender step.
        if (((Ingredient)_notification.data).Name.Equals("001_Fruit01"))
        {
            SendEventRotateArrow("Blender01", 150, SidesTutorialArrow.Top);

            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Fruitbin1");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender01");

            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level42_hint1"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Left), false, false, 1f);
            // JuiceReady enables the trays once the blender produces juice.
            StartObserve("JuiceReady");
        }



        // Plain juice order: once juice is picked up, the trays go dark and the arrow moves to the
        // first client's object, found by NameObject.
        if (((Ingredient)_notification.data).Name.Equals("004_Juice01") && orderName == "004_Juice01")
        {
            TurnOffJuicerTrays();

            SendEventRotateArrow(cacheSushi.NameObject, 150, SidesTutorialArrow.Right);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_basketball_hint1_desktop"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Right), false, false, 1f);
        }


        // Iced order: picking up juice leads to the freezer instead. The arrow targets the object
        // found by the name TargetArrowPointFreezer, and JuiceReady is stopped because the trays
        // are no longer needed.
        if (((Ingredient)_notification.data).Name.Equals("004_Juice01") && orderName == "007_juice01_ice")
        {
            TurnOffJuicerTrays();

            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(UnityEngine.GameObject.Find("TargetArrowPointFreezer"), SidesTutorialArrow.Left, 250);
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Freezer");
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level42_hint11"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Left), false, false, 1f);
            StartObserve("FreezerEndWork");
            StopObserve("JuiceReady");
        }
        // Once the iced juice is in the inventory, the second client can be clicked to serve it.
        if (((Ingredient)_notification.data).Name.Equals("007_juice01_ice"))
        {
            cacheSushiWrapped.CanClick = true;
        }
    }

    /// <summary>
    /// Counterpart of the TurnOnObject posts in JuiceReady. It disables all four juicer trays once
    /// the juice has been taken.
    /// </summary>
    void TurnOffJuicerTrays()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray01");
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray02");
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray03");
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray04");
    }

    void JuiceReady(Notification _notification)
    {
        // Reacts only to 004_Juice01. Any other ingredient leaves this observation active, so a
        // later juice can still trigger it.
        if (((Ingredient)_notification.data).Name.Equals("004_Juice01"))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray01");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray02");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray03");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray04");

            // The first client becomes clickable as soon as juice is ready, before it is picked
            // up.
            cacheSushi.CanClick = true;

            SendEventRotateArrow("JuicerTray03", 200, SidesTutorialArrow.Top);
            // Placed below the tray: the z offset is the panel's z size plus 50, with the Bot
            // side.
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_basketball_hint1_phone"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z + 50), SidesTutorialArrow.Bot), false, false, 1f);
            StopObserve("JuiceReady");
        }
    }

    void FreezerEndWork(Notification _notification)
    {
        // Posts TurnOnObject for the freezer again after it finishes, then moves the arrow to the
        // second client from the right.
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Freezer");

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheSushiWrapped.gameObject, SidesTutorialArrow.Right, 250);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level42_hint13"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Right), false, false, 1f);
        StartObserve("OnOrderCompleted");
    }

    void OnOrderCompletedClientReturn(Notification _notification)
    {
        // The first and second completions each clear the arrow, close the hint, reopen orders and
        // unlock the timer. From the third completion on, nothing happens.
        countOrdersComplete++;
        if (countOrdersComplete == 1)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
            LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        }
        if (countOrdersComplete == 2)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
            LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        }
    }
}

/// <summary>
/// Same flow and state as TutorialImplementation21, differing in the hint text keys and in the
/// freezer arrow distance (150 instead of 250).
/// </summary>
public class TutorialImplementation41 : TutorialImplementation
{
    /// <summary>
    /// Counters used as in TutorialImplementation21: branches run only for the values 1, 2 and 3.
    /// </summary>
    int countAppearClients = 0, countMenuGived = 0, countOrdersAppear = 0, countOrdersComplete = 0;
    InteractiveObject cacheSushi, cacheSushiWrapped, cacheTwoFood;
    string orderName;

    public override void Launch()
    {
        base.Launch();

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level42_hint6"), true, null, null, null, true, true, 7);
        StartObserve("OnClientAppear");
        StartObserve("OnOrderAppear");
    }

    void OnClientAppear(Notification _notification)
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;

        countAppearClients++;

        // Arrival order decides the cache: the first client goes to cacheSushi, the second to
        // cacheSushiWrapped and the third to cacheTwoFood.
        if (countAppearClients == 1)
        {
            cacheSushi = (InteractiveObject)_notification.data;
            cacheSushi.CanClick = true;
            StartObserve("OnOrderAppear");
            StartObserve("OnOrderCompletedClientReturn");
        }
        if (countAppearClients == 2)
        {
            cacheSushiWrapped = (InteractiveObject)_notification.data;
            cacheSushiWrapped.CanClick = true;

        }
        if (countAppearClients == 3)
        {
            cacheTwoFood = (InteractiveObject)_notification.data;
            cacheTwoFood.CanClick = true;
        }
    }

    void OnOrderAppear(Notification _notification)
    {
        countOrdersAppear++;
        // Must be set before the count checks so that AddToInventory compares pickups with the
        // current order.
        orderName = ((ClientOrder)_notification.data).ingredient.Name;
        if (countOrdersAppear == 1)
        {
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level43_hint1"), true, null, OnPanelHintAfterClose01, null, true, true, 7);
        }
        if (countOrdersAppear == 2)
        {
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level43_hint6"), true, null, OnPanelHintAfterClose02, null, true, true, 7);
        }
        if (countOrdersAppear == 3)
        {
            // The third order's hint leads to OnPanelHintAfterClose03, which stops the tutorial.
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level9_hint2"), true, null, OnPanelHintAfterClose03, null, true, true, 7);
        }
    }

    void OnPanelHintAfterClose01()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
        SendEventRotateArrow("Fruitbin1", 150, SidesTutorialArrow.Top);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level43_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
        StartObserve("AddToInventory");
    }

    void OnPanelHintAfterClose02()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
        SendEventRotateArrow("Fruitbin1", 150, SidesTutorialArrow.Top);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level43_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
        StartObserve("AddToInventory");
    }

    void OnPanelHintAfterClose03()
    {
        StopTutorial();
    }

    void AddToInventory(Notification _notification)
    {
        // Fruit pickup moves the player on to the blender and starts waiting for JuiceReady.
        if (((Ingredient)_notification.data).Name.Equals("001_Fruit01"))
        {
            SendEventRotateArrow("Blender01", 150, SidesTutorialArrow.Top);

            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Fruitbin1");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender01");

            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level43_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Left), false, false, 1f);
            StartObserve("JuiceReady");
        }



        // Plain-juice order: after juice is picked up, the trays are turned off and the arrow
        // points at the first client.
        if (((Ingredient)_notification.data).Name.Equals("004_Juice01") && orderName == "004_Juice01")
        {
            TurnOffJuicerTrays();

            SendEventRotateArrow(cacheSushi.NameObject, 150, SidesTutorialArrow.Right);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level43_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Right), false, false, 1f);
        }


        // Iced order: the juice is routed to the freezer, and JuiceReady is stopped here.
        if (((Ingredient)_notification.data).Name.Equals("004_Juice01") && orderName == "007_juice01_ice")
        {
            TurnOffJuicerTrays();

            // The freezer arrow is drawn at distance 150 here, against 250 in
            // TutorialImplementation21.
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(UnityEngine.GameObject.Find("TargetArrowPointFreezer"), SidesTutorialArrow.Left, 150);
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Freezer");
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level43_hint9"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Left), false, false, 1f);
            StartObserve("FreezerEndWork");
            StopObserve("JuiceReady");
        }
        // Picking up the iced juice makes the second client clickable.
        if (((Ingredient)_notification.data).Name.Equals("007_juice01_ice"))
        {
            cacheSushiWrapped.CanClick = true;
        }
    }

    void TurnOffJuicerTrays()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray01");
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray02");
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray03");
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray04");
    }

    void JuiceReady(Notification _notification)
    {
        // Only 004_Juice01 enables the trays and ends this observation; other ingredients leave it
        // waiting.
        if (((Ingredient)_notification.data).Name.Equals("004_Juice01"))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray01");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray02");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray03");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray04");

            cacheSushi.CanClick = true;

            SendEventRotateArrow("JuicerTray03", 200, SidesTutorialArrow.Top);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level43_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z + 50), SidesTutorialArrow.Bot), false, false, 1f);
            StopObserve("JuiceReady");
        }
    }

    void FreezerEndWork(Notification _notification)
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Freezer");

        // After the freezer finishes, the arrow and hint move to the second client, on the right.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheSushiWrapped.gameObject, SidesTutorialArrow.Right, 250);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level43_hint11"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new UnityEngine.Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Right), false, false, 1f);
        StartObserve("OnOrderCompleted");
    }

    void OnOrderCompletedClientReturn(Notification _notification)
    {
        // As in TutorialImplementation21, only the first two completions reopen orders and unlock
        // the timer.
        countOrdersComplete++;
        if (countOrdersComplete == 1)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
            LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        }
        if (countOrdersComplete == 2)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
            LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        }
    }
}

/// <summary>
/// Declares no members of its own, so it behaves exactly as its base TutorialImplementation.
/// </summary>
public class TutorialImplementationBasketball : TutorialImplementation
{
}
