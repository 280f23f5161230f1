/*
 * Shows a single sauce-pipe hint. The first client freezes the timer and keeps clients from
 * leaving, the first order aims the arrow at SaucePipe01 and shows the hint, and closing that hint
 * stops the tutorial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialImplementation10 : TutorialImplementation
{
    public override void Launch()
    {
        base.Launch();

        StartObserve("OnOrderAppear");
        StartObserve("OnClientAppear");
    }

    private void OnClientAppear(Notification notification)
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;

        StopObserve("OnClientAppear");
    }

    private void OnOrderAppear(Notification notification)
    {
        SendEventRotateArrow("SaucePipe01", 150f, SidesTutorialArrow.Bot);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level21_hint2"), true, null, OnPanelHintAfterClose01, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), true, true, 7f);
        StopObserve("OnOrderAppear");
    }

    private void OnPanelHintAfterClose01()
    {
        // Returns early when IsWork is false, so a close callback that arrives late does not call
        // StopTutorial.
        if (!IsWork) { return; }

        StopTutorial();
    }
}
