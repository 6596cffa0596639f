/*
 * The player's car, built on BaseCar. A MoveType state drives an anger meter: it rises while
 * moving and falls while braking. When full it sets angerProtect, which lasts until anger drops
 * below half, and anger and dazhao both raise maxSpeed. dazhao is a timed boost started by Revive,
 * and a 0.2 s invincibility window follows when it ends. OnTriggerEnter decides each traffic hit:
 * dazhao or invincibility hits the cars around the player, angerProtect spends the bar to do the
 * same, and otherwise the player dies and the game moves to Revive.
 */
using Data;
using DG.Tweening;
using UnityEngine;

public class MyCar : BaseCar
{
    //玩家信息
    public static Vector3 initPlayerPos = new Vector3(0, 0.88f, 8);

    public Transform camerTransform;
    /// <summary>
    /// Camera offset from the car, measured on the first Init and kept across runs.
    /// </summary>
    Vector3 camerDis;


    /// <summary>
    /// Init resets this to 3 each run and level; Revive takes one.
    /// </summary>
    public int reviveCount = 3;
    public float mileage;
    public int baseScore;

    public bool angerProtect;
    public float curAnger;

    public float dazhaoStartTime;
    float invincibleTime;

    public enum MoveType
    {
        stop, brakecar, move
    }
    public MoveType state;
    public bool dazhao 
    {
        get {
            return this.dazhaoStartTime > 0;
        }
        set {
            // Ending dazhao stamps invincibleTime, so Invincible stays true for 0.2 s of real
            // time.
            if (!value && dazhaoStartTime>0)//释放
            {
                invincibleTime = Time.realtimeSinceStartup;
            }
            // Setting true restarts the boost timer from now.
            dazhaoStartTime = value ? Time.realtimeSinceStartup : 0;
        } 
    }

    public bool Invincible
    {
        get {
            return invincibleTime>0&& Time.realtimeSinceStartup - invincibleTime < 0.2f;
        }
    }

    public override float maxSpeed
    {
        get
        {
            if (dazhao) {
                _maxSpeed = DataServer.MyCarData.maxSpeed + DataServer.angerAddMaxSpeed+ Data.DataServer.dazhaoAddMaxSpeed;
            }
            else 
            if (angerProtect) {
                _maxSpeed = DataServer.MyCarData.maxSpeed + DataServer.angerAddMaxSpeed;
            }
            else {
                // Below full, the bonus scales with anger. Example: base 20, bonus 10, anger 30 of
                // 60 gives 20 + 30/60*10 = 25.
                _maxSpeed = DataServer.MyCarData.maxSpeed + curAnger / DataServer.levelMaxAnger * DataServer.angerAddMaxSpeed;
            }
            return _maxSpeed;
        }
        set {
            _maxSpeed = value;
        }
    }

    void Awake()
    {
    }
    Quaternion initRot = Quaternion.identity;

    //初始化出生地
    public void Init(Vector3 pos,int initScore=0)
    {
        reviveCount = 3;
        baseScore = initScore;
        mileage = 0;
        isDead = false;
        this.initPos = pos;
        speed = 0;
        this.transform.localPosition = pos;
        this.transform.localRotation = initRot;
        // The camera offset is measured only while camerTransform is unset, so it is taken against
        // the first spawn position.
        if (camerTransform == null)
        {
            camerTransform = SingletonClass<GameManager>.Instance.main.gameCamer.transform;
            camerDis = camerTransform.transform.localPosition - pos;
        }
        if (camerTransform!=null)
        {
            camerTransform.localPosition = this.transform.localPosition + camerDis;
        }

        state = MoveType.stop;
        ClearAnger();
        // If a boost was running, this also starts the 0.2 s invincibility window.
        dazhao = false;
    }

    void Update()
    {
        if (SingletonClass<GameManager>.Instance.gameState.curState != GameState.StateType.Game)
        {
            return;
        }
        // Anger is frozen during dazhao. After dazhaoTimeLeng seconds the boost ends and the bar
        // empties.
        if (dazhao)
        {
            if (Time.realtimeSinceStartup - dazhaoStartTime >= DataServer.dazhaoTimeLeng)
            {
                this.dazhao = false;
                ClearAnger();
            }
        }
        else
        if (state == MoveType.brakecar || state == MoveType.move)
        {
            if (state == MoveType.brakecar)
            {
                //减少
                ChangeAnger(DataServer.cutDownAngerPerSecond * Time.deltaTime);
            }
            else
                if (state == MoveType.move)
            {
                //增加
                ChangeAnger(DataServer.addAngerPerSecond * Time.deltaTime);
                // Catches a touch held while dazhao made BrakeCar ignore it, so braking starts
                // once the boost ends.
                if (isTouchDown)
                {
                    BrakeCar(isTouchDown);
                }
            }
        }

        if (speed > 0)
        {
            Move();
        }
        if (shaceluyin!=null)
        {
            // Stretches the skid mark along z with the distance between its start and the car,
            // scaled by 0.1.
            shaceluyin.transform.localScale = new Vector3(1, 1, (shaceluyin.transform.localPosition.z - this.transform.position.z) * 0.1f);
        }
    }

    protected override void Move()
    {
        if (speed <= 0 || SingletonClass<GameManager>.Instance.gameState.curState != GameState.StateType.Game)
        {
            return;
        }
        this.transform.localRotation = initRot;
        base.Move();
        camerTransform.localPosition = this.transform.localPosition + camerDis;
        // Straight-line distance from the spawn point, recomputed each move rather than summed.
        mileage = Vector3.Distance(initPlayerPos, this.transform.localPosition);
    }

