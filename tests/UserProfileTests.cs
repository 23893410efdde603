/*
 * Checks that the user id is created once as five lowercase letters or digits, stored in
 * PlayerPrefs, and returned unchanged after the engine quits and resets.
 */
using UnityEngine;
using Xunit;

public class UserProfileTests
{
    static string UserId()
    {
        FirstScene.Build();
        return PersistentManager<UserManager>.Instance.GetUserId();
    }

    [Fact]
    public void UserIdIsMadeOnceAndKeptAcrossRestarts()
    {
        Fresh.Start();
        string id = UserId();
        Assert.Matches("^[0-9a-z]{5}$", id);
        Assert.Equal(id, PlayerPrefs.GetString(PersistentGameStateManager.USER_ID));

        Engine.Quit();
        Engine.Reset();
        Assert.Equal(id, UserId());
        Assert.Empty(Engine.Errors);
    }
}
