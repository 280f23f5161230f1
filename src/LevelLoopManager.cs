/*
 * Runs one level's play loop as a coroutine and settles the result. DoInit stores the Level,
 * resets money and time, and starts GameCycle. GameCycle advances the level clock and has
 * CustomerManager queue and activate clients until none remain and the tables are empty. It then
 * waits for the achievement effects. If the goal is met, it moves piasters into UserData, posts
 * achievements and saves a DumpLevel; otherwise it plays a time-up sound. Either way it ends by
 * opening the finish panel. Flags set elsewhere (TimerIsUnlock, IsPause, CanEnd, OrderIsOpen) gate
 * each frame of the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HGL;

public class LevelLoopManager : LocalSingletonBehaviour<LevelLoopManager>
{
    private Level Level;
    private float timeLevel;
    private GameObject _effectCamera;
    private bool isPause = false;

    [SerializeField] SpriteProgressBarController clocks;
    [SerializeField] ParticleSystem[] expertEffects;

    private int moneyLevel;
    private int localEarnedPiasters;
    private IEnumerator coroutineGameCycle;

    private AchievmentInfo achievmentInfoLevels;
    private AchievmentInfo achievmentInfoTasks;

    public bool GameCycleStarted;
    private bool goalSfxPlayed;
    private bool expertSfxPlayed;

    // Текущий результат игрока, который будет записан в Dump после прохождения текущего уровня
    public DumpLevel CurrentDump;

    #region defaults
    /// <summary>
    /// Starts with an empty handler so the LocalEarnedPiasters setter can invoke it with no
    /// subscribers and not hit a null reference.
    /// </summary>
    public System.Action<int> OnLocalEarnedPiastersChanged = delegate { };
    #endregion

    // Временная переменная, которая хранит полученные на данном уровне пиастры
    public int LocalEarnedPiasters {
        get {
            return localEarnedPiasters;
        }
        set {
            localEarnedPiasters = value;
            OnLocalEarnedPiastersChanged(value);
        }
    }
    public bool CanClosePanelBuy = true;
    #region properties
    public float TimeLevel { get { return timeLevel; } set { timeLevel = value; } }
    public bool IsPause {
        get { return isPause; }
        set {
            isPause = value;
            // Setting timeScale to 0 freezes Time.deltaTime and every WaitForSeconds in GameCycle,
            // and unpausing always restores 1. The effect camera comes from GameObject.Find in
            // DoAwake, so this setter relies on that lookup having found it.
            if (value) { _effectCamera.SetActive(false); Time.timeScale = 0; }
            else { _effectCamera.SetActive(true); Time.timeScale = 1; }
        }
    }
    public SpriteProgressBarController Clocks { get { return clocks; } }
    public int MoneyLevel {
        get { return moneyLevel; }
        set { 
            moneyLevel = value;
            #region SFX
            if (Level!=null) {
                // Picks the sound by range. With Goal 100 and Expert 200, a value of 150 plays the
                // goal sound and 250 plays the expert sound. A jump straight from 50 to 250 plays
                // only the expert one. Each flag is set only here and nothing in this class clears
                // it, so each sound plays at most once.
                if ((value >= Level.Goal) && (value < Level.Expert)) {
                    if (!goalSfxPlayed) {
                        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("complete_goal"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
                        goalSfxPlayed = true;
                    }
                }
                else if(value>= Level.Expert){
                    if (!expertSfxPlayed) {
                        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("complete_expert"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
                        expertSfxPlayed = true;
                    }
                }
            }

            #endregion
            // Both notifications fire on every assignment, including the reset to 0 in DoInit.
            NotificationCenter.DefaultCenter().PostNotification(this, "EarnTask", moneyLevel);
            NotificationCenter.DefaultCenter().PostNotification(this, "OnMoneyCountChanged", value);
        }
    }
    public bool OrderIsOpen { get; set; }
    public bool TimerIsUnlock { get; set; }
    public bool CanEnd { get; set; }
    public bool CanClientLeave { get; set; }
    public bool CanDropTakedInFly { get; set; }
    public bool CanTakeLoot { get; set; }

    #endregion
    #region public
    public override void DoAwake() {
        base.DoAwake();
        OrderIsOpen = true;
        TimerIsUnlock = true; CanDropTakedInFly = true; CanEnd = true; CanClientLeave = true; CanTakeLoot = true;
        _effectCamera = GameObject.Find("EffectCamera");
    }
    public void DoInit(Level Level) {
        // Stops a cycle left from an earlier DoInit, so calling it again does not leave two loops
        // running.
        if (coroutineGameCycle != null) StopCoroutine(coroutineGameCycle);
        // Level is assigned first so the MoneyLevel setter and the achievement records below use
        // the new level.
        this.Level = Level;
        MoneyLevel = 0;
        TimeLevel = 0;
        coroutineGameCycle = GameCycle();
        StartCoroutine(coroutineGameCycle);
        this.achievmentInfoLevels = new AchievmentInfo("passlevels", GetCurrentLevel().Number, true, 1);
        this.achievmentInfoTasks = new AchievmentInfo("passtasks", GetCurrentLevel().Number, true, 1);
    }
    public void StopGameCycle() {
        StopAllCoroutines();
    }
    #endregion
    #region private
    IEnumerator GameCycle() {
        GameCycleStarted = true;

        NotificationCenter.DefaultCenter().PostNotification(this, "OnLevelStart", Level.Number);

        while (true) {
            while ((CustomerManager.I.RemainedClients() > 0) || (!CustomerManager.I.AreTablesEmpty())) {
                // While the timer is locked, and then while paused, the loop holds without
                // advancing time or touching clients.
                while (!TimerIsUnlock) { yield return null; }
                while (IsPause) { yield return null; }

                if (!CanEnd) {
                    // Without CanEnd the clock stops at the floor of 95% of Level.Time. For
                    // example, Level.Time 120 caps it near 114 seconds, and it can overshoot by
                    // one frame's deltaTime.
                    if (TimeLevel < Mathf.FloorToInt(Level.Time * 0.95f)) {
                        TimeLevel += Time.deltaTime;
                    }
                }
                else {
                    TimeLevel += Time.deltaTime;
                }

                // With OrderIsOpen false, time still advances but CustomerManager is not asked to
                // queue or activate clients.
                if (OrderIsOpen) {
                    CustomerManager.I.AddClientInQueue(TimeLevel);
                    CustomerManager.I.ActivateClient(TimeLevel);
                }

                yield return null;
            }

            while (!CustomerManager.I.AreTablesEmpty()) {
                yield return null;
            }
            break;
        }

        EffectsManager.I.ShowAchievments();
        // This wait and the later ones use scaled time, so they stall while IsPause holds
        // timeScale at 0.
        yield return new WaitForSeconds(0.1f);


        while (EffectsManager.I.EffectsIsExist(true)) {
            yield return null;
        }

        NotificationCenter.DefaultCenter().PostNotification(this, "NotToMissTask", true);

        // Only a score at or above the goal moves LocalEarnedPiasters into UserData; on failure
        // they stay in the local counter. Zeroing goes through the setter, so listeners see 0
        // before the save.
        if (MoneyLevel >= GetCurrentLevel().Goal) {
            UserData.I.Piasters += LocalEarnedPiasters;
            LocalEarnedPiasters = 0;
            UserData.I.SavePiasters();
            AchievmentHandlerWorlds();

            if (MoneyLevel >= GetCurrentLevel().Expert) {
                foreach (ParticleSystem ps in expertEffects) ps.Play();
                // The expert particles get two scaled seconds before the levels achievement is
                // posted, with DeltaProgress set to the level number.
                yield return new WaitForSeconds(2f);
                achievmentInfoLevels.DeltaProgress = Level.Number;
                AchievmentHandlerLevels();
            }

            Dictionary<string, bool> doneTasks = BonusTaskManager.I.GetDoneTasks();
            // The tasks achievement is posted only when the number of done tasks equals
            // BonusTaskManager's task count.
            if (doneTasks.Count.Equals(BonusTaskManager.I.CountTasks)) AchievmentHandlerTasks();

            // The dump records the level number, final score and done-task map, and is saved only
            // on success.
            CurrentDump = new DumpLevel();
            CurrentDump.Number = GetCurrentLevel().Number;
            CurrentDump.Scores = MoneyLevel;
            CurrentDump.ProgressTasks = doneTasks;
            UserData.I.SaveDump(CurrentDump);
        }
        else {
            Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("time_is_up"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
        }
        yield return new WaitForSeconds(0.3f);

        // When ProjectSettings.isLORVOZA_Survey is on, finishing level 60 loads the meta map with
        // the demo window flagged. The coroutine then ends before the finish panel is shown.
        if (ProjectSettings.I.isLORVOZA_Survey){
            if (Level.Number.Equals(60)) {
                TransitionManager.I.MustOpenDemoWindow = true;
                TransitionManager.I.LoadMetaMap(true);
                yield break;
            }
        }


        UIManagerGame.I.ShowPanelFinish();
    }

    public void AchievmentHandlerLevels() {
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfoLevels);
    }
    public void AchievmentHandlerTasks() {
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfoTasks);
    }
    /// <summary>
    /// Posts a world achievement only for levels 20, 40 and 60, carrying world numbers 1 to 3;
    /// other levels post nothing.
    /// </summary>
    public void AchievmentHandlerWorlds() {
        switch (GetCurrentLevel().Number) {
            case 20:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld1", 1, true, 1));
                break;
            case 40:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld2", 2, true, 1));
                break;
            case 60:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld3", 3, true, 1));
                break;
        }
    }

    public Level GetCurrentLevel() {
        return Level;
    }

    /// <summary>
    /// Acts only in the game scene. Losing focus pauses through UIManagerGame unless the game is
    /// already paused or a finish or start panel is open or opening. Regaining focus while paused
    /// calls PauseSFX on the audio manager.
    /// </summary>
    void OnApplicationFocus(bool focus) {
        if (!TransitionManager.I.CurrentSceneIsGame()) return;
        if (!focus) {
            if (!IsPause) {
                if (HGL_WindowManager.I.IsOpenOrOpening("PanelFinishExpert") || HGL_WindowManager.I.IsOpenOrOpening("PanelFinishGoal") || HGL_WindowManager.I.IsOpenOrOpening("PanelFinishFail") || HGL_WindowManager.I.IsOpenOrOpening("PanelStart")) {
                    return;
                }
                UIManagerGame.I.SetPause(true, false);
            }
        }
        else if (isPause) {
            Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PauseSFX();
        }
    }
    #endregion
}
