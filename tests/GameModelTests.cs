using UnityEngine;
using Xunit;

public class GameModelTests
{
    [Fact]
    public void SavePassInfoKeepsTheHigherSubjectAndReportsOnlyANewRecord()
    {
        Game.NewDevice();
        var model = GameModel.inst;
        Assert.True(model.SavePassInfo(1, 2));
        Assert.False(model.SavePassInfo(1, 1));
        Assert.False(model.SavePassInfo(1, 2));
        Assert.Equal(2, model.GetLastSubNum(1));
        Assert.Equal(2, PlayerPrefs.GetInt("LastSubNum1"));
    }
}
