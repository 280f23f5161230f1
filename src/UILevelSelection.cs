/*
 * Keeps the map's level marker. The first pick of a level button moves the marker there and stores
 * that level's number and info. Picking the same number again opens the level window, filled with
 * the level's goals, saved score and bonus-task states.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RENDATIA;

// Флажок выбранного уровня на карте; повторный выбор того же уровня открывает окно уровня "PanelStart"
public class UILevelSelection : MonoBehaviour
{
    public int TargetLevel { get; private set; }

    public LevelInfo LevelInfo { get; private set; }

    public void SetSelection(UILevelButton button)
    {
        if (TargetLevel == button.NumberLevel)
        {
            OpenPanelLevel();
            return;
        }
        TargetLevel = button.NumberLevel;
        LevelInfo = button.LevelInfo;
        transform.position = button.transform.position;
    }

    void OpenPanelLevel()
    {
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelStart", false, true);

        Level level = LevelInfo.Level;
        DumpLevel dump = LevelInfo.DumpLevel;
        List<TaskGame> tasks = new List<TaskGame>();
        // A bonus task counts as done only when the saved dump marks its key true; a key missing
        // from ProgressTasks reads false and leaves the task in its default state.
        foreach (KeyValuePair<string, int> bonusTask in level.BonusTasks)
        {
            TaskGame task = new TaskGame(bonusTask.Key, bonusTask.Value);
            if (dump.ProgressTasks.GetValueOrDefault(bonusTask.Key))
            {
                task.CurrentState = TaskGame.StateTask.IsDone;
            }
            tasks.Add(task);
        }

        UIPanelLevel panel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("PanelStart").GetComponent<UIPanelLevel>();
        // Only the first two tasks reach the panel; if there are fewer, the missing ones are
        // passed as null.
        panel.DoInit(level.Number, level.Goal, level.Expert, dump.Scores, tasks.ElementAtOrDefault(0), tasks.ElementAtOrDefault(1));
        panel.Init();
    }
}
