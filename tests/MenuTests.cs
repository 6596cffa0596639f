/*
 * Drives the main menu through the Game harness and checks upgrades, free coins, bonus rounds, the
 * sound toggles, the rank button, offline coins, the daily refill and progress kept across starts.
 * Commands go either to Game.Run on the booted game or to Game.Start over a fresh folder whose
 * PlayerPrefs.txt Folder writes and Saved reads back. The tests check results through screen
 * labels, blocks of show output and the saved file. Tests on the booted game set static DataServer
 * and UI_LoginUI values first and put them back at the end, so later tests in the class find the
 * menu as they expect.
 */
using System;
using System.IO;
using System.Linq;
using Data;
using UnityEngine;
using Xunit;

public partial class GameTests
{
    /// <summary>
    /// Ticks are 100 ns, so 600000000 ticks is one minute; this is whole minutes since year one,
    /// small enough for an int, the unit the OfflineMoney entries here use.
    /// </summary>
    static int Minutes => (int)(DateTime.Now.Ticks / 600000000);
    /// <summary>
    /// 864000000000 ticks is one day, so Today - 1 is yesterday's day number as LastReceiveTime
    /// holds it.
    /// </summary>
    static int Today => (int)(DateTime.Now.Ticks / 864000000000);

    /// <summary>A fresh working folder whose PlayerPrefs.txt holds the given ints.</summary>
    static string Folder(params (string key, int value)[] prefs)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Each line is key, the type tag i and the value, tab-separated: ("Car_Money", 100) writes
        // "Car_Money\ti\t100".
        File.WriteAllLines(Path.Combine(folder, "PlayerPrefs.txt"), prefs.Select(p => p.key + "\ti\t" + p.value));
        return folder;
    }

    static int Saved(string folder, string key)
    {
        // Takes the third tab field of the first line with that key; a missing key makes First
        // throw, which fails the test.
        return int.Parse(File.ReadAllLines(Path.Combine(folder, "PlayerPrefs.txt")).Select(l => l.Split('\t')).First(p => p[0] == key)[2]);
    }

    /// <summary>The lines of the n-th `[screen` block in the output.</summary>
    static string Block(string output, string screen, int n = 0)
    {
        // Splitting on "\n[" leaves every block but the first without its bracket, and TrimStart
        // removes the first one's, so each block starts with the screen name; ElementAt throws
        // when fewer than n + 1 blocks match.
        return output.Split("\n[").Select(b => b.TrimStart('[')).Where(b => b.StartsWith(screen)).ElementAt(n);
    }

    [Fact]
    public void B1_UpgradeRaisesLevelPaysCostOrShowsMaxOrNotEnough()
    {
        Game.Boot();
        var rows = DataServer.configData.StrengthenList;
        DataServer.MoneyLevel = 0;
        DataServer.AngerLevel = 0;
        // Offline starts one below the row count, so its next upgrade is the last one.
        DataServer.OffLineLevel = rows.Count - 1;
        // Exactly one money upgrade from level 0 plus the last offline upgrade, so both taps
        // succeed, leave 0 coins, and the anger tap then fails.
        DataServer.Money = rows[0].moneyExpends + rows[rows.Count - 1].offlineExpends;
        Game.Run("tap u_moneyStrBtn", "wait 0.1");
        var menu = Game.Labels("UI_LoginUI");
        Assert.Equal(1, DataServer.MoneyLevel);
        Assert.Equal(rows[rows.Count - 1].offlineExpends.ToString(), menu["u_moneyLabel"]);
        // At level 1 the label shows the add of row 0 while the next cost comes from row 1; "\\n"
        // is a literal backslash and n in the label text.
        Assert.Equal("Coin Add\\n+" + rows[0].moneyAdd + "%", menu["u_moneyStrLabel"]);
        Assert.Equal(rows[1].moneyExpends.ToString(), menu["u_moneyExpends"]);
        Assert.Contains(Game.Find<SoundManager>().gameObject.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "uplevel");
        Assert.NotNull(UI_LoginUI.instance.u_moneyStrBtn.transform.Find("EFX_qianghua(Clone)"));

        Game.Run("tap u_offLineBtn", "wait 0.1");
        // After the last offline upgrade there is no further cost, so the label reads Max.
        Assert.Equal("Max", Game.Labels("UI_LoginUI")["u_offLineExpends"]);
        Assert.Equal(0, DataServer.Money);

        Assert.Contains("label: coin not enough", Game.Run("tap u_angerStrBtn", "show"));
        Assert.Equal(0, DataServer.AngerLevel);
        Assert.Equal(rows[0].angerExpends.ToString(), Game.Labels("UI_LoginUI")["u_angerExpends"]);

        // These levels are static and shared with later tests; reopening UI_LoginUI redraws its
        // labels from the reset values.
        DataServer.MoneyLevel = 0;
        DataServer.OffLineLevel = 0;
        UIManager.CloseUI("UI/UI_LoginUI");
        Game.Run("wait 1.5");
        UIManager.ShowUI("UI/UI_LoginUI");
    }

    [Fact]
    public void B2_FreeCoinVideoDoubledCreditedCountedAndSaved()
    {
        Game.Boot();
        DataServer.Money = 1000;
        DataServer.MoneyReceiveCount = 5;
        Game.Run("tap u_receiveBtn");
        var popup = Game.Labels("UI_GetMoney");
        Assert.Equal("Free Coin", popup["u_title"]);
        // The doubled amount is worked out from the popup before the tap and must match the label
        // after it.
        int coins = 2 * int.Parse(popup["u_money"]);
        Game.Run("tap u_doubalBtn");
        Assert.Equal(coins.ToString(), Game.Labels("UI_GetMoney")["u_money"]);
        Assert.DoesNotContain("u_doubalBtn", Block(Game.Run("show"), "UI_GetMoney"));

        Game.Run("tap u_yesBtn");
        int shown = int.Parse(Game.Labels("UI_LoginUI")["u_moneyLabel"]);
        // Right after u_yesBtn the label is still counting up, so it lies between the old 1000 and
        // the new total, while the file already holds the full total and the count has gone from 5
        // to 4.
        Assert.InRange(shown, 1001, 999 + coins);
        Assert.Contains("Car_Money\ti\t" + (1000 + coins), File.ReadAllText(PlayerPrefs.file));
        Assert.Equal(4, DataServer.MoneyReceiveCount);
        Game.Run("wait 2");
        Assert.Equal((1000 + coins).ToString(), Game.Labels("UI_LoginUI")["u_moneyLabel"]);

        DataServer.MoneyReceiveCount = 0;
        // With the count at 0 the tap only shows a notice: no popup opens and no coins are
        // credited.
        Assert.Contains("label: Receipts Max today.", Game.Run("tap u_receiveBtn", "show"));
        Assert.Equal((0, 1000 + coins), (DataServer.MoneyReceiveCount, DataServer.Money));
        Assert.DoesNotContain("[UI_GetMoney", Game.Run("show"));
    }

    [Fact]
    public void B3_BonusVideosGiveFiveRoundsWaitThenReceiptsMax()
    {
        Game.Boot();
        // Two claims are left and no wait is pending, so the first claim works and sets the 15 s
        // wait that u_fuliBtn2 also obeys.
        DataServer.FuliReceiveCount = 2;
        DataServer.startFullAngerRound = 0;
        DataServer.moneyDoubleRound = 0;
        UI_LoginUI.nextFuliRewardTime = 0;
        Game.Run("tap u_fuliBtn");
        Assert.Equal("Start Sprint x5", Game.Labels("UI_LoginUI")["u_fuliname"]);
        Assert.Equal(1, DataServer.FuliReceiveCount);
        // The second button is held back by that shared wait and grants no rounds.
        Assert.Contains("label: 15 seconds later ！", Game.Run("tap u_fuliBtn2", "show"));
        Assert.Equal(0, DataServer.moneyDoubleRound);

        Game.Run("wait 15", "tap u_fuliBtn2");
        Assert.Equal("Double Coin x5", Game.Labels("UI_LoginUI")["u_fuliname2"]);
        Assert.Equal(0, DataServer.FuliReceiveCount);
        // Both buttons draw on the one FuliReceiveCount, so after two claims the first button
        // refuses.
        Assert.Contains("label: Receipts Max today.", Game.Run("tap u_fuliBtn", "show"));
        Assert.Equal(5, DataServer.startFullAngerRound);

        // Resets the rounds and the wait, and UpdateFuli redraws both buttons for later tests.
        DataServer.startFullAngerRound = 0;
        DataServer.moneyDoubleRound = 0;
        UI_LoginUI.nextFuliRewardTime = 0;
        UI_LoginUI.instance.UpdateFuli();
        Game.Run("wait 1.5");
    }

    [Fact]
    public void B4_SoundButtonsToggleVolumeAndIconsEachItsOwnWay()
    {
        Game.Boot();
        // Both icons follow the one volume with opposite sprites: the menu shows btn_4 at full
        // volume and btn_1 muted, UI_Clew the reverse.
        UISprite menuIcon = UI_LoginUI.instance.u_soundStateIcon;
        UISprite clewIcon = Game.Find<UI_Clew>().u_soundStateIcon;
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("btn_4", menuIcon.spriteName);
        // The screen prefix picks which of the two same-named buttons gets the tap.
        Game.Run("tap UI_LoginUI/u_soundBtn");
        Assert.Equal((0f, "btn_1"), (AudioListener.volume, menuIcon.spriteName));
        Game.Run("tap UI_LoginUI/u_soundBtn");
        Assert.Equal((1f, "btn_4"), (AudioListener.volume, menuIcon.spriteName));

        Assert.Equal("btn_1", clewIcon.spriteName);
        Game.Run("tap UI_Clew/u_soundBtn");
        Assert.Equal((0f, "btn_4"), (AudioListener.volume, clewIcon.spriteName));
        Game.Run("tap UI_Clew/u_soundBtn");
        Assert.Equal((1f, "btn_1"), (AudioListener.volume, clewIcon.spriteName));
    }

    [Fact]
    public void B5_RankButtonShownWhileSignedInShowsLeaderboard()
    {
        Game.Boot();
        RankingManager.Instance.GameCenterState = false;
        Assert.DoesNotContain("u_rankBtn", Block(Game.Run("wait 0.1", "show"), "UI_LoginUI"));
        RankingManager.Instance.GameCenterState = true;
        Assert.Contains("u_rankBtn", Block(Game.Run("wait 0.1", "show"), "UI_LoginUI"));
        Assert.Contains("Leaderboard:", Game.Printed(() => Game.Run("tap u_rankBtn")));
    }

    [Fact]
    public void B6_OfflineCoinsForWholeHoursCappedAtTwelveThenReviveNotice()
    {
        Game.Boot();
        int perMinute = DataServer.configData.StrengthenList[1].offlineAdd;
        // 900 minutes away is 15 hours; yesterday's LastReceiveTime also brings the daily refill
        // screen.
        string folder = Folder(("Car_Money", 100), ("OffLineLevel", 2), ("OfflineMoney", Minutes - 900), ("LastReceiveTime", Today - 1));
        string output = Game.Start(folder, "wait 2\nshow\ntap u_yesBtn\nwait 2\nshow\n");
        string popup = Block(output, "UI_GetMoney");
        Assert.Contains("u_title: Offline Coin", popup);
        // OffLineLevel 2 reads row 1, and the 15 hours are capped at 12, so 12 × 60 = 720 minutes
        // are paid at perMinute each.
        Assert.Contains("u_money: " + perMinute * 720, popup);
        Assert.Equal(output.IndexOf("[UI_GetMoney"), output.LastIndexOf("[UI_GetMoney"));
        // The popup appears once, and UI_ReviveItem comes after it.
        Assert.InRange(output.IndexOf("[UI_ReviveItem"), output.IndexOf("[UI_GetMoney"), output.Length);
        Assert.Contains("u_moneyLabel: " + (100 + perMinute * 720), Block(output, "UI_LoginUI", 1));
        Assert.Equal(100 + perMinute * 720, Saved(folder, "Car_Money"));

        // The away time counts in whole hours; under an hour pays nothing.
        DataServer.canReviveOffLineTime = 0;
        LocalDataSave.SaveData(LocalDataSave.OfflineMoney, Minutes - 30);
        // Returning focus rereads OfflineMoney and works out the away time again.
        FrameLoop.Broadcast("OnApplicationFocus", true);
        Assert.Equal(0, DataServer.canReviveOffLineTime);
        LocalDataSave.SaveData(LocalDataSave.OfflineMoney, Minutes - 200);
        FrameLoop.Broadcast("OnApplicationFocus", true);
        // 200 minutes is 3 whole hours, kept as 180 minutes; 30 minutes floors to no hours, so the
        // 0 stays.
        Assert.Equal(180, DataServer.canReviveOffLineTime);
        DataServer.canReviveOffLineTime = 0;
    }

    [Fact]
    public void B7_DailyRefillAddsOnFirstStartOfDayOnly()
    {
        string folder = Folder(("LastReceiveTime", Today - 1), ("ReviveItemCount", 2), ("ReceiveFuliCount", 1), ("ReceiveMoneyCount", 4));
        Assert.StartsWith("[UI_ReviveItem", Game.Start(folder, "wait 2\nshow\n"));
        int[] counts = { Saved(folder, "ReviveItemCount"), Saved(folder, "ReceiveFuliCount"), Saved(folder, "ReceiveMoneyCount") };
        // The refill adds 1, 3 and 10 to the three counts: 2 to 3, 1 to 4 and 4 to 14.
        Assert.Equal(new[] { 3, 4, 14 }, counts);
        // The first start saved today as LastReceiveTime, so the second opens straight on the menu
        // and changes no count.
        Assert.StartsWith("[UI_LoginUI", Game.Start(folder, "wait 2\nshow\n"));
        Assert.Equal(counts, new[] { Saved(folder, "ReviveItemCount"), Saved(folder, "ReceiveFuliCount"), Saved(folder, "ReceiveMoneyCount") });
    }

    [Fact]
    public void B8_ProgressIsTheSameAfterAnotherStart()
    {
        string folder = Folder(("Car_Money", 5000), ("LastReceiveTime", Today));
        // Upgrades all three stats, goes through UI_ChangeCar and u_yesBtn, drives a 40 s run,
        // then shows the menu and UI_ChangeCar to compare against.
        string first = Game.Start(folder, "wait 2\ntap u_moneyStrBtn\ntap u_angerStrBtn\ntap u_offLineBtn\ntap u_changeBtn\nwait 1\n"
            + "tap u_rightBtn\nwait 1\ntap UI_ChangeCar/u_changeBtn\ntap u_yesBtn\nwait 1\ntap UI_ChangeCar/u_changeBtn\nwait 1\n"
            + "tap u_enterBtn\nhold u_screenEvent\nwait 40\ntap u_reStartBtn\nwait 2\nshow\ntap u_changeBtn\nwait 1\nshow\n");
        int best = Saved(folder, "Car_HistoryMaxScore");

        // The second start only reads what was saved, then drives a run to show the best score.
        string second = Game.Start(folder, "wait 2\nshow\ntap u_changeBtn\nwait 1\nshow\ntap u_leftBtn\nwait 1\nshow\n"
            + "tap u_closeBtn\nwait 1\ntap u_enterBtn\nhold u_screenEvent\nwait 40\nshow\n");
        Assert.Equal(Block(first, "UI_LoginUI"), Block(second, "UI_LoginUI"));
        // No stat label is back at zero, so the upgrades were saved and loaded again.
        Assert.All(new[] { "+0%", "+0S", "+0/H" }, zero => Assert.DoesNotContain(zero, Block(second, "UI_LoginUI")));
        Assert.Equal(Block(first, "UI_ChangeCar"), Block(second, "UI_ChangeCar"));
        Assert.Contains("u_btnInfo: using", Block(second, "UI_ChangeCar"));
        // The trailing \n keeps "using" from matching the car one step to the left.
        Assert.Contains("u_btnInfo: use\n", Block(second, "UI_ChangeCar", 1));
        Assert.Contains("u_maxScore: Highest ：" + best, second);
    }
}
