/*
 * Reads and writes the player's data in ProfilesManager's current profile, creating and selecting
 * a "default" profile on first access if none is current. Plain values (tutorial switch, piasters)
 * are stored directly. Level results, achievements, upgrades and artifacts are JSON strings that
 * are loaded whole, changed and written back. Each JSON write and the tutorial setter save at
 * once, but the piaster setter relies on SavePiasters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Cyvatix.Profiles;

// Данные игрока в текущем профиле; сложные значения хранятся строкой JSON под одним ключом
public class UserData : GlobalSingletonBehaviour<UserData>
{
    /// <summary>
    /// These are profile keys; renaming one makes data saved under the old key read as empty.
    /// </summary>
    const string KEY_TUTORIAL_TURN = "tutorialturnstate";
    const string KEY_PIASTERS = "piasters";
    const string KEY_DUMPS = "dumps";
    const string KEY_ACHIEVMENTS = "achievments";
    const string KEY_UPGRADES = "upgrades";
    const string KEY_ARTIFACTS = "artifacts";

    // пороги достижений по возрастанию
    static readonly Dictionary<string, int[]> achievmentTargets = new Dictionary<string, int[]>
    {
        { "cookmeat", new[] { 10, 50, 100 } },
        { "cookfresh", new[] { 10, 50, 100 } },
        { "servecustomers", new[] { 50, 200, 500 } },
        { "makesnapshot", new[] { 5, 20, 50 } },
        { "usefirework", new[] { 5, 20, 50 } },
        { "takemoney", new[] { 1000, 10000, 50000 } },
        { "passworld1", new[] { 1 } },
        { "passworld2", new[] { 1 } },
        { "passworld3", new[] { 1 } },
        { "passtasks", new[] { 10, 30, 60 } },
        { "passlevels", new[] { 10, 30, 60 } },
        { "buyallartifacts", new[] { 1 } }
    };

    // достижения, где прогресс - число разных значений
    static readonly string[] singleAchievments = { "passworld1", "passworld2", "passworld3", "passtasks", "passlevels", "buyallartifacts" };

    #region Profile

    // создаёт профиль, если его нет, и делает текущим
    public void DoInit(string profileName)
    {
        if (!ProfilesManager.Instance.Profiles.Any(x => x.Name == profileName))
        {
            ProfilesManager.Instance.CreateProfile(profileName);
        }
        ProfilesManager.Instance.SetCurrentProfile(profileName);
    }

    private Profile Profile
    {
        get
        {
            if (ProfilesManager.Instance.CurrentProfile == null)
            {
                DoInit("default");
            }
            return ProfilesManager.Instance.CurrentProfile;
        }
    }

    private T Load<T>(string key) where T : new()
    {
        string json = Profile.GetValue<string>(key);
        // A missing or empty value yields a new, empty T, so first reads of lists and dictionaries
        // return empty collections, not null.
        return string.IsNullOrEmpty(json) ? new T() : JsonSerializer.Deserialize<T>(json);
    }

    private void Store(string key, object value)
    {
        Profile.SetValue(key, JsonSerializer.Serialize(value));
        ProfilesManager.Instance.Save();
    }

    #endregion

    #region Tutorial

    // true - обучение выключено игроком
    public bool GetTutorialTurnState()
    {
        return Profile.GetValue<bool>(KEY_TUTORIAL_TURN);
    }

    public void SaveTutorialTurnState(bool state)
    {
        Profile.SetValue(KEY_TUTORIAL_TURN, state);
        ProfilesManager.Instance.Save();
    }

    #endregion

    #region Piasters

    public int Piasters
    {
        get
        {
            return Profile.GetValue<int>(KEY_PIASTERS);
        }
        set
        {
            // This changes only the profile in memory; it reaches storage only through a later
            // SavePiasters or another save.
            Profile.SetValue(KEY_PIASTERS, value);
        }
    }

    public void SavePiasters()
    {
        ProfilesManager.Instance.Save();
    }

    #endregion

    #region Dumps

    // результат каждого уровня из LevelsData по порядку номеров; у непройденных - пустой
    public DumpLevel[] LoadedDumps { get; private set; }

    public void LoadDumps()
    {
        List<DumpLevel> dumps = Load<List<DumpLevel>>(KEY_DUMPS);
        // Each level number from LevelsData, in ascending order, takes its saved dump or a fresh
        // one. For example, levels 1, 2 and 3 with only level 2 saved give [new 1, saved 2, new
        // 3]. Saved dumps for numbers not in LevelsData are left out.
        LoadedDumps = GlobalSingletonBehaviour<LevelsData>.I.GetLevels().Keys.OrderBy(x => x)
            .Select(x => dumps.FirstOrDefault(d => d.Number == x) ?? NewDump(x)).ToArray();
    }

    public DumpLevel GetDumpLevel(int number)
    {
        // This reads the profile on every call rather than LoadedDumps, so it also sees dumps
        // saved after LoadDumps.
        return Load<List<DumpLevel>>(KEY_DUMPS).FirstOrDefault(x => x.Number == number) ?? NewDump(number);
    }

    // сохраняет результат, если он лучше сохранённого
    public void SaveDump(DumpLevel dump)
    {
        List<DumpLevel> dumps = Load<List<DumpLevel>>(KEY_DUMPS);
        DumpLevel saved = dumps.FirstOrDefault(x => x.Number == dump.Number);
        // A tie keeps the saved result: with 120 saved, a new 120 is ignored and a new 130
        // replaces it.
        if (saved != null && saved.Scores >= dump.Scores)
        {
            return;
        }
        dumps.Remove(saved);
        dumps.Add(dump);
        Store(KEY_DUMPS, dumps);
    }

    DumpLevel NewDump(int number)
    {
        // The empty ProgressTasks lets callers look up task keys directly, and every task reads as
        // not done.
        return new DumpLevel { Number = number, ProgressTasks = new Dictionary<string, bool>() };
    }

    #endregion

    #region Achievments

    public List<Achievment> GetAchievments(string[] names)
    {
        var saved = Load<Dictionary<string, SavedAchievment>>(KEY_ACHIEVMENTS);
        var result = new List<Achievment>();
        foreach (string name in names)
        {
            // An unknown or never-saved name gets an empty SavedAchievment, and a name absent from
            // achievmentTargets gets no targets.
            SavedAchievment progress = saved.GetValueOrDefault(name, new SavedAchievment());
            int[] values = achievmentTargets.GetValueOrDefault(name, new int[0]);
            var targets = new List<AchievmentTarget>();
            for (int i = 0; i < values.Length; i++)
            {
                // Stages are numbered from 1. If fewer Done flags were saved than there are
                // thresholds, the extra stages read as not done.
                targets.Add(new AchievmentTarget(name, values[i], progress.Done.ElementAtOrDefault(i), i + 1));
            }
            result.Add(new Achievment(name, targets, progress.Progress, singleAchievments.Contains(name)));
        }
        return result;
    }

    public void SaveAchievment(Achievment achievment)
    {
        var saved = Load<Dictionary<string, SavedAchievment>>(KEY_ACHIEVMENTS);
        // The entry for this ShortName is replaced as a whole: the progress and every Done flag
        // together.
        saved[achievment.ShortName] = new SavedAchievment
        {
            Progress = achievment.Progress,
            Done = achievment.Targets.Select(x => x.Done).ToList()
        };
        Store(KEY_ACHIEVMENTS, saved);
    }

    class SavedAchievment
    {
        public List<int> Progress { get; set; } = new List<int>();
        public List<bool> Done { get; set; } = new List<bool>();
    }

    #endregion

    #region Upgrades and artifacts

    public void SaveUpgrade(int world, string key, int value)
    {
        var upgrades = Load<Dictionary<string, Dictionary<string, int>>>(KEY_UPGRADES);
        // World numbers become string keys in the JSON map. For example, SaveUpgrade(2, key, 3)
        // sets upgrades["2"][key] to 3 and leaves the other worlds unchanged.
        if (!upgrades.ContainsKey(world.ToString()))
        {
            upgrades[world.ToString()] = new Dictionary<string, int>();
        }
        upgrades[world.ToString()][key] = value;
        Store(KEY_UPGRADES, upgrades);
    }

    // сохранённые улучшения мира; null, если их нет
    public Dictionary<string, int> GetUpgrades(int world)
    {
        return Load<Dictionary<string, Dictionary<string, int>>>(KEY_UPGRADES).GetValueOrDefault(world.ToString());
    }

    // значение артефакта или -1, если он не куплен
    public int GetArtifact(string key)
    {
        return Load<Dictionary<string, int>>(KEY_ARTIFACTS).GetValueOrDefault(key, -1);
    }

    #endregion
}
