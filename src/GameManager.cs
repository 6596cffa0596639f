/*
 * Runs the game's state machine and owns the player's car. Init wires in the main component,
 * creates the shared state object, builds the map and spawns the player car. ChangeGameState
 * switches UI, music and car movement per state, and the revive, level-pass and game-over paths
 * all run through it. In level mode curLevel decides which slice of map data GameMap.Init picks.
 * The state object's curState is shared with the map tiles and the player car: cars spawn only in
 * Game or Login, and the player car acts only in Game.
 */
using Data;
using UnityEngine;

public class GameManager : SingletonClass<GameManager>
{
    public GameMap gameMap;
    public MyCar myCar;
    public GameMain main;
    public GameState gameState;
    /// <summary>
    /// Only 0 counts as endless in the GameOver branch, but GameMap.Init treats every value other
    /// than 1 as endless.
    /// </summary>
    public int gameModel;//0 无尽模式 1：关卡模式
    //关卡模式系数
    public int curLevel=1;

    public void Init(GameMain main)
    {
        this.main = main;
        // Created first: traffic spawned by the first UpdatMap already reads the state.
        gameState = new GameState();
        // GameMap must sit on the same GameObject as GameMain, otherwise gameMap is null and the
        // next line throws.
        gameMap = this.main.gameObject.GetComponent<GameMap>();
        // Builds tiles around the spawn point before any player car exists. ChangeCar repeats this
        // once the car becomes the map's target.
        gameMap.UpdatMap(MyCar.initPlayerPos);
        //创建自己的车
        ChangeCar();
    }

    /// <summary>
    /// Swaps the player car for the model named by DataServer.MyCarData.id. The old object loses
    /// the Rigidbody and MyCar added here and goes back to the pool. The new pooled object gets a
    /// fresh MyCar and a kinematic Rigidbody, and any traffic Car component is removed from it.
    /// </summary>
    public void ChangeCar()
    {
        // Does nothing if called before Init has supplied main.
        if (main == null)
        {
            return;
        }
        if (myCar != null)
        {
            // Strips the components this method adds before the object is handed back to the pool
            // under its name. Unity's Destroy takes effect at the end of the frame.
            Rigidbody body = myCar.gameObject.GetComponent<Rigidbody>();
            GameObject.Destroy(body);
            SingletonClass<ResManager>.Instance.ReturnObj(myCar.gameObject.name, myCar.gameObject);
            GameObject.Destroy(myCar);
        }
        myCar = SingletonClass<ResManager>.Instance.GetObj("car_" + DataServer.MyCarData.id, main.unitLayer, 15).AddComponent<MyCar>();
        // The pooled model may carry a traffic Car component. It is removed so MyCar is the only
        // car logic on this object.
        Car car = myCar.GetComponent<Car>();
        if (car != null)
        {
            GameObject.Destroy(car);
            car = null;
        }
        // A Rigidbody lets Unity report OnTriggerEnter against traffic colliders. Making it
        // kinematic, with gravity off, keeps movement under script control.
        Rigidbody body1 = myCar.gameObject.AddComponent<Rigidbody>();
        body1.useGravity = false;
        body1.isKinematic = true;
        // From now on GameMap.Update re-centres tiles on this car every 0.2 s.
        gameMap.target = myCar.transform;
        myCar.Init(MyCar.initPlayerPos);
        gameMap.UpdatMap(MyCar.initPlayerPos);
    }

    /// <summary>
    /// Acts only on a real change, so a repeated call with the current state does nothing. The new
    /// state is stored before its case runs, which lets the Revive case call back in with GameOver.
    /// </summary>
    public void ChangeGameState(GameState.StateType type)
    {
        if (gameState.curState != type)
        {
            gameState.curState = type;
            switch (gameState.curState)
            {
                case (GameState.StateType.Login):
                    //显示登陆UI
                    UIManager.ShowUI("UI/UI_LoginUI");
                    //从后台进入，存在玩家获得金币或幅利卡
                    if (Data.DataServer.canReviveOffLineTime > 0 && Data.DataServer.OfflineLevelAdd > 0)
                    {
                        UI_GetMoney.Show(2);
                    }
                    else
                    if (DataServer.isClewReviveItem)
                    {
                        UIManager.ShowUI("UI/UI_ReviveItem");
                    }
                    break;
                case (GameState.StateType.Ready):
                    UIManager.ShowUI("UI/UI_ReadyUI");
                    break;
                case (GameState.StateType.Game):
                    // Recomputes the level's map range from curLevel. PlayerMove then sets
                    // curState to Game directly.
                    gameMap.Init();
                    SingletonClass<GameManager>.Instance.main.soundManager.PlayBgm(true);
                    UIManager.ShowUI("UI/UI_MainUI");
                    PlayerMove();
                    break;
                // A revive screen appears only while revives remain and either a revive item or a
                // rewarded video is available. Otherwise the state falls through to GameOver.
                case (GameState.StateType.Revive):
                    //触发其它车，开始复活倒计时
                    if (myCar.reviveCount > 0)
                    {
                        SingletonClass<GameManager>.Instance.main.soundManager.StopSound(SoundManager.SoundType.bgm);
                        if (DataServer.ReviveItemCount > 0 || GAVidSDKManger.Instance.RVisOK())
                        {
                            UIManager.ShowUI("UI/UI_ReviveUI");
                        }
                        else
                        {
                            ChangeGameState(GameState.StateType.GameOver);
                        }
                    }
                    else
                    {
                        // The nested call has already run the GameOver case.
                        ChangeGameState(GameState.StateType.GameOver);
                        return;
                    }
                    break;
                case (GameState.StateType.GameOver):
                    SingletonClass<GameManager>.Instance.main.soundManager.StopSound(SoundManager.SoundType.bgm);
                    // The run ends as a loss when the car crashed, in endless mode, or when the
                    // level's end has reached the end of the map list. Otherwise, running out of
                    // maps counts as a pass. Example: 30 maps at 10 per level; level 2 ends at 20,
                    // so leaving map 19 without crashing shows the pass screen.
                    if (myCar.isDead || gameModel == 0 || gameMap.levelmapCount >= Data.DataServer.configData.MapDataList.Count)
                    {
                        GameOver();
                    }
                    else
                    {
                        PassLevel();
                    }
                    break;
            }
        }
    }

