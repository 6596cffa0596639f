/*
 * Drives the pre-race menu: the coin total, three upgrade tracks and two reward-video bonuses.
 * Each upgrade track is read from a DataServer level and the config StrengthenList. The free-coin
 * button and every other button go through one click handler, which tells them apart via
 * UIButton.current. Rewards are granted only when the GAVidSDKManger video callback reports "5",
 * and both bonus buttons share a daily count and a static 15-second cooldown. Update animates the
 * coin label toward DataServer.Money, and PlayFuliEffect loops pulses on the reward buttons until
 * OnDestroy kills those tweens.
 */
using UnityEngine;
using Data;

public class UI_LoginUI : UI_Base
{
    public UIButton u_enterBtn;//进入游戏按钮
    public UIButton u_receiveBtn;//接收按钮
    public UIButton u_fuliBtn;//福利
    public UILabel u_fuliname;//福利名字
    public UIButton u_fuliBtn2;//福利
    public UILabel u_fuliname2;//福利名字
    public UIButton u_rankBtn;
    public UIButton u_moneyStrBtn;//得币强化按钮
    public UIButton u_angerStrBtn;//加速强化按钮
    public UIButton u_offLineBtn;//离线强化按钮
    public UIButton u_changeBtn;//更换座驾按钮

    public UILabel u_moneyStrLabel;//得币强化文本
    public UILabel u_angerStrLabel;//加速强化文本
    public UILabel u_offLineStrLabel;//离线强化文本

    public UILabel u_moneyLabel;
    public UISprite u_moneyBg;//金钱底

    public UILabel u_moneyExpends;//得币强化金币
    public UILabel u_angerExpends;//加速强化金币
    public UILabel u_offLineExpends;//离线强化金币

    public UIButton u_soundBtn;
    public UISprite u_soundStateIcon;

    /// <summary>
    /// Set in Init and cleared in OnDestroy, so other code can reach the open menu or see that none
    /// is open.
    /// </summary>
    public static UI_LoginUI instance = null;//实例
    /// <summary>
    /// Static, so the bonus cooldown survives closing and reopening the menu. It is compared with
    /// Time.realtimeSinceStartup, and 0 means no cooldown has started.
    /// </summary>
    public static float nextFuliRewardTime = 0f;//福利结束时间

    public int curMoneyCount = 0;//当前金币
    /// <summary>
    /// Per-frame increment for the coin count-up. A value of 0 or less makes Update snap straight
    /// to DataServer.Money.
    /// </summary>
    public int getMoneyAddStep = 0;//增加金币步长

    /// <summary>
    /// Seeds the displayed coins from DataServer.Money so the menu opens without a count-up. It
    /// then fills the three upgrade rows, registers every button on the shared OnClickBtn and
    /// starts the pulse loop.
    /// </summary>
    public override void Init()
    {
        instance = this;
        curMoneyCount = DataServer.Money;
        base.Init();
        UpdateMoneyStrengthen();
        UpdateAngerStrengthen();
        UpdateOffLineStrengthen();
        EventDelegate.Add(u_enterBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_moneyStrBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_angerStrBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_offLineBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_changeBtn.onClick, OnClickBtn);

        EventDelegate.Add(u_receiveBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_fuliBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_fuliBtn2.onClick, OnClickBtn);

        EventDelegate.Add(u_soundBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_rankBtn.onClick, OnClickBtn);

        // The sound button's sprite name doubles as the on/off state read by OnClickBtn: btn_4
        // when the listener volume is above 0, btn_1 when muted.
        u_soundStateIcon.spriteName = AudioListener.volume > 0 ? "btn_4" : "btn_1";

        UpdateFuli();

        PlayFuliEffect();
    }

    /// <summary>
    /// 更新福利标签
    /// </summary>
    public void UpdateFuli()
    {
        // Also called from the video reward callbacks after a round count changes. A count of 3
        // reads "Start Sprint x3", and 0 or less drops the suffix.
        if (DataServer.startFullAngerRound>0)
        {
            u_fuliname.text = "Start Sprint x" + DataServer.startFullAngerRound;
        }
        else
        {
            u_fuliname.text = "Start Sprint";
        }

        if (DataServer.moneyDoubleRound > 0)
        {
            u_fuliname2.text = "Double Coin x" + DataServer.moneyDoubleRound;
        }
        else
        {
            u_fuliname2.text = "Double Coin";
        }
    }
    void OnDestroy()
    {
        instance = null;
        // Kills the scale tweens queued by PlayFuliEffect, so they neither run on nor restart the
        // loop on buttons of a destroyed menu.
        DG.Tweening.DOTween.Kill(u_fuliBtn.transform, false);
        DG.Tweening.DOTween.Kill(u_fuliBtn2.transform, false);
        DG.Tweening.DOTween.Kill(u_receiveBtn.transform, false);
    }