    EffectPlay shaceluyin;//刹车轮印
    bool isTouchDown;
    public void BrakeCar(bool value)
    {
        this.isTouchDown = value;
        if (this.dazhao)
        {
            return;
        }
        if (value && state == MoveType.move)
        { //开始刹车
            state = MoveType.brakecar;
            // The brake step is breakDis divided by 50, e.g. 25 gives 0.5 per step passed to
            // BaseCar.Stop.
            float step = DataServer.MyCarData.breakDis / 50;
            base.Stop(step);
            SingletonClass<GameManager>.Instance.main.soundManager.PlaySound((SoundManager.SoundType)Random.Range((int)SoundManager.SoundType.brake1, (int)SoundManager.SoundType.brake5 + 1), true, speed / step*Time.deltaTime+0.1f);
            if (this.shaceluyin == null)
            {
                shaceluyin = EffectPlay.PlayEffect("Effect_shachelunyin", 0, this.transform.parent, this.transform.localPosition, new Vector3(1, 1, 0), 3000);
            }
            else
            {
                shaceluyin.transform.position = this.transform.localPosition;
            }
        }
        else
          if (!value && state == MoveType.brakecar)
        {// 继续移动
            StopBrakeSound();
            StartMove(0);
            if (this.shaceluyin != null)
            {
                this.shaceluyin.Destroy(3);
                this.shaceluyin = null;
            }
        }
    }
    void StopBrakeSound()
    {
        SingletonClass<GameManager>.Instance.main.soundManager.StopSound(SoundManager.SoundType.brake1);
        SingletonClass<GameManager>.Instance.main.soundManager.StopSound(SoundManager.SoundType.brake2);
        SingletonClass<GameManager>.Instance.main.soundManager.StopSound(SoundManager.SoundType.brake3);
        SingletonClass<GameManager>.Instance.main.soundManager.StopSound(SoundManager.SoundType.brake4);
        SingletonClass<GameManager>.Instance.main.soundManager.StopSound(SoundManager.SoundType.brake5);
    }
    public override void StartMove(float value = 0)
    {
        // The argument is ignored; the base always gets 0.5.
        base.StartMove(0.5f);
        if (state != MoveType.move)
        {
            state = MoveType.move;
        }
    }
    public override void Stop(float value = 0)
    {
        // Any stop, including the ones on GameOver and PassLevel, resets state, so Update no
        // longer changes anger.
        this.state = MoveType.stop;
        base.Stop(value);
    }
    //碰撞事件
    Car curTriggerObj;
    void OnTriggerEnter(Collider value)
    {
        // When main.isWudi is set, no collision is handled.
        if (SingletonClass<GameManager>.Instance.main.isWudi)
        {
            return;
        }
        if (SingletonClass<GameManager>.Instance.gameState.curState == GameState.StateType.Game)
        {
            if (value.gameObject.tag == "car")
            {
                curTriggerObj = value.GetComponent<Car>();
                // A car that is already dead is ignored, so one wreck cannot trigger a second hit.
                if (this.curTriggerObj.isDead)
                {
                    return;
                }
                if (this.dazhao || Invincible)
                {
                    Car.DoAttackAll(this.transform.localPosition, DataServer.MyCarData.dazhaoHitRang, 4, value.gameObject);
                }
                else
                if (this.angerProtect)
                {
                    ClearAnger();
                    Car.DoAttackAll(this.transform.localPosition, DataServer.MyCarData.fullAngerHitRang, 3, value.gameObject);
                    // Speed stays just above 0 so that Update keeps calling Move.
                    this.speed = 0.01f;
                }
                else
                {
                    // Set before the state change so the GameOver branch counts the run as lost if
                    // no revive is offered.
                    isDead = true;
                    curTriggerObj.DoAttack(1);
                    Vector3 pos = camerTransform.localPosition;
                    // Camera jolt: offset, then tweened back over 0.08 s after a 0.08 s delay.
                    camerTransform.localPosition = pos+ new Vector3(0.2f, 0f, 0.3f);
                    camerTransform.DOMove(pos, 0.08f).SetDelay(0.08f);
                    SingletonClass<GameManager>.Instance.ChangeGameState(GameState.StateType.Revive);
                }
                SingletonClass<GameManager>.Instance.main.soundManager.PlaySound(SoundManager.SoundType.hit, false);
            }
        }
    }

    void ChangeAnger(float value)
    {
        curAnger += value;
        // Dropping below half clears angerProtect, so the full-bar bonus lasts from full down to
        // half. Example: max 100; protection ends once anger falls to 49.
        if (curAnger < DataServer.levelMaxAngerHalf)
        {
            angerProtect = false;
        }
        if (this.curAnger <= 0)
        {
            this.curAnger = 0;
        }
        else
        if (this.curAnger >= DataServer.levelMaxAnger)
        {
            angerProtect = true;
            this.curAnger = DataServer.levelMaxAnger;
        }
    }
    void ClearAnger ()
    {
        curAnger = 0;
        angerProtect = false;
    }

    public int CurrentScore {
        // Example: mileage 120.7 at scoreRewardMeter 2 gives (int)241.4 = 241, plus baseScore
        // carried from earlier levels.
        get { return (int)(mileage* DataServer.scoreRewardMeter) + baseScore; }
    }
}
