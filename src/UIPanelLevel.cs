/*
 * A level info panel. DoInit stores the level number, goal, expert and score values and up to two
 * tasks, and Init later writes them into the text fields. Each task row is laid out in one of two
 * ways, depending on whether the selected level's saved score reaches its goal: with a state icon
 * and a narrower text area, or without the icon. Play stops the menu music, fades out through a
 * coroutine hosted on MetaMapManager, and loads the shop for the selected level. Close closes the
 * start window.
 */
using Cyvatix.Core;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Audio = Cyvatix.Audio;


public class UIPanelLevel : MonoBehaviour
{

    [SerializeField]
    private TextMeshProUGUI textLevel;

    [SerializeField]
    private TextMeshProUGUI textGoal;

    [SerializeField]
    private TextMeshProUGUI textExpert;

    [SerializeField]
    private TextMeshProUGUI textScores;

    [SerializeField]
    private Image imageStateTask1Icon;

    [SerializeField]
    private Image imageStateTask2Icon;

    [SerializeField]
    private TextMeshProUGUI textMessageTask1;

    [SerializeField]
    private TextMeshProUGUI textMessageTask2;

    [SerializeField]
    private Color ColorCompeleteTask;

    [SerializeField]
    private Color ColorProgressTask;


    [SerializeField]
    private Sprite spriteCompleteTask;

    [SerializeField]
    private Sprite spriteUncompleteTask;

    /// <summary>
    /// Left anchor x used when the task icon is shown; minXanchcor2 is used when it is hidden.
    /// </summary>
    private const float minXanchcor1 = 0.4072723f;

    private const float minXanchcor2 = 0.327f;

    int number;
    int goal;
    int expert;
    int scores;
    TaskGame task1, task2;

    public void Play()
    {
        if (SingletonGlobal<Audio.AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu")))
        {
            SingletonGlobal<Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), 0.1f);
        }
        SingletonGlobal<Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Audio.AudioManager.TypesAudioSource.Sfx, false);
        // The coroutine runs on MetaMapManager, so its lifetime follows that object rather than
        // this panel.
        LocalSingletonBehaviour<MetaMapManager>.I.StartCoroutine(PlayCoroutine());
    }

    System.Collections.IEnumerator PlayCoroutine()
    {
        // Repeats the music stop and click sound that Play has already done.
        if (SingletonGlobal<Audio.AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu")))
        {
            SingletonGlobal<Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), 0.1f);
        }
        SingletonGlobal<Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Audio.AudioManager.TypesAudioSource.Sfx, false);
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        GlobalSingletonBehaviour<TransitionManager>.I.LoadShop(LocalSingletonBehaviour<MetaMapManager>.I.UILevelFlag.TargetLevel,true,0);
    }

    public void Close()
    {
        SingletonGlobal<Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Audio.AudioManager.TypesAudioSource.Sfx, false);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelStart", false, true);
    }

    /// <summary>
    /// Only stores the values; Init must run afterwards to display them.
    /// </summary>
    public void DoInit(int number, int goal, int expert, int scores, TaskGame task1, TaskGame task2)
    {
        this.number = number;
        this.goal = goal;
        this.expert = expert;
        this.scores = scores;
        this.task1 = task1;
        this.task2 = task2;
    }

    public void Init()
    {
        // The localized format receives the level number as {0}; the amounts below are shown with
        // a "$" prefix.
        textLevel.text = string.Format(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("levelpanel_txt1"), number);
        textGoal.text = string.Format("${0}", goal);
        textExpert.text = string.Format("${0}", expert);
        textScores.text = string.Format("${0}", scores);

        // A null task hides both its text and its icon.
        if (task1 == null)
        {
            textMessageTask1.gameObject.SetActive(false);
            imageStateTask1Icon.gameObject.SetActive(false);
        }
        else
        {
            textMessageTask1.text = task1.MessageTask;
            textMessageTask1.gameObject.SetActive(true);

            // This check reads the selected level from MetaMapManager.UILevelFlag, not the values
            // stored by DoInit.
            if (LocalSingletonBehaviour<MetaMapManager>.I.UILevelFlag.LevelInfo.DumpLevel.Scores >= LocalSingletonBehaviour<MetaMapManager>.I.UILevelFlag.LevelInfo.Level.Goal)
            {
                imageStateTask1Icon.gameObject.SetActive(true);
                textMessageTask1.GetComponent<RectTransform>().anchorMin = new Vector2(minXanchcor1, textMessageTask1.GetComponent<RectTransform>().anchorMin.y);
                // Zero position and size delta after changing anchorMin make the text rect fill
                // its anchors exactly.
                textMessageTask1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
                textMessageTask1.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 0f);
                // IsDone selects the complete sprite and color; any other state uses the
                // uncomplete sprite and progress color.
                imageStateTask1Icon.sprite = task1.CurrentState == TaskGame.StateTask.IsDone ? spriteCompleteTask : spriteUncompleteTask;
                textMessageTask1.color = task1.CurrentState == TaskGame.StateTask.IsDone ? ColorCompeleteTask : ColorProgressTask;
            }
            else
            {
                // Without the icon, the text starts further left and keeps only its state color.
                textMessageTask1.GetComponent<RectTransform>().anchorMin = new Vector2(minXanchcor2, textMessageTask1.GetComponent<RectTransform>().anchorMin.y);
                textMessageTask1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
                textMessageTask1.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 0f);
                textMessageTask1.color = task1.CurrentState == TaskGame.StateTask.IsDone ? ColorCompeleteTask : ColorProgressTask;
                imageStateTask1Icon.gameObject.SetActive(false);
            }

        }

        if (task2 == null)
        {
            textMessageTask2.gameObject.SetActive(false);
            imageStateTask2Icon.gameObject.SetActive(false);
        }
        else
        {

            textMessageTask2.text = task2.MessageTask;
            textMessageTask2.gameObject.SetActive(true);

            // Same layout rules as task 1, applied to the second row.
            if (LocalSingletonBehaviour<MetaMapManager>.I.UILevelFlag.LevelInfo.DumpLevel.Scores >= LocalSingletonBehaviour<MetaMapManager>.I.UILevelFlag.LevelInfo.Level.Goal)
            {
                imageStateTask2Icon.gameObject.SetActive(true);
                textMessageTask2.GetComponent<RectTransform>().anchorMin = new Vector2(minXanchcor1, textMessageTask2.GetComponent<RectTransform>().anchorMin.y);
                textMessageTask2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
                textMessageTask2.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 0f);
                imageStateTask2Icon.sprite = task2.CurrentState == TaskGame.StateTask.IsDone ? spriteCompleteTask : spriteUncompleteTask;
                textMessageTask2.color = task2.CurrentState == TaskGame.StateTask.IsDone ? ColorCompeleteTask : ColorProgressTask;
            }
            else
            {
                textMessageTask2.GetComponent<RectTransform>().anchorMin = new Vector2(minXanchcor2, textMessageTask2.GetComponent<RectTransform>().anchorMin.y);
                textMessageTask2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
                textMessageTask2.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 0f);
                textMessageTask2.color = task2.CurrentState == TaskGame.StateTask.IsDone ? ColorCompeleteTask : ColorProgressTask;
                imageStateTask2Icon.gameObject.SetActive(false);
            }
        }
    }

}
