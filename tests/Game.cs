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

    /// <summary>How many handlers an event holds (the stand-in keeps them in m_Listeners).</summary>
    public static int Listeners(UnityEngine.Events.UnityEventBase e) => ((System.Collections.IList)typeof(UnityEngine.Events.UnityEventBase)
        .GetField("m_Listeners", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(e)).Count;
}
