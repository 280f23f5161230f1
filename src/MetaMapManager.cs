/*
 * Sets up the level-selection map. Start runs a fade while DoStart, as its own coroutine, waits
 * for the global data singletons, loads configs, levels and saved level dumps, and then
 * initialises the three worlds' level buttons. The worlds are chained so that each world starts
 * from the passed state left by the previous one. It then selects the button after the last passed
 * level and starts menu music. The transit flag guards scene changes so that only one
 * fade-and-load runs at a time.
 */
using Cyvatix.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Audio = Cyvatix.Audio;
using Cyvatix.Profiles;
using RENDATIA;
using System;

public class MetaMapManager : LocalSingletonBehaviour<MetaMapManager>
{

    public UILevelSelection UILevelFlag;

    #region Fields
    [SerializeField]
    UILevelButton[] world01_levels;

    [SerializeField]
    UILevelButton[] world02_levels;

    [SerializeField]
    UILevelButton[] world03_levels;

    [SerializeField]
    GameObject world1;

    [SerializeField]
    GameObject world2;

    [SerializeField]
    GameObject world3;

    /// <summary>
    /// Set during the opening fade and once a scene change starts; IEPlay and
    /// IEnumeratorOpenMainMenu exit early while it is true.
    /// </summary>
    bool transit;
    #endregion

    #region UnityMethods

    System.Collections.IEnumerator Start()
    {
        transit = true;
        LocalSingletonBehaviour<AchievementManager>.I.DoInit();
        LocalSingletonBehaviour<EffectsManager>.I.StartForceIn();
        // Not awaited: the fade below runs while DoStart is still waiting for data.
        StartCoroutine(DoStart());
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        transit = false;
    }
    #endregion

    #region CoroutineMethods
    System.Collections.IEnumerator DoStart()
    {
        // Each wait polls once per frame until that global singleton exists, so data loads in this
        // fixed order.
        while (GlobalSingletonBehaviour<ConfigsData>.I == null)
        {
            yield return null;
        }
        GlobalSingletonBehaviour<ConfigsData>.I.LoadConfigs();


        while (GlobalSingletonBehaviour<UserData>.I == null)
        {
            yield return null;
        }
        // UserData is initialised with the "default" profile only when no current profile name is
        // set.
        if (string.IsNullOrEmpty(ProfilesManager.Instance.CurrentProfileName))
        {
            GlobalSingletonBehaviour<UserData>.I.DoInit("default");
        }

        while (GlobalSingletonBehaviour<LevelsData>.I == null)
        {
            yield return null;
        }
        GlobalSingletonBehaviour<LevelsData>.I.LoadLevels();

        GlobalSingletonBehaviour<UserData>.I.LoadDumps();

        var dumps = GlobalSingletonBehaviour<UserData>.I.LoadedDumps;

        // Each world starts from the passed state left after the last button of the previous
        // world, so a break in one world locks the following worlds.
        bool passW1 = InitLevels(world01_levels, dumps, Worlds.World01);
        bool passW2 = InitLevels(world02_levels, dumps, Worlds.World02, passW1);
        InitLevels(world03_levels, dumps, Worlds.World03, passW2);


        int lastPassedLevel = GetLastPassedLevel(dumps);


        // With isLORVOZA_Survey set, the index is capped at 59.
        if (GlobalSingletonBehaviour<ProjectSettings>.I.isLORVOZA_Survey && lastPassedLevel >= 60)
        {
            lastPassedLevel = 59;
        }

        var lastWorldPassedLevel = GlobalSingletonBehaviour<TransitionManager>.I.GetWorldNum(lastPassedLevel + 1);

        // The offsets turn a global index into a per-world index; for example, index 25 in world 2
        // selects world02_levels[5]. The world number is looked up for index + 1, while the array
        // is indexed with the index itself.
        switch (lastWorldPassedLevel)
        {
            case 1:
                world01_levels[lastPassedLevel].SendSetSelection();
                break;
            case 2:
                world02_levels[lastPassedLevel - 20].SendSetSelection();
                break;
            case 3:
                world03_levels[lastPassedLevel - 40].SendSetSelection();
                break;
        }

        // Music is started only when it is not already playing, so it doesn't restart on re-entry.
        if (!SingletonGlobal<Audio::AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu")))
        {
            SingletonGlobal<Audio::AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), Audio::AudioManager.TypesAudioSource.Music, true);
        }

