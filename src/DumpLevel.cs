/*
 * Serializable record of a level's saved result: level number, scores and completion flags keyed
 * by string.
 */
using System;
using System.Collections.Generic;

// Сохранённый результат уровня
[Serializable]
public class DumpLevel
{
    public int Number { get; set; }

    public int Scores { get; set; }

    public Dictionary<string, bool> ProgressTasks { get; set; }
}
