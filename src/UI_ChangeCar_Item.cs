/*
 * One car slot in the shop scroll. Init binds a store entry, looks up its car data by id, and
 * greys and marks the slot when it is locked.
 */
using UnityEngine;
using Data;

public class UI_ChangeCar_Item : AutoLoadMonoBehaviour
{
    public UISprite u_carImg;
    public UISprite u_lock;
    public GameConfigData.CarStore carData;//商店数据
    public GameConfigData.CarData car;//小车数据

    public bool isHas;
    public void Init(GameConfigData.CarStore data,bool isHas,bool isLock)
    {
        if (u_carImg == null)
            setFieldValue();
        u_lock.alpha = isLock ? 1 : 0;
        u_carImg.color = isLock ? Color.grey : Color.white;
        // Car ids start at 1: carId 3 reads CarDataList[2].
        car = DataServer.configData.CarDataList[data.carId-1];
        this.isHas = isHas;
        u_carImg.spriteName = "car_" + data.carId;
        carData = data;
    }
}
