/*
 * Unity entry component that starts the game. Awake can wipe saved data, then fixes the frame
 * rate, requests the config file and initializes ResManager. When the config bytes arrive, they
 * are deserialized with protobuf-net and passed to DataServer.Init, and only then is GameManager
 * initialized with this component. Losing focus and quitting both store the current minute, so
 * that regaining focus can work out the time away for DataServer. AddEvent forwards a key and an
 * info string to Unity Analytics.
 */
using System;
using System.IO;
using GameConfigData;
using ProtoBuf;
using UnityEngine;
using UnityEngine.Analytics;
using Data;

public class GameMain : MonoBehaviour
{
    public Transform objPool;
    public Transform groundLayer;
    public Transform unitLayer;
    public Camera gameCamer;
    public Camera uiCamer;
    public UIRoot uiRoot;
    public SoundManager soundManager;
    public bool isWudi = false;
    public bool isClearLocalData = false;

    public bool isPlayMV = true;

    void Awake()
    {
        // Clearing happens before LoadConfig, so DataServer.Init later reads empty saved data.
        if (isClearLocalData)
        {
            LocalDataSave.ClearAllData();
        }
        Application.targetFrameRate = 60;
        LoadConfig();
        SingletonClass<ResManager>.Instance.Init();
    }

    void LoadConfig()
    {
        // Loading is asynchronous and ConfigLoadComplete is the callback, so nothing else in Awake
        // can rely on DataServer being filled.
        gameObject.AddComponent<ResLoad>().Load(Application.streamingAssetsPath + "/ConfDataList.bytes",
            ConfigLoadComplete);
    }

    void ConfigLoadComplete(WWW value)
    {
        MemoryStream stream = new MemoryStream(value.bytes);
        GameConfigData.ConfDataList config = ProtoBuf.Serializer.Deserialize<ConfDataList>(stream);
        // DataServer must be filled before GameManager.Init, which runs next.
        DataServer.Init(config);

        SingletonClass<GameManager>.Instance.Init(this);
    }

    void Update()
    {
        ResourcesLoadManager.Update();
    }

    void PlayStateChange(string value)
    {
        Debug.LogError(value);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            // The saved value counts minutes since DateTime's zero point (Ticks divided by
            // 600000000, the ticks in one minute). A value of 0 means nothing was saved.
            int lastOfflineMin = LocalDataSave.GetIntData(LocalDataSave.OfflineMoney);
            if (lastOfflineMin > 0)
            {
                lastOfflineMin = (int) (DateTime.Now.Ticks/600000000) - lastOfflineMin;
                if (lastOfflineMin >= 60)
                {
                    // Whole hours away, in minutes, capped at 12 hours. 150 minutes away gives
                    // 120, and 900 gives 720. Under 60 minutes leaves the earlier value unchanged.
                    DataServer.canReviveOffLineTime = (int) (lastOfflineMin/60f)*60;
                    if (DataServer.canReviveOffLineTime > 12*60)
                    {
                        DataServer.canReviveOffLineTime = 12*60;
                    }
                }
            }
        }
        else
        {
            // Losing focus saves the current minute, which the branch above reads back.
            LocalDataSave.SaveData(LocalDataSave.OfflineMoney, (int) (DateTime.Now.Ticks/600000000));
        }
    }

    void OnApplicationQuit()
    {
        LocalDataSave.SaveData(LocalDataSave.OfflineMoney, (int) (DateTime.Now.Ticks/600000000));
    }

    public static void AddEvent(string key, string info)
    {
        var eventData = new System.Collections.Generic.Dictionary<string, object>();
        eventData.Add("info", info);
        // Sends one Unity Analytics custom event, with the info string stored under the key info.
        Analytics.CustomEvent(key, eventData);
    }
}
