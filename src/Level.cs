/*
 * Immutable description of one level: number, time, score goal and expert threshold, maximum
 * bonus, tables with their clients, per-object upgrade levels and bonus task targets.
 */
using System.Collections.Generic;

// Уровень из Levels.txt
public class Level
{
    /// <summary>
    /// The lists and dictionaries are stored by reference, so later changes made by the caller show
    /// through.
    /// </summary>
    public Level(int number, int time, int goal, int expert, int maxBonus, List<Table> tables, Dictionary<string, int> upgrades, Dictionary<string, int> bonusTasks)
    {
        Number = number;
        Time = time;
        Goal = goal;
        Expert = expert;
        MaxBonus = maxBonus;
        Tables = tables;
        ObjectsUpgrades = upgrades;
        BonusTasks = bonusTasks;
    }

    public int Number { get; }

    public int Time { get; }

    /// <summary>
    /// Goal is the score that LevelInfo.IsPassed compares saved Scores against.
    /// </summary>
    public int Goal { get; }

    public int Expert { get; }

    public int MaxBonus { get; }

    public List<Table> Tables { get; }

    public Dictionary<string, int> ObjectsUpgrades { get; }

    public Dictionary<string, int> BonusTasks { get; }
}
