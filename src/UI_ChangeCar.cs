/*
 * Car shop window. It lists the configured store cars as a centred scroll of item children. The
 * player can page through them and use the centred car, buy it with coins, or unlock it by video.
 * Init fills the items through UpdateItems and hooks the centring callback. OnFinished then
 * records the centred item, and UpdateCurSelect rebuilds the price and button state from it. Owned
 * car ids are kept in local save data as a comma-separated string, which both UpdateItems and the
 * static Buy append to; Buy reaches the open window through _instance, which Init sets and Close
 * clears.
 */
using System;
using UnityEngine;
using Data;

public class UI_ChangeCar:UI_Base
{
    //确认购买的测试值
    public static GameConfigData.CarStore curCardata;
    /// <summary>
    /// The open window, or null after Close, so the static Buy only refreshes a live window.
    /// </summary>
    private static UI_ChangeCar _instance;
    /// <summary>
    /// Local position far outside the view, used to hide the paging arrows without disabling them.
    /// </summary>
    private Vector2 hidePos = new Vector2(100000, 1000000);
    public UIButton u_closeBtn;//关闭
    public UILabel u_moneyLabel;//当前的钱
    public UIButton u_leftBtn;//左按钮
    public UIButton u_rightBtn;//右按钮
    public UICenterOnChild u_centerOnChild;//滚轴
    public UIButton u_changeBtn;//使用按钮
    public UIButton u_mvBtn;//mv
    public UILabel u_expendMoney;//花费数量
    public UILabel u_scoreLabel;//性能值
    public UISprite u_expendIcon;//货币类型图标
    public UILabel u_btnInfo;//按钮信息

    /// <summary>
    /// Item children in hierarchy order. Index i shows CarStoreList entry i, and spare items beyond
    /// the list are deactivated.
    /// </summary>
    private UI_ChangeCar_Item[] items;
    /// <summary>
    /// Bounds paging and the right arrow, so inactive spare items are never centred.
    /// </summary>
    private int maxCount;//数量
    /// <summary>
    /// Original arrow positions, restored when an arrow comes back from hidePos.
    /// </summary>
    private Vector2 leftBtnPos;
    private Vector2 rightBtnPos;
    private UI_ChangeCar_Item curUseing;//当前使用的小车
    /// <summary>
    /// Set only by OnFinished, so it stays null until the scroll first settles, and UpdateCurSelect
    /// does nothing before then.
    /// </summary>
    private UI_ChangeCar_Item curSelectItem;//当前选择的小车
    private bool isInit;

    public override void Init()
    {
        // Set first so a Buy arriving while this window exists can refresh it.
        _instance = this;
        base.Init();
        EventDelegate.Add(u_closeBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_leftBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_rightBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_mvBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_changeBtn.onClick, OnClickBtn);

        maxCount = DataServer.configData.CarStoreList.Count;
        items = GetComponentsInChildren<UI_ChangeCar_Item>();
        leftBtnPos = u_leftBtn.transform.localPosition;
        rightBtnPos = u_rightBtn.transform.localPosition;
        UpdateItems();
        // Hooked after UpdateItems, so the first selection comes from the scroll settling, not
        // from setup.
        u_centerOnChild.onFinished = OnFinished;
    }

    private void Update()
    {
        // Centres on the car in use on the first frame only. isInit turns true on that frame even
        // when no item matched the current car, so no later frame retries.
        if (curUseing != null && !isInit)
        {
            u_centerOnChild.CenterOn(curUseing.transform);
        }
        isInit = true;
    }

    public override void Close()
    {
        base.Close();
        _instance = null;
    }

