/*
 * Builds the level's bonus tasks on first use and advances them from notifications. EarnTask sets
 * an absolute value, SnapshotTask adds its count, and the serving notifications add one each.
 * NotToMissTask marks its task done only when its data is true. A task becomes done once its
 * progress reaches its Value. Notifications for tasks the level lacks are ignored.
 */
using System.Collections.Generic;
using System.Linq;

// Бонусные задания уровня и их выполнение по уведомлениям EarnTask, NotToMissTask, SnapshotTask и обслуживания клиентов
public class BonusTaskManager : LocalSingletonBehaviour<BonusTaskManager>
{
    private List<TaskGame> tasks;

    private List<TaskGame> Tasks
    {
        get
        {
            if (tasks == null)
            {
                // Each BonusTasks entry supplies the task key and its target value.
                tasks = LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.BonusTasks.Select(t => new TaskGame(t.Key, t.Value)).ToList();
            }
            return tasks;
        }
    }

    public int CountTasks { get { return Tasks.Count; } }

    public override void DoAwake()
    {
        base.DoAwake();
        NotificationCenter.DefaultCenter().AddObserver(this, "EarnTask");
        NotificationCenter.DefaultCenter().AddObserver(this, "NotToMissTask");
        NotificationCenter.DefaultCenter().AddObserver(this, "SnapshotTask");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnMenuGived");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnOrderCompleted");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnClientPay");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnCoinTaked");
    }

    // Только выполненные задания: LevelLoopManager сравнивает их число с CountTasks
    public Dictionary<string, bool> GetDoneTasks()
    {
        // Keyed by task key; unfinished tasks are left out, so the count equals the number
        // finished.
        return Tasks.Where(t => t.CurrentState == TaskGame.StateTask.IsDone).ToDictionary(t => t.Key, t => true);
    }

    #region Handlers
    // деньги уровня на текущий момент
    private void EarnTask(Notification notification)
    {
        // Money is a running total, so it replaces progress instead of adding to it.
        SetProgress("EarnTask", (int)notification.data);
    }

    // приходит в конце уровня
    private void NotToMissTask(Notification notification)
    {
        TaskGame task = Tasks.Find(t => t.Key == "NotToMissTask");
        if (task != null && (bool)notification.data)
        {
            task.CurrentState = TaskGame.StateTask.IsDone;
        }
    }

    private void SnapshotTask(Notification notification)
    {
        AddProgress("SnapshotTask", (int)notification.data);
    }

    private void OnMenuGived()
    {
        AddProgress("GiveMenuTask", 1);
    }

    private void OnOrderCompleted()
    {
        AddProgress("GiveOrderTask", 1);
    }

    private void OnClientPay()
    {
        AddProgress("ServeCustomersTask", 1);
    }

    private void OnCoinTaked()
    {
        AddProgress("TakeMoneyTask", 1);
    }

    private void AddProgress(string key, int value)
    {
        TaskGame task = Tasks.Find(t => t.Key == key);
        if (task != null)
        {
            // E.g. GiveMenuTask with Value 3 and progress 2 reaches 3 here and is marked done.
            SetProgress(key, task.Progress + value);
        }
    }

    private void SetProgress(string key, int progress)
    {
        TaskGame task = Tasks.Find(t => t.Key == key);
        if (task == null)
        {
            return;
        }
        task.Progress = progress;
        // A later lower progress does not clear IsDone.
        if (task.Progress >= task.Value)
        {
            task.CurrentState = TaskGame.StateTask.IsDone;
        }
    }
    #endregion
}
