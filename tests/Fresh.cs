using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new start of the player for each test: no objects, empty PlayerPrefs in a file of its own and
/// an empty cloud.
/// </summary>
public static class Fresh
{
    public static string Start()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName());
        System.Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        Engine.Reset();
        CloudPrefs.Cloud.Clear();
        return prefs;
    }
}
