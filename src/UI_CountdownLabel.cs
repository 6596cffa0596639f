/*
 * Counts down on an NGUI label using real time, so Time.timeScale does not slow it. StartGo sets
 * the total and records the start time. Every decline seconds, FixedUpdate recomputes the
 * remainder from the start time, redraws the label through prefix in the chosen format and runs
 * stepCallBack. It runs callBack once the count reaches zero, which also pauses it.
 */
using UnityEngine;

public class UI_CountdownLabel : MonoBehaviour
{
    public enum CountDownType
    {
        number,
        timeHHMMSS,
        timeMMSS,
        timeSS,
    }
    //步进回调 和 回到回调
    public EventDelegate stepCallBack;
    public EventDelegate callBack;
    public string prefix = "{0}";
    //每几秒回调一次
    public float invokeStep = 1f;
    //递减时间 1秒一次
    public float decline = 1f;
    //一共多少计时
    public float countDown = 4f;
    //目前剩余计时
    public float curCountDown = 0f;
    //暂停
    private bool isPause = true;
    //是否自动开始
    public bool isAutoStart = false;
    public CountDownType showType = CountDownType.number;
    public UILabel label;
    private float startTime;
    private float lastTime;

    void Start()
    {
        if (isAutoStart) StartGo(countDown);
    }

    public void StartGo(float countDown)
    {
        this.countDown = countDown;
        curCountDown = countDown;
        lastTime = Time.realtimeSinceStartup;
        startTime = lastTime;
        UpdateLabel();
        isPause = false;
    }

    public void Stop()
    {
        isPause = true;
    }


    private void UpdateLabel()
    {
        if (showType == CountDownType.number)
        {
            label.text = string.Format(prefix, (int)curCountDown);
        }
        else if(showType == CountDownType.timeHHMMSS)
        {
            label.text = string.Format(prefix, GetTimeString((int)curCountDown));
        }
        else if (showType == CountDownType.timeMMSS)
        {
            label.text = string.Format(prefix, GetTimeString((int)curCountDown,false));
        }
        else if (showType == CountDownType.timeSS)
        {
            label.text = string.Format(prefix, GetTimeString((int)curCountDown,false,false));
        }
    }

    void FixedUpdate()
    {
        // A count that has reached zero stays paused until StartGo is called again.
        if (isPause || curCountDown <= 0)
        {
            isPause = true;
            return;
        }

        if (Time.realtimeSinceStartup - lastTime >= decline)
        {
            lastTime = Time.realtimeSinceStartup;
            //按照绝对时间计算
            curCountDown = countDown - (int)(lastTime - startTime);
            if (curCountDown <= 0)
            {
                isPause = true;
                curCountDown = 0f;
            }
            UpdateLabel();
            if (stepCallBack != null) stepCallBack.Execute();
            if (curCountDown <= 0 && callBack != null) callBack.Execute();
        }
    }

    public static string GetTimeString(int second,bool hh = true,bool mm = true,bool ss = true)
    {
        // Example: 3725 seconds splits into h 1, m 2, s 5 and prints 01:02:05. With hh off it
        // prints 02:05, dropping the hour rather than folding it into the minutes; with hh and mm
        // off it prints 05.
        if (second < 0) second = 0;
        int h = (int)(second / (3600f));
        int m = (int)(second % (3600) / (60f));
        int s = second % (3600) % (60);
        string str = string.Empty;
        if (hh)
        {
            str = (h > 9 ? string.Empty : "0") + h + ":";
        }
        if (mm)
        {
            str += (m > 9 ? string.Empty : "0") + m + ":";
        }
        if (ss)
        {
            str += (s > 9 ? string.Empty : "0") + s;
        }
        return str;
    }
}
