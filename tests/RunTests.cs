/*
 * Plays runs from the menu. Each test taps u_enterBtn and holds u_screenEvent to drive, places
 * cars beside the player with Car.CreatCar, and steps single frames with FrameLoop.Frame or time
 * with waits. They check speed, anger, traffic, the map, crashes, scoring, pausing and the end of
 * the level. The tests do not boot the game; they expect it to be at the menu, which EndRun
 * restores after each one while putting back the coins and best score so later tests start alike.
 * Player and Playing read the current car and which clips the sound manager is playing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Data;
using UnityEngine;
using Xunit;

/// <summary>The run: from the menu's u_enterBtn to the end of the run, back at the menu.</summary>
public partial class GameTests
{
    static MyCar Player { get { return GameManager.Instance.myCar; } }

    static bool Playing(Func<string, bool> clip)
    {
        return GameManager.Instance.main.soundManager.gameObject.GetComponents<AudioSource>().Any(s => s.isPlaying && clip(s.clip.name));
    }

    /// <summary>Ends the run the game's way (GameOver, u_reStartBtn to the menu), putting back the
    /// coins and best score it credits and the invincibility a test may have set.</summary>
    static void EndRun()
    {
        GameManager.Instance.main.isWudi = false;
        // Read before GameOver credits the run, then written back once the menu is reached.
        int money = DataServer.Money, best = DataServer.HistoryMaxScore;
        GameManager.Instance.ChangeGameState(GameState.StateType.GameOver);
        Game.Run("tap u_reStartBtn");
        DataServer.Money = money;
        DataServer.HistoryMaxScore = best;
        Game.Run("wait 0.5");
    }

    [Fact]
    public void D1_HoldDrivesToMaxSpeedReleaseBrakesToStop()
    {
        GameManager.Instance.main.isWudi = true;
        Game.Run("tap u_enterBtn", "hold u_screenEvent", "wait 1");
        var hud = Game.Labels("UI_MainUI");
        Assert.False(hud.ContainsKey("u_testLabel"));
        Assert.Equal(Player.maxSpeed, Player.speed);
        // The label shows speed times 3.6, truncated: a speed of 30 shows 108KM/H.
        Assert.Equal((int)(Player.speed * 3.6f) + "KM/H", hud["u_speedLabel"]);
        // Mileage is shown divided by 1000 to two places: 1234 shows 1.23KM.
        Assert.Equal((Player.mileage * 0.001f).ToString("0.00") + "KM", hud["u_mileageLabel"]);
        Assert.Equal(((int)(Player.mileage * DataServer.scoreRewardMeter) + Player.baseScore).ToString(), hud["u_scoreLabel"]);
        Transform units = GameManager.Instance.main.unitLayer;
        // Counts the brake mark effects before release, so exactly one new one can be detected.
        int marks = units.GetComponentsInChildren<EffectPlay>().Count(e => e.name.StartsWith("Effect_shachelunyin"));
        Game.Run("release u_screenEvent");
        Assert.True(Playing(c => c.StartsWith("brake")));
        Assert.Equal(marks + 1, units.GetComponentsInChildren<EffectPlay>().Count(e => e.name.StartsWith("Effect_shachelunyin")));
        Game.Run("wait 1");
        // Within a second of release the car has braked to a stop.
        Assert.Equal("0KM/H", Game.Labels("UI_MainUI")["u_speedLabel"]);
        EndRun();
    }

    [Fact]
    public void D2_AngerFillsAndDrainsProtectsOnceAndSprintSmashes()
    {
        Game.Run("tap u_enterBtn", "hold u_screenEvent", "wait 0.4");
        UISprite bar = Game.Find<UI_MainUI>().u_angerBar;
        float filled = bar.fillAmount;
        Assert.True(filled > 0);
        Game.Run("release u_screenEvent", "wait 0.2");
        // Holding fills the anger bar, and releasing drains it.
        Assert.True(bar.fillAmount < filled);
        Game.Run("hold u_screenEvent");

        Player.curAnger = DataServer.levelMaxAnger;
        Player.angerProtect = true;
        Vector3 p = Player.transform.localPosition;
        Car hit = Car.CreatCar(1, p + new Vector3(0, 0, 0.5f), Vector3.right, null, 0);
        Car near = Car.CreatCar(2, p + new Vector3(3, 0, 2), Vector3.right, null, 0);
        // With the meter full and angerProtect on, the car just ahead and one within
        // fullAngerHitRang are destroyed, while one past that range is left.
        Car far = Car.CreatCar(3, p + new Vector3(DataServer.MyCarData.fullAngerHitRang + 1, 0, 0), Vector3.right, null, 0);
        FrameLoop.Frame();
        Assert.True(hit.isDead && near.isDead && !far.isDead);
        Assert.Equal(GameState.StateType.Game, GameManager.Instance.gameState.curState);
        // The crash spends the protection instead of ending the run, drops the meter below half
        // and nearly stops the car.
        Assert.True(!Player.angerProtect && Player.curAnger < DataServer.levelMaxAngerHalf);
        Assert.True(Player.speed < 1);

        Player.curAnger = DataServer.levelMaxAnger;
        FrameLoop.Frame();
        Assert.True(Player.dazhao);
        // Filling the meter again starts dazhao, which adds both speed bonuses to maxSpeed.
        Assert.Equal(DataServer.MyCarData.maxSpeed + DataServer.angerAddMaxSpeed + DataServer.dazhaoAddMaxSpeed, Player.maxSpeed);
        p = Player.transform.localPosition;
        // Each smash shows car score 5 plus 15 for every whole 200 m: at 450 m that is carScore[5]
        // + 30.
        string score = "label: +" + (DataServer.carScore[5] + (int)(Player.mileage / 200f) * 15);
        hit = Car.CreatCar(5, p + new Vector3(0, 0, 0.5f), Vector3.right, null, 0);
        near = Car.CreatCar(5, p + new Vector3(-6, 0, 3), Vector3.right, null, 0);
        far = Car.CreatCar(5, p + new Vector3(-DataServer.MyCarData.dazhaoHitRang - 1, 0, 0), Vector3.right, null, 0);
        FrameLoop.Frame();
        Assert.True(hit.isDead && near.isDead && !far.isDead);
        // One score label for each of the two smashed cars.
        Assert.Equal(2, Game.Run("show").Split('\n').Count(l => l.Trim() == score));
        // Smashing every car ends while smashed cars still wait for their removal.
        Assert.True(Task.Run(Car.DoAttackAll).Wait(5000));
        Assert.True(far.isDead);

        GameManager.Instance.main.isWudi = true;
        Game.Run("wait " + (DataServer.dazhaoTimeLeng - 0.2f));
        Assert.True(Player.dazhao);
        Game.Run("wait 0.3");
        // dazhao lasts dazhaoTimeLeng: still on 0.2 s before it ends, off 0.1 s after.
        Assert.False(Player.dazhao);
        EndRun();
    }

    [Fact]
    public void D3_MapAheadTrafficAcrossNightLights()
    {
        Transform ground = GameManager.Instance.main.groundLayer;
        // Seeding Unity's random makes the map and traffic repeat from run to run, so the night
        // and light checks always see the same level.
        UnityEngine.Random.InitState(0);
        Game.Run("tap u_enterBtn");
        GameMap map = GameManager.Instance.gameMap;
        Assert.True(map.isNight && !map.light1.activeSelf && map.light2.activeSelf);
        GameManager.Instance.main.isWudi = true;
        Game.Run("hold u_screenEvent");
        // A few cars are live at a time, each with a random way and light, so they are looked at
        // once a second.
        bool left = false, right = false, lit = false;
        var cars = new System.Collections.Generic.List<Car>();
        for (int second = 0; second < 6; second++)
        {
            Game.Run("wait 1");
            cars = GameManager.Instance.main.unitLayer.GetComponentsInChildren<Car>().Where(c => !c.isDead).ToList();
            left |= cars.Any(c => c.dir == Vector3.left);
            right |= cars.Any(c => c.dir == Vector3.right);
            lit |= cars.Any(c => c.transform.Find("npcCheDeng") != null);
        }
        float z = Player.transform.localPosition.z;
        // Ground pieces at x 1000 or beyond are treated as not shown.
        var shown = Enumerable.Range(0, ground.childCount).Select(ground.GetChild).Where(t => t.position.x < 1000).ToList();
        Assert.Contains(shown, t => t.localPosition.z > z + 3 * DataServer.mapHeight);
        // Shown pieces reach past three map heights ahead, and none lies more than two behind.
        Assert.DoesNotContain(shown, t => t.localPosition.z < z - 2 * DataServer.mapHeight);
        Assert.All(cars, c => Assert.InRange(c.transform.localPosition.x, -DataServer.mapMaxX - 1, DataServer.mapMaxX + 1));
        Assert.True(left && right && lit);
        int objects = ground.childCount;
        EndRun();
        // Ending the run leaves the ground layer with the same number of children.
        Assert.Equal(objects, ground.childCount);
    }

    [Fact]
    public void D4_UnprotectedHitKillsShakesCameraAndTurnsToRevive()
    {
        Game.Run("tap u_enterBtn", "hold u_screenEvent", "wait 0.2");
        Transform camera = GameManager.Instance.main.gameCamer.transform;
        // Placed 0.8 ahead on the road, close enough to hit on the next frame.
        Car crashed = Car.CreatCar(1, Player.transform.localPosition + new Vector3(0, 0, 0.8f), Vector3.right, Game.Find<MapItemRoad>(), 0);
        Vector3 at = camera.localPosition;
        FrameLoop.Frame();
        Assert.True(Player.isDead);
        Assert.Equal(GameState.StateType.Revive, GameManager.Instance.gameState.curState);
        // The hit shakes the camera by 0.2 in x and 0.3 in z, which is undone within 0.3 s.
        Assert.Equal(at + new Vector3(0.2f, 0, 0.3f), camera.localPosition);
        Assert.True(Playing(c => c == "hit"));
        Game.Run("wait 0.3");
        Assert.Equal(at, camera.localPosition);
        // The wreck goes once its explosion is placed.
        Assert.True(crashed.transform.position.x > DataServer.mapMaxX);
        Assert.StartsWith("[UI_ReviveUI", Game.Run("show"));
        // Left alone, the revive screen gives way to UI_GameOver within 5.5 s.
        Game.Run("wait 5.5");
        Assert.StartsWith("[UI_GameOver", Game.Run("show"));
        EndRun();
    }

    [Fact]
    public void D5_CloseCallScoresSixtyAndHornSounds()
    {
        Game.Run("tap u_enterBtn", "hold u_screenEvent", "wait 0.2");
        int score = Player.baseScore;
        // A type 6 car passing 1.5 to the side, close without touching.
        Car.CreatCar(6, Player.transform.localPosition + new Vector3(1.5f, 0, 0), Vector3.right, null, 10);
        FrameLoop.Frame();
        Assert.True(Playing(c => c == "laba1"));
        Game.Run("wait 0.3");
        // 0.3 s after the horn, 60 points are added and shown in a label with two spaces before
        // the plus.
        Assert.Equal(score + 60, Player.baseScore);
        Assert.Contains("label:  +60", Game.Run("show"));
        EndRun();
    }

    [Fact]
    public void D6_StartSprintRoundStartsOneRunWithFullMeter()
    {
        int rounds = DataServer.startFullAngerRound;
        DataServer.startFullAngerRound = 1;
        Game.Run("tap u_enterBtn", "hold u_screenEvent");
        // Entering the run spends the one round and starts in dazhao.
        Assert.Equal(0, DataServer.startFullAngerRound);
        Assert.True(Player.dazhao);
        EndRun();
        Game.Run("tap u_enterBtn", "hold u_screenEvent");
        // With no round left, the next run starts normally.
        Assert.False(Player.dazhao);
        EndRun();
        DataServer.startFullAngerRound = rounds;
    }

    [Fact]
    public void D7_PauseStopsCarAndTrafficPlayResumes()
    {
        Game.Run("tap u_enterBtn", "hold u_screenEvent", "wait 0.3", "tap u_pauseBtn");
        Assert.StartsWith("[UI_Pause", Game.Run("show"));
        // A car 20 to the left, headed right, so any movement shows in x.
        Car car = Car.CreatCar(1, new Vector3(-20, 0.88f, 100), Vector3.right, null, 10);
        Vector3 at = Player.transform.localPosition, carAt = car.transform.localPosition;
        Game.Run("wait 1");
        Assert.Equal(at, Player.transform.localPosition);
        // While paused, neither the player nor the traffic moves.
        Assert.Equal(carAt, car.transform.localPosition);
        Game.Run("tap u_playBtn", "wait 0.1");
        Assert.DoesNotContain("UI_Pause", Game.Run("show"));
        // After u_playBtn both move again: the player forward in z, the car rightward in x.
        Assert.True(Player.transform.localPosition.z > at.z && car.transform.localPosition.x > carAt.x);
        EndRun();
    }

    [Fact]
    public void D8_DrivingPastLastSegmentEndsRun()
    {
        GameManager.Instance.main.isWudi = true;
        // Holding for 30 s carries the car through the whole level.
        Game.Run("tap u_enterBtn", "hold u_screenEvent", "wait 30");
        Assert.Equal(GameState.StateType.GameOver, GameManager.Instance.gameState.curState);
        Assert.StartsWith("[UI_GameOver", Game.Run("show"));
        GameMap map = GameManager.Instance.gameMap;
        // The run ended by distance rather than by a crash: z is past (levelmapCount -
        // maxShowCount) map heights.
        Assert.True(!Player.isDead && Player.transform.localPosition.z > (map.levelmapCount - map.maxShowCount) * DataServer.mapHeight);
        EndRun();
    }
}
