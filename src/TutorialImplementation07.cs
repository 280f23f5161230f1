/*
 * Guides a round of three menu tables followed by a juice order, using counters over repeated
 * notifications to decide when each step begins. The first three client appearances cache their
 * tables, make them clickable, point at their average position and start watching menu handouts. A
 * fourth client's table is kept for the juice. Order appearances unlock the tables on the third
 * order, and a juice order shows a hint whose close callback starts the fruit, blender and tray
 * steps. Completed orders are counted: the third reopens the level loop and the fourth stops the
 * tutorial. The cached tables are null until their client has appeared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class TutorialImplementation07 : TutorialImplementation
{
    /// <summary>
    /// Counts OnClientAppear notifications. 1 to 3 fill cacheTable1 to cacheTable3; 4 fills
    /// cacheTableJuice and ends observation.
    /// </summary>
    private int countAppearClients;

    /// <summary>
    /// Counts menu handouts. The third shows the task-box hint, and the fourth stops observing.
    /// </summary>
    private int countMenuGived;

    /// <summary>
    /// Counts order appearances; only the value 3 starts the fruit-bin step.
    /// </summary>
    private int countOrdersAppear;

    /// <summary>
    /// Counts completed orders. 3 reopens the level loop and 4 ends the tutorial.
    /// </summary>
    private int countOrdersComplete;

    private InteractiveObject cacheTable1;

    private InteractiveObject cacheTable2;

    private InteractiveObject cacheTable3;

    /// <summary>
    /// Table of the fourth client. AddToInventory and JuiceReady read it, so a juice pickup before
    /// that client appears throws.
    /// </summary>
    private InteractiveObject cacheTableJuice;


    public override void Launch()
    {
        base.Launch();

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

        StartObserve("OnClientAppear");
        StartObserve("OnOrderAppear");
    }


    private void OnClientAppear(Notification notification)
    {
        countAppearClients++;

        if (countAppearClients == 1)
        {
            cacheTable1 = ((InteractiveObject)notification.data);
        }
        else if (countAppearClients == 2)
        {
            cacheTable2 = ((InteractiveObject)notification.data);
        }
        else if (countAppearClients == 3)
        {
            cacheTable3 = ((InteractiveObject)notification.data);

            // Makes the tables clickable only once all three are cached. Each one is locked again
            // in OnMenuGived when its menu is given.
            cacheTable1.CanClick = true;
            cacheTable2.CanClick = true;
            cacheTable3.CanClick = true;

            // Aims at the mean of the three table positions; for example, tables at x 0, 3 and 6
            // give x 3.
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GetAveragePosition(new List<GameObject>
            {
            cacheTable1.gameObject,
            cacheTable2.gameObject,
            cacheTable3.gameObject
            }), SidesTutorialArrow.Right, 200f);

            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level7_hint1"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), false, false, 1f);
            // Freezes the timer, order opening and client leaving until the third completed order.
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
            LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
            LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Trashbin");
            StartObserve("OnMenuGived");
        }

        // A separate if rather than part of the chain above, but counts 1 to 3 cannot equal 4, so
        // at most one branch runs per call.
        if (countAppearClients == 4)
        {
            cacheTableJuice = (InteractiveObject)notification.data;

            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;

            StopObserve("OnClientAppear");
        }
    }

    private void OnMenuGived(Notification notification)
    {
        countMenuGived++;
        ((InteractiveObject)notification.data).CanClick = false;

        if (countMenuGived == 3)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("BoxTasks"), SidesTutorialArrow.Top, 275f);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level7_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
        }

        if (countMenuGived == 4)
        {
            StopObserve("OnMenuGived");
        }
    }

    private void OnOrderAppear(Notification notification)
    {
        countOrdersAppear++;

        // The third order reopens all three tables and opens Fruitbin2. The hint is offset by the
        // panel's x size plus 200, with z 100, for the LeftBot side.
        if (countOrdersAppear == 3)
        {
            cacheTable1.CanClick = true;
            cacheTable2.CanClick = true;
            cacheTable3.CanClick = true;
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin2");
            SendEventRotateArrow("Fruitbin2", 150f, SidesTutorialArrow.Top);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level7_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x + 200f, 0f, 100f), SidesTutorialArrow.LeftBot), false, false, 1f);
            StartObserve("OnOrderCompletedClientReturn");
        }

        // Checked on every order, the third one included. A juice order locks the three tables and
        // shows a hint through the ShowPanelHint overload without a position; its callback is
        // AfterPanelClose.
        if (((ClientOrder)notification.data).ingredient.Name.Equals("004_Juice01"))
        {
            cacheTable1.CanClick = false;
            cacheTable2.CanClick = false;
            cacheTable3.CanClick = false;
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint1"), true, null, AfterPanelClose, null, true, true, 7f);
        }
    }

    private void AfterPanelClose()
    {
        // Hides everything, then turns on only Fruitbin1. Order appearances stop being observed
        // here, so countOrdersAppear no longer grows.
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
        SendEventRotateArrow("Fruitbin1", 150f, SidesTutorialArrow.Top);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
        StopObserve("OnOrderAppear");
        StartObserve("AddToInventory");
    }

    private void AddToInventory(Notification notification)
    {
        // Two separate name checks: fruit opens Blender01 and starts watching JuiceReady, and
        // juice points at the juice table. Other ingredients do nothing. Observation is not
        // stopped, so every matching pickup repeats its step.
        if (((Ingredient)notification.data).Name.Equals("001_Fruit01"))
        {
            SendEventRotateArrow("Blender01", 150f, SidesTutorialArrow.Top);
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender01");
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Left), false, false, 1f);
            StartObserve("JuiceReady");
        }
        if (((Ingredient)notification.data).Name.Equals("004_Juice01"))
        {
            SendEventRotateArrow(cacheTableJuice.NameObject, 150f, SidesTutorialArrow.Right);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), false, false, 1f);
        }
    }

    private void JuiceReady(Notification notification)
    {
        // Ignores every ingredient except 004_Juice01 and keeps observing until it arrives. Then
        // the trays and the juice table become clickable.
        if (((Ingredient)notification.data).Name.Equals("004_Juice01"))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray01");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray02");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray03");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray04");
            cacheTableJuice.CanClick = true;
            SendEventRotateArrow("JuicerTray03", 200f, SidesTutorialArrow.Top);
            // Lifts the hint by the panel's z size plus 50 for the Bot side.
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z + 50), SidesTutorialArrow.Bot), false, false, 1f);
            StopObserve("JuiceReady");
        }
    }

    private void OnOrderCompletedClientReturn(Notification notification)
    {
        ((InteractiveObject)notification.data).CanClick = false;
        countOrdersComplete++;

        if (countOrdersComplete == 3)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("TriggerButtonArtifact"), SidesTutorialArrow.Left, 225f);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint14"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Left), true, true, 7f);
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            LocalSingletonBehaviour<UIManagerGame>.I.MovePanelHint(Vector3.forward * 100f);
            // From the third completion on, orders and the timer run normally while the tutorial
            // waits for the fourth completion.
            LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
            Debug.Log("Timer is unlock = " + LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock);
            cacheTable1.CanClick = true;
            cacheTable2.CanClick = true;
            cacheTable3.CanClick = true;
        }

        if (countOrdersComplete == 4)
        {
            StopObserve("OnOrderCompletedClientReturn");
            StopTutorial();
        }
    }

    /// <summary>
    /// Sums the x, y and z of the objects' world positions and divides by the count. For example,
    /// (0,0,0), (2,0,4) and (4,0,2) give (2,0,2). An empty list divides the zero vector by 0, which
    /// yields NaN components.
    /// </summary>
    private Vector3 GetAveragePosition(List<GameObject> objects)
    {
        Vector3 sum = Vector3.zero;
        int count = objects.Count;

        for (int i = 0; i < count; i++)
        {
            sum.x += objects[i].transform.position.x;
            sum.y += objects[i].transform.position.y;
            sum.z += objects[i].transform.position.z;
        }

        return sum / count;
    }
}
