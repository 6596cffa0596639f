/*
 * Tests the end of a run, driven through the game's screens with Game.Run: a traffic car created
 * on the player's spot causes a crash, after which the revive screen offers a card or a video
 * while revives remain, and otherwise the game-over screen pays coins and reports the score. The
 * helpers start a run, crash it and return to the menu, and each test ends in RestartToMenu so the
 * next one starts from the menu. GameManager.Instance and DataServer keep their values between
 * tests, so each test sets what it relies on and puts some values back.
 */
using System;
using System.IO;
using Data;
using UnityEngine;
using Xunit;

public partial class GameTests
{
    static GameManager Manager => GameManager.Instance;

    /// <summary>From the menu: starts a run and parks a traffic car on the player, who stands at the start.</summary>
    static void StartRunAndCrash(int revives)
    {
        Game.Run("tap u_enterBtn", "wait 0.2");
        Manager.myCar.reviveCount = revives;
        Crash();
    }

    static void Crash()
    {
        // A car of kind 1 is placed at the player's local position heading right; the 0.1 s wait
        // lets frames run so the crash takes effect.
        Car.CreatCar(1, Manager.myCar.transform.localPosition, Vector3.right, null, 0);
        Game.Run("wait 0.1");
    }

    static void RestartToMenu()
    {
        // A run still going or waiting on the revive screen is forced to GameOver first so that
        // u_reStartBtn can be tapped; the 1 s wait lets the menu come up.
        if (Manager.gameState.curState != GameState.StateType.GameOver) Manager.ChangeGameState(GameState.StateType.GameOver);
        Game.Run("tap u_reStartBtn", "wait 1");
    }

    [Fact]
    public void E1_CardReviveGoesOnInSprintAndCountdownEndsInGameOver()
    {
        Game.Run("tap u_yesBtn");
        DataServer.ReviveItemCount = 1;
        // With 3 revives left and 1 card, the crash opens the revive screen with its countdown at
        // 5.
        StartRunAndCrash(3);
        Assert.Equal(GameState.StateType.Revive, Manager.gameState.curState);
        var revive = Game.Labels("UI_ReviveUI");
        Assert.Equal("5", revive["u_countdown"]);
        Assert.Equal("revive card ：1", revive["u_recevieItemCount"]);

        // Using the card spends both a card and a revive: cards go from 1 to 0, revives from 3 to
        // 2, and the run goes on with dazhao set.
        Game.Run("tap u_reviveBtn", "wait 0.1");
        Assert.Equal(0, DataServer.ReviveItemCount);
        Assert.Equal(2, Manager.myCar.reviveCount);
        Assert.Equal(GameState.StateType.Game, Manager.gameState.curState);
        Assert.True(Manager.myCar.dazhao);
        Assert.DoesNotContain("[UI_ReviveUI", Game.Run("show"));

        // The closed screen's countdown must not end the run later.
        Manager.main.isWudi = true;
        Game.Run("wait 5.5");
        Manager.main.isWudi = false;
        Assert.Equal(GameState.StateType.Game, Manager.gameState.curState);

        Crash();
        Assert.Equal("revive card ：0", Game.Labels("UI_ReviveUI")["u_recevieItemCount"]);
        // The countdown reads 1 after 3.4 s; 1.7 s more makes 5.1 s in all, past its end, which
        // closes the revive screen and shows game over.
        Game.Run("wait 3.4");
        Assert.Equal("1", Game.Labels("UI_ReviveUI")["u_countdown"]);
        Game.Run("wait 1.7");
        string shown = Game.Run("show");
        Assert.DoesNotContain("[UI_ReviveUI", shown);
        Assert.StartsWith("[UI_GameOver", shown);
        Assert.Equal(GameState.StateType.GameOver, Manager.gameState.curState);
        RestartToMenu();
    }

    [Fact]
    public void E2_VideoRevivesWithoutCardAndNoRevivesLeftEndsAtOnce()
    {
        DataServer.ReviveItemCount = 0;
        // No card and one revive: tapping revive plays a video, which the stub finishes at once,
        // and the revive count drops to 0.
        StartRunAndCrash(1);
        Assert.Contains("Advertisement: video shown", Game.Printed(() => Game.Run("tap u_reviveBtn", "wait 0.1")));
        Assert.Equal(0, Manager.myCar.reviveCount);
        Assert.Equal(GameState.StateType.Game, Manager.gameState.curState);
        Assert.True(Manager.myCar.dazhao);

        // With dazhao cleared and no revives left, the next crash goes straight to the game-over
        // screen.
        Manager.myCar.dazhao = false;
        Game.Run("wait 0.3");
        Crash();
        Assert.StartsWith("[UI_GameOver", Game.Run("show"));
        Assert.Equal(GameState.StateType.GameOver, Manager.gameState.curState);
        RestartToMenu();
    }

