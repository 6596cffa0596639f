/*
 * Checks the start of the game: the menu's labels on a fresh save, a daily notice screen that is
 * listed first until its yes button is tapped, and, with one save folder started twice, that the
 * notice appears only on the first start of the day.
 */
using System.IO;
using System.Linq;
using Data;
using Xunit;

public partial class GameTests
{
    [Fact]
    public void A1_BootShowsMenuWithDailyNotice()
    {
        var menu = Game.Labels("UI_LoginUI");
        Assert.Equal("0", menu["u_moneyLabel"]);
        Assert.Equal("100", menu["u_moneyExpends"]);
        Assert.Equal("120", menu["u_angerExpends"]);
        Assert.Equal("100", menu["u_offLineExpends"]);
        Assert.Equal("Start Sprint", menu["u_fuliname"]);
        Assert.Equal("Double Coin", menu["u_fuliname2"]);
        Assert.DoesNotContain("UI_Loading", Game.Run("show"));
        // The notice is the first screen listed, ahead of the menu.
        Assert.StartsWith("[UI_ReviveItem", Game.Run("show"));
        Game.Run("tap u_yesBtn", "wait 0.1");
        Assert.StartsWith("[UI_LoginUI", Game.Run("show"));
    }

    [Fact]
    public void A2_SecondStartSameDayShowsNoNotice()
    {
        // A new temporary folder gives both starts one shared save, so the second start sees what
        // the first one stored.
        string folder = Directory.CreateTempSubdirectory().FullName;
        string first = Game.Start(folder, "wait 2\nshow\n");
        Assert.Contains("[UI_ReviveItem", first);
        string second = Game.Start(folder, "wait 2\nshow\n");
        Assert.DoesNotContain("[UI_ReviveItem", second);
        Assert.Contains("u_moneyLabel: 0", second);
        // A run started as the menu opens, while the loading screen's tween ends, stays a run.
        string run = Game.Start(folder, "wait 1\ntap u_enterBtn\nhold u_screenEvent\nwait 2\nshow\n");
        // The line reads like "  u_speedLabel: 95KM/H"; Substring(16) drops the 16-character
        // prefix and the unit is removed, leaving 95, which must be above 80.
        string speed = run.Split('\n').Single(l => l.StartsWith("  u_speedLabel: "));
        Assert.True(int.Parse(speed.Substring(16).Replace("KM/H", "")) > 80, speed);
    }
}