    public void PassLevel()
    {
        UIManager.ShowUI("UI/UI_PassLevel");
        PlayerStopMove();
    }

    /// <summary>
    /// Increments curLevel first so gameMap.Init picks the next range. myCar.CurrentScore is read
    /// before myCar.Init resets mileage, so the score carries over as baseScore.
    /// </summary>
    public void StartNextLevel()
    {
        
        curLevel++;
        gameMap.Init();
        gameMap.UpdatMap(MyCar.initPlayerPos);
        myCar.Init(MyCar.initPlayerPos,myCar.CurrentScore);
        UIManager.CloseAllUI();
        SingletonClass<GameManager>.Instance.main.soundManager.PlayBgm(true);
        UIManager.ShowUI("UI/UI_MainUI");
        PlayerMove();
    }

    public void GameOver()
    {
        UIManager.ShowUI("UI/UI_GameOver");
        PlayerStopMove();
    }

    /// <summary>
    /// 玩家停止移动
    /// </summary>
    public void PlayerStopMove(float step = 0.5f)
    {
        myCar.Stop(step);
    }

    /// <summary>
    /// 玩家开始移动
    /// </summary>
    private void PlayerMove()
    {
        // Sets curState to Game without going through ChangeGameState, so Revive and
        // StartNextLevel resume play without rerunning the Game case.
        myCar.isDead = false;
        // While startFullAngerRound is positive, each run starts with a full anger bar and uses up
        // one of those rounds.
        if (DataServer.startFullAngerRound>0)
        {
            myCar.curAnger = DataServer.levelMaxAnger;
            DataServer.startFullAngerRound--;
        }
        gameState.curState = GameState.StateType.Game;
        myCar.StartMove(0.5f);
        // Leaves the car braking as if the screen were touched, until input calls BrakeCar(false).
        // After Revive, dazhao is set, so this call only records the touch flag.
        myCar.BrakeCar(true);
    }
    /// <summary>
    /// 复活
    /// </summary>
    public void Revive()
    {
        // Spends one revive and starts a dazhao boost, during which collisions hit surrounding
        // cars instead of killing the player.
        myCar.reviveCount--;
        myCar.dazhao = true;
        SingletonClass<GameManager>.Instance.main.soundManager.PlayBgm(false);
        PlayerMove();
    }

    /// <summary>
    /// 重新开始游戏
    /// </summary>
    public void Restart()
    {
        // Sends an event named after the round count, e.g. round 3 sends GameRound_3.
        DataServer.gameRound++;
        GameMain.AddEvent("GameRound_" + DataServer.gameRound, "游戏局数");
        curLevel = 1;
        gameMap.Init();
        // The best score must be read here, before myCar.Init zeroes mileage and baseScore.
        if (DataServer.HistoryMaxScore < SingletonClass<GameManager>.Instance.myCar.CurrentScore)
        {
            DataServer.HistoryMaxScore = SingletonClass<GameManager>.Instance.myCar.CurrentScore;
        }
        // Clears every traffic car before the tiles and the car are rebuilt at the spawn point.
        Car.RemoveAllCar();
        gameMap.UpdatMap(MyCar.initPlayerPos);
        myCar.Init(MyCar.initPlayerPos);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void Flaunt()
    { 
    }
}


//游戏状态
public class GameState
{
    /// <summary>
    /// Single shared value read every frame by GameManager, MapItem and MyCar.
    /// </summary>
    public StateType curState;
    public enum StateType
    {
        None, Login, Ready, Game, Pause, Revive, GameOver
    }
}
