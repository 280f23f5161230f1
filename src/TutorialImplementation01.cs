/*
 * Drives the first tutorial level as a chain of notification-driven steps. Each handler reacts to
 * one game event, shows a localized hint and an arrow, and enables or disables the tables and
 * props the player must touch. It then starts observing the next event, usually stopping its own.
 * The three clients are told apart only by arrival order, and their tables are cached for later
 * steps. The current order name decides which branch the inventory handler takes, and flags carry
 * progress between handlers: the fruit client's prompt waits for the coin to be taken, and the
 * tutorial ends either when the sauce order completes or when the coin is taken after the meat
 * order is done.
 */
using UnityEngine;
using System.Collections;
using RENDATIA;
using System.Collections.Generic;

public class TutorialImplementation01 : TutorialImplementation
{
	/// <summary>
	/// Counts OnClientAppear calls; the values 1, 2 and 3 pick which table field is filled, and any
	/// later call only relocks the timer.
	/// </summary>
	int countClientsAppear;
	/// <summary>
	/// Counts OnMenuGived calls the same way; the third call stops observing menu events.
	/// </summary>
	int countMenuGived;
	int countClientPay;
	bool meatIsReady;
	/// <summary>
	/// Set on the first OnClientPay call, so its prompt runs once.
	/// </summary>
	bool clientIsPay;
	/// <summary>
	/// Set when the sauce order completes; while it is true, OnTakePayment skips its payment step.
	/// </summary>
	bool takedPayment;
	/// <summary>
	/// Set by the first coin drop, so later drops do nothing; once it is true, pay and payment
	/// events unlock the timer.
	/// </summary>
	bool onCoinDropped;
	/// <summary>
	/// Guards OnCoinTaked so its step runs only once.
	/// </summary>
	bool onCoinTaked;
	/// <summary>
	/// Gate for OnClientAppearFruitWait, set only in OnCoinTaked, so the second client's table
	/// stays inactive until the coin is taken.
	/// </summary>
	bool meatSauceOrderComplete;
	/// <summary>
	/// Set when the meat order completes; OnCoinTaked ends the tutorial only if it is already true.
	/// </summary>
	bool fruitOrderComplete;
	/// <summary>
	/// Tables of the first, second and third clients, taken from OnClientAppear notification data;
	/// handlers that use them assume that client has already appeared.
	/// </summary>
	InteractiveObject cacheTableMeat;
	InteractiveObject cacheTableFruit;
	InteractiveObject cacheTableMeatSauce;
	/// <summary>
	/// Ingredient name of the last order seen by OnOrderAppear; AddToInventory uses it to tell
	/// whether picked meat is for the plain order or the sauce order.
	/// </summary>
	string _currentOrder;

	#region Launch

	/// <summary>
	/// Clients are kept from leaving for the whole tutorial, since nothing in this class sets
	/// CanClientLeave back.
	/// </summary>
	public override void Launch()
	{
		base.Launch();
		StartObserve("OnLevelStart");
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
	}

	#endregion

	#region OnLevelStart

