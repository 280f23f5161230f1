/*
 * Runs the second tutorial level as one linear chain: a client appears, the menu is given, the
 * order is cooked at the bar and taken from the tray, an item is taken from a pipe, the order is
 * served, and a last hint points at the trash bin. Each handler shows a localized hint and arrow
 * and switches on only the prop needed next. It then observes the next notification and stops
 * observing its own, so each step runs once and in order. The single client table is cached on
 * arrival and made clickable only while the player must act on it.
 */
using UnityEngine;
using RENDATIA;

public class TutorialImplementation02 : TutorialImplementation
{
	InteractiveObject cacheTable;

	/// <summary>
	/// Setup switches all objects off, observes client arrivals and keeps clients from leaving.
	/// </summary>
	public override void Launch()
	{
		base.Launch();
		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
		StartObserve("OnClientAppear");
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
	}
	/// <summary>
	/// Unity calls Start itself, so the same setup also runs then, whether or not Launch was
	/// called.
	/// </summary>
	void Start()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
		StartObserve("OnClientAppear");
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
	}

	void OnClientAppear(Notification notification)
	{
		// The table arrives as notification data and stays cached for the later steps.
		cacheTable = (InteractiveObject)notification.data;
		cacheTable.CanClick = true;

		// The timer stays locked until the order is served.
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable.gameObject.transform.position, SidesTutorialArrow.Bot, 100f);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level2_hint1"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

		StartObserve("OnMenuGived");

		StopObserve("OnClientAppear");
	}

	void OnMenuGived()
	{
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
		LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

		cacheTable.CanClick = false;

		StartObserve("OnOrderAppear");
		StopObserve("OnMenuGived");
	}

	void OnOrderAppear(Notification notification)
	{
		// Every order is handled the same way, because the ingredient is not checked.
		SendEventRotateArrow("Plate01", 150f, SidesTutorialArrow.Bot);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level2_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Plate01");
		StartObserve("OnBarOrder");
		StartObserve("OnBarStartCooking");
		StopObserve("OnOrderAppear");
	}

	void AddToInventory(Notification notification)
	{
		// Runs once after the tray item is taken, since AddToInventory is observed only from
		// OnBarOrderComplete and is stopped here.
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "BreadPipe1");
		SendEventRotateArrow("BreadPipe1", 150f, SidesTutorialArrow.Bot);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level2_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
		StartObserve("OnInventoryUpdate");
		StopObserve("AddToInventory");
	}

	void OnInventoryUpdate(Notification notification)
	{
		// Any inventory change ends the pickup step, switches the pipe off and re-enables the
		// table for serving.
		cacheTable.CanClick = true;
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "BreadPipe1");
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable.gameObject, SidesTutorialArrow.Bot, 100f);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level2_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

		StartObserve("OnOrderCompleted");
		StopObserve("OnInventoryUpdate");
	}

	void OnBarStartCooking(Notification notification)
	{
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
		LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

		StartObserve("OnBarOrderComplete");
		StopObserve("OnBarStartCooking");
	}

	void OnBarOrderComplete(Notification notification)
	{
		SendEventRotateArrow("BarTray01", 150f, SidesTutorialArrow.Bot);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level2_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "BarTray01");


		StopObserve("OnBarOrderComplete");
		StartObserve("AddToInventory");
	}

	void OnOrderCompleted(Notification notification)
	{
		// The timer unlocks, and StopTutorial is passed to this last hint as one of its callbacks,
		// so the tutorial's end is tied to that hint rather than to this handler.
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Trashbin");
		SendEventRotateArrow("Trashbin", 150f, SidesTutorialArrow.Left);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint7"), true, null, null, StopTutorial, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Left), true, true, 7f);
	}
}