    void Update()
    {
        // Coin count-up example: with cur 100, step 30 and Money 150, the label shows 130, then
        // 160. On the next frame cur is no longer below Money, so it snaps to 150 and the step
        // resets to 0. A drop in Money snaps at once.
        if (getMoneyAddStep > 0 && curMoneyCount < DataServer.Money)
        {
            curMoneyCount += getMoneyAddStep;
        }
        else
        {
            getMoneyAddStep = 0;
            curMoneyCount = DataServer.Money;
        }
        u_moneyLabel.text = curMoneyCount.ToString();
        // Labels under 80 wide get a fixed background width of 140. Wider labels get width + 60,
        // so a label 100 wide gives 160.
        u_moneyBg.width = u_moneyLabel.width < 80 ? 140 : u_moneyLabel.width + 60;
        u_rankBtn.gameObject.SetActive(RankingManager.Instance.GameCenterState);

        // The free-coin button is visible only while a video ad reports ready, checked every
        // frame.
        u_receiveBtn.gameObject.SetActive(GAVidSDKManger.Instance.RVisOK());
    }

    /// <summary>
    /// 得币强化
    /// </summary>
    void UpdateMoneyStrengthen()
    {
        u_moneyStrLabel.text = "Coin Add\n+" + DataServer.MoneyLevelAdd + "%";
        // The level is the index of the next upgrade's cost. Once it reaches the list length
        // (level 10 of a 10-entry list), the cost reads Max and the button is recoloured.
        if (DataServer.MoneyLevel < DataServer.configData.StrengthenList.Count)
        {
            GameConfigData.Strengthen strengthen = DataServer.configData.StrengthenList[DataServer.MoneyLevel];
            u_moneyExpends.text = string.Empty + strengthen.moneyExpends;
        }
        else
        {
            u_moneyExpends.text = "Max";

            ChangeBtnColor(u_moneyStrBtn);
        }
    }

    /// <summary>
    /// 离线强化
    /// </summary>
    void UpdateOffLineStrengthen()
    {
        // The stored offline bonus is multiplied by 60 for the per-hour label, so 5 shows +300/H.
        u_offLineStrLabel.text = "Offline Coin\n+" + DataServer.OfflineLevelAdd * 60 + "/H";
        if (DataServer.OffLineLevel < DataServer.configData.StrengthenList.Count)
        {
            GameConfigData.Strengthen strengthen = DataServer.configData.StrengthenList[DataServer.OffLineLevel];
            u_offLineExpends.text = string.Empty + strengthen.offlineExpends;
        }
        else
        {
            u_offLineExpends.text = "Max";

            ChangeBtnColor(u_offLineBtn);
        }
    }

