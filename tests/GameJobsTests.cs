/*
 * End-to-end checks of level play. Each test starts a level through Play, drives it with Run
 * commands (clicks, waits, frame counts, mouse buttons and keys) and checks the scene through
 * Show, component state and notifications caught by a Heard listener. GameSceneTest holds the
 * shared helpers; GameJobsTests covers serving clients, the bar and juicer, the photo zone, waiter
 * movement, order highlights, upgrades with the siren, achievements, tutorials and the hint panel.
 * Assertions depend on the lengths of the waits, so a changed game delay changes what they see.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvatix.Audio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A level started as the map starts it; what the game posts where no scene object shows it is heard here.
public abstract class GameSceneTest : GameTest
{
    /// <summary>
    /// Each handler records one entry per post: an achievement's ShortName, the notification name,
    /// or that name followed by the ingredient's Name.
    /// </summary>
    protected class Heard : MonoBehaviour
    {
        public readonly List<string> Names = new List<string>();
        void AchievmentHandler(Notification n) => Names.Add(((AchievmentInfo)n.data).ShortName);
        void OnMenuGived(Notification n) => Names.Add(n.name);
        void OnBarOrderComplete(Notification n) => Names.Add(n.name + " " + ((Ingredient)n.data).Name);
        void AddToInventory(Notification n) => Names.Add(n.name + " " + ((Ingredient)n.data).Name);
        void SnapshotCamera(Notification n) => Names.Add(n.name);
    }

    /// <summary>
    /// A new listener for each call, so posts before it are not recorded; the tests call it after
    /// Play, leaving the level's own start out.
    /// </summary>
    protected static Heard Listen(params string[] names)
    {
        var heard = new GameObject("Heard").AddComponent<Heard>();
        foreach (var name in names)
        {
            NotificationCenter.DefaultCenter().AddObserver(heard, name);
        }
        return heard;
    }

    // the level's scene with the player's tutorial switch, one frame after its start
    protected static void Play(int level, bool tutorials = false, bool shop = false)
    {
        Scenes.StartLevel(level, shop);
        UserData.I.SaveTutorialTurnState(!tutorials);
        Run("frames 1");
    }

    /// <summary>
    /// Finds a table by name and returns its ClientTable's ClientController; its IsBusy is checked
    /// to see whether a client has come.
    /// </summary>
    protected static ClientController Client(string table) => Find(table).GetComponent<ClientTable>().ClientController;

    /// <summary>
    /// Looks up the sound effect by name through ResourcesManager and asks AudioManager whether it
    /// is playing.
    /// </summary>
    protected static bool Playing(string sfx) => AudioManager.Instance.IsPlaying(ResourcesManager.I.GetSfx(sfx));

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
}

public class GameJobsTests : GameSceneTest
{
    // Clients come by their delays; the waiter serves them, takes their coins, and the reached goal is saved
    [Fact]
    public void ALevelIsPlayedToItsEndAndSaved()
    {
        Play(1);
        Run("wait 1.2");
        // By wait 1.2 only Table01's client has come; Table02's comes later.
        Assert.True(Client("Table01").IsBusy);
        Assert.False(Client("Table02").IsBusy);
        // Each click queues the waiter to that object in turn, and the waits let it walk and act.
        Run("click Table01", "click Fruitbin1", "click Table01", "click Table01", "wait 3.5");
        // The coin on the table is worth 5; after it is clicked below, Money reads $ 5.
        Assert.Contains("coin Coin(Clone): $ 5", Show());
        Run("click Coin(Clone)", "click Table02", "click Table01", "click Plate01", "click Plate01", "wait 5.5");
        Assert.Contains("text Money: $ 5", Show());
        Run("click BarTray01", "click Table02", "click Table02", "wait 4");
        Run("click BarTray01", "click SaucePipe01", "click Table01", "wait 2.5");
        Assert.Contains("client Table01: 014_Meat01_Souse01 done", Show());
        Run("click Table01", "wait 0.5", "click Coin(Clone)", "wait 2", "click Coin(Clone)", "wait 3");
        string show = Show();
        // After the last coin the goal is reached: the finish window is open, complete_goal shows
        // and the save records 30 piasters for level 1.
        Assert.Contains("windows: PanelFinishGoal", show);
        Assert.Contains("complete_goal", show);
        Assert.Contains("saved: profile default, piasters 30, level 1 30", show);

        Run("click ButtonMap", "frames 3");
        // Progress arrays are summed per achievement, so the check holds however the counts split
        // over tiers: 1 task passed, 3 customers served, 3 coins taken.
        var saved = UserData.I.GetAchievments(new[] { "passtasks", "servecustomers", "takemoney" });
        Assert.Equal(new[] { 1, 3, 3 }, saved.Select(x => x.Progress.Sum()));
    }

    // A plate cooks its ingredient for its time, puts it on a free tray (or waits for one) and posts its events
    [Fact]
    public void TheBarCooksWhatAPlateOrders()
    {
        Play(1);
        var heard = Listen("OnBarOrderComplete", "AchievmentHandler", "AddToInventory");
        // Level 1 has only the first plate and tray active.
        Assert.False(Find("Plate02").activeSelf);
        Assert.False(Find("BarTray02").activeSelf);
        var plate = Get<BarPlate>("Plate01");
        var tray = Get<TrayObject>("BarTray01");
        Run("click Plate01", "click Plate01");
        // Two clicks leave two pointers on the plate, one per queued visit, so the plate makes two
        // dishes.
        Assert.Equal(2, plate.pointers.Count);

        Run("wait 1.5");
        float value = Get<Slider>("BarProgress").value;
        // Partway through the first dish, the progress slider is strictly between 0 and 0.5 and
        // the grill sound plays.
        Assert.True(Find("BarProgress").activeSelf && value > 0f && value < 0.5f);
        Assert.True(Playing("bar_grill_work"));
        Run("wait 2.5");
        Assert.Equal("010_Meat01", tray.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Single(plate.pointers);
        // The tray shows the 010_Meat01 sprite, one pointer is used up, and the bar posts
        // OnBarOrderComplete before the cookmeat achievement.
        Assert.Equal(new[] { "OnBarOrderComplete 010_Meat01", "cookmeat" }, heard.Names);
        Assert.True(Playing("bar_grill_ready"));

        // the second one is ready but the only tray is taken: it waits until the waiter picks the first up
        Run("wait 4");
        Assert.True(Get<BarController>("Bar").IsCooking);
        // The bar still counts as cooking and nothing new is heard: the second dish is not posted
        // while the tray is taken.
        Assert.Equal(2, heard.Names.Count);
        Run("click BarTray01", "wait 1");
        // Picking up the tray frees it for the second dish: three more entries arrive, 5 in all,
        // the tray is filled again and the bar stops cooking.
        Assert.Equal(5, heard.Names.Count);
        Assert.False(tray.IsFree());
        Assert.Empty(plate.pointers);
        Assert.False(Get<BarController>("Bar").IsCooking);
    }

    // The juicer of the level's upgrades; a blender makes juice onto a tray; an upgrade rebuilds the juicer
    [Fact]
    public void TheJuicerIsBuiltAndBlends()
    {
        Play(4);
        var juicer = Get<JuicerController>("Juicer1");
        // Level 4's upgrades give the juicer two blenders and one tray.
        Assert.Equal(new[] { "Blender01", "Blender02" }, juicer.GetComponentsInChildren<BlenderObject>().Select(x => x.NameObject));
        Assert.Equal(new[] { "JuicerTray01" }, juicer.Traies.Select(x => x.NameObject));
        var heard = Listen("AchievmentHandler");

        Run("click Fruitbin3");
        // ClickFirstBlender is called on the juicer directly, after the fruit bin click.
        juicer.ClickFirstBlender();
        var blender = Get<BlenderObject>("Blender01");
        Assert.True(blender.IsClicked);
        Run("wait 2.5");
        Assert.True(blender.IsWorking);
        Assert.Empty(QueueManager.I.agentController.Inventory);
        // While the blender works the waiter carries nothing, and one object sits under
        // JuicerPoint1.
        Assert.Equal(1, Find("JuicerPoint1").transform.childCount);
        Run("wait 3");
        Assert.False(blender.IsWorking);
        Assert.False(juicer.Traies[0].IsFree());
        // After 5.5 in all the blender has stopped and its 006_Juice03 is on the only tray;
        // cookfresh is the one name heard.
        Assert.Equal("006_Juice03", juicer.Traies[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new[] { "cookfresh" }, heard.Names);

        // Raising JuicerTraies to 2 rebuilds the trays within one frame, in the children and in
        // Traies alike.
        juicer.ShowUpgrade(new UpgradeValue("JuicerTraies", 2));
        Run("frames 1");
        Assert.Equal(new[] { "JuicerTray01", "JuicerTray02" }, juicer.GetComponentsInChildren<TrayObject>().Select(x => x.NameObject));
        Assert.Equal(2, juicer.Traies.Count);
    }

    // The waiter serves the photo zone's client; a snapshot holds the queue, then flashes and posts its task
    [Fact]
    public void ThePhotoZoneAndTheSnapshot()
    {
        Play(8);
        Run("wait 20.5");
        var zone = Get<PhotoZone>("Photozone");
        // Level 8's photo zone client has come by wait 20.5.
        Assert.True(zone.ClientController.IsBusy);
        var heard = Listen("OnMenuGived", "SnapshotCamera", "AchievmentHandler");
        Run("click Photozone", "click Photozone");
        // Two clicks on the zone leave one pointer; after 1 more the menu is given and none is
        // left.
        Assert.Single(zone.pointers);
        Run("wait 1");
        Assert.Equal(new[] { "OnMenuGived" }, heard.Names);
        Assert.Empty(zone.pointers);

        var waiter = Find("Waiter");
        // The stored position shows the waiter stands still through the Snapshot animation and
        // moves on only once it has ended.
        var at = waiter.transform.position;
        Run("click Photocamera", "click Table01", "wait 1");
        Assert.True(waiter.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Snapshot"));
        Assert.Equal(at, waiter.transform.position);
        Run("wait 1.1");
        Assert.True(waiter.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        // The snapshot's end plays the Flash particles and the shoot sound, posts makesnapshot
        // then SnapshotCamera, and marks SnapshotTask done.
        Assert.True(Get<ParticleSystem>("Flash").isPlaying);
        Assert.True(Playing("waiter_shoot"));
        Assert.Equal(new[] { "OnMenuGived", "makesnapshot", "SnapshotCamera" }, heard.Names);
        Assert.True(BonusTaskManager.I.GetDoneTasks().ContainsKey("SnapshotTask"));
        Run("wait 1");
        Assert.NotEqual(at, waiter.transform.position);
    }

    // The waiter goes to the clicked objects in order; a right click clears the pointers and the queue
    [Fact]
    public void TheWaiterFollowsTheClicksInOrder()
    {
        Play(1);
        var bin = Get<FruitbinController>("Fruitbin1");
        var trash = Get<InteractiveObject>("Trashbin");
        Run("click Fruitbin1", "click Trashbin", "click Fruitbin1");
        // Worked trace of pointers (bin, trash): clicks leave 2 and 1; after 1 the first bin visit
        // is done, giving 1 and 1; after 1.8 more the trash is done, giving 1 and 0; after another
        // 1.8 the bin is empty.
        Assert.Equal(new[] { 2, 1 }, new[] { bin.pointers.Count, trash.pointers.Count });
        Run("wait 1");
        Assert.Equal(new[] { 1, 1 }, new[] { bin.pointers.Count, trash.pointers.Count });
        Run("wait 1.8");
        Assert.Equal(new[] { 1, 0 }, new[] { bin.pointers.Count, trash.pointers.Count });
        Run("wait 1.8");
        Assert.Empty(bin.pointers);

        // mouse 1 is the right click; after it the waiter stays where it is through wait 2, so the
        // queue is cleared as well as the pointers.
        Run("click Trashbin", "click Table03", "frames 3", "mouse 1");
        Assert.Empty(trash.pointers);
        Assert.Empty(Get<ClientTable>("Table03").pointers);
        var at = Find("Waiter").transform.position;
        Run("wait 2");
        Assert.Equal(at, Find("Waiter").transform.position);
    }

    // Orders are kept per client when revealed; carrying a revealed order's ingredient highlights its client
    [Fact]
    public void OrdersHighlightTheirClients()
    {
        Play(1);
        Run("wait 2.2", "click Table02", "click Table01", "click Fruitbin1", "wait 1");
        // Table01 is not highlighted one wait after the bin click but is after 1.5 more, while
        // Table02, revealed first, is not.
        Assert.False(Client("Table01").Highlighted);
        Run("wait 1.5");
        Assert.Contains("picture Table01Highlight: highlight", Show());
        Assert.False(Client("Table02").Highlighted);
    }

    // The bar is built for the level's upgrades; the siren points at the new plate, then opens the level; Z stops it
    [Fact]
    public void UpgradesBuildTheBarAndTheSirenShowsThem()
    {
        Play(5, tutorials: true);
        Assert.Equal(2, UpgradesManager.I.GetValueUpgradeWithName("Bar1PlatesNum"));
        Assert.Equal(0, UpgradesManager.I.GetValueUpgradeWithName("Firework"));
        // Level 5 with tutorials: Bar1PlatesNum is 2, so Plate02 and BarTray02 are active and
        // BarTray03 is not.
        Assert.True(Find("Plate02").activeSelf && Find("BarTray02").activeSelf && !Find("BarTray03").activeSelf);
        Assert.Contains("text TextHint: A new grill plate!", Show());
        Assert.Equal(-700f, Find("ArrowTutorial").transform.position.z);
        // While the siren shows the new plate, the timer is locked, the plate cannot be clicked
        // and the tutorial button shows.
        Assert.False(LevelLoopManager.I.TimerIsUnlock);
        Assert.False(Get<BarPlate>("Plate01").CanClick);
        Assert.True(Find("ButtonTutorial").activeSelf);
        Run("wait 5.5");
        // "windows: " followed by a newline means no window is open: after 5.5 the siren has ended
        // and the timer and orders are unlocked.
        Assert.Contains("windows: \n", Show());
        Assert.True(LevelLoopManager.I.TimerIsUnlock && LevelLoopManager.I.OrderIsOpen);
        Assert.True(Get<BarPlate>("Plate01").CanClick);
        Assert.False(Find("ButtonTutorial").activeSelf || Find("ArrowTutorial").activeSelf);

        UpgradesManager.I.ImproveUpgrade("Bar1TraiesNum", 3, 50);
        // The improved value is saved under key 1 of GetUpgrades, and replaying level 5 activates
        // the third tray.
        Assert.Equal(3, UserData.I.GetUpgrades(1)["Bar1TraiesNum"]);
        Play(5, tutorials: true);
        Assert.True(Find("BarTray03").activeSelf);
        // Key Z ends the siren early, so five frames unlock play without the 5.5 wait.
        Run("frames 5", "key Z", "frames 5");
        Assert.Contains("windows: \n", Show());
        Assert.True(LevelLoopManager.I.TimerIsUnlock && Get<BarPlate>("Plate01").CanClick);
        Assert.True(SirenUpgradesManager.I.SirenEnd);
        Assert.False(Find("ButtonTutorial").activeSelf);
    }

    // Saved progress adds up; a reached tier unlocks once, goes to the platform and pops up one at a time; it is saved
    [Fact]
    public void AchievementsUnlockShowAndSave()
    {
        Play(1);
        var center = NotificationCenter.DefaultCenter();
        // cookmeat gets 9 in the first run and 1 in the second; saved progress adds up to 10, its
        // first tier, which unlocks it.
        center.PostNotification(null, "AchievmentHandler", new AchievmentInfo("cookmeat", 1, false, 9));
        Play(1);
        center.PostNotification(null, "AchievmentHandler", new AchievmentInfo("cookmeat", 1, false, 1));
        center.PostNotification(null, "AchievmentHandler", new AchievmentInfo("passlevels", 3, true, 1));
        // Two identical passlevels posts leave its saved progress at 3, not a sum of their last
        // arguments.
        center.PostNotification(null, "AchievmentHandler", new AchievmentInfo("passlevels", 3, true, 1));
        center.PostNotification(null, "AchievmentHandler", new AchievmentInfo("makesnapshot", 1, false, 5));
        Assert.Contains("cookmeat", Platform.AchievementService.Unlocked);
        Assert.Contains("makesnapshot", Platform.AchievementService.Unlocked);

        EffectsManager.I.ShowAchievments();
        // Pop-ups come one at a time: after 1 the cookmeat text shows in a single UIAchievment,
        // after 2 more the snapshot text replaces it, and after 3 more no effect is left.
        Run("wait 1");
        Assert.Contains("text AchievementText: Cook 10 meat dishes", Show());
        Assert.Single(Find("Achievements").GetComponentsInChildren<UIAchievment>());
        Run("wait 2");
        Assert.Contains("text AchievementText: Take 5 photos", Show());
        Assert.DoesNotContain("Cook 10", Show());
        Assert.True(EffectsManager.I.EffectsIsExist(true));
        Run("wait 3");
        Assert.False(EffectsManager.I.EffectsIsExist(true));

        Play(1);
        var saved = UserData.I.GetAchievments(new[] { "cookmeat", "passlevels" });
        // A replay reads the saved data back: cookmeat's one progress entry is 10, with its first
        // target done and its second not.
        Assert.Equal(new[] { 10 }, saved[0].Progress);
        Assert.True(saved[0].Targets[0].Done && !saved[0].Targets[1].Done);
        Assert.Equal(new[] { 3 }, saved[1].Progress);
    }

    // The level's tutorial steps with the game; turning tutorials off asks and saves
    [Fact]
    public void ATutorialStepsAndIsTurnedOff()
    {
        Play(1, tutorials: true);
        Run("frames 10", "mouse 0", "wait 1.5");
        var tutorial = Get<TutorialImplementation>("TutorialImplement01");
        Assert.True(tutorial.IsWork && Find("ButtonTutorial").activeSelf);
        // While the tutorial works, the timer is locked and clients cannot leave.
        Assert.False(LevelLoopManager.I.TimerIsUnlock || LevelLoopManager.I.CanClientLeave);
        Run("click Table01", "wait 1.5");
        // Each step's hint text follows the player's action: the order taken, the fruit fetched,
        // the order given.
        Assert.Contains("text TextHint: Take the fruit from the fruit bin.", Show());
        Run("click Fruitbin1", "wait 2");
        Assert.Contains("text TextHint: Take the order to the client.", Show());
        Run("click Table01", "wait 1.5", "click Table01", "wait 1.5");
        Assert.Contains("text TextHint: Tap the coin to collect it.", Show());
        Run("click Coin(Clone)", "wait 1.5");
        Assert.Contains("text Money: $ 5", Show());

        Run("click ButtonTutorial", "frames 5");
        // The tutorial button asks through TextMessage and pauses the level.
        Assert.Contains("text TextMessage: Turn off the tutorials?", Show());
        Assert.True(LevelLoopManager.I.IsPause);
        Run("click ButtonYes", "frames 5");
        Assert.Contains("windows: \n", Show());
        Assert.False(tutorial.IsWork || LevelLoopManager.I.IsPause);
        Assert.True(LevelLoopManager.I.TimerIsUnlock && LevelLoopManager.I.CanClientLeave);
        Assert.False(Find("ButtonTutorial").activeSelf || Find("ArrowTutorial").activeSelf);
        // ButtonYes closes every window, unpauses, unlocks the timer and client leaving, and saves
        // the turned-off state, read back as true.
        Assert.True(UserData.I.GetTutorialTurnState());
    }

    // The hint opens at its place with its text; a tap closes it, not while the box is open; callbacks run once; skip stops tutorials
    [Fact]
    public void TheHintPanel()
    {
        Play(5, tutorials: true);
        Run("frames 5");
        // After five frames of level 5 with tutorials, PanelHint stands at (-700, 0, -1000).
        Assert.Equal(new Vector3(-700f, 0f, -1000f), Find("PanelHint").transform.position);
        Run("click ButtonTutorial", "frames 5", "mouse 0", "frames 5");
        // With the hint open, the tutorial button opens the box too; ButtonNo then closes both and
        // the siren ends.
        Assert.Contains("windows: PanelHint, PanelShowBox", Show());
        Run("click ButtonNo", "frames 5", "mouse 0", "frames 10");
        Assert.Contains("windows: \n", Show());
        Assert.True(SirenUpgradesManager.I.SirenEnd);

        int before = 0, after = 0;
        // The callbacks count with after++ and before++; two clicks on the close button still
        // leave each at 1.
        UIManagerGame.I.ShowPanelHint("Look here", true, null, () => after++, () => before++, new Vector3(10f, 0f, 20f), true);
        Run("frames 5");
        Assert.Contains("text TextHint: Look here", Show());
        Run("click ButtonCloseHint", "click ButtonCloseHint", "frames 5");
        Assert.Equal(new[] { 1, 1 }, new[] { before, after });

        TutorialManager.I.LaunchTutorialImplementation("14");
        // Launching tutorial 14 and clicking ButtonSkip stops it and closes its windows.
        Run("frames 5", "click ButtonSkip", "frames 5");
        Assert.False(Get<TutorialImplementation>("TutorialImplement14").IsWork);
        Assert.Contains("windows: \n", Show());
    }
}
