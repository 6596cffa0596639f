/*
 * Spawns pooled traffic cars, tracks the live ones in the static curShowCars list and tears them
 * down through Clear. Clear is the one place that returns a car to the pool, drops it from the
 * list and marks it dead. A hit runs DoAttack, which awards score and starts PlayEffect, possibly
 * after a delay. PlayEffect flips or launches the car, PlayEffect1 loads an explosion asset
 * asynchronously, and LoadComplete spawns the effect and removes the car. Move also removes cars
 * that drive past the map edge or fall.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Data;

public class Car : BaseCar
{
    private static Car item;       //暂用标记别人对象
    private MapItemRoad road;
    private GameObject chedeng;

    private Tweener moveTweener;
    //汽车被撞类型
    private int effectType;
    private GameObject Effect;
    private static List<Car> curShowCars = new List<Car>();

    private string name = string.Empty;
    public int carId = 1;

    public static Car CreatCar(int carId, Vector3 pos, Vector3 dir, MapItemRoad road, float speed)
    {
        string name = "car_" + carId;
        GameObject obj = ResManager.Instance.GetObj(name, GameManager.Instance.main.unitLayer, 16);
        // The pooled object may still carry tweens from an earlier use, so they are killed before
        // it is placed.
        DOTween.Kill(obj.transform);
        if (dir == Vector3.left)
        {
            obj.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
        }
        else
        {
            obj.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        obj.transform.localPosition = pos;
        item = obj.GetComponent<Car>();
        if (item == null)
        {
            item = obj.AddComponent<Car>();
        }
        curShowCars.Add(item);

        item.carId = carId;
        item.dir = dir;
        item.road = road;
        item.name = name;
        item.dir = dir;
        item.initPos = pos;
        item.maxSpeed = speed;
        item.isDead = false;
        item.StartMove(0f);

        // Random.Range with integers excludes the upper bound, so 19 of the 49 possible values (1
        // to 19) pass. About 39 percent of night cars get headlights.
        if (GameManager.Instance.gameMap.isNight && Random.Range(1, 50) < 20)
        {
            item.chedeng = ResManager.Instance.GetObj("npcCheDeng", item.transform, 16);
        }
        return item;
    }

    public static void DoAttackAll()
    {
        // DoAttack on a live car ends in Clear, which removes it from the list. A car that is
        // already dead only leaves the list here; its pending removal clears it.
        while (curShowCars.Count > 0)
        {
            if (curShowCars[0].isDead) curShowCars.RemoveAt(0);
            else curShowCars[0].DoAttack();
        }
    }

    public static void DoAttackAll(Vector3 pos, float range,int effectType, GameObject target)
    {
        Car c;
        for (int i = 0; i < curShowCars.Count; i++)
        {
            c = curShowCars[i];
            if (!c.isDead && Vector3.Distance(pos, c.transform.localPosition) < range)
            {
                // The car that was hit directly explodes at once; the others in range follow after
                // 0.1 to 0.3 seconds.
                c.DoAttack(effectType, c.gameObject == target ? 0 : Random.Range(0.1f, 0.3f));
                // Stepping back rechecks the same index. If DoAttack already removed the car, the
                // next one has moved into that slot; otherwise the car is now dead and is skipped.
                i--;
            }
        }
    }

    public static void RemoveAllCar()
    {
        while (curShowCars.Count > 0)
        {
            curShowCars[0].Clear();
        }
    }

    public static void RemoveCarByRoad(MapItemRoad road)
    {
        // A copy is taken because Clear removes each car from curShowCars while the loop runs.
        List<Car> cars = curShowCars.FindAll((Car c) => { return c.road == road; });
        for (int i = 0; i < cars.Count; i++)
        {
            cars[i].Clear();
        }
    }

    public static void RemoveCarByRange(Vector3 pos, float range)
    {
        for (int i = 0; i < curShowCars.Count; i++)
        {
            if (Vector3.Distance(pos, curShowCars[i].transform.localPosition) < range)
            {
                curShowCars[i].Clear();
                i--;
            }
        }
    }

    protected override void Move()
    {
        if (isDead) return;
        if (GameManager.Instance.gameState.curState != GameState.StateType.Game 
            && GameManager.Instance.gameState.curState != GameState.StateType.Login) return;
        base.Move();
        // A car leaves once it passes mapMaxX on the side it drives toward, or once it drops below
        // a height of -5.
        if(dir == Vector3.left && transform.localPosition.x < -DataServer.mapMaxX || dir == Vector3.right && transform.localPosition.x > DataServer.mapMaxX || transform.localPosition.y < -5)
        {
            Clear();
        }
    }

    public override void Clear()
    {
        // A pending delayed Remove or PlayEffect must not fire after the object has gone back to the
        // pool and been reused.
        CancelInvoke("Remove");
        CancelInvoke("PlayEffect");
        base.Clear();
        ResManager.Instance.ReturnObj(name, gameObject, false);
        curShowCars.Remove(this);
        // With road cleared, a LoadComplete that arrives later spawns no explosion for this car.
        road = null;
        isDead = true;

        DOTween.Kill(transform);
        if (chedeng != null)
        {
            ResManager.Instance.ReturnObj("npcCheDeng", chedeng, true);
            chedeng = null;
        }
    }

    public void DoAttack(int effectType = 0,float delay = 0)
    {
        if (isDead) return;
        if (!GameManager.Instance.myCar.isDead)
        {
            // Score is the car type's base plus 15 for each whole 200 of the player's mileage. At
            // mileage 650, (int)3.25 = 3, so the score is base + 45.
            int addScore = DataServer.carScore[carId] + (int)(GameManager.Instance.myCar.mileage / 200f) * 15;
            UI_Clew.Show("+" + addScore, transform.position, UI_ClewItem.addScoreColor, 36, true, true);

            GameManager.Instance.myCar.baseScore += addScore;
        }
        // Marking the car dead at once makes Move and the mass attacks skip it while its effect
        // plays.
        isDead = true;
        this.effectType = effectType;
        if (delay > 0) Invoke("PlayEffect", delay);
        else PlayEffect();
    }

    private void PlayEffect()
    {
        if (effectType >= 3)
        {//升款汽车飞出
            DazhaoEffect();
        }else if (effectType > 0)
        {//正常撞车飞出
            Vector3 basePos = transform.localPosition;
            // Types 1 and 2 push the car forward by a random amount, set it tilted 30 degrees and
            // tween the tilt back to upright with an overshoot. Type 2 is removed 0.2 seconds
            // later; type 1 only after its explosion loads.
            if (effectType == 2)
            {
                basePos.z += Random.Range(2f, 4f);
            }
            else
            {
                basePos.z += Random.Range(1f, 2f);
            }
            Vector3 target = new Vector3(0f, 0f, 30);
            if (dir == Vector3.left)
            {
                target.y = Random.Range(-30f, -70f);
            }
            else
            {
                target.y = Random.Range(30f, 70f);
            }
            transform.localPosition = basePos;
            transform.localRotation = Quaternion.Euler( target);
            target.z = 0;
            moveTweener = transform.DOLocalRotate(target, 0.15f, RotateMode.Fast);
            moveTweener.SetEase(Ease.OutBack);
            moveTweener.SetDelay(0.12f);
            PlayEffect1();
            if (effectType != 1) Invoke("Remove", 0.2f);
        }else
        {//正常死亡
            Remove();
        }
    }

    private void DazhaoEffect()
    {
        Vector3 target = new Vector3(0f, 0f, Random.Range(150, 220));
        if (dir == Vector3.left)
        {
            target.y = Random.Range(-10f, -50f);
        }
        else
        {
            target.y = Random.Range(10f, 50f);
        }
        moveTweener = transform.DOLocalRotate(target, 0.5f, RotateMode.Fast);
        moveTweener.SetEase(Ease.Linear);

        Vector3[] path = new Vector3[2];
        Vector3 basePos = transform.localPosition;
        
        float height = Random.Range(6f, 8f);
        // The two waypoints form a short arc. With height 6, the car first rises 3 and moves 4.8
        // forward, then ends 2.7 up and 6 forward.
        path[0] = new Vector3(basePos.x, basePos.y + height * 0.5f, basePos.z + height * 0.8f);
        path[1] = new Vector3(basePos.x, basePos.y + height * 0.45f, basePos.z + height * 1f);
        // moveTweener now holds the path tween, while the rotation tween above keeps running
        // alongside it.
        moveTweener = transform.DOPath(path, 0.5f);
        moveTweener.SetEase(Ease.Linear);

        // The explosion is requested when the 0.5-second flight ends.
        Invoke("PlayEffect1", 0.5f);
    }

    private void Remove()
    {
        Clear();
    }

    private void PlayEffect1()
    {
        ResourcesLoadManager.Load(effectType >= 3 ? "Game/effect/Effect_baozha02" : "Game/effect/Effect_baozha01", LoadComplete);
    }
    private void LoadComplete(GameObject obj,string url)
    {
        if (obj != null && road != null)
        { 
            DestroyEffect();

            // The effect is parented to the car's parent, not the car, so it stays in place after
            // the car goes back to the pool. It is destroyed two seconds later.
            Effect = GameObject.Instantiate(obj, transform.parent);
            Effect.transform.position = transform.position;
            Invoke("DestroyEffect", 2);
            // zhuanghui is played for type 3 and dazaobaoza for every other type.
            GameManager.Instance.main.soundManager.PlaySound(effectType == 3 ? SoundManager.SoundType.zhuanghui : SoundManager.SoundType.dazaobaoza, false, 0f);
            if (effectType == 1 || effectType >= 3)
            {//大招死亡
                Remove();
            }
        }
        else
        {
            Remove();
        }
    }

    private void DestroyEffect()
    {
        if (Effect != null)
        {
            Object.Destroy(Effect);
            Effect = null;
        }
    }
}
