/*
 * Keeps the player's coins, upgrade levels, selected car and daily grant counts in static members,
 * loaded once from the deserialized config and local saved data, with each change written back
 * through LocalDataSave. Init must run first: it stores the config, copies six tuning constants by
 * position, then sends the saved levels through the level setters. Those setters clamp each level
 * to the strengthen table and take its bonus from that table. The three Strengthen methods charge
 * Money using the cost in the next row and then raise a level. InitDayReceive grants daily counts
 * once per day, and GetMoney adds coins while setting a UI step and playing a sound.
 */
using System;
using System.Collections.Generic;
using GameConfigData;
using UnityEngine;

namespace Data;

class DataServer
{
    /// <summary>
    /// Set only by Init. Every level setter and every Strengthen method indexes its StrengthenList,
    /// so none of them can run before Init.
    /// </summary>
    public static ConfDataList configData; // totalData
    public static List<int> carScore = new List<int>(){0, 100, 75, 75, 75, 200, 150, 100, 75, 75, 150, 75, 75, 100, 100, 100};
    

    public static float mapHeight = 29.7f;
    public static float mapMaxX = 24;
    public static float dazhaoAddMaxSpeed = 0.2f;
    public static float angerAddMaxSpeed = 0.2f;
    private static float _dazhaoTimeLeng = 1.2f;
    /// <summary>
    /// Effective duration is the stored base plus DazhaoTimeLengAdd. The setter changes only the
    /// base.
    /// </summary>
    public static float dazhaoTimeLeng
    {
        get { return _dazhaoTimeLeng + DazhaoTimeLengAdd; }
        set { _dazhaoTimeLeng = value; }
    }

    /// <summary>
    /// Treats AngerLevelAdd as a percentage of the base. With base 1.2 and AngerLevelAdd 50,
    /// 1.2*50*0.01 gives 0.6, so dazhaoTimeLeng reports 1.8.
    /// </summary>
    public static float DazhaoTimeLengAdd
    {
        get { return _dazhaoTimeLeng*AngerLevelAdd*0.01f; }
    }

    public static float cutDownAngerPerSecond = -150;
    public static float addAngerPerSecond = 200;
    public static float levelMaxAnger = 500;
    /// <summary>
    /// Init sets this to half of levelMaxAnger. The 500 here holds only until Init runs.
    /// </summary>
    public static float levelMaxAngerHalf = 500;

    public static int scoreRewardMeter = 1;

    public enum PropType
    {
        money = 1,
        advertisement = 2
    }

    /// <summary>
    /// Init fills _Money directly, so loading it does not save it again; the three levels are
    /// loaded through their setters instead.
    /// </summary>
    private static int _Money = 0;
    private static int _MoneyLevel = 0;
    private static int _AngerLevel = 0;
    private static int _OffLineLevel = 0;
    /// <summary>
    /// Each bonus is derived by the matching level setter and is not saved itself. OfflineLevelAdd
    /// keeps its initial 1 only until OffLineLevel is first set.
    /// </summary>
    public static int MoneyLevelAdd = 0;
    public static int AngerLevelAdd = 0;
    public static int OfflineLevelAdd = 1;
    public static bool isClewReviveItem = false;

    /// <summary>
    /// Only the upper end is clamped, to the strengthen table size. The bonus comes from row
    /// level-1 because level 0 means no upgrade. With 10 rows, setting 12 stores 10 and reads
    /// offlineAdd from row 9. Any value of zero or less gives a bonus of 0.
    /// </summary>
    public static int OffLineLevel
    {
        get { return _OffLineLevel; }
        set
        {
            _OffLineLevel = value > configData.StrengthenList.Count ? configData.StrengthenList.Count : value;
            LocalDataSave.SaveData(LocalDataSave.OffLineLevel, _OffLineLevel);
            if (_OffLineLevel > 0)
            {
                OfflineLevelAdd = configData.StrengthenList[_OffLineLevel - 1].offlineAdd;
            }
            else
            {
                OfflineLevelAdd = 0;
            }
        }
    }

    /// <summary>
    /// Same scheme as OffLineLevel, copying moneyAdd into MoneyLevelAdd.
    /// </summary>
    public static int MoneyLevel
    {
        get { return _MoneyLevel; }
        set
        {
            _MoneyLevel = value > configData.StrengthenList.Count ? configData.StrengthenList.Count : value;
            LocalDataSave.SaveData(LocalDataSave.MoneyLevel, _MoneyLevel);
            if (_MoneyLevel > 0)
            {
                MoneyLevelAdd = configData.StrengthenList[_MoneyLevel - 1].moneyAdd;
            }
            else
            {
                MoneyLevelAdd = 0;
            }
        }
    }