	/// <summary>
	/// Freezes the level (no ending, no orders, timer locked, all objects switched off) until the
	/// intro hint closes; inventory observation starts here, ahead of any order.
	/// </summary>
	void OnLevelStart(Notification notification)
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = false;
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;

		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);


		// The close callback passed here is what unlocks the timer and opens orders.
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint1"), true, null, OnLevelStart_OnPanelHintAfterClose, null, true, true, 7f);
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;

		StopObserve("OnLevelStart");

		// следующий этап
		StartObserve("AddToInventory");
	}

	void OnLevelStart_OnPanelHintAfterClose()
	{
		// The hint can close after the tutorial has stopped; without this check a finished
		// tutorial would still reopen orders and subscribe to client arrivals.
		if (!IsWork)
			return;

		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
		StartObserve("OnClientAppear");
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
	}

	#endregion

	#region OnClientAppear

	void OnClientAppear(Notification notification)
	{
		countClientsAppear++;
		if (countClientsAppear == 1)
		{
			// The notification's data is the arriving client's table.
			cacheTableMeat = (InteractiveObject)notification.data;
			cacheTableMeat.CanClick = true;

			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableMeat.gameObject.transform.position, SidesTutorialArrow.Bot, 100f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(500f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Right), false, false, 1f);
			StartObserve("OnMenuGived");
		}
		else if (countClientsAppear == 2)
		{
			cacheTableFruit = (InteractiveObject)notification.data;
			// The second client's prompt is deferred until the coroutine below releases it.
			StartCoroutine(OnClientAppearFruitWait());
		}
		else if (countClientsAppear == 3)
		{
			cacheTableMeatSauce = (InteractiveObject)notification.data;
		}
		// Every appearance locks the timer, including any past the third.
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
	}

	IEnumerator OnClientAppearFruitWait()
	{
		// Polls each frame until no hint panel is open or opening and the coin has been taken, so
		// this prompt cannot cut into earlier steps.
		while (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint") || !meatSauceOrderComplete)
		{
			yield return null;
		}
		cacheTableFruit.CanClick = true;

		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableFruit.gameObject.transform.position, SidesTutorialArrow.Bot, 100f);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
	}

	#endregion

	#region OnMenuGived

	void OnMenuGived()
	{
		// Assumes menus are given in the order clients arrived; each call clears the arrow and
		// hint and disables that client's table again.
		countMenuGived++;
		if (countMenuGived == 1)
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
			LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

			cacheTableMeat.CanClick = false;

			// следующий этап
			StartObserve("OnOrderAppear");
		}
		else if (countMenuGived == 2)
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
			LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

			cacheTableFruit.CanClick = false;
			// больше никакого этапа нету
		}
		else if(countMenuGived == 3)
		{
			// Observation stops after the third menu, so any later menu event is ignored.
			StopObserve("OnMenuGived");
			Debug.Log("OnMenuGived");
			cacheTableMeatSauce.CanClick = false;
		}
	}

	#endregion

	#region OnOrderAppear

	void OnOrderAppear(Notification notification)
	{
		Debug.Log(((ClientOrder)notification.data).ingredient.Name);
		// Stored before branching; an order with any other name only updates this field.
		_currentOrder = ((ClientOrder)notification.data).ingredient.Name;
		if (((ClientOrder)notification.data).ingredient.Name.Equals("001_Fruit01"))
		{
			// Only the fruit bin is switched on, so fruit is the only thing the player can take.
			SendEventRotateArrow("Fruitbin1", 150f, SidesTutorialArrow.Top);
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
		}
		else if (((ClientOrder)notification.data).ingredient.Name.Equals("010_Meat01"))
		{
			SendEventRotateArrow("Plate01", 150f, SidesTutorialArrow.Bot);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Plate01");
			// Both bar events are observed from here; OnBarStartCooking picks up the next step.
			StartObserve("OnBarOrder");
			StartObserve("OnBarStartCooking");
		}
		else if (((ClientOrder)notification.data).ingredient.Name.Equals("014_Meat01_Souse01"))
		{
			// The sauce order first shows an intro hint, and the plate steps wait in
			// AfterPanelClose until it closes.
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level21_hint2"), true, null, AfterPanelClose, null, true, true, 7f);
		}
	}
	/// <summary>
	/// Repeats the meat branch of OnOrderAppear for the sauce order, run only after the sauce intro
	/// hint closes.
	/// </summary>
	void AfterPanelClose()
	{
		SendEventRotateArrow("Plate01", 150f, SidesTutorialArrow.Bot);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level21_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Plate01");
		StartObserve("OnBarOrder");
		StartObserve("OnBarStartCooking");
	}
	#endregion

	#region Inventory

	void AddToInventory(Notification notification)
	{
		// Branches on the picked ingredient; for meat it also checks _currentOrder, because the
		// same meat serves both the plain order and, with sauce added, the sauce order.
		if (((Ingredient)notification.data).Name.Equals("001_Fruit01"))
		{
			// Fruit picked: the bin goes off, and cacheTableMeat becomes the clickable target.
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Fruitbin1");
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableMeat.gameObject, SidesTutorialArrow.Bot, 100f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

			StartObserve("OnOrderCompleted");
			cacheTableMeat.CanClick = true;
		}
		else if (((Ingredient)notification.data).Name.Equals("010_Meat01"))
		{
			if (_currentOrder == "010_Meat01")
			{
				// Plain meat order: the hint is replaced, the arrow moves to cacheTableFruit,
				// which becomes clickable, and the bar tray is switched off.
				LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

				LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableFruit.gameObject, SidesTutorialArrow.Bot, 100f);
				LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

				StartObserve("OnOrderCompleted");
				cacheTableFruit.CanClick = true;

				NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "BarTray01");
			}
			else if (_currentOrder == "014_Meat01_Souse01")
			{
				// Sauce order: the meat still needs sauce, so the sauce pipe is switched on and
				// pointed at instead of a table.
				LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

				SendEventRotateArrow("SaucePipe01", 150f, SidesTutorialArrow.Bot);
				NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "SaucePipe01");
				LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level21_hint7"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

				StartObserve("OnOrderCompleted");
				cacheTableMeatSauce.CanClick = true;

				NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "BarTray01");
			}
		}
		else if (((Ingredient)notification.data).Name.Equals("014_Meat01_Souse01"))
		{
			// Sauced meat picked: the pipe goes off, and the sauce client's table becomes the
			// target.
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "SaucePipe01");
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableMeatSauce.gameObject, SidesTutorialArrow.Bot, 100f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level21_hint8"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

			StartObserve("OnOrderCompleted");
			cacheTableMeatSauce.CanClick = true;
		}
	}

	#endregion

	#region OnBarStartCooking

	void OnBarStartCooking(Notification notification)
	{
		// Only meat starting to cook advances this step; other ingredients leave it waiting.
		if (((Ingredient)notification.data).Name.Equals("010_Meat01"))
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Plate01");
			// This hint stays up while the meat cooks and is closed in OnBarOrderComplete.
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint9"), false, null, null, null, false, true, 7f);

			StartObserve("OnBarOrderComplete");
			StopObserve("OnBarStartCooking");
		}
	}

	#endregion

	#region OnBarOrderComplete

	void OnBarOrderComplete(Notification notification)
	{
		if (((Ingredient)notification.data).Name.Equals("010_Meat01"))
		{
			LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
			meatIsReady = true;
			// The hint was just closed, so the next one is shown from a coroutine once the panel
			// is fully gone.
			StartCoroutine(OnBarOrderComplete_WaitOpenPanel());
			StopObserve("OnBarOrderComplete");
		}
	}

	
	IEnumerator OnBarOrderComplete_WaitOpenPanel()
	{
		// Checks once per frame; the body below runs a single time.
		while (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint"))
		{
			yield return null;
		}

		SendEventRotateArrow("BarTray01", 150f, SidesTutorialArrow.Bot);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level2_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "BarTray01");
		// cacheTableMeat becomes clickable again, and OnOrderCompleted is observed so that serving
		// the tray is detected.
		cacheTableMeat.CanClick = true;
		StartObserve("OnOrderCompleted");
	}

	#endregion

	#region OnOrderCompleted

	void OnOrderCompleted(Notification notification)
	{
		// Fruit or plain meat completion moves on to payment, while sauce completion ends the
		// tutorial directly.
		if (((ClientOrder)notification.data).ingredient.Name.Equals("001_Fruit01"))
		{
			StartObserve("OnClientPay");
			StopObserve("OnOrderCompleted");
		}
		else if (((ClientOrder)notification.data).ingredient.Name.Equals("010_Meat01"))
		{
			// Completing the meat order sets fruitOrderComplete, which OnCoinTaked reads to decide
			// whether to stop the tutorial.
			fruitOrderComplete = true;
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
			LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
			StartObserve("OnClientPay");
			StopObserve("OnOrderCompleted");
		}
		else if (((ClientOrder)notification.data).ingredient.Name.Equals("014_Meat01_Souse01"))
		{
			StopTutorial();
			// Set after StopTutorial, so any later OnTakePayment call skips its step.
			takedPayment = true;
		}
	}

	#endregion

	#region OnClientPay

	void OnClientPay(Notification notification)
	{
		// First payment: the arrow points at cacheTableMeat while the player waits to take the
		// money.
		if (!clientIsPay)
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableMeat.gameObject, SidesTutorialArrow.Bot, 100f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint10"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
			StartObserve("OnTakePayment");
			clientIsPay = true;
			StopObserve("OnClientPay");
		}
		// Once a coin has dropped, any pay event unlocks the timer.
		if (onCoinDropped)
		{
			LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
		}
	}

	#endregion

	#region OnTakePayment

	void OnTakePayment(Notification notification)
	{
		if (!takedPayment)
		{
			cacheTableMeat.CanClick = false;
			// Loot taking stays blocked until OnCoinDropped allows it again.
			LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot = false;
			StartObserve("OnCoinDropped");
			StopObserve("OnTakePayment");
		}
		if (onCoinDropped)
		{
			LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
		}
	}

	#endregion

	#region OnCoinDropped

	void OnCoinDropped(Notification notification)
	{
		if (!onCoinDropped)
		{
			LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot = true;
			// The dropped coin object arrives as notification data; the hint is placed to its
			// right, offset by the hint's width.
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow((GameObject)notification.data, SidesTutorialArrow.Right, 150f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint11"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), false, false, 1f);
			StartObserve("OnCoinTaked");
			onCoinDropped = true;
		}
	}

	#endregion

	#region OnCoinTaked

	void OnCoinTaked(Notification notification)
	{
		if (onCoinTaked)
		{
			return;
		}

		StopObserve("OnCoinTaked");
		// This flag releases OnClientAppearFruitWait, so the second client's prompt can only
		// follow the coin pickup.
		meatSauceOrderComplete = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
		LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
		// The tutorial ends here only if the meat order already completed; otherwise it ends when
		// the sauce order completes.
		if (fruitOrderComplete)
		{
			StopTutorial();
		}
		onCoinTaked = true;
	}

	#endregion
}