    /// <summary>
    /// 初始化不同皮肤的数据
    /// </summary>
    private void UpdateItems()
    {
        // Owned ids are stored as a comma-terminated list such as "1,4,". The current car is added
        // if missing, so it counts as owned on later opens too.
        string ids = LocalDataSave.GetStringData(LocalDataSave.BuyCarIds);
        if(ids.IndexOf(DataServer.MyCarData.id + ",") == -1)
        {
            ids = ids + DataServer.MyCarData.id + ",";
            LocalDataSave.SaveData(LocalDataSave.BuyCarIds, ids);
        }
        var datas = DataServer.configData.CarStoreList;
        // Lock rule: cars up to and including the first unowned one are unlocked, and every car
        // after it is locked. With ownership [yes, no, no], items 0 and 1 get isLock false; after
        // item 1, hasLock turns true, so item 2 is locked. An owned car past that point is also
        // drawn locked, but OnClickBtn checks ownership before the lock.
        bool hasLock = false;//列表中首个没解锁的
        bool isHas = false;
        for (int i = 0; i < items.Length; i++)
        {
            if (i < datas.Count)
            {
                // A car counts as owned when its id is in the saved list or it is the current car.
                isHas = ids.IndexOf(datas[i].carId + ",") != -1 || DataServer.MyCarData.id == datas[i].carId; 
                items[i].gameObject.SetActive(true);
                items[i].Init(datas[i], isHas,hasLock);
                if (datas[i].carId == DataServer.MyCarData.id)
                {
                    curUseing = items[i];
                }
                // Updated after Init, so the first unowned car itself is passed as unlocked and is
                // the one that can be bought.
                if (!hasLock && !isHas)
                    hasLock = true;
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
       
        u_moneyLabel.text = DataServer.Money.ToString();
        // Refreshes the panel for the existing selection, which lets Buy turn the button from Buy
        // into use.
        UpdateCurSelect();
    }

    /// <summary>
    /// 位置改变后的回调
    /// </summary>
    private void OnFinished()
    {
        // Stays 0 when the centred object is not among the items.
        int curIndex = 0;//当前索引
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].gameObject == u_centerOnChild.centeredObject)
            {
                curIndex = i;
                break;
            }

        }
        // Arrows are hidden at the ends of the real list. With 5 cars, index 0 hides the left
        // arrow and index 4 hides the right one.
        u_leftBtn.transform.localPosition = curIndex > 0 ? leftBtnPos:hidePos;
        u_rightBtn.transform.localPosition = curIndex < maxCount - 1 ? rightBtnPos : hidePos;
        curSelectItem = u_centerOnChild.centeredObject.GetComponent<UI_ChangeCar_Item>();
        UpdateCurSelect();
    }

    /// <summary>
    /// 切换item
    /// </summary>
    /// <param name="isLeft"></param>
    private void ChangePage(bool isLeft)
    {
        int curIndex = 0;//当前索引
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].gameObject == u_centerOnChild.centeredObject)
            {
                curIndex = i;
                break;
            }

        }
        // isLeft true moves to the next index. The right arrow passes true and the left arrow
        // passes false.
        if (isLeft)
            curIndex++;
        else
            curIndex--;

        // Out-of-range targets are ignored, so paging past either end does nothing. The selection
        // itself is only updated later, by OnFinished.
        if (curIndex >= 0 && curIndex < maxCount)
        {
            u_centerOnChild.CenterOn(items[curIndex].transform);
        }
    }

    private void OnClickBtn()
    {
        if (UIButton.current == u_closeBtn)
        {
            Close();
        }
        else if (UIButton.current == u_leftBtn)
        {
            ChangePage(false);
        }
        else if (UIButton.current == u_rightBtn)
        {
            ChangePage(true);
        }
        else
        {
            if (curSelectItem == null)
                return;
            // Both buttons share one path; UpdateCurSelect decides which one is visible from the
            // cost type.
            if (UIButton.current == u_changeBtn ||UIButton.current == u_mvBtn)
            {
                // Choosing the car already in use does nothing.
                if (DataServer.MyCarData.id == curSelectItem.car.id)
                    return;
                if (curSelectItem.isHas)
                {
                    // An owned car becomes current and the window closes right away.
                    DataServer.MyCarData = curSelectItem.car;
                    UIManager.CloseUI("UI/UI_ChangeCar");
                }
                else
                {
                    //没有的话
                    if (curSelectItem.u_lock.alpha > 0)
                    {
                        // The lock state is read from the lock sprite's alpha, which
                        // UI_ChangeCar_Item.Init sets to 1 for locked cars.
                        UI_Clew.Show("Need to unlock the previous car", Vector3.zero, Color.yellow);
                    }
                    else
                    {
                        //判断钱够不够
                        curCardata = curSelectItem.carData;
                        // A coin car only opens the confirm window when the balance covers the
                        // price; no coins are taken here.
                        if(curSelectItem.carData.expendType == (int)DataServer.PropType.money)
                        {
                            //直接购买

                            if (DataServer.Money >= curCardata.expendValue)
                            {
                                UIManager.ShowUI("UI/UI_BuyCar_Confirm");
                            }
                            else
                            {
                                UI_Clew.Show("coin not enough！", Vector3.zero, Color.yellow);
                            }
                        }
                        else
                        {
                            // A video car goes through Buy only when the callback value equals
                            // "5". Any other value leaves the car unowned.
                            GAVidSDKManger.Instance.PlayMV(v =>
                            {
                                //看mv获取车辆
                                if (v == "5")
                                {
                                    //直接购买
                                    Buy();
                                }
                            });
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 更新当前选择的item
    /// </summary>
    private void UpdateCurSelect()
    {
        if (curSelectItem == null)
            return;
        // Re-enabled on every call because the in-use branch disables it.
        u_changeBtn.isEnabled = true;
        u_scoreLabel.text = "Performance ：" + curSelectItem.car.score;
        // Three states: the car in use shows a disabled "using" button, an owned car shows "use",
        // and an unowned car shows either a coin price or the video button.
        if (DataServer.MyCarData == curSelectItem.car)
        {
            u_btnInfo.text = "using";
            u_changeBtn.isEnabled = false;
            u_expendMoney.gameObject.SetActive(false);
            u_expendIcon.gameObject.SetActive(false);

            u_changeBtn.gameObject.SetActive(true);
            u_mvBtn.gameObject.SetActive(false);
        }else if (curSelectItem.isHas)
        {
            u_btnInfo.text = "use";
            u_expendMoney.gameObject.SetActive(false);
            u_expendIcon.gameObject.SetActive(false);
            u_changeBtn.gameObject.SetActive(true);
            u_mvBtn.gameObject.SetActive(false);
        }
        else
        {
            if (curSelectItem.carData.expendType == (int)DataServer.PropType.money)
            {
                u_btnInfo.text = "Buy";
                u_expendMoney.gameObject.SetActive(true);
                u_expendMoney.text = curSelectItem.carData.expendValue.ToString();
                u_expendMoney.MakePixelPerfect();
                // Inside the money branch this always picks "UI_zhu03".
                u_expendIcon.spriteName = curSelectItem.carData.expendType == (int)DataServer.PropType.advertisement ? "UI_shop07" : "UI_zhu03";
                // Places the currency icon left of the centred price label. For a label 60 wide, x
                // = -30 - 25 = -55. MakePixelPerfect runs first so the width fits the new text.
                u_expendIcon.transform.localPosition = new Vector3(-u_expendMoney.width * 0.5f - 25, u_expendMoney.transform.localPosition.y);
                u_expendIcon.gameObject.SetActive(true);
                u_changeBtn.gameObject.SetActive(true);
                u_mvBtn.gameObject.SetActive(false);
            }
            else
            {
                u_expendIcon.spriteName = curSelectItem.carData.expendType == (int)DataServer.PropType.advertisement ? "UI_shop07" : "UI_zhu03";
                u_expendIcon.gameObject.SetActive(false);
                u_expendMoney.gameObject.SetActive(false);
                u_changeBtn.gameObject.SetActive(false);
                u_mvBtn.gameObject.SetActive(true);
            }
           
        }
    }

    /// <summary>
    /// Static, so it runs whether or not the window is open. It logs an analytics event, shows a
    /// toast, and records curCardata's id as owned, appending it only when it is not already
    /// listed.
    /// </summary>
    public static void Buy()
    {
        GameMain.AddEvent("bugcar_" + curCardata.carId, "Buy Car");
        UI_Clew.Show("Buy success！", new Vector3(0, -200, 0), Color.green);

        string ids = LocalDataSave.GetStringData(LocalDataSave.BuyCarIds);
        if (ids.IndexOf(curCardata.carId + ",") == -1)
        {
            ids = ids + curCardata.carId + ",";
            LocalDataSave.SaveData(LocalDataSave.BuyCarIds, ids);
        }
        // With the window open, plays a reward effect on the bought car's item and rebuilds every
        // item so the owned and lock state move forward.
        if(_instance!=null)
        {
            for (int i = 0; i < _instance.items.Length; i++)
            {
                if(_instance.items[i].car.id == curCardata.carId)
                {
                    EffectPlay.PlayEffect("EFX_shouyi", 2, _instance.items[i].transform, new Vector2(0, 80),Vector3.zero,3000);
                    break;
                }
            }
            _instance.UpdateItems();
            
        }
    }
}
