/*
 * Launching sets the base working flag first, which StartObserve requires, then subscribes this
 * tutorial to OnLevelStart.
 */
using System.Collections.Generic;
using UnityEngine;

public class LittleTutorial : TutorialImplementation {
    [SerializeField]
    private List<LittleTutorialSettings> _tutorials;

    public override void Launch() {
        base.Launch();

        StartObserve("OnLevelStart");
    }
}
