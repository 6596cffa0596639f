/*
 * A pooled road row that spawns traffic. CreatRoad takes a road_1 object from ResManager, reuses
 * or adds this component, and sets its z, speed, map data and direction ratio. CreatCar picks a
 * direction and spawns a Car at the row's edge. It skips rows the player has passed and rows where
 * the last same-direction car is still near the spawn edge. Clear removes the row's cars and
 * returns the object to the pool.
 */
using Data;
using UnityEngine;

/// <summary>
/// for 道路
/// </summary>
public class MapItemRoad : MonoBehaviour
{
    /// <summary>
    /// Hides the inherited Object.name and holds the pool key that Clear uses.
    /// </summary>
    private string name;
    private int fromLeftToRightRat = 70;
    private Vector3 pos;
    private float carSpeed;
    private Vector3 carDir;
    private GameConfigData.MapData mapData;
    private Car lastCreatCar;
    private Vector3 creatPosLeft;
    private Vector3 creatPosRight;
    private Vector3 initPos;
    public static MapItemRoad CreatRoad(Vector3 pos, float carSpeed, GameConfigData.MapData data, int fromLeftToRightRat)
    {
        GameObject obj = SingletonClass<ResManager>.Instance.GetObj("road_1", SingletonClass<GameManager>.Instance.main.groundLayer, 0);
        obj.transform.localPosition = new Vector3(0, pos.y, pos.z);
        MapItemRoad item = obj.GetComponent<MapItemRoad>();
        if (item == null)
        {
            item = obj.AddComponent<MapItemRoad>();
        }
        item.name = "road_1";
        item.mapData = data;
        item.fromLeftToRightRat = fromLeftToRightRat;
        item.Init(pos, carSpeed);
        return item;
    }
    public void Init(Vector3 pos, float carSpeed)
    {
        this.pos = pos;
        this.carSpeed = carSpeed;
        // Left-bound cars start at +mapMaxX, 0.8 ahead in z. Right-bound cars start at -mapMaxX,
        // 0.8 behind. The two directions therefore use separate lanes.
        this.creatPosLeft = new Vector3(DataServer.mapMaxX, 0.88f, this.transform.localPosition.z+0.8f);
        this.creatPosRight = new Vector3(-DataServer.mapMaxX, 0.88f, this.transform.localPosition.z - 0.8f);
    }
    /// <summary>
    /// Returns 0 when the player is past this row, 1 when the newest same-direction car is within 2
    /// units of its spawn edge, and 2 when a car was created. MapItem retries on an adjacent road
    /// only for 1.
    /// </summary>
    public int CreatCar(float offsetx = 0)
    {
        if (SingletonClass<GameManager>.Instance.myCar != null)
        {
            if (SingletonClass<GameManager>.Instance.myCar.transform.position.z > this.pos.z)
            {//超过本车
                return 0;
            }
        }
        // Car type 1 to 14; the int overload excludes 15.
        int creatCarIndex = Random.Range(1, 15);
        if (creatCarIndex > 0)
        {
            carDir = Random.Range(0, 100) < this.fromLeftToRightRat? Vector3.right : Vector3.left;
            if (lastCreatCar != null && lastCreatCar.dir == carDir ) {//距离最后生成的有段间隔
                if (carDir == Vector3.left)
                {
                    // Example: mapMaxX 10 and the last left-bound car at x 8.5. Since 8.5 + 2 >
                    // 10, that car is still too close and 1 is returned.
                    if (lastCreatCar.transform.localPosition.x + 2 > creatPosLeft.x)
                    {
                        return 1;
                    }
                }
                else if (carDir == Vector3.right)
                {
                    if (lastCreatCar.transform.localPosition.x - 2 < creatPosRight.x)
                    {
                        return 1;
                    }
                }
            }

            initPos = carDir == Vector3.left ? creatPosLeft : creatPosRight;
            if (offsetx > 0)
            {
                // For pre-seeded cars, moves the start point inward from the edge, in the
                // direction of travel.
                initPos.x = carDir == Vector3.left ? initPos.x - offsetx : initPos.x + offsetx;
            }
            lastCreatCar = Car.CreatCar(creatCarIndex, initPos, carDir, this, carSpeed);
            return 2;
        }
        return 0;
    }

    public void Clear()
    {
        Car.RemoveCarByRoad(this);
        this.mapData = null;
        lastCreatCar = null;
        SingletonClass<ResManager>.Instance.ReturnObj(this.name, this.gameObject);
    }
}
