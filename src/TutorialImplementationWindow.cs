/*
 * Shows one localized pop-up hint when the level starts, while the level is held: it cannot end,
 * the order is closed, and the timer is locked. Closing the hint stops the tutorial.
 */
using UnityEngine;


// <summary>
// Описывает туториал, который отображается в первый раз в виде всплывающего окна
// </summary>
public class TutorialImplementationWindow : TutorialImplementation 
{
    /// <summary>
    /// Localization key of the hint text, set per tutorial prefab in the inspector.
    /// </summary>
    [SerializeField]
    private string _tutorialTextLocalizationKey;

    public override void Launch()
    {
        base.Launch();
        StartObserve("OnLevelStart");
    }

    private void OnLevelStart(Notification notification)
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;


        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText(_tutorialTextLocalizationKey), true, null, OnLevelStart_OnPanelHintAfterClose, null, true, true, 7f);

        // The timer lock is set after the hint is requested, in the same handler, so it is already
        // in place before the player can close the hint.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;

        StopObserve("OnLevelStart");

        StartObserve("AddToInventory");
    }

    private void OnLevelStart_OnPanelHintAfterClose()
    {

        StopTutorial();
    }
}
