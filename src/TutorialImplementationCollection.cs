/*
 * Runs the first-visit artifact-shop tutorial as a chain of notification handlers. Each
 * StartObserve name matches a handler method of the same name. Launch locks the start button,
 * hides other objects and points at the artifact button. Entering the shop triggers a delayed hint
 * on the speed waiter. Opening the accept panel points at the buy button and locks refusal. The
 * artifact callback ends the tutorial, and StopTutorial unlocks every button it touched.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// <summary>
// Описывает туториал, который отображается в магазине в первый раз
// </summary>
public class TutorialImplementationCollection : TutorialImplementation
{

    /// <summary>
    /// Cached in Launch so StopTutorial re-enables this same button without searching for it again.
    /// </summary>
    private Button btnStart;

    public override void Launch()
    {
        base.Launch();

        btnStart = GameObject.Find("ButtonStart").GetComponent<Button>();
        // The player can only press the artifact button while the start button stays locked.
        SetInteretableButton(btnStart, false);
        SetInteretableButton("ButtonArtifact", true);

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

        // Places the arrow 250 units to the left of the artifact trigger; the hint placement below
        // reads the arrow position this call stores.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("TriggerButtonArtifact").transform.position, SidesTutorialArrow.Left, 250f);

        // The offset passes only the hint height (z), so the Top case of GetPositionPanelHint puts
        // the panel above the arrow by that height plus 100.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_artifactshop_hint1"),
													true,
													null,
													null,
													null,
													LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top ));

        StartObserve("OnEnterInArtifactShop");
    }

    private void OnEnterInArtifactShop(Notification notification)
    {
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        // закрыть подсказку
        LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

        // The next hint waits in a coroutine because the current hint panel is still closing at
        // this point.
        StartCoroutine(DelayHint());

        StopObserve("OnEnterInArtifactShop");

        // The artifact callback is watched from here on, so the tutorial can end even if the
        // accept panel step never runs.
        StartObserve("OnArtifactCallback");
    }

    private IEnumerator DelayHint()
    {
        // Polls each frame until the PanelHint window is neither open nor closing, so the second
        // hint is not shown while the first is still on screen.
        while (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpen("PanelHint") || LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsClosing("PanelHint"))
        {
            yield return null;
        }

        // After the window has closed, a further 0.3-second pause passes before the next step.
        yield return new WaitForSeconds(0.3f);

        // Locks the confirm button so the player has to go through the speed waiter item.
        SetInteretableButton("ArtifactOk", false);

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("SpeedWaiter"), SidesTutorialArrow.Right, 300f);

        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_artifactshop_hint2"),
                                                    true,
                                                    null,
                                                    null,
                                                    null,
                                                    LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right));
        // The first step is unsubscribed from OnEnterInArtifactShop and the next is subscribed
        // here, so each step runs only once.
        StartObserve("OnPanelAcceptArtifactOpen");
    }

    private void OnPanelAcceptArtifactOpen(Notification notification)
    {
        GameObject acceptButton = GameObject.Find("AcceptBuy");
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(acceptButton, SidesTutorialArrow.Left, 250f);

        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_artifactshop_hint3"),
                                                    true,
                                                    null,
                                                    null,
                                                    null,
                                                    LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x - 50f, 0f, 0f), SidesTutorialArrow.Left));

        // Locks refusal so the purchase panel can only be accepted; StopTutorial unlocks it again.
        SetInteretableButton("Refuse", false);

        StopObserve("OnPanelAcceptArtifactOpen");
    }

    private void OnArtifactCallback(Notification notification)
    {
        StopTutorial();
    }

    /// <summary>
    /// Restores all four buttons this tutorial may have locked before the base class finishes the
    /// stop.
    /// </summary>
    public override void StopTutorial()
    {
        SetInteretableButton(btnStart, true);
        SetInteretableButton("ButtonArtifact", true);
        SetInteretableButton("Refuse", true);
        SetInteretableButton("ArtifactOk", true);

        base.StopTutorial();
    }

    private void SetInteretableButton(string nameObject, bool value)
    {
        // GameObject.Find returns null for objects that are missing or inactive, so those buttons
        // are skipped silently.
        if (GameObject.Find(nameObject) != null)
        {
            GameObject.Find(nameObject).GetComponent<Button>().interactable = value;
        }
    }

    private void SetInteretableButton(Button btn, bool value)
    {
        btn.interactable = value;
    }
}