    /// <summary>
    /// Same scheme, copying angerAdd into AngerLevelAdd, which also lengthens dazhaoTimeLeng.
    /// </summary>
    public static int AngerLevel
    {
        get { return _AngerLevel; }
        set
        {
            _AngerLevel = value > configData.StrengthenList.Count ? configData.StrengthenList.Count : value;
            LocalDataSave.SaveData(LocalDataSave.AngerLevel, _AngerLevel);
            if (_AngerLevel > 0)
            {
                AngerLevelAdd = configData.StrengthenList[_AngerLevel - 1].angerAdd;
            }
            else
            {
                AngerLevelAdd = 0;
            }
        }
    }

    private static CarData _myCarData;

    /// <summary>
    /// The setter stores the car, then has GameManager change cars, then saves the car's id. The
    /// value must be non-null because its id is read.
    /// </summary>
    public static CarData MyCarData
    {
        get { return _myCarData; }
        set
        {
            _myCarData = value;
            SingletonClass<GameManager>.Instance.ChangeCar();
            LocalDataSave.SaveData(LocalDataSave.PlayerCarId, _myCarData.id);
        }
    }

    /// <summary>
    /// When isEffect is true and the login UI exists, sets that UI's getMoneyAddStep to a sixtieth
    /// of the gain, at least 1, and plays the coin sound. For example, 600 coins gives a step of 10
    /// and 30 coins gives 1. The coins are added through Money, so the result is clamped at zero
    /// and saved.
    /// </summary>
    public static void GetMoney(int value, bool isEffect = true)
    {
        if (isEffect && UI_LoginUI.instance != null)
        {
            UI_LoginUI.instance.getMoneyAddStep = value/60;
            if (UI_LoginUI.instance.getMoneyAddStep < 1)
            {
                UI_LoginUI.instance.getMoneyAddStep = 1;
            }

            SingletonClass<GameManager>.Instance.main.soundManager.PlaySound(SoundManager.SoundType.GetMoney, false);
        }
        Money += value;
    }

    /// <summary>
    /// Each write clamps negative values to 0 and saves, so spending more than is held leaves 0.
    /// </summary>
    public static int Money
    {
        get { return _Money; }
        set
        {
            _Money = value;
            if (_Money < 0)
            {
                _Money = 0;
            }
            LocalDataSave.SaveData(LocalDataSave.Money, _Money);
        }
    }

    /// <summary>
    /// Not cached. Each read and each write goes straight to LocalDataSave.
    /// </summary>
    public static int HistoryMaxScore
    {
        get { return LocalDataSave.GetIntData(LocalDataSave.HistoryMaxScore); }
        set { LocalDataSave.SaveData(LocalDataSave.HistoryMaxScore, value); }
    }

    /// <summary>
    /// Fifteen percent of the current car's score, truncated toward zero. A score of 1000 gives
    /// 150, and 6 gives 0.
    /// </summary>
    public static int GetMoneyByScore()
    {
        return (int) (SingletonClass<GameManager>.Instance.myCar.CurrentScore*0.15f);
    }

