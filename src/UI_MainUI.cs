/*
 * Runs the in-race HUD. Each frame LateUpdate reads the player's car from GameManager to fill
 * speed, distance or level, score and the anger bar, and it starts the sprint when anger is full.
 * Screen presses drive the car's brake and the pause button opens UI_Pause. The banner ad is shown
 * while the HUD is enabled and hidden when it is disabled.
 */
using UnityEngine;
using Data;

public class UI_MainUI : UI_Base
{
    public UIEventListener u_screenEvent;
    public UILabel u_scoreLabel;//分数
    public UILabel u_moneyLabel;//当前金币
    public UILabel u_mileageLabel;//关卡标签
    public UILabel u_speedLabel;//速度
    public UISprite u_angerBar;//愤怒条
    public UIButton u_addSpeedBtn;//大招按钮
    public UIButton u_pauseBtn;//暂停按钮
    public UILabel u_testLabel;//测试标签

    #region 初始化

    /// <summary>
    /// Static hint text copied into the test label by Init; the label hides on the first screen
    /// press.
    /// </summary>
    public static string testStr = "Press acceleration";

    public override void Init()
    {
        base.Init();
        u_screenEvent.onPress = ScreenOnPress;
        u_moneyLabel.text = DataServer.Money.ToString();
        EventDelegate.Add(u_addSpeedBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_pauseBtn.onClick, OnClickBtn);

        u_testLabel.text = testStr;
    }
    #endregion
    private void OnEnable()
    {
        GAVidSDKManger.Instance.ShowBanner();
    }
    private void OnDisable()
    {
        GAVidSDKManger.Instance.HideBanner();
    }

    void LateUpdate()
    {
        if (GameManager.Instance.myCar == null)
        {
            return;
        }
        if (GameManager.Instance.gameModel == 0)
        {
            u_speedLabel.alpha = 1;
            // Multiplying speed by 3.6 converts metres per second to km/h, so 25 shows 90KM/H.
            // Multiplying mileage by 0.001 gives km with two decimals, so 1234 shows 1.23KM.
            u_speedLabel.text = (int)(GameManager.Instance.myCar.speed * 3.6f) + "KM/H";
            u_mileageLabel.text = (GameManager.Instance.myCar.mileage * 0.001f).ToString("0.00") + "KM";
        }
        else
        {
            u_mileageLabel.text = " " + GameManager.Instance.curLevel + " ";
            u_speedLabel.alpha = 0;
        }
        u_scoreLabel.text = GameManager.Instance.myCar.CurrentScore + " ";

        if (GameManager.Instance.myCar.dazhao)//大招是否启动
        {
            float countDown = Time.realtimeSinceStartup - GameManager.Instance.myCar.dazhaoStartTime;
            // While sprinting, the bar drains from 0.5 to 0 over DataServer.dazhaoTimeLeng
            // seconds. With a length of 4 and 1 s elapsed, the fill is (1 - 0.25) * 0.5 = 0.375.
            u_angerBar.fillAmount = (1 - (countDown / DataServer.dazhaoTimeLeng)) * 0.5F;
        }
        else
        {
            u_angerBar.fillAmount = GameManager.Instance.myCar.curAnger / DataServer.levelMaxAnger * 0.5F;
        }

        // When anger is full, no sprint is running and the sprint button is hidden, the sprint
        // starts here at once. Every other state keeps the button hidden.
        if (GameManager.Instance.myCar.curAnger >= DataServer.levelMaxAnger && !GameManager.Instance.myCar.dazhao)
        {
            if (!u_addSpeedBtn.gameObject.activeSelf)
            {
                if (GameManager.Instance.myCar.curAnger < DataServer.levelMaxAnger || GameManager.Instance.myCar.dazhao)
                {
                    return;
                }
                else
                {
                    u_addSpeedBtn.gameObject.SetActive(false);
                    GameManager.Instance.myCar.dazhao = true;//开启大招
                    GameManager.Instance.main.soundManager.PlaySound(SoundManager.SoundType.dazaoqiliu, false, 0f);
                }
            }
        }
        else
        {
            u_addSpeedBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    void OnClickBtn()
    {
        if (UIButton.current == u_pauseBtn)
        {
            UIManager.ShowUI("UI/UI_Pause");
        }
        else //大招
        {
            // Any click other than pause counts as the sprint button. It is ignored until anger is
            // full and while a sprint is already running.
            if (GameManager.Instance.myCar.curAnger < DataServer.levelMaxAnger ||
                GameManager.Instance.myCar.dazhao)
            {
                return;
            }
            else
            {
                u_addSpeedBtn.gameObject.SetActive(false);
                GameManager.Instance.myCar.dazhao = true;//开启大招
                GameManager.Instance.main.soundManager.PlaySound(SoundManager.SoundType.dazaoqiliu, false, 0f);
            }
        }
    }

    /// <summary>
    /// 屏幕摁下
    /// </summary>
    /// <param name="go"></param>
    /// <param name="state"></param>
    private void ScreenOnPress(GameObject go, bool state)
    {
        u_testLabel.gameObject.SetActive(false);
        // Holding the screen releases the brake, and lifting the finger applies it.
        GameManager.Instance.myCar.BrakeCar(!state);
    }
}
