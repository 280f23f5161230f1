/*
 * Runs the first-visit upgrades-shop tutorial. It blocks closing the buy panel and locks the start
 * and artifact buttons. It then walks the player through three hints: an intro, the first upgrade
 * bar, and the accept-buy button. Steps chain through hint-close callbacks, notification handlers
 * and coroutines. A bought upgrade shows all objects again and stops the tutorial after half a
 * second, and StopTutorial undoes every lock set here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// <summary>
// Описывает туториал, который отображается в первый раз в магазине (третий туториал после первого уровня)
// </summary>
public class TutorialImplementationShop : TutorialImplementation
{
    public override void Launch()
    {
        base.Launch();
        // Stays false until StopTutorial, so the player cannot close the buy panel in the middle
        // of the tutorial.
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClosePanelBuy = false;

        StartCoroutine(DelayLaunch());
        
    }

    private IEnumerator DelayLaunch()
    {
        // Lets the shop scene settle for 0.5 seconds before the buttons are looked up by name.
        yield return new WaitForSeconds(0.5f);
        OnEnterUpgradesShop();
    }

    private void OnEnterUpgradesShop()
    {
        GameObject.Find("ButtonStart").GetComponent<UnityEngine.UI.Button>().interactable = false;
        GameObject.Find("ButtonArtifact").GetComponent<UnityEngine.UI.Button>().interactable = false;

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

        // This hint has a close callback, so the next step starts only when the player closes it.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_shop_hint1"), true, null, OnPanelHintAfterClose01, null, true, true, 7f);
        
        StopObserve("OnEnterUpgradesShop");
    }

    private void OnPanelHintAfterClose01()
    {
        // IsWork guards every later step, so callbacks that fire after the tutorial has stopped do
        // nothing.
        if (!IsWork)
            return;

        SendEventRotateArrow("UpgradeBar1TraiesNum", 170f, SidesTutorialArrow.Bot);
        // Shows again only the bar that the arrow points at, after SetActiveAllObjects hid
        // everything.
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "UpgradeBar1TraiesNum");
        // Passes x = 20 and the hint height as the offset; with Bot, the panel goes below the
        // arrow by that height plus 100.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_shop_hint2"),
                                                    true,
                                                    null,
                                                    null,
                                                    null,
                                                    LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(20f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot));

        StartObserve("OnPanelBuyOpen");
    }

    private void OnPanelBuyOpen()
    {
        if (!IsWork)
            return;

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

        // The next hint waits in WaitOpen so it does not clash with the hint being closed here.
        StartCoroutine(WaitOpen());
    }

    private IEnumerator WaitOpen()
    {
        // Waits frame by frame while PanelHint reports open or opening.
        while (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint"))
        {
            yield return null;
        }

        GameObject buttonBuy = GameObject.Find("AcceptBuy");
        // Arrow sits 300 units left of AcceptBuy; the hint then goes further left by its width
        // plus 100, and the extra 100 in the offset adds to that.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(buttonBuy, SidesTutorialArrow.Left, 300f);

        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_shop_hint3"),
                                                               true,
                                                               null,
                                                               null,
                                                               null,
                                                               LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x + 100f, 0f, 0f), SidesTutorialArrow.Left));

        StartObserve("OnUpgradeBought");
        // The step unsubscribes itself after subscribing the next one, so reopening the buy panel
        // does not repeat this hint.
        StopObserve("OnPanelBuyOpen");
    }

    private void OnUpgradeBought(Notification notification)
    {
        if (!IsWork)
            return;

        
        LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();

        // Shows all scene objects again, the reverse of the hide posted in OnEnterUpgradesShop.
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);

        StartCoroutine(DelayStartCollectionTutorial());
        StopObserve("OnUpgradeBought");

    }

    private IEnumerator DelayStartCollectionTutorial()
    {
        // StopTutorial runs 0.5 seconds after the purchase.
        yield return new WaitForSeconds(0.5f);

        StopTutorial();
        if (GlobalSingletonBehaviour<UserData>.I.GetArtifact("speedwaiter") != -1)
            yield break;       
    }

    public override void StopTutorial()
    {
        // Undoes the buy-panel lock and the two button locks from the earlier steps before the
        // base stop runs.
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClosePanelBuy = true;
        GameObject.Find("ButtonStart").GetComponent<UnityEngine.UI.Button>().interactable = true;
        GameObject.Find("ButtonArtifact").GetComponent<UnityEngine.UI.Button>().interactable = true;

        base.StopTutorial();
    }
}
