/*
 * Bonus task of a level: a fixed key and target value, mutable progress and done state, and a
 * localized message built from the key's position in a fixed list.
 */
using System;

// Бонусное задание уровня: ключ (EarnTask, SnapshotTask...), цель и ход выполнения
public class TaskGame
{
    public enum StateTask
    {
        IsNotDone,
        IsDone
    }

    // по порядку ключей game_txt_task01_title ... task10_title, как в GuideWindow
    private static readonly string[] taskKeys =
    {
        "FireworkTask", "SnapshotTask", "NotToMissTask", "TakeMoneyTask", "GiveOrderTask",
        "GiveMenuTask", "ServeCustomersTask", "EarnTask", "GiveMainMenuTask", "GiveAdditionalMenuTask"
    };

    public TaskGame(string key, int value)
    {
        Key = key;
        Value = value;
        CurrentState = StateTask.IsNotDone;
    }

    public string Key { get; }

    public int Value { get; }

    public int Progress { get; set; }

    public StateTask CurrentState { get; set; }

    public string MessageTask
    {
        get
        {
            int index = Array.IndexOf(taskKeys, Key);
            // For example, EarnTask is at index 7, which gives game_txt_task08_title. An unlisted
            // key is used as the text key itself.
            string title = index < 0 ? Key : string.Format("game_txt_task{0:00}_title", index + 1);
            // The localized text acts as a format string with Value as {0}, so a missing
            // translation just shows the key.
            return string.Format(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText(title), Value);
        }
    }
}
