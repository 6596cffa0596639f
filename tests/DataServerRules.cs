/*
 * Tests DataServer's upgrade rules: a paid upgrade takes its cost and raises the level and the
 * bonus read from StrengthenList, an unpaid one changes nothing, and a level set past the table is
 * held at the row count.
 */
using Data;
using Xunit;

public partial class GameTests
{
    [Fact]
    public void R1_UpgradePaysCostAndRaisesLevelAndBonus()
    {
        Game.Boot();
        DataServer.MoneyLevel = 0;
        DataServer.Money = 150;
        Assert.True(DataServer.MoneyStrengthen());
        // 150 − 100 leaves 50, so the first money upgrade costs 100.
        Assert.Equal(50, DataServer.Money);
        Assert.Equal(1, DataServer.MoneyLevel);
        Assert.Equal(DataServer.configData.StrengthenList[0].moneyAdd, DataServer.MoneyLevelAdd);
    }

    [Fact]
    public void R2_UpgradeWithTooFewCoinsChangesNothing()
    {
        Game.Boot();
        DataServer.AngerLevel = 0;
        // 119 is one coin short of the 120 that the menu shows as the anger upgrade's cost.
        DataServer.Money = 119;
        Assert.False(DataServer.AngerStrengthen());
        Assert.Equal(119, DataServer.Money);
        Assert.Equal(0, DataServer.AngerLevel);
        Assert.Equal(0, DataServer.AngerLevelAdd);
    }

    [Fact]
    public void R3_NoLevelPastTheTable()
    {
        Game.Boot();
        int rows = DataServer.configData.StrengthenList.Count;
        // With n rows in the table, setting n + 3 reads back as n.
        DataServer.OffLineLevel = rows + 3;
        Assert.Equal(rows, DataServer.OffLineLevel);
        DataServer.Money = 100000;
        Assert.False(DataServer.OfflineStrengthen());
        Assert.Equal(100000, DataServer.Money);
        Assert.Equal(DataServer.configData.StrengthenList[rows - 1].offlineAdd, DataServer.OfflineLevelAdd);
        // Puts level and coins back, since DataServer's values carry over to later tests.
        DataServer.OffLineLevel = 0;
        DataServer.Money = 0;
    }
}