    /// <summary>
    /// The cost comes from row OffLineLevel, the row whose bonus the new level will use. Returns
    /// false with a red notice when coins are short, and false with no notice at the last level.
    /// Otherwise it deducts the cost, raises the level (which saves and refreshes the bonus), logs
    /// an analytics event and returns true.
    /// </summary>
    public static bool OfflineStrengthen()
    {
        if (OffLineLevel < configData.StrengthenList.Count)
        {
            Strengthen data = configData.StrengthenList[OffLineLevel];
            if (Money < data.offlineExpends)
            {
                UI_Clew.Show("coin not enough", new Vector3(0f, -200f, 0f), Color.red, 36);
                return false;
            }
            Money -= data.offlineExpends;
            OffLineLevel += 1;

            GameMain.AddEvent("offline_strengthen", "离线收益升级次数");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same flow as OfflineStrengthen, using moneyExpends and MoneyLevel.
    /// </summary>
    public static bool MoneyStrengthen()
    {
        if (MoneyLevel < configData.StrengthenList.Count)
        {
            Strengthen data = configData.StrengthenList[MoneyLevel];
            if (Money < data.moneyExpends)
            {
                UI_Clew.Show("coin not enough", new Vector3(0f, -200f, 0f), Color.red, 36);
                return false;
            }
            Money -= data.moneyExpends;
            MoneyLevel += 1;

            GameMain.AddEvent("gold_strengthen", "金币强化升级次数");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same flow as OfflineStrengthen, using angerExpends and AngerLevel.
    /// </summary>
    public static bool AngerStrengthen()
    {
        if (AngerLevel < configData.StrengthenList.Count)
        {
            Strengthen data = configData.StrengthenList[AngerLevel];
            if (Money < data.angerExpends)
            {
                UI_Clew.Show("coin not enough", new Vector3(0f, -200f, 0f), Color.red, 36);
                return false;
            }
            Money -= data.angerExpends;
            AngerLevel += 1;
            GameMain.AddEvent("anger_strengthen", "怒气强化升级次数");
            return true;
        }
        return false;
    }

    public static void Init(ConfDataList value)
    {
        configData = value;
        // ConstDataList is read by position, not by id, so it needs at least six rows in the order
        // used below.
        dazhaoAddMaxSpeed = value.ConstDataList[0].value;
        angerAddMaxSpeed = value.ConstDataList[1].value;
        _dazhaoTimeLeng = value.ConstDataList[2].value;
        cutDownAngerPerSecond = value.ConstDataList[3].value;
        addAngerPerSecond = value.ConstDataList[4].value;
        levelMaxAnger = value.ConstDataList[5].value;
        levelMaxAngerHalf = levelMaxAnger*0.5f;

        _Money = LocalDataSave.GetIntData(LocalDataSave.Money);
        // These setters need configData, assigned above. They clamp each saved level to the table
        // and derive its bonus.
        MoneyLevel = LocalDataSave.GetIntData(LocalDataSave.MoneyLevel);
        AngerLevel = LocalDataSave.GetIntData(LocalDataSave.AngerLevel);
        OffLineLevel = LocalDataSave.GetIntData(LocalDataSave.OffLineLevel);
        // Counts are loaded into their fields before InitDayReceive runs, so its daily additions
        // build on the saved values.
        _reviveItemCount = LocalDataSave.GetIntData(LocalDataSave.ReviveItemCount);
        _fuliReceiveCount = LocalDataSave.GetIntData(LocalDataSave.ReceiveFuliCount);
        _moneyReceiveCount = LocalDataSave.GetIntData(LocalDataSave.ReceiveMoneyCount);
        int carId = LocalDataSave.GetIntData(LocalDataSave.PlayerCarId);
        // A saved id N selects list position N-1. With no saved car, position 3 is used. In both
        // cases the setter saves the id and calls GameManager.
        if (carId > 0)
        {
            MyCarData = configData.CarDataList[carId - 1];
        }
        else
        {
            MyCarData = configData.CarDataList[3];
        }
        // Runs last, after all saved counts are loaded.
        InitDayReceive();
    }

    public void Clear()
    {
    }

    /// <summary>
    /// Compares whole days (ticks divided by 864000000000), so the same day number in another month
    /// is a new day.
    /// </summary>
    private static void InitDayReceive()
    {
        // If the stored day equals today, the grant was already given. Otherwise today is saved
        // first, then one revive item, three Fuli receives and ten money receives are added
        // through the saving setters, and isClewReviveItem is set.
        int lastDay = LocalDataSave.GetIntData(LocalDataSave.LastReceiveTime);
        int today = (int) (DateTime.Now.Ticks/864000000000);
        if (lastDay == today)
        {
            return;
        }
        LocalDataSave.SaveData(LocalDataSave.LastReceiveTime, today);
        ReviveItemCount++;
        FuliReceiveCount += 3;
        MoneyReceiveCount += 10;
        isClewReviveItem = true;
    }

    /// <summary>
    /// Public fields skip the clamping and saving done by the properties, which turn negative
    /// values into 0 and persist every change.
    /// </summary>
    public static int _reviveItemCount = 0;

    public static int ReviveItemCount
    {
        get { return _reviveItemCount; }
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            _reviveItemCount = value;
            LocalDataSave.SaveData(LocalDataSave.ReviveItemCount, _reviveItemCount);
        }
    }

    public static int _fuliReceiveCount = 0;

    public static int FuliReceiveCount
    {
        get { return _fuliReceiveCount; }
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            _fuliReceiveCount = value;
            LocalDataSave.SaveData(LocalDataSave.ReceiveFuliCount, _fuliReceiveCount);
        }
    }

    public static int _moneyReceiveCount = 0;

    public static int MoneyReceiveCount
    {
        get { return _moneyReceiveCount; }
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            _moneyReceiveCount = value;
            LocalDataSave.SaveData(LocalDataSave.ReceiveMoneyCount, _moneyReceiveCount);
        }
    }

    public static int moneyDoubleRound = 0;
    public static int startFullAngerRound = 0;
    /// <summary>
    /// Written by GameMain when the app regains focus. It holds whole hours away, expressed in
    /// minutes: a multiple of 60, capped at 720.
    /// </summary>
    public static int canReviveOffLineTime = 0;

    public static int LevelMaxMapCount = 30;
    public static int gameRound = 0;
}
