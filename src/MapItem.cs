/*
 * One map tile. Init lays out its rows from a MapData entry: a road for each -1 row and pooled
 * scenery for each positive value. It then pre-fills the roads with up to 50 cars spread along x.
 * GameMap calls Update each frame, which adds a car on a random road at random intervals while the
 * state is Game or Login. Clear returns the roads, their cars and the scenery so GameMap can reuse
 * the object.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;
public class MapItem
{
    public int index;
    private GameConfigData.MapData mapData;
    private float nextCreatCarTime;
    private int roadIndex;
    private MapItemRoad roadItem;
    private List<GameObject> zhiwus = new List<GameObject>();

    private List<MapItemRoad> roadObjs = new List<MapItemRoad>();

    public void Init(int value, GameConfigData.MapData data)
    {
        index = value;
        mapData = data;
        // Tiles are placed relative to the level's first map, so each level starts at z 0.
        Vector3 pos = new Vector3(0, 0, (index-SingletonClass<GameManager>.Instance.gameMap.levelMapStartIndex) * DataServer.mapHeight);
        // The speed is divided by 1000 and multiplied by 60, so 500 gives 30. One speed is shared
        // by every road of the tile.
        float carSpeed = Random.Range(data.speedMin, data.speedMax) / 1000.0f * 60;
        // Each tile gives cars either a 70% or a 30% chance of heading in +x.
        int fromLeftToRightRat = Random.Range(0, 2)==0?70:30;
        for (int i = 0; i < this.mapData.road.Count; i++)
        {
            // Rows are 3.3 apart, starting 13.2 before the tile's z. A row with value 0 gets
            // nothing.
            Vector3 tempPos = new Vector3(0, 0.71f, pos.z + i * 3.3f - 13.2f);
            int type = mapData.road[i];
            if (type == -1)
            {//马路
                roadObjs.Add(MapItemRoad.CreatRoad(tempPos, carSpeed, data, fromLeftToRightRat));
            }
            else if(type>0)
            {//装饰
                tempPos.y = 0;
                GameObject zhiwu = SingletonClass<ResManager>.Instance.GetObj("kongdi_" + type, SingletonClass<GameManager>.Instance.main.groundLayer, 0);
                zhiwu.transform.localPosition = tempPos;
                zhiwus.Add(zhiwu);
            }
        }
        if (roadObjs.Count > 0)
        {
            float offsetx = 0;
            // Pre-seeding advances offsetx by a random gap times speed, so cars start spread as if
            // already driving. It stops at mapMaxX or after 50 cars. Example: a 2000 ms gap at
            // speed 30 adds 60.
            for (int i = 0; i < 50; i++)
            {
                roadIndex = Random.Range(0, roadObjs.Count);
                roadItem = roadObjs[roadIndex];
                offsetx += Random.Range(this.mapData.timeMin, this.mapData.timeMax) / 1000.0f *carSpeed;
                if (offsetx < DataServer.mapMaxX)
                {
                    if (roadItem.CreatCar(offsetx) == 1 && roadObjs.Count > 1)//离上一辆太近，换相邻道路
                    {
                        // Wraps to road 0 past the last road. The retry's result is ignored, so
                        // each car gets at most two attempts.
                        roadIndex++;
                        if (roadIndex < roadObjs.Count)
                        {
                            roadItem = roadObjs[roadIndex];
                            roadItem.CreatCar(offsetx);
                        }
                        else
                        {
                            roadItem = roadObjs[0];
                            roadItem.CreatCar(offsetx);
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }
    }
    public void Update()
    {
        if (this.mapData == null)
        {
            return;
        }
        // A new tile spawns on its first Update. A reused one keeps its old deadline, since Clear
        // does not reset it.
        if (Time.realtimeSinceStartup >= this.nextCreatCarTime)
        {
            if (SingletonClass<GameManager>.Instance.gameState.curState == GameState.StateType.Game || SingletonClass<GameManager>.Instance.gameState.curState == GameState.StateType.Login)
            {
                // The deadline moves only in Game or Login, so other states pause spawning.
                this.nextCreatCarTime = Time.realtimeSinceStartup + Random.Range(this.mapData.timeMin, this.mapData.timeMax) / 1000.0f;
                if (roadObjs.Count > 0)
                {
                    roadIndex = Random.Range(0, roadObjs.Count);
                    roadItem = roadObjs[roadIndex];
                    if (roadItem.CreatCar() == 1 && roadObjs.Count > 1)//离上一辆太近，换相邻道路
                    {
                        roadIndex++;
                        if (roadIndex < roadObjs.Count)
                        {
                            roadItem = roadObjs[roadIndex];
                        }
                        else
                        {
                            roadItem = roadObjs[0];
                        }
                        roadItem.CreatCar();
                    }
                }
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < this.roadObjs.Count; i++)
        {
            this.roadObjs[i].Clear();
        }
        for (int i = 0; i < this.zhiwus.Count; i++)
        {
            SingletonClass<ResManager>.Instance.ReturnObj(this.zhiwus[i].name, this.zhiwus[i]);
        }
        this.zhiwus.Clear();
        this.roadObjs.Clear();
        // Nulling mapData makes Update a no-op while the object waits in GameMap's free list.
        this.mapData = null;
    }
}
