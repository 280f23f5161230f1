/*
 * Shows one hint with an arrow above "Dog1" after hiding the other scene objects, and stops the
 * tutorial when that hint closes.
 */
using UnityEngine;

public class TutorialImplementationRobot : TutorialImplementation
{

    public override void Launch()
    {
        base.Launch();

		
		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
		SendEventRotateArrow("Dog1", 150f, SidesTutorialArrow.Top);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level42_hint7"), true, null, StopTutorial, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3( 0f,0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z ), SidesTutorialArrow.Top ), true, true, 7f );
    }
}
