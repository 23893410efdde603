using System;
using UnityEngine;

/// <summary>
/// Starts the game: builds the first scene, runs frames until the boot screen has faded and the next
/// level is loaded, then quits as the player would, which saves the progress.
/// </summary>
public static class Program
{
    public static int Main()
    {
        FirstScene.Build();
        bool loaded = Engine.RunUntil(() => Application.loadedLevelName == FirstScene.NextLevel, 600);
        Engine.Quit();
        Console.WriteLine("Level loaded: " + Application.loadedLevelName);
        Console.WriteLine("User id: " + PersistentManager<PersistentGameStateManager>.Instance.GetUserId());
        Console.WriteLine("Progress saved to: " + PlayerPrefs.Path);
        return loaded && Engine.Errors.Count == 0 ? 0 : 1;
    }
}
