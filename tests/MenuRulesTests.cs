/*
 * Tests menu and profile edge cases by building scenes through EngineHost, changing state directly
 * or via reflection, and checking logs, UI state and the active scene. The shared Initialise
 * helper is the setup step for the profile tests. Each test loads its own scenes before acting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cyvatix.Profiles;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Rules and error paths under the menu jobs.
public class MenuRulesTests : GameTest
{
    /// <summary>
    /// Uses the same defaults object for both the player and common field sets, with version 1.
    /// </summary>
    static void Initialise(GameObject defaults)
    {
        EngineHost.Build(() => Scenes.Add<ProfileInitialiser>(new GameObject("Initialiser"), "defaultPlayerFields", defaults, "commonFields", defaults, "version", 1f));
    }

    [Fact]
    public void ASecondInitialiserKeepsTheProfilesAndAMissingPrefabIsReported()
    {
        // With no defaults prefab, an error is logged and the manager stays uninitialised.
        Initialise(null);
        Assert.Contains(EngineHost.LogMessages, x => x.Contains("Не установлен префаб игрока по умолчанию."));
        Assert.False(ProfilesManager.Instance.IsInitialized);

        Load("mainmenu");
        Run("frames 1");
        UserData.I.Piasters = 7;
        Load("metamap");
        // Loading metamap after mainmenu must not leave a ProfileInitialiser behind, and the value
        // of 7 set earlier must survive.
        Assert.Null(Find("ProfileInitialiser"));
        Assert.Equal(7, UserData.I.Piasters);
    }

    [Fact]
    public void ProfileValuesWithoutACryptAreSavedPlainAndReadBack()
    {
        var defaults = EngineHost.CreatePrefab("Defaults");
        Scenes.Add<IntValueProvider>(defaults, "Name", "piasters", "Value", 5);
        Initialise(defaults);
        var profile = ProfilesManager.Instance.CreateProfile("bob");
        Assert.Equal(5, profile.GetValue<int>("piasters"));
        profile.SetValue("piasters", 9);
        ProfilesManager.Instance.SetCurrentProfile("bob");
        // With no crypter, the saved file holds the key name as readable text.
        Assert.Contains("piasters", File.ReadAllText(Path.Combine(DataPath, "profiles.json")));

        // Clearing the private static singleton makes the next Initialise build a new manager that
        // reads profiles.json back from disk.
        typeof(ProfilesManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Initialise(defaults);
        Assert.Null(ProfilesManager.Instance.Crypter);
        Assert.Equal(9, ProfilesManager.Instance.CurrentProfile.GetValue<int>("piasters"));
    }

    [Fact]
    public void AMissingKeyShowsTheKeyAndAMissingComponentWarns()
    {
        Load("mainmenu");
        // This object has no text component, so one frame later the warning is logged.
        new GameObject("Bare").AddComponent<LocalizationText>();
        Run("frames 1");
        Assert.Contains(EngineHost.LogMessages, x => x.Contains("Компонент Text не найден."));
        Find("PlayText").GetComponent<LocalizationText>().KeyName = "menu_txt_none";
        // An unknown key falls back to showing the key name itself.
        Assert.Equal("menu_txt_none", Find("PlayText").GetComponent<TextMeshProUGUI>().text);
        Find("Logo").GetComponent<LocalizationImage>().KeyName = "none";
        Assert.Null(Find("Logo").GetComponent<Image>().sprite);
    }

    [Fact]
    public void PlayDuringTheFadeIsIgnored()
    {
        Load("metamap");
        // The click lands during the fade, so after 20 frames the active scene is still the
        // metamap.
        Run("frames 1", "click ButtonPlay", "frames 20");
        Assert.Equal(TransitionManager.idSceneMetaMap, SceneManager.GetActiveScene().buildIndex);
    }

    // the slip: Next stayed clickable on the last guide (it compared with Count + 1) and opened a level without a guide
    [Fact]
    public void TheLastGuideDisablesNextWhenMoreLevelsAreOpen()
    {
        Load("mainmenu");
        Run("frames 1");
        for (int level = 1; level <= 10; level++)
        {
            MenuJobsTests.Save(level, 200);
        }
        // a guide list shorter than the map: the guides of levels 1-10 only
        Load("guides");
        ((List<GuideLevelData>)typeof(GuideManager).GetField("_guideLevelsData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GuideManager.I)).RemoveRange(10, 50);
        Run("frames 1");
        // Button index 9 is the tenth guide, level 10.
        EngineHost.Click(Find("Content").GetComponentsInChildren<GuideUIButton>()[9].gameObject);
        Assert.Equal("Level 10", Find("GuideHeader").GetComponent<Text>().text);
        Assert.False(Find("ButtonNext").GetComponent<Button>().interactable);
        Assert.True(Find("ButtonPrev").GetComponent<Button>().interactable);
    }
}
