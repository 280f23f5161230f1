/*
 * Base for tutorials. Launch sets IsWork, which StartObserve needs before it subscribes an event
 * name with NotificationCenter and records it in ObservedEvents. StopAllObserves later
 * unsubscribes every recorded name. StopTutorial unwinds everything: observers, coroutines, arrow,
 * level loop permissions, object activation and the hint panel. SendEventRotateArrow reuses a
 * single DataTutorialArrow to post arrow changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class TutorialImplementation : MonoBehaviour, ITutorialImplementation {
    private DataTutorialArrow dataTutorialArrow;

    public bool IsWork { get; set; }

    /// <summary>
    /// Names subscribed through StartObserve. A name added twice is unsubscribed twice by
    /// StopAllObserves.
    /// </summary>
    protected List<string> ObservedEvents = new List<string>();

    public virtual void Launch() {
        IsWork = true;
    }

    public virtual void StartObserve(string nameObserve) {
        if (!IsWork) {
            return;
        }
        NotificationCenter.DefaultCenter().AddObserver(this, nameObserve);
        ObservedEvents.Add(nameObserve);
    }

    /// <summary>
    /// Removes only the subscription and leaves the name in ObservedEvents. StopAllObserves clears
    /// the list after its loop, because changing the list inside the foreach would throw.
    /// </summary>
    public virtual void StopObserve(string nameObserve) {
        NotificationCenter.DefaultCenter().RemoveObserver(this, nameObserve);
    }

    public void StopAllObserves() {
        foreach (string nameObserve in ObservedEvents) {
            StopObserve(nameObserve);
        }
        ObservedEvents.RemoveRange(0, ObservedEvents.Count);
    }

    public virtual void StopTutorial() {
        IsWork = false;

        StopAllObserves();
        // Coroutines are stopped before DelayClosePanelHint may be started below, so that
        // coroutine survives this call.
        StopAllCoroutines();

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        LocalSingletonBehaviour<LevelLoopManager>.I.CanDropTakedInFly = true;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = true;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = true;
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
        NotificationCenter.DefaultCenter().PostNotification(this, "OnTutorialEnd");
        // A panel still opening is closed once opening finishes, through DelayClosePanelHint; a
        // panel neither open nor opening needs no close.
        if (!LocalSingletonBehaviour<HGL.HGL_WindowManager>.I.IsOpen("PanelHint")) {
            if (LocalSingletonBehaviour<HGL.HGL_WindowManager>.I.IsOpening("PanelHint")) {
                StartCoroutine(DelayClosePanelHint());
            }
            return;
        }
        LocalSingletonBehaviour<HGL.HGL_WindowManager>.I.CloseWindow(null, null, "PanelHint", false, false);
    }

    private IEnumerator DelayClosePanelHint() {
        while (LocalSingletonBehaviour<HGL.HGL_WindowManager>.I.IsOpening("PanelHint")) {
            yield return null;
        }
        LocalSingletonBehaviour<HGL.HGL_WindowManager>.I.CloseWindow(null, null, "PanelHint", false, false);
    }

    protected virtual void SendEventRotateArrow(string nameObject, float offsetArrow = -1, SidesTutorialArrow side = SidesTutorialArrow.None) {
        // The same DataTutorialArrow instance is posted on every call, so a receiver holding it
        // sees its fields change on later calls.
        if (dataTutorialArrow == null) {
            dataTutorialArrow = new DataTutorialArrow(nameObject, offsetArrow, side);
        }
        else {
            dataTutorialArrow.NameObject = nameObject;
            dataTutorialArrow.OffsetArrow = offsetArrow;
            dataTutorialArrow.SideArrow = side;
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "OnRotateArrow", dataTutorialArrow);
    }
}