        if (GlobalSingletonBehaviour<TransitionManager>.I.MustOpenDemoWindow)
        {
            OpenDemoWindow();
        }
    }

    void OpenDemoWindow()
    {
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelDemo", false, true, false, 0);
        // The flag is reset so that the demo window opens only once per request.
        GlobalSingletonBehaviour<TransitionManager>.I.MustOpenDemoWindow = false;
    }
    #endregion


    #region PrivateMethods
    /// <summary>
    /// Returns the array position of the first dump that isn't passed, or the last position if all
    /// are passed, and 0 for an empty array. Example: dumps 0 and 1 passed and dump 2 not gives 2.
    /// The result is an array position, not a dump Number.
    /// </summary>
    private int GetLastPassedLevel(DumpLevel[] dumps)
    {
        int lastLevel = 0;

        int count = dumps.Length;
        for (int i = 0; i < count; i++)
        {
            lastLevel = i;
            if (!CheckLevelPassed(dumps[i]))
                break;
        }

        return lastLevel;
    }

    /// <summary>
    /// A missing dump counts as not passed; otherwise the dump's Scores must reach the Goal of the
    /// level with that Number.
    /// </summary>
    private bool CheckLevelPassed(DumpLevel dump)
    {
        if (dump == null)
        {
            return false;
        }
        else if (dump != null && dump.Scores >= GlobalSingletonBehaviour<LevelsData>.I.GetLevel(dump.Number).Goal)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// passed carries forward: each button is initialised with the state left by the one before it,
    /// and the first uses isPassed. Buttons without level data are hidden and reset the chain. With
    /// isLORVOZA_Survey, only levels below 16 continue it, and level 16 gets selected. The return
    /// value is the state after the last button.
    /// </summary>
    private bool InitLevels(UILevelButton[] levels, DumpLevel[] dumps, Worlds world, bool isPassed = true)
    {
        var count = levels.Length;
        bool passed = isPassed;
        for (int i = 0; i < count; i++)
        {
            if (levels[i].LevelExist())
            {
                var levelDump = GetDump(levels[i].NumberLevel, dumps);

                levels[i].Init(i, passed, levelDump, world);

                if (levels[i].LevelInfo != null)
                {
                    if ((passed = levels[i].LevelInfo.IsPassed()))
                    {
                        if (GlobalSingletonBehaviour<ProjectSettings>.I.isLORVOZA_Survey)
                        {
                            passed = levels[i].NumberLevel < 16 ? true : false;
                            if (levels[i].NumberLevel.Equals(16))
                            {
                                levels[i].SendSetSelection();
                            }
                        }
                        else
                            passed = true;
                    }
                    else
                    {
                        passed = false;
                    }


                    if (passed)
                    {
                        // Passing level 20, 40 or 60 hides the world1, world2 or world3 object.
                        switch (levels[i].NumberLevel)
                        {
                            case 20:
                                world1.SetActive(false);
                                break;
                            case 40:
                                world2.SetActive(false);
                                break;
                            case 60:
                                world3.SetActive(false);
                                break;
                        }
                    }
                }
                else
                {
                    passed = false;
                }
            }
            else
            {
                levels[i].gameObject.SetActive(false);
                passed = false;
            }
        }
        return passed;
    }

    #endregion

    /// <summary>
    /// Returns null for an index out of range or for a world outside the three handled.
    /// </summary>
    public UILevelButton GetLevelButton(int index, Worlds world)
    {
        switch (world)
        {
            case Worlds.World01:
                if (index >= 0 && index < world01_levels.Length)
                {
                    return world01_levels[index];
                }
                break;
            case Worlds.World02:
                if (index >= 0 && index < world02_levels.Length)
                {
                    return world02_levels[index];
                }
                break;
            case Worlds.World03:
                if (index >= 0 && index < world03_levels.Length)
                {
                    return world03_levels[index];
                }
                break;
        }
        return null;
    }

    #region PublicMethods

    public void BackToMainMenu()
    {
        SingletonGlobal<Audio::AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Audio::AudioManager.TypesAudioSource.Sfx, false);
        StartCoroutine(IEnumeratorOpenMainMenu());
    }

    public void Play()
    {
        StartCoroutine(IEPlay());
    }

    System.Collections.IEnumerator IEPlay()
    {
        // Ignores the call while another transition is running.
        if (transit) yield break;
        transit = true;

        if (SingletonGlobal<Audio::AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu")))
        {
            SingletonGlobal<Audio::AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), 0.1f);
        }
        SingletonGlobal<Audio::AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Audio::AudioManager.TypesAudioSource.Sfx, false);
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        // The shop is loaded for the level currently held by UILevelFlag.
        GlobalSingletonBehaviour<TransitionManager>.I.LoadShop(UILevelFlag.TargetLevel, true, 0);
    }

    #region Aux methods

    /// <summary>
    /// Linear search by level Number; returns null when no dump matches.
    /// </summary>
    DumpLevel GetDump(int numberLevel, DumpLevel[] dumps)
    {
        int count = dumps.Length;
        for (int i = 0; i < count; i++)
        {
            if (dumps[i].Number.Equals(numberLevel))
            {
                return dumps[i];
            }
        }

        return null;
    }
    #endregion
    #endregion

    System.Collections.IEnumerator IEnumeratorOpenMainMenu()
    {
        // Shares the transit guard with IEPlay, so only one of them can start a scene load.
        if (transit) yield break;
        transit = true;

        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        GlobalSingletonBehaviour<TransitionManager>.I.LoadMainMenu(true);
    }
}
