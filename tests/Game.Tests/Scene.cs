using System;
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared by the tests: each test starts the engine stand-in afresh, with its own save folder and the game's
/// singletons new, and makes the objects that a scene would hold.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(saveDir);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveDir);
        PlayerLoop.Reset();
        SteamAPI.Shutdown();
        Physics2D.ResetIgnores();
        UnityEngine.Random.InitState(7);
        Singleton<UserData>._instence.Clear();
        Singleton<GameInfo>._instence.Clear();
        Singleton<LanguageManager>._instence.Clear();
        Singleton<DataManager>._instence.Clear();
        Singleton<UnitManager>._instence.Clear();
        Singleton<AchieveMentManager>._instence.Clear();
        Singleton<BossManager>._instence.Clear();
        Singleton<SteamData>._instence.Clear();
        Singleton<EventManager>._instence.Clear();
        Singleton<NewPlayerData>._instence.Clear();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        Directory.Delete(saveDir, true);
    }

    /// <summary>Boots as the game starts: the boot scene's objects, then frames until "Main" is loaded.</summary>
    protected static void Boot()
    {
        PlayerLoop.Load(BootScene.Build);
        PlayerLoop.Frames(2);
    }

    /// <summary>A scene object carrying T, made as the engine loads a scene (Awake runs after <paramref name="setUp"/>).</summary>
    protected static T Make<T>(string name = null, Action<T> setUp = null, Transform parent = null) where T : Component
    {
        T made = null;
        PlayerLoop.Load(() =>
        {
            made = new GameObject(name ?? typeof(T).Name).AddComponent<T>();
            if (parent != null) made.transform.SetParent(parent, false);
            setUp?.Invoke(made);
        });
        return made;
    }

    /// <summary>What the game logs (Debug.Log) while <paramref name="act"/> runs.</summary>
    protected static string Log(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { act(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    protected static object Get(object target, string field)
    {
        return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }
}
