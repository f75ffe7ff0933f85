/*
 * Tests call GameModel directly, after Game.NewDevice where they touch saved state, and check how
 * progress per level is stored, how the last played level is found, how first clicks are marked
 * per subject, and that RandomComparer gives consistent orders.
 */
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
        // Saving a lower subject (1 after 2) or the same one (2 again) returns false, and 2 stays
        // stored, also under the PlayerPrefs key LastSubNum1.
        Assert.False(model.SavePassInfo(1, 1));
        Assert.False(model.SavePassInfo(1, 2));
        Assert.Equal(2, model.GetLastSubNum(1));
        Assert.Equal(2, PlayerPrefs.GetInt("LastSubNum1"));
    }
}

public class LastLevelTests
{
    [Fact]
    public void FetchLastLevelInfoIsTheHighestLevelWithAPassedSubject()
    {
        Game.NewDevice();
        var model = GameModel.inst;
        model.levelInfos = null;
        Assert.Null(model.FetchLastLevelInfo());
        // Three levels with none passed still give null; once levels 2 and 1 have progress,
        // data[1], which is level 2, is expected.
        model.levelInfos = new LevelInfos { data = new[] { new LevelInfo { level = 1 }, new LevelInfo { level = 2 }, new LevelInfo { level = 3 } } };
        Assert.Null(model.FetchLastLevelInfo());

        model.SetLastSubNum(2, 1);
        model.SetLastSubNum(1, 4);
        Assert.Same(model.levelInfos.data[1], model.FetchLastLevelInfo());
    }
}

public class ChoiseFirstClickTests
{
    [Fact]
    public void AMarkCountsOnlyForItsOwnSubject()
    {
        Game.NewDevice();
        var model = GameModel.inst;
        Assert.True(model.GetChoiseFirstClick(1, 2));
        // A mark for subject 23 must leave subject 2 unmarked, and the reverse.
        model.MarkChoiseFirstClick(1, 23);
        Assert.True(model.GetChoiseFirstClick(1, 2));
        model.MarkChoiseFirstClick(1, 2);
        Assert.False(model.GetChoiseFirstClick(1, 2));
        Assert.False(model.GetChoiseFirstClick(1, 23));
    }
}

public class ShuffleTests
{
    [Fact]
    public void TheShuffleComparerIsConsistentAndEqualCharactersCompareEqual()
    {
        var comparer = new RandomComparer();
        // The same pair asked twice must give the same result, and the reversed pair its negation,
        // so a sort with this comparer stays consistent.
        Assert.Equal(0, comparer.Compare('屮', '屮'));
        var order = comparer.Compare('你', '吃');
        Assert.Equal(-order, comparer.Compare('吃', '你'));
        Assert.Equal(order, comparer.Compare('你', '吃'));
    }
}
