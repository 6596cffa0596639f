/*
 * Offers a revive within a 5-second countdown. A revive card is spent if one is owned, otherwise a
 * video ad is offered, and running out of time ends the game.
 */
using UnityEngine;
using Data;

public class UI_ReviveUI : UI_Base
{
    public UIButton u_reviveBtn;
    public UILabel u_recevieItemCount;
    public UISprite u_countdownbar;
    public UILabel u_countdown;
    public UILabel u_car;
    public GameObject u_mv;


    #region 初始化
    private int countTime = 5;

    private DG.Tweening.Tweener countdownTweener;//计时器
    public override void Init()
    {
        base.Init();
        EventDelegate.Add(u_reviveBtn.onClick, OnClickBtn);

        u_recevieItemCount.text = "revive card ：" + DataServer.ReviveItemCount;
        u_countdown.text = countTime.ToString();
        u_countdownbar.fillAmount = 1;
        // The tween drains the bar from 1 to 0 over countTime seconds. Completing it calls
        // OnClickCancel, and each update refreshes the number.
        countdownTweener = DG.Tweening.DOTween.To(() => u_countdownbar.fillAmount, x => u_countdownbar.fillAmount = x, 0, countTime);
        countdownTweener.OnComplete(OnClickCancel);
        countdownTweener.OnUpdate(OnUpdateCountdown);

        if (DataServer.ReviveItemCount > 0)
        {
            u_car.gameObject.SetActive(true);
            u_mv.gameObject.SetActive(false);
        }
        else
        {
            u_car.gameObject.SetActive(false);
            u_mv.gameObject.SetActive(true);
        }
    }
    #endregion

    /// <summary>
    /// 更新计时器
    /// </summary>
    void OnUpdateCountdown()
    {
        // Rounds up, so a fill of 0.61 shows ceil(3.05) = 4.
        u_countdown.text = Mathf.CeilToInt(u_countdownbar.fillAmount * countTime).ToString();
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    public void OnClickBtn()
    {
        if (DataServer.ReviveItemCount > 0)
        {
            DataServer.ReviveItemCount--;
            // Killing the tween keeps its OnComplete from firing, so the GameOver path in
            // OnClickCancel cannot run after a revive.
            countdownTweener.Kill();
            Close();
            GameManager.Instance.Revive();
        }
        else
        {
            // The countdown is paused while the video plays. SDKCallBack resumes it unless the
            // video finished.
            countdownTweener.Pause();
            GameMain.AddEvent("revive","复活");
            GAVidSDKManger.Instance.PlayMV(SDKCallBack);
        }
    }

    /// <summary>
    /// 点击取消
    /// </summary>
    public void OnClickCancel()
    {
        u_countdown.text = "0";
        Close();
        GameManager.Instance.ChangeGameState(GameState.StateType.GameOver);
    }

    private void SDKCallBack(string value)
    {

        // A finished video revives without spending a card.
        if (value == "5")
        {
            countdownTweener.Kill();
            Close();
            GameManager.Instance.Revive();
        }
        else
        {
            countdownTweener.Play();
        }
    }
}
