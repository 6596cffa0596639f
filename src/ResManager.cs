/*
 * Pools scene objects by string key. Init loads each prefab once from Resources into a key table.
 * GetObj hands back the most recently returned object for a key, or instantiates the prefab when
 * none is waiting. ReturnObj files an object back under its key and parks it under the main
 * object-pool transform or at hidePos. GetObj and ReturnObj must be given the same key, and GetObj
 * renames each object to its key.
 */
using UnityEngine;
using System.Collections.Generic;

//资源管理系统
internal class ResManager : SingletonClass<ResManager> {
    //资源预设列表
    private Dictionary<string, GameObject> objPrefab = new Dictionary<string, GameObject>();
    //被回收的对象列表
    private Dictionary<string, List<GameObject>> unUseObjs = new Dictionary<string, List<GameObject>>();

    //隐藏时的位置
    Vector3 hidePos = new Vector3(100000, 0, 0);

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so Init can run only once per manager.
    /// </summary>
    public void Init() {
        objPrefab.Add("ground_1", (Resources.Load("Game/ground_1") as GameObject));
        objPrefab.Add("road_0", (Resources.Load("Game/road_0") as GameObject));
        objPrefab.Add("road_1", (Resources.Load("Game/road_1") as GameObject));
        objPrefab.Add("car_1", (Resources.Load("Game/car_1") as GameObject));
        objPrefab.Add("car_2", (Resources.Load("Game/car_2") as GameObject));
        objPrefab.Add("car_3", (Resources.Load("Game/car_3") as GameObject));
        objPrefab.Add("car_4", (Resources.Load("Game/car_4") as GameObject));
        objPrefab.Add("car_5", (Resources.Load("Game/car_5") as GameObject));
        objPrefab.Add("car_6", (Resources.Load("Game/car_6") as GameObject));
        objPrefab.Add("car_7", (Resources.Load("Game/car_7") as GameObject));
        objPrefab.Add("car_8", (Resources.Load("Game/car_8") as GameObject));
        objPrefab.Add("car_9", (Resources.Load("Game/car_9") as GameObject));
        objPrefab.Add("car_10", (Resources.Load("Game/car_10") as GameObject));
        objPrefab.Add("car_11", (Resources.Load("Game/car_11") as GameObject));
        objPrefab.Add("car_12", (Resources.Load("Game/car_12") as GameObject));
        objPrefab.Add("car_13", (Resources.Load("Game/car_13") as GameObject));
        objPrefab.Add("car_14", (Resources.Load("Game/car_14") as GameObject));

        objPrefab.Add("kongdi_1", (Resources.Load("Game/kongdi_1") as GameObject));
        objPrefab.Add("kongdi_2", (Resources.Load("Game/kongdi_2") as GameObject));
        objPrefab.Add("kongdi_3", (Resources.Load("Game/kongdi_3") as GameObject));
        objPrefab.Add("kongdi_4", (Resources.Load("Game/kongdi_4") as GameObject));
        objPrefab.Add("kongdi_5", (Resources.Load("Game/kongdi_5") as GameObject));
        objPrefab.Add("kongdi_6", (Resources.Load("Game/kongdi_6") as GameObject));
        objPrefab.Add("kongdi_7", (Resources.Load("Game/kongdi_7") as GameObject));
        objPrefab.Add("kongdi_8", (Resources.Load("Game/kongdi_8") as GameObject));
        objPrefab.Add("kongdi_9", (Resources.Load("Game/kongdi_9") as GameObject));
        objPrefab.Add("kongdi_10", (Resources.Load("Game/kongdi_10") as GameObject));
        objPrefab.Add("kongdi_11", (Resources.Load("Game/kongdi_11") as GameObject));
        objPrefab.Add("kongdi_12", (Resources.Load("Game/kongdi_12") as GameObject));
        objPrefab.Add("kongdi_13", (Resources.Load("Game/kongdi_13") as GameObject));
        objPrefab.Add("kongdi_14", (Resources.Load("Game/kongdi_14") as GameObject));
        objPrefab.Add("kongdi_15", (Resources.Load("Game/kongdi_15") as GameObject));
        objPrefab.Add("kongdi_16", (Resources.Load("Game/kongdi_16") as GameObject));
        objPrefab.Add("kongdi_17", (Resources.Load("Game/kongdi_17") as GameObject));
        objPrefab.Add("kongdi_18", (Resources.Load("Game/kongdi_18") as GameObject));
        objPrefab.Add("kongdi_19", (Resources.Load("Game/kongdi_19") as GameObject));
        objPrefab.Add("kongdi_20", (Resources.Load("Game/kongdi_20") as GameObject));
        objPrefab.Add("kongdi_21", (Resources.Load("Game/kongdi_21") as GameObject));
        objPrefab.Add("kongdi_22", (Resources.Load("Game/kongdi_22") as GameObject));
        objPrefab.Add("kongdi_23", (Resources.Load("Game/kongdi_23") as GameObject));

        // Keys need not match asset names: npcCheDeng loads an effect prefab from the effect
        // folder.
        objPrefab.Add("npcCheDeng", (Resources.Load("Game/effect/Effect_NPCchedeng") as GameObject));

    }


    //取得一个对象
    public GameObject GetObj(string value, Transform parent = null, int layer = 0) {
        // Reuse comes first, so a prefab is instantiated only when the key's pool list is missing
        // or empty. An unknown key with nothing pooled logs an error and returns null.
        GameObject go = null;
        List<GameObject> list;
        //如果有池中有对象就取出
        if (unUseObjs.TryGetValue(value, out list) && list.Count > 0) {
            // Taking from the end is last-in first-out and avoids shifting the list on removal.
            int index = list.Count - 1;
            go = list[index];
            list.RemoveAt(index);
            // With worldPositionStays false the object keeps its local position, rotation and
            // scale relative to the new parent. A null parent moves it to the scene root.
            go.transform.SetParent(parent, false);
        }
        else if (objPrefab.ContainsKey(value)) {//如果池中没有就重载
            go = GameObject.Instantiate(objPrefab[value], parent);
            // Layer is set only on fresh instances, so a reused object keeps whatever layer it
            // had.
            go.layer = layer;
        }
        if (go == null) {
            Debug.LogError("找不到指定的资源：" + value);
            return null;
        }
        // Renames both fresh and reused objects to the key, which replaces the (Clone) suffix
        // Instantiate adds.
        go.name = value;
        return go;
    }

    //回收一个对象
    public void ReturnObj(string value, GameObject obj, bool isToPool = false) {
        // The object stays active in both cases and is only moved. The same object can be listed
        // twice, so each object should be returned once per GetObj.
        List<GameObject> list;
        //1.池中如果没有对象池就创建一个对象池容器
        if (!unUseObjs.TryGetValue(value, out list)) {
            list = new List<GameObject>();
            unUseObjs.Add(value, list);
        }
        list.Add(obj);

        //2.判断回收方式
        if (isToPool) {
            // A pooled object is moved under main's objPool at its local origin.
            obj.transform.parent = SingletonClass<GameManager>.Instance.main.objPool;
            obj.transform.localPosition = Vector3.zero;
        }
        else {
            // Otherwise the object keeps its current parent and is only moved to hidePos in world
            // space.
            obj.transform.position = hidePos;
        }
    }
}
