/*
 * Checks the window manager, the page controller, the notification center and the level file
 * reader inside the GameTest fixture. WindowTests builds one canvas with two windows, PanelHint
 * and PanelShowBox, listed as pages. Its tests then drive them by calls and EngineHost frames and
 * check activity, CanvasGroup raycast blocking and the order of callbacks. NotificationTests and
 * LevelDataTests make their own GameObjects and check what observers receive and what a loaded
 * level holds.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvatix.PanelSystem;
using RENDATIA;
using UnityEngine;
using Xunit;

public class WindowTests : GameTest
{
    /// <summary>
    /// The page list given to both windows and the window manager; a test may add a page after the
    /// build, as APageWaitsOnlyForTheNamedPanels does.
    /// </summary>
    List<UiPage> pages = new List<UiPage>();
    GameObject hint, box;

    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own build; the window
    /// manager receives the list once both windows are in it.
    /// </summary>
    public WindowTests()
    {
        EngineHost.Build(() =>
        {
            var canvas = Scenes.Obj("Canvas");
            hint = Scenes.Window(pages, canvas, "PanelHint");
            box = Scenes.Window(pages, canvas, "PanelShowBox");
            Scenes.WindowManager(canvas, pages);
        });
    }

    // A window opens and closes through its animator triggers, a modal one blocks the others, callbacks run
    [Fact]
    public void WindowsOpenAndCloseThroughTheirPanels()
    {
        var manager = RENDATIA_WindowManager.I;
        var calls = new List<string>();
        manager.OpenWindow(() => calls.Add("opened"), null, "PanelHint", false, false);
        // The GameObject is active and the window counts as opening at once; the open callback is
        // checked only after the frames below.
        Assert.True(hint.activeSelf);
        Assert.True(manager.IsOpening("PanelHint"));
        // Three frames let an opening or closing finish in this host; the same count follows every
        // open and close here.
        EngineHost.Frames(3);
        Assert.True(manager.IsOpen("PanelHint") && manager.IsOpenOrOpening("PanelHint"));
        Assert.Equal(new[] { "opened" }, calls);

        // The last flag is true for the box; once it is open the hint's CanvasGroup stops blocking
        // raycasts, and closing the box gives them back.
        manager.OpenWindow(null, null, "PanelShowBox", false, true);
        EngineHost.Frames(3);
        Assert.False(hint.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Same(box, manager.GetWindow("PanelShowBox"));

        // The expected order is opened, then the close's first callback, then its second.
        manager.CloseWindow(() => calls.Add("before"), () => calls.Add("after"), "PanelShowBox", false, true);
        Assert.True(manager.IsClosing("PanelShowBox"));
        EngineHost.Frames(3);
        Assert.False(manager.IsOpen("PanelShowBox"));
        Assert.False(box.activeSelf);
        Assert.True(hint.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Equal(new[] { "opened", "before", "after" }, calls);
        Assert.Same(HGL.HGL_WindowManager.I, manager);
    }

    // a page opened and closed with only some of its panels waits for those named, skips an unknown name and keeps the others
    [Fact]
    public void APageWaitsOnlyForTheNamedPanels()
    {
        // A page built by hand over both existing panels; Scenes.Set fills its m_panelsInfoList,
        // and adding it to pages lets UiController find it by name.
        var page = new UiPage { Name = "PanelPair" };
        Scenes.Set(page, "m_panelsInfoList", new[] { hint, box }.Select(x => new UiPanelInfo { Panel = x.GetComponent<UiPanel>() }).ToArray());
        pages.Add(page);
        // PanelNone is no panel of this page and PanelShowBox is not named, so only PanelHint is
        // waited for and the page still opens within three frames.
        UiController.Open("PanelPair", new Dictionary<string, string> { { "PanelNone", "Open" }, { "PanelHint", "Open" } });
        EngineHost.Frames(3);
        Assert.True(page.IsOpen && !page.IsOpening);

        UiController.Close("PanelPair", new Dictionary<string, string> { { "PanelNone", "Close" }, { "PanelHint", "Close" } });
        EngineHost.Frames(3);
        Assert.False(hint.GetComponent<UiPanel>().IsShowed || page.IsClosing || page.IsOpen);

        // Reopening with only PanelShowBox shows the box and opens the page while PanelHint stays
        // closed.
        UiController.Open("PanelPair", new Dictionary<string, string> { { "PanelShowBox", "Open" } });
        EngineHost.Frames(3);
        Assert.True(box.GetComponent<UiPanel>().IsShowed && page.IsOpen);
    }

    [Fact]
    public void AnEmptyTriggerIsRefusedAndAnUnknownWindowIgnored()
    {
        hint.GetComponent<UiPanel>().Show("");
        Assert.Contains(EngineHost.LogMessages, x => x.Contains("Trigger cannot be empty"));
        Assert.False(hint.GetComponent<UiPanel>().IsShowed);

        bool called = false;
        // An unknown window name runs no open callback and gives no window.
        RENDATIA_WindowManager.I.OpenWindow(() => called = true, null, "PanelNone", false, false);
        EngineHost.Frames(3);
        Assert.False(called);
        Assert.Null(RENDATIA_WindowManager.I.GetWindow("PanelNone"));
    }
}

public class NotificationTests : GameTest
{
    /// <summary>
    /// Its handlers are private; the center must reach them by name, OnPing with the Notification
    /// and OnBare with none.
    /// </summary>
    class Listener : MonoBehaviour
    {
        public List<object> Got = new List<object>();
        void OnPing(Notification n) { Got.Add(n.data); }
        void OnBare() { Got.Add("bare"); }
    }

    // handlers by name, with or without a parameter; a name observed twice is called once; removal of an absent name is harmless
    [Fact]
    public void PostsReachObserversByMethodName()
    {
        var listener = new GameObject("Listener").AddComponent<Listener>();
        var center = NotificationCenter.DefaultCenter();
        center.AddObserver(listener, "OnPing");
        center.AddObserver(listener, "OnPing");
        center.AddObserver(listener, "OnBare");
        center.AddObserver(listener, "OnMissing");
        center.RemoveObserver(listener, "OnNeverAdded");
        center.PostNotification(listener, "OnPing", 5);
        center.PostNotification(listener, "OnBare", 7);
        center.PostNotification(listener, "OnMissing");
        // Got holds 5 from OnPing and the string bare from OnBare, whose 7 is never read because
        // OnBare takes no parameter; OnMissing adds nothing.
        Assert.Equal(new object[] { 5, "bare" }, listener.Got);

        center.RemoveObserver(listener, "OnPing");
        center.PostNotification(listener, "OnPing", 6);
        // One frame carries out the queued destroy, so the post with a null sender finds no live
        // listener and Got stays at 2, after the removed OnPing also ignored 6.
        Object.Destroy(listener.gameObject);
        EngineHost.Frame();
        center.PostNotification(null, "OnBare");
        Assert.Equal(2, listener.Got.Count);
    }
}

public class LevelDataTests : GameTest
{
    // Levels.txt becomes levels; a repeated table and a repeated upgrade key are skipped
    [Fact]
    public void LevelsAreReadFromTheLevelFile()
    {
        var data = new GameObject("LevelsData").AddComponent<LevelsData>();
        // The assertions rely on a level file of 60 levels, so level 61 does not exist and
        // GetLevel gives null for it.
        data.LoadLevels();
        Assert.True(data.IsLoaded);
        Assert.Equal(60, data.CountLevels);
        Assert.True(data.IsExist(60));
        Assert.False(data.IsExist(61));
        Assert.Null(data.GetLevel(61));

        var level = data.GetLevel(3);
        Assert.Equal(new[] { 1, 3 }, level.Tables.Select(x => x.Number));
        Assert.Equal(1, level.ObjectsUpgrades["Fruitbin3"]);
        Assert.Equal(4, level.BonusTasks["GiveOrderTask"]);
        // The first order of the second client at level 1's first table resolves to the very
        // ingredient GameConst holds for value 14, not to a copy.
        var order = data.GetLevel(1).Tables[0].Clients[1].Orders[0];
        Assert.Equal("014_Meat01_Souse01", order.ingredient.Name);
        Assert.Same(GameConst.GetIngredientWithValue(14), order.ingredient);
    }
}
