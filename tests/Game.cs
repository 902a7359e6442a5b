using Example;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>Starts the game as the host does, each test in its own persistentDataPath.</summary>
public static class Game
{
    public static string Start(bool online = true, string data = null)
    {
        data ??= NewDataPath();
        Driver.Start(data, online);
        return data;
    }

    public static string NewDataPath() =>
        Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"))).FullName;

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