    /// <summary>
    /// 加速强化
    /// </summary>
    void UpdateAngerStrengthen()
    {
        // Truncates the sprint bonus to two decimals: 1.2345 becomes (int)123.45 / 100 = 1.23.
        u_angerStrLabel.text = "Sprint\n+" + (int)(DataServer.DazhaoTimeLengAdd * 100f) / 100f + "S";
        if (DataServer.AngerLevel < DataServer.configData.StrengthenList.Count)
        {
            GameConfigData.Strengthen strengthen = DataServer.configData.StrengthenList[DataServer.AngerLevel];
            u_angerExpends.text = string.Empty + strengthen.angerExpends;
        }
        else
        {
            u_angerExpends.text = "Max";

            ChangeBtnColor(u_angerStrBtn);
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    void OnClickBtn()
    {
        // Every registered button shares this handler, and each branch handles exactly one button
        // as identified by UIButton.current.
        if (UIButton.current == u_rankBtn)
        {
            RankingManager.Instance.ShowLeaderboardUI();
        }
        else if (UIButton.current == u_soundBtn)
        {
            //开启/关闭音效
            if (u_soundStateIcon.spriteName == "btn_1")
            {
                // The muted icon means sound is off, so this click restores full listener volume;
                // the else branch mutes.
                u_soundStateIcon.spriteName = "btn_4";
                AudioListener.volume = 1;
            }
            else
            {
                u_soundStateIcon.spriteName = "btn_1";
                AudioListener.volume = 0;
            }
        }
        else if (UIButton.current == u_moneyStrBtn)
        {

            // Each upgrade method returns true only when the upgrade went through, and only then
            // are the label, sound and effect refreshed.
            if (DataServer.MoneyStrengthen())
            {
                UpdateMoneyStrengthen();
                GameManager.Instance.main.soundManager.PlaySound(SoundManager.SoundType.uplevel, false, 0f);

                EffectPlay.PlayEffect("EFX_qianghua", 1.0f, u_moneyStrBtn.transform, Vector3.zero, default(Vector3), 3000);
            }
        }
        else if (UIButton.current == u_angerStrBtn)
        {
            if (DataServer.AngerStrengthen())
            {
                UpdateAngerStrengthen();
                GameManager.Instance.main.soundManager.PlaySound(SoundManager.SoundType.uplevel, false, 0f);

                EffectPlay.PlayEffect("EFX_qianghua", 1.0f, u_angerStrBtn.transform, Vector3.zero, default(Vector3), 3000);
            }
        }
        else if (UIButton.current == u_changeBtn)
        {
            UIManager.ShowUI("UI/UI_ChangeCar");
        }
        else if (UIButton.current == u_offLineBtn)
        {
            if (DataServer.OfflineStrengthen())
            {
                UpdateOffLineStrengthen();
                GameManager.Instance.main.soundManager.PlaySound(SoundManager.SoundType.uplevel, false, 0f);

                EffectPlay.PlayEffect("EFX_qianghua", 1.0f, u_offLineBtn.transform, Vector3.zero, default(Vector3), 3000);
            }
        }
        else if (UIButton.current == u_receiveBtn)
        {
            // The free-coin count is checked before the ad is offered. It is decremented in
            // SDKCallBack, and only after a finished video.
            if (DataServer.MoneyReceiveCount <= 0)
            {
                UI_Clew.Show("Receipts Max today.", new Vector3(0, 0, 0), Color.red, 36, false, false);
                return;
            }
            GameMain.AddEvent("free_glod", "免费金币");
            GAVidSDKManger.Instance.PlayMV(SDKCallBack);
        }
        else if (UIButton.current == u_fuliBtn)
        {
            // Both bonus buttons draw on the same FuliReceiveCount and the same static cooldown,
            // so claiming one blocks the other for 15 seconds.
            if (DataServer.FuliReceiveCount > 0)
            {
                if (nextFuliRewardTime > 0 && Time.realtimeSinceStartup < nextFuliRewardTime)
                {
                    // Remaining time is rounded up, so 12.3 seconds left reads 13.
                    UI_Clew.Show(Mathf.CeilToInt(nextFuliRewardTime - Time.realtimeSinceStartup) + " seconds later ！", new Vector3(0, 0, 0), Color.yellow, 36, false, false);
                    return;
                }
                GAVidSDKManger.Instance.PlayMV(v =>
                {
                    // A finished video ("5") grants five sprint-start rounds, spends one bonus
                    // claim and starts the 15-second cooldown. A failed or skipped video ("0")
                    // changes nothing.
                    if (v == "5")
                    {

                        DataServer.startFullAngerRound += 5;
                        UpdateFuli();
                        DataServer.FuliReceiveCount--;
                        nextFuliRewardTime = Time.realtimeSinceStartup + 15f;

                        GameMain.AddEvent("start_reward", "开始奖励");
                    }
                });
            }
            else
            {
                UI_Clew.Show("Receipts Max today.", new Vector3(0, 0, 0), Color.red, 36, false, false);
            }
        }
        else if (UIButton.current == u_fuliBtn2)//双倍福利
        {
            if (DataServer.FuliReceiveCount > 0)
            {
                if (nextFuliRewardTime > 0 && Time.realtimeSinceStartup < nextFuliRewardTime)
                {
                    UI_Clew.Show(Mathf.CeilToInt(nextFuliRewardTime - Time.realtimeSinceStartup) + " seconds later ！", new Vector3(0, 0, 0), Color.yellow, 36, false, false);
                    return;
                }
                GAVidSDKManger.Instance.PlayMV(v =>
                {
                    if (v == "5")
                    {
                        // Same bookkeeping as the sprint bonus, but the reward is five rounds of
                        // doubled coins.
                        DataServer.FuliReceiveCount--;
                        nextFuliRewardTime = Time.realtimeSinceStartup + 15f;

                        DataServer.moneyDoubleRound += 5;
                        UpdateFuli();

                        GameMain.AddEvent("double_profit", "双倍收益");
                    }
                });
            }
            else
            {
                UI_Clew.Show("Receipts Max today.", new Vector3(0, 0, 0), Color.red, 36, false, false);
            }
        }
        else if (UIButton.current == u_enterBtn)
        {
            GameManager.Instance.ChangeGameState(GameState.StateType.Game);
            Close();
        }
    }

    /// <summary>
    /// Same action as the enter button, exposed as a public method for callers outside the click
    /// handler.
    /// </summary>
    public void OnClickStartGame()
    {
        GameManager.Instance.ChangeGameState(GameState.StateType.Game);
        Close();
    }

    /// <summary>
    /// SDK回调
    /// </summary>
    /// <param name="value"></param>
    private void SDKCallBack(string value)
    {
        // Pays out only for "5", a finished video. The used free-coin claim is subtracted here
        // rather than when the button is pressed.
        if (value == "5")
        {
            DataServer.MoneyReceiveCount--;
            UI_GetMoney.Show(1);
        }
    }

    /// <summary>
    /// 播放福利按钮特效
    /// </summary>
    void PlayFuliEffect()
    {
        // Each button pulses twice, scaling to 1.2 and back at 0.2 s per step. The first bonus
        // button pulses at 3–3.8 s after the call, the second at 6–6.8 s and the free-coin button
        // at 9–9.8 s.
        float delaytime = 3;
        if (DataServer.FuliReceiveCount > 0)
        {
            Atween.toScale(u_fuliBtn.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delaytime, false, null, false);
            Atween.toScale(u_fuliBtn.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delaytime + 0.2f, false, null, false);

            Atween.toScale(u_fuliBtn.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delaytime + 0.4f, false, null, false);
            Atween.toScale(u_fuliBtn.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delaytime + 0.6f, false, null, false);
        }
        if (DataServer.FuliReceiveCount > 0)
        {
            delaytime = 6;
            Atween.toScale(u_fuliBtn2.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delaytime, false, null, false);
            Atween.toScale(u_fuliBtn2.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delaytime + 0.2f, false, null, false);

            Atween.toScale(u_fuliBtn2.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delaytime + 0.4f, false, null, false);
            if (DataServer.MoneyReceiveCount > 0)
            {
                Atween.toScale(u_fuliBtn2.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delaytime + 0.6f, false, null, false);
            }
            else
            {
                // With no free coins left, the second bonus button's last tween is handed
                // PlayFuliEffect so the cycle still repeats.
                Atween.toScale(u_fuliBtn2.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delaytime + 0.6f, false, PlayFuliEffect, false);
            }
        }
        if (DataServer.MoneyReceiveCount > 0)
        {
            delaytime = 9;
            Atween.toScale(u_receiveBtn.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delaytime, false, null, false);
            Atween.toScale(u_receiveBtn.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delaytime + 0.2f, false, null, false);

            Atween.toScale(u_receiveBtn.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delaytime + 0.4f, false, null, false);
            // The free-coin button's last tween is handed PlayFuliEffect, restarting the whole
            // cycle. When both counts are 0, no tweens are queued and the loop stops.
            Atween.toScale(u_receiveBtn.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delaytime + 0.6f, false, PlayFuliEffect, false);
        }
    }

    /// <summary>
    /// 改变不能用按钮颜色
    /// </summary>
    /// <param name="btn"></param>
    void ChangeBtnColor(UIButton btn)
    {
        // Sets every button state colour and every child sprite to the same cyan, so a maxed
        // upgrade looks identical whether idle, hovered or pressed.
        btn.disabledColor = new Color(0f, 1f, 1f);
        btn.defaultColor = new Color(0f, 1f, 1f);
        btn.hover = new Color(0f, 1f, 1f);
        btn.pressed = new Color(0f, 1f, 1f);

        UISprite[] sprites = btn.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = new Color(0f, 1f, 1f);
        }
    }

    /// <summary>
    /// 播放福利MV完成
    /// </summary>
    /// <param name="value"></param>
    void FuliMVFinish(string value)
    {
        if (value == "5")
        {
            DataServer.FuliReceiveCount--;
            nextFuliRewardTime = Time.realtimeSinceStartup + 15f;
        }
    }
}
