/*
 * Base for the engine tests: the constructor resets EngineHost, points GAME_PERSISTENT_DATA_PATH
 * at a new temporary folder and registers the scenes, and Dispose resets again and deletes that
 * folder. The engine state and the environment variable are shared by the whole process, so
 * parallel runs are switched off.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Cyvatix.Profiles;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, a fresh save folder and the example's scenes and prefabs.
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineHost.Reset();
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataPath);
        // Nulling the private static field makes the next ProfilesManager.Instance be built again
        // against the new folder instead of keeping the previous test's profiles.
        typeof(ProfilesManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Scenes.Register();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(Scenes.IndexOf(scene));
    }

    protected static GameObject Find(string name)
    {
        return EngineHost.SceneObjects.FirstOrDefault(x => x.name == name);
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Run(command);
        }
    }

    protected static string Show()
    {
        return Program.Show();
    }
}