    [Fact]
    public void E3_GameOverPaysShareOfScoreDoubledWithBonusAndReportsIt()
    {
        // A moneyDoubleRound of 1 doubles this run's coins, and MoneyLevel 2 sets the bonus
        // percent read back from MoneyLevelAdd.
        DataServer.moneyDoubleRound = 1;
        DataServer.MoneyLevel = 2;
        int bonus = DataServer.MoneyLevelAdd;
        DataServer.HistoryMaxScore = 5;
        Game.Run("tap u_enterBtn", "wait 0.2");
        Manager.myCar.baseScore = 987654;
        Manager.myCar.reviveCount = 0;
        // The game-over step prints the upload message checked here.
        Assert.Contains("分数上传成功", Game.Printed(Crash));

        // Coins are 15% of the score, cut to an integer and then doubled: 987654 × 0.15 gives
        // 148148, and doubled that is 296296; with a bonus of 10 the total would be 296296 + 29629
        // = 325925.
        int coins = (int)(987654 * 0.15f) * 2;
        int total = coins + (int)(coins * bonus * 0.01f);
        var over = Game.Labels("UI_GameOver");
        Assert.Equal("Score ：987654", over["u_curScore"]);
        Assert.Equal("Highest ：5", over["u_maxScore"]);
        Assert.Equal(coins.ToString(), over["u_scoreReward"]);
        Assert.Equal("+" + bonus + "%", over["u_strengthenReward"]);
        Assert.Equal("Coin ：" + total, over["u_allReward"]);
        // On the game-over screen this button doubles the total.
        Game.Run("tap u_reviveBtn");
        Assert.Equal("Coin ：" + total * 2, Game.Labels("UI_GameOver")["u_allReward"]);

        RestartToMenu();
        // The Social stub prints each board's best score as "board: user score", so the reported
        // 987654 appears under the local user name.
        Assert.Contains("YOUR_LEADERBOARD_ID: " + Environment.UserName + " 987654", Game.Printed(() => Game.Run("tap u_rankBtn")));
        DataServer.MoneyLevel = 0;
    }

    [Fact]
    public void E4_RestartCreditsCoinsKeepsBestClearsRoadAndStartsNewRun()
    {
        DataServer.Money = 100;
        DataServer.moneyDoubleRound = 2;
        DataServer.HistoryMaxScore = 50;
        // Holding u_screenEvent for 0.5 s drives the car, so the score grows past the base of 400
        // that is set next.
        Game.Run("tap u_enterBtn", "hold u_screenEvent", "wait 0.5", "release u_screenEvent");
        Manager.myCar.baseScore = 400;
        int score = Manager.myCar.CurrentScore;
        Assert.True(score > 400);
        // A second car parked 20 ahead and facing left must still stand after the crash, so that
        // its removal on restart can be checked.
        Vector3 parkedAt = Manager.myCar.transform.localPosition + new Vector3(0, 0, 20);
        Car.CreatCar(2, parkedAt, Vector3.left, null, 0);
        Manager.myCar.reviveCount = 0;
        Crash();
        Assert.Contains(Manager.main.unitLayer.GetComponentsInChildren<Car>(), c => !c.isDead && c.transform.localPosition == parkedAt);

        Game.Run("tap u_reStartBtn");
        // Restart adds (int)(score × 0.15) × 2 to the 100 coins because a doubled round is left,
        // for example 75 × 2 = 150 for a score of 500, and uses up one doubled round, going from 2
        // to 1.
        Assert.Equal(100 + (int)(score * 0.15f) * 2, DataServer.Money);
        Assert.Equal(1, DataServer.moneyDoubleRound);
        // The score beats the stored best of 50, so it becomes the new best.
        Assert.Equal(score, DataServer.HistoryMaxScore);
        // The old traffic is gone.
        Assert.DoesNotContain(Manager.main.unitLayer.GetComponentsInChildren<Car>(), c => !c.isDead && c.transform.localPosition == parkedAt);
        Assert.Equal(MyCar.initPlayerPos, Manager.myCar.transform.localPosition);
        Assert.Equal(3, Manager.myCar.reviveCount);
        Assert.Equal(0, Manager.myCar.CurrentScore);
        Game.Run("wait 1");
        Assert.StartsWith("[UI_LoginUI(Clone)]\n  u_moneyLabel: " + DataServer.Money, Game.Run("show"));

        // A new run started from the menu must move again.
        Game.Run("tap u_enterBtn", "hold u_screenEvent", "wait 0.3");
        Assert.Equal(GameState.StateType.Game, Manager.gameState.curState);
        Assert.True(Manager.myCar.speed > 0);
        Game.Run("release u_screenEvent");
        RestartToMenu();
    }
}
