using System.Collections.Generic;
using System.Linq;
using Cyvatix.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game's rules and branches.
public class GameRulesTests : GameSceneTest
{
    // clicks are ignored while the siren locks the objects, and in the shop, where the bar is only a preview
    [Fact]
    public void AClickOnALockedObjectIsIgnored()
    {
        Play(5, tutorials: true);
        Run("click Plate01", "click Table01");
        Assert.Empty(Get<BarPlate>("Plate01").pointers);
        Assert.Empty(Get<ClientTable>("Table01").pointers);

        Play(3, shop: true);
        Assert.Equal(TransitionManager.idSceneShopWorld01, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Find("BarTray02").activeSelf && Find("Blender01") != null);
        Run("click Plate01");
        Assert.Empty(Get<BarPlate>("Plate01").pointers);
    }

    [Fact]
    public void AClientLeavesOnlyWhenAllowed()
    {
        Play(1);
        Run("wait 1.5");
        LevelLoopManager.I.CanClientLeave = false;
        Run("wait 16");
        Assert.Equal(1, Client("Table01").Client.Type);
        LevelLoopManager.I.CanClientLeave = true;
        Run("frames 2");
        Assert.Equal(3, Client("Table01").Client.Type);
    }

    // a ready juice waits for a free tray; the tray picked up frees it and the waiting juice goes on it
    [Fact]
    public void ABlenderWaitsForAFreeTray()
    {
        Play(4);
        var first = Get<BlenderObject>("Blender01");
        var second = Get<BlenderObject>("Blender02");
        var tray = Get<TrayObject>("JuicerTray01");
        Run("click Fruitbin1", "click Fruitbin1", "click Blender01", "click Blender02", "wait 2.5", "click Blender01");
        Assert.True(first.IsWorking && second.IsWorking);
        Assert.Empty(first.pointers);
        Run("wait 3.5");
        Assert.False(first.IsWorking || tray.IsFree());
        Assert.True(second.IsWorking);

        var heard = Listen("AddToInventory");
        Run("click JuicerTray01", "wait 1");
        Assert.Equal(new[] { "AddToInventory 004_Juice01" }, heard.Names);
        Assert.False(second.IsWorking || tray.IsFree());
    }

    [Fact]
    public void ABlenderWithoutFruitDoesNotStart()
    {
        Play(4);
        var blender = Get<BlenderObject>("Blender01");
        Run("click Blender01", "wait 2");
        Assert.False(blender.IsWorking || blender.IsClicked);
        Assert.Empty(blender.pointers);
    }

    // the waiter gives only what he carries; the meat order stays open and the client doesn't pay
    [Fact]
    public void AnOrderTheWaiterDoesNotCarryStaysOpen()
    {
        Play(1);
        Run("wait 2.2", "click Table02", "click Fruitbin1", "click Table02", "click Table02", "wait 3");
        Assert.Single(Client("Table02").OpenOrders);
        Assert.Equal(new[] { "001_Fruit01" }, QueueManager.I.agentController.Inventory.Select(x => x.Name));
        Assert.Null(Find("Coin(Clone)"));
    }

    [Fact]
    public void ACoinIsNotTakenWhileLootIsLocked()
    {
        Play(1);
        Run("wait 1.2", "click Table01", "click Fruitbin1", "click Table01", "click Table01", "wait 3");
        LevelLoopManager.I.CanTakeLoot = false;
        Run("click Coin(Clone)", "wait 1");
        Assert.Empty(Get<CoinObject>("Coin(Clone)").pointers);
        Assert.Equal(0, LevelLoopManager.I.MoneyLevel);
        LevelLoopManager.I.CanTakeLoot = true;
        Run("click Coin(Clone)", "wait 1");
        Assert.Equal(5, LevelLoopManager.I.LocalEarnedPiasters);
        Assert.False(Find("Coin(Clone)").activeSelf);
    }

    // a coin clicked again while it is being taken keeps no pointer into the pool
    [Fact]
    public void ATakenCoinIsNotClickedAgain()
    {
        Play(1);
        Run("wait 1.2", "click Table01", "click Fruitbin1", "click Table01", "click Table01", "wait 3");
        Run("click Coin(Clone)", "click Fruitbin1", "click Coin(Clone)", "wait 2");
        Assert.Empty(Get<CoinObject>("Coin(Clone)").pointers);
        Assert.Equal(5, LevelLoopManager.I.MoneyLevel);
    }

    // the fruit client leaves unserved; the fruit carried then doesn't highlight the meat client seated after him
    [Fact]
    public void ALeftClientsOrdersHighlightNobody()
    {
        Play(1);
        Run("wait 1.2", "click Table01", "wait 16", "click Fruitbin1", "wait 2");
        Assert.Equal(3, Client("Table01").Client.Type);
        Assert.False(Client("Table01").Highlighted);
    }

