/*
 * Reward popup for free coins (type 1) or offline coins (type 2). The static Show opens the window
 * and works out the amount through InitDat. The confirm button credits the amount and closes,
 * while the other button plays a video that doubles it first.
 */
using System;
using UnityEngine;
using Data;

public class UI_GetMoney : UI_Base
{
    public UIButton u_yesBtn;//确认
    public UIButton u_doubalBtn;//双倍
    public UILabel u_money;//金币
    public UILabel u_title;//标题

    private int moneyCount;
    private int showType;//1强化奖赏 2是复活奖赏

    private EffectPlay effect;

    //type 1是强化奖赏 2是复活奖赏
    public static void Show(int type)
    { 
        var item = UIManager.ShowUI("UI/UI_GetMoney") as UI_GetMoney;
        if (item != null)
        {
            item.InitDat(type);
        }
    }
    public override void Init()
    {
        base.Init();
        EventDelegate.Add(u_yesBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_doubalBtn.onClick, OnClickBtn);
    }

    private void InitDat(int type)
    {
        showType = type;
        if(effect == null)
        {
            // The looping gift effect is created once per window and destroyed when the reward is
            // doubled.
            effect = EffectPlay.PlayEffect("Effect_libao",0, transform, new Vector2(0, 150),Vector3.one,4000);
        }
        if (type == 1)//强化奖励
        {
            // Levels are clamped to the last StrengthenList index, so with 10 entries, level 12
            // reads entry 9.
            int moneyLevel = DataServer.MoneyLevel;
            if (moneyLevel >= DataServer.configData.StrengthenList.Count)
                moneyLevel = DataServer.configData.StrengthenList.Count - 1;
            int angerLevel = DataServer.AngerLevel;
            if (angerLevel >= DataServer.configData.StrengthenList.Count)
                angerLevel = DataServer.configData.StrengthenList.Count - 1;
            moneyCount =  DataServer.configData.StrengthenList[moneyLevel].moneyExpends
                + DataServer.configData.StrengthenList[angerLevel].angerExpends;
            // The amount is half the sum of the two upgrade costs, shifted by a random offset
            // between -85 and 85, then halved again. Costs of 300 and 500 give 400, then roughly
            // 200.
            moneyCount /= 2;
            moneyCount =   UnityEngine.Random.Range(moneyCount, moneyCount + UnityEngine.Random.Range(-85, 85));
            moneyCount /= 2;
            u_title.text = "Free Coin";
        }
        else if(type == 2)//复活奖励
        {
            moneyCount = DataServer.OfflineLevelAdd * DataServer.canReviveOffLineTime;
            u_title.text = "Offline Coin";
            // Offline time is zeroed once counted, so the same time is not paid twice.
            DataServer.canReviveOffLineTime = 0;
        }
        u_money.text = string.Empty + moneyCount;
    }

    private void OnClickBtn()
    {
        if(UIButton.current == u_yesBtn)
        {
            DataServer.GetMoney(moneyCount);
            Close();
            // After offline coins, the revive item window follows when isClewReviveItem is set.
            if(showType == 2 && DataServer.isClewReviveItem)
            {
                UIManager.ShowUI("UI/UI_ReviveItem");
            }

        }else
        {
            GAVidSDKManger.Instance.PlayMV(SDKCallBack);
        }
    }

    private void SDKCallBack(string value)
    {
        if (value == "5")
        {
            // Only a callback value of "5" doubles the amount; the double button is then hidden
            // and the confirm button is centred.
            moneyCount *= 2;
            u_money.text = string.Empty + moneyCount;
            u_doubalBtn.gameObject.SetActive(false);
            u_yesBtn.transform.localPosition = new Vector3(0, u_yesBtn.transform.localPosition.y);
            EffectPlay.PlayEffect("EFX_shouyi", 2, transform, new Vector2(0, 150), default(Vector3), 3000);
            if (effect != null)
            {
                effect.Destroy();
                effect = null;
            }

        }
    }
}
