using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SceneLoadsAndRunsAFrame()
    {
        Engine.Reset();
        GameObject root = GameStart.Load();
        Engine.Step(0.02f);
        Assert.True(root.activeInHierarchy);
    }
}
