/*
 * End-of-run screen. Init shows the score and the best score, works out the coin reward, and
 * reports the score to the leaderboard. The reward is only credited when the restart button is
 * pressed, after an optional video that doubles it.
 */
using UnityEngine;
using Data;

public class UI_GameOver : UI_Base
{
    public UILabel u_curScore;//当前分数
    public UILabel u_maxScore;//当前最高分数
    public UILabel u_scoreReward;//当前奖励
    public UILabel u_strengthenReward;//强化奖赏
    public UILabel u_strengthenReward1;
    public UISprite u_double;//双倍金币
    public UILabel u_allReward;//总奖赏
    public UIButton u_reStartBtn;//重新开始
    public UIButton u_reviveBtn;//看MV获取双倍
    public UIButton u_shareBtn;//分享
    private int allMoney;
    public override void Init()
    {
        base.Init();
        EventDelegate.Add(u_reviveBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_reStartBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_shareBtn.onClick, OnClickBtn);
        u_curScore.text = "Score ：" + SingletonClass<GameManager>.Instance.myCar.CurrentScore;
        u_maxScore.text = "Highest ：" + DataServer.HistoryMaxScore;
        // Reward steps: base coins from the score, doubled while moneyDoubleRound is positive,
        // then a MoneyLevelAdd percent bonus on that amount. For example, base 200 doubles to 400,
        // and a bonus of 15 adds 60 for a total of 460; the cast drops fractions.
        allMoney = DataServer.GetMoneyByScore();
        if (DataServer.moneyDoubleRound > 0)
        {
            u_double.gameObject.SetActive(true);
            allMoney *= 2;
        }
        else
        {
            u_double.gameObject.SetActive(false);
        }

        int moneyAdd = (int)(allMoney* DataServer.MoneyLevelAdd * 0.01f);
        u_scoreReward.text = allMoney.ToString();
        u_strengthenReward.text = string.Format("+{0}%", DataServer.MoneyLevelAdd); 
        u_strengthenReward1.text = moneyAdd.ToString();
        allMoney += moneyAdd;
        u_allReward.text ="Coin ：" + allMoney;

		RankingManager.Instance.ReportScore(SingletonClass<GameManager>.Instance.myCar.CurrentScore,
            "YOUR_LEADERBOARD_ID", 
            (success)=> { Debug.Log(success ? "分数上传成功" : "分数上传失败"); });
    }

    private void OnClickBtn()
    {
        if(UIButton.current == u_reviveBtn)
        {
            GameMain.AddEvent("double_gold","双倍金币");
            GAVidSDKManger.Instance.PlayMV(value => {
                if (value == "5")
                {
                    u_reviveBtn.gameObject.SetActive(false);
                    Vector2 pos = u_reStartBtn.transform.localPosition;
                    pos.x = 0;
                    u_reStartBtn.transform.localPosition = pos;
                    // The video doubles the whole total, bonus included. The button is hidden so
                    // this can only happen once, and the restart button moves to the centre in its
                    // place.
                    allMoney *= 2;
                    u_allReward.text = "Coin ：" + allMoney;
                }
            });
        }
        else if (UIButton.current == u_reStartBtn)
        {
            // One doubled round is used up per restart.
            if (DataServer.moneyDoubleRound > 0)
                DataServer.moneyDoubleRound--;
            UIManager.CloseAllUI();
            UIManager.ShowUI("UI/UI_LoginUI");
            // Coins are credited only here, after any doubling.
            DataServer.GetMoney(allMoney);
            SingletonClass<GameManager>.Instance.Restart();
        }
        else if(UIButton.current == u_shareBtn)
        {
        }
    }

}
