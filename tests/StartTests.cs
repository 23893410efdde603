/*
 * Lets the boot scene fade its background, then waits for the next level to load and checks that
 * the loader and the persistent managers survived the load with their data.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootScreenFadesThenTheNextLevelLoadsWithTheManagersKept()
    {
        Fresh.Start();
        FirstScene.Build();
        var background = Object.FindObjectOfType<UITexture>();

        Engine.Run(0.5f);
        // Half a second in, no level has been loaded yet and the background is part way through
        // its fade.
        Assert.Equal("", Application.loadedLevelName);
        Assert.InRange(background.alpha, 0.01f, 0.99f);

        // Waits up to 120 for the next level; by then the background is destroyed while the Loader
        // object and the managers remain.
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == FirstScene.NextLevel, 120));
        Assert.False(background);
        Assert.NotNull(GameObject.Find("Loader"));
        Assert.Equal(FirstScene.NextLevel, PersistentManager<LevelManager>.Instance.CurrentLevel);
        // The game state manager hands out a five-character user id.
        Assert.Equal(5, PersistentManager<PersistentGameStateManager>.Instance.GetUserId().Length);
        Assert.Empty(Engine.Errors);
    }
}
