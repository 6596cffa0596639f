/*
 * Keeps a moving window of map tiles around the player. Every 0.2 s of real time, UpdatMap frees
 * tiles outside the window and creates missing ones, reusing freed MapItem objects. Each frame
 * Update also slides the floor along with the target and ticks every live tile so it spawns
 * traffic. Init picks day or night lighting and the range of map-data entries for the current mode
 * and level. Asking for a tile index past that range ends the run through GameManager.
 */
using System.Collections.Generic;
using Data;
using DG.Tweening;
using UnityEngine;

//游戏地图
public class GameMap : MonoBehaviour
{
    public GameObject light1;
    public GameObject light2;
    public GameObject floorObj;

    /// <summary>
    /// UpdatMap caps this to the size of the map list.
    /// </summary>
    public int maxShowCount = 5;
    public int levelmapCount = 10;
    /// <summary>
    /// MapItem subtracts this when placing tiles, so a level's first map sits at z 0.
    /// </summary>
    public int levelMapStartIndex;

    private List<MapItem> freeItems = new List<MapItem>();
    private List<MapItem> items = new List<MapItem>();
    /// <summary>
    /// Indices held in items, kept in step with it for the presence check in UpdatMap.
    /// </summary>
    private List<int> mapIds = new List<int>();
    private Transform _target;
    private float lastUpdatTime;

    public bool isNight = false;
    public void ChangeLight()
    {
        // Night one time in three: Range(0, 3) returns 0, 1 or 2.
        isNight = Random.Range(0, 3)==2;
        if (isNight)
        {
            light1.SetActive(false);
            light2.SetActive(true);
        }
        else
        {
            light1.SetActive(true);
            light2.SetActive(false);
        }
    }
    public void Init()
    {
        ChangeLight();
        if (SingletonClass<GameManager>.Instance.gameModel==1)
        {
            levelMapStartIndex = (SingletonClass<GameManager>.Instance.curLevel - 1) * DataServer.LevelMaxMapCount;
            this.levelmapCount = (SingletonClass<GameManager>.Instance.curLevel) * DataServer.LevelMaxMapCount;
            // Clamped so the last level never reads past MapDataList.
            if (levelmapCount>DataServer.configData.MapDataList.Count)
            {
                levelmapCount = DataServer.configData.MapDataList.Count;
            }
        }
        else
        {
            levelMapStartIndex = 0;
            this.levelmapCount = DataServer.configData.MapDataList.Count;
        }
    }
    public Transform target
    {
        get { return _target; }
        set { _target = value; }
    }
    private void Update()
    {
        if (_target != null)
        {
            // The floor follows the car along z, offset by the spawn z, so it sits at 0 while the
            // car is at the spawn point.
            floorObj.transform.localPosition = new Vector3(0, 0, _target.transform.localPosition.z - MyCar.initPlayerPos.z);
        }
        for(int i=0;i<this.items.Count;i++)
        {
            this.items[i].Update();
        }
        // Throttles window updates to one per 0.2 s of unscaled real time.
        if (target == null || Time.realtimeSinceStartup - lastUpdatTime < 0.2f)
        {
            return;
        }
        lastUpdatTime = Time.realtimeSinceStartup;
        UpdatMap(target.localPosition);
    }

    public void UpdatMap(Vector3 pos)
    {
        if (maxShowCount>DataServer.configData.MapDataList.Count)
        {
            maxShowCount = DataServer.configData.MapDataList.Count;
        }
        // The window starts one tile behind the car. Example: mapHeight 20, car z 45, start index
        // 10 gives 2 - 1 + 10 = 11. With maxShowCount 5, tiles 11 to 15 are created. Removal keeps
        // index 16 (maxindex) if it is already live.
        int minindex = (int)(pos.z / DataServer.mapHeight)-1+levelMapStartIndex;
        if (minindex < 0)
        {
            minindex = 0;
        }
        int maxindex = minindex + maxShowCount;
        for (int i = 0; i < this.items.Count;i++ )
        {
            MapItem mapItem = items[i];
            if (mapItem.index < minindex || mapItem.index > maxindex)
            {
                mapItem.Clear();
                this.freeItems.Add(mapItem);
                // i-- compensates for RemoveAt shifting the next item into slot i.
                this.items.RemoveAt(i);
                this.mapIds.Remove(mapItem.index);
                i--;
            }
        }
        for (int i = minindex; i < maxindex; i++)
        {
            if (this.mapIds.IndexOf(i) == -1)
            {
                this.CreatMapItem(i);
                this.mapIds.Add(i);
            }
        }
    }
    private void CreatMapItem(int index)
    {
        // Past the level's last map no tile is built and the run ends instead. Because
        // ChangeGameState ignores a repeated state, later window updates do not trigger it again.
        if (index < levelmapCount)
        {
            GameConfigData.MapData data = DataServer.configData.MapDataList[index];
            MapItem mapItem;
            if (this.freeItems.Count > 0)
            {
                mapItem = this.freeItems[this.freeItems.Count - 1];
                this.freeItems.RemoveAt(this.freeItems.Count - 1);
            }
            else
            {
                mapItem = new MapItem();
            }
            mapItem.Init(index, data);
            this.items.Add(mapItem);
        }
        else
        {
            SingletonClass<GameManager>.Instance.ChangeGameState(GameState.StateType.GameOver);
        }
    }
}
