using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void ExperienceLevels()
    {
        Host.Reset();
        var gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.player = new GameObject("Player").AddComponent<Player>();
        gm.xpTable = new List<int> { 10, 20 };
        gm.player.experience = 9;
        Assert.Equal(1, gm.GetCurrentLevel());
        gm.player.experience = 10;
        Assert.Equal(2, gm.GetCurrentLevel());
    }
}
