/*
 * Models one achievement with tiered targets and tracks its progress as a list of ints. A
 * non-single achievement sums the values, and its setter folds them into one entry. A single
 * achievement counts its entries and ignores values it already holds. UpdateProgress appends
 * values and calls CheckUnlock, which marks a reached target done and passes it to
 * AchievementManager. AchievmentInfo carries one progress change, and AchievmentTarget is one tier
 * with its threshold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Achievment
{
    private List<int> progress = new List<int>();
    /// <summary>
    /// This method to a write a properties in a class
    /// </summary>
    /// <param name="targets">Array the conditions to unlocked achievement</param>
    /// <param name="progress">Count the current progress</param>
    public Achievment(string shortName, List<AchievmentTarget> targets, List<int> progress, bool single)
    {
        this.ShortName = shortName;
        this.Targets = targets;
        this.Single = single;
        this.Progress = progress;

    }


    public string ShortName
    {
        get; set;
    }
    public List<int> Progress
    {
        get { return progress; }
        set
        {
            progress = value;
            // Runs after every assignment, including the one in the constructor, so Single must be
            // set before Progress there.
            OptimizationProgress();
        }
    }

    public List<AchievmentTarget> Targets
    {
        get; set;
    }

    public bool Single
    {
        get; set;
    }

    void OptimizationProgress()
    {
        // For example, a non-single list [2, 3, 5] becomes [10]; single lists are kept because
        // their length is the count.
        if (Single == false && Progress.Count > 1)
        {
            int count = Progress.Count;
            int sum = 0;
            for (int i = 0; i < count; i++)
            {
                sum += Progress[i];
            }
            Progress.Clear();
            Progress.Add(sum);
        }
    }

    /// <summary>
    /// Among targets that are not done but have been reached, only the last in list order is marked
    /// done on each call. For example, a sum of 12 with undone targets 5 and 10 marks only 10.
    /// </summary>
    public void CheckUnlock()
    {
        AchievmentTarget reached = null;
        for (int i = 0; i < Targets.Count; i++)
        {
            if (Targets[i].Done == false)
            {

                if (GetSumProgress() >= Targets[i].Value)
                {
                    reached = Targets[i];
                }
            }
        }

        if (reached != null)
        {
            reached.Done = true;
            LocalSingletonBehaviour<AchievementManager>.I.ShowUnlockAchivement(reached);
        }
    }
    public int GetSumProgress()
    {
        int count = Progress.Count;
        int sumProgress = 0;
        if (Single == false)
        {
            for (int i = 0; i < count; i++)
            {
                sumProgress += Progress[i];
            }
        }
        else
        {
            // For a single achievement, progress is the number of recorded entries.
            sumProgress = count;
        }
        return sumProgress;
    }
    public void UpdateProgress(int value, int count = 1)
    {
        // A single achievement ignores a value it already holds, so the same item does not add
        // progress twice.
        if (Single && Progress.Contains(value))
        {
            return;
        }
        // Adds value count times; for example, value 1 with count 3 raises a non-single sum by 3.
        for (int i = 0; i < count; i++)
        {
            Progress.Add(value);
        }

        CheckUnlock();
    }

    /// <summary>
    /// Returns the 1-based position of the last reached target; for example, targets 5, 10 and 20
    /// with a sum of 12 give 2.
    /// </summary>
    public int GetProggressValue()
    {
        int proggres = 0;
        for (int i = 0; i < Targets.Count; i++)
        {
            if (GetSumProgress() >= Targets[i].Value)
            {
                proggres = i + 1;
            }
        }
        return proggres;
    }

    /// <summary>
    /// Returns the threshold of the last reached target, or 0 if none is reached; with the numbers
    /// above it returns 10.
    /// </summary>
    public int GetTargetValue()
    {
        int target = 0;

        for (int i = 0; i < Targets.Count; i++)
        {
            if (GetSumProgress() >= Targets[i].Value)
            {
                target = Targets[i].Value;
            }
        }

        return target;
    }
}

public class AchievmentInfo
{
    public AchievmentInfo(string shortName, int deltaProgress, bool single, int count = 1)
    {
        this.ShortName = shortName;
        this.DeltaProgress = deltaProgress;
        this.Count = count;
        this.Single = single;
    }

    public string ShortName
    {
        get; set;
    }


    /// <summary>
    /// Change progress
    /// </summary>
    public int DeltaProgress
    {
        get; set;
    }
    /// <summary>
    /// The count of progress for the achievement
    /// </summary>
    public int Count
    {
        get; set;
    }

    public bool Single
    {
        get; set;
    }
}

public class AchievmentTarget
{
    public AchievmentTarget(string shortNameAchievment, int value, bool done, int index)
    {
        this.ShortNameAchivement = shortNameAchievment;
        this.Value = value;
        this.Done = done;
        this.Index = index;
    }

    public string ShortNameAchivement
    {
        get; set;
    }
    public int Value
    {
        get; set;
    }

    public int Index
    {
        get; set;
    }

    public bool Done
    {
        get; set;
    }

    public override string ToString()
    {
        return ShortNameAchivement + ": " + Value + ", " + Done;
    }
}
