using UnityEngine;

/// <summary>
/// Receives ad event messages by method name and forwards codes: click 1, close 5, load success 4,
/// load failure 0, play 2, stop 3. OnCallBack passes only 5 and 0, so a close counts as finished
/// and a load failure as failed.
/// </summary>
public class MangerInstance : MonoBehaviour
{

    /// <summary>
    /// 广告点击监听
    /// </summary>
    public void onAdClick(string code)
    {
        //点击回调
        GAVidSDKManger.Instance.OnCallBack("1");
    }

    /// <summary>
    /// 广告关闭监听
    /// </summary>
    public void onAdClose()
    {
        //关闭回调
        GAVidSDKManger.Instance.OnCallBack("5");
    }

    /// <summary>
    /// 广告加载成功监听
    /// </summary>
    /// <param name="code"></param>
    public void onAdLoadSuccess(string code)
    {
        //加载成功回调
        GAVidSDKManger.Instance.OnCallBack("4");
    }

    /// <summary>
    /// 广告加载失败监听
    /// </summary>
    /// <param name="errstr"></param>
    public void onAdLoadFailed(string errstr)
    {
        //失败回调
        GAVidSDKManger.Instance.OnCallBack("0");
    }

    /// <summary>
    /// 广告视频播放回调
    /// </summary>
    /// <param name="code"></param>
    public void onAdVideoPlay(string code)
    {
        //广告播放时被调用
        GAVidSDKManger.Instance.OnCallBack("2");
    }
    /// <summary>
    /// 广告停止播放回调
    /// </summary>
    /// <param name="code"></param>
    public void onAdVideoStop(string code)
    {
        //广告完成播放时被调用
        GAVidSDKManger.Instance.OnCallBack("3");
    }
}
