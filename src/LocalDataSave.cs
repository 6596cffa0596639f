/*
 * Wraps Unity PlayerPrefs with fixed key names for saved player data. Each save writes one int or
 * string and flushes at once with PlayerPrefs.Save. Reads return 0 or an empty string for a key
 * that was never set. ClearAllData deletes every PlayerPrefs key, not only these.
 */
using UnityEngine;
public class LocalDataSave
{
    public static string HistoryMaxScore = "Car_HistoryMaxScore";
    public static string Money = "Car_Money";
    public static string LastSelectCar = "Car_LastSelectCar";
    /// <summary>
    /// These strings are the stored keys; changing one leaves data saved under the old name
    /// unreachable.
    /// </summary>
    public static string BuyCarIds = "BugCarIds";
    public static string MoneyLevel = "MoneyAddmul";
    public static string AngerLevel = "AngerAddmul";
    public static string LastReceiveTime = "LastReceiveTime";
    public static string ReviveItemCount = "ReviveItemCount";
    public static string ReceiveFuliCount = "ReceiveFuliCount";
    public static string ReceiveMoneyCount = "ReceiveMoneyCount";
    public static string OffLineLevel = "OffLineLevel";
    public static string OfflineMoney = "OfflineMoney";
    public static string PlayerCarId = "PlayerCarId";
    public LocalDataSave()
    {
    }
    public static void ClearAllData()
    {
        PlayerPrefs.DeleteAll();
    }
    public static void SaveData(string type, int value)
    {
        PlayerPrefs.SetInt(type, value);
        PlayerPrefs.Save();
    }
    public static void SaveData(string type, string value)
    {
        PlayerPrefs.SetString(type, value);
        PlayerPrefs.Save();
    }

    public static int GetIntData(string type)
    {
        int value = 0;
        if (PlayerPrefs.HasKey(type))
        {
            value = PlayerPrefs.GetInt(type);
        }
        return value;
    }
    public static string GetStringData(string type)
    {

        if (PlayerPrefs.HasKey(type))
        {
            return PlayerPrefs.GetString(type);
        }
        return string.Empty;
    }
}