    // the trash bin takes all the waiter carries, so the client's order stays open
    [Fact]
    public void TheTrashBinEmptiesTheWaitersHands()
    {
        Play(1);
        Run("wait 1.2", "click Table01", "click Fruitbin1", "click Fruitbin1", "click Trashbin", "click Table01", "wait 6");
        Assert.Empty(QueueManager.I.agentController.Inventory);
        Assert.Single(Client("Table01").OpenOrders);
    }

    [Fact]
    public void TutorialsSwitchedOffSkipTheSiren()
    {
        Play(1);
        Assert.Null(Find("TutorialImplement01"));
        Play(5);
        Assert.True(SirenUpgradesManager.I.SirenEnd && LevelLoopManager.I.TimerIsUnlock);
        Assert.DoesNotContain("TextHint", Show());
        Assert.False(Find("ButtonTutorial").activeSelf || Find("ArrowTutorial").activeSelf);
    }

    // losing focus pauses the level: no time, no clients, until the pause window's button resumes it
    [Fact]
    public void TimeDoesNotRunWhilePaused()
    {
        Play(1);
        Run("wait 0.5", "focus off", "frames 3");
        Assert.Contains("windows: PanelPause", Show());
        float time = LevelLoopManager.I.TimeLevel;
        Run("wait 3", "focus on");
        Assert.Equal(time, LevelLoopManager.I.TimeLevel);
        Assert.False(Client("Table01").IsBusy);
        Run("click ButtonResume", "wait 1");
        Assert.True(LevelLoopManager.I.TimeLevel > time + 0.9f);
        Assert.True(Client("Table01").IsBusy);
    }

    // slip: the delayed close of a hint was never started
    [Fact]
    public void AHintWithTimeCloseClosesItself()
    {
        Play(1);
        int closed = 0;
        UIManagerGame.I.ShowPanelHint("Soon gone", false, null, () => closed++, null, Vector3.zero, false, true, 2f);
        Run("frames 5");
        Assert.Contains("windows: PanelHint", Show());
        Run("wait 2.5");
        Assert.Contains("windows: \n", Show());
        Assert.Equal(1, closed);
    }

    // slip: the level waited while the tables were empty, so it never ended
    [Fact]
    public void TheLevelEndsOnceAllClientsHaveLeft()
    {
        Play(1);
        Run("wait 33");
        string show = Show();
        Assert.Contains("windows: PanelFinishFail", show);
        Assert.Contains("time_is_up", show);
    }

    // slip: the goal and expert sounds were swapped
    [Fact]
    public void GoalAndExpertPlayTheirOwnSoundsOnce()
    {
        Play(1);
        LevelLoopManager.I.MoneyLevel = 20;
        Assert.True(Playing("complete_goal"));
        Assert.False(Playing("complete_expert"));
        AudioManager.Instance.StopSound(ResourcesManager.I.GetSfx("complete_goal"), 0f);
        LevelLoopManager.I.MoneyLevel = 30;
        Assert.False(Playing("complete_goal"));
        LevelLoopManager.I.MoneyLevel = 40;
        Assert.True(Playing("complete_expert"));
    }

    // slip: a right click took the cooking plate's pointer too, and a plate that had cooked kept a pointer after one
    [Fact]
    public void ARightClickKeepsOnlyTheCookingPlatesPointer()
    {
        Play(1);
        var plate = Get<BarPlate>("Plate01");
        Run("click Plate01", "click Plate01", "wait 1.5", "mouse 1");
        Assert.Single(plate.pointers);
        Run("wait 3.5");
        Assert.Empty(plate.pointers);
        Run("click Fruitbin1", "click Plate01", "click Plate01", "mouse 1");
        Assert.Empty(plate.pointers);
    }

    // slip: an arrow without a side could draw the side no case places (the origin), and never the bottom one
    [Fact]
    public void AnArrowWithoutASideGoesBesideItsTarget()
    {
        Play(1);
        var arrow = TutorialManager.I.ArrowTutorial.transform;
        var spots = new List<Vector3>();
        var screen = new List<Vector3>();
        for (int i = 0; i < 40; i++)
        {
            TutorialManager.I.SetArrow(new Vector3(100f, 0f, 100f), SidesTutorialArrow.None);
            spots.Add(arrow.position);
            TutorialManager.I.SetArrowMinigame(new Vector3(100f, 100f, 0f));
            screen.Add(arrow.position);
        }
        Assert.Equal(4, spots.Distinct().Count());
        Assert.DoesNotContain(Vector3.zero, spots);
        Assert.Equal(4, screen.Distinct().Count());
        Assert.DoesNotContain(Vector3.zero, screen);

        // the minigame hint above the arrow takes its height from y, not from z
        TutorialManager.I.SetArrowMinigame(new Vector3(100f, 200f, 0f), SidesTutorialArrow.Top, 50f);
        Assert.Equal(new Vector3(100f, 330f, 0f), TutorialManager.I.GetPositionPanelHintMinigame(new Vector3(0f, 0f, 80f), SidesTutorialArrow.Top));
    }
}
