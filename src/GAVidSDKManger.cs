/*
 * Wraps Unity Ads for the rest of the game. Start publishes the component as Instance, initializes
 * Ads with the per-platform game ID and loads the banner. PlayMV stores one caller callback and
 * shows a video, and the show result is turned into a string code that OnCallBack passes on once.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GAVidSDKManger : MonoBehaviour
{
    private const string AndroidGameID = "YOUR_ANDROID_GAME_ID";
    private const string IOSGameID = "YOUR_IOS_GAME_ID";
    private const string BannerId = "gamebanner";

    public static GAVidSDKManger Instance;

    void Start()
    {
        Instance = this;
        if (Advertisement.isSupported)
        {
            if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Advertisement.Initialize(IOSGameID);
            }
            else
            {
                Advertisement.Initialize(AndroidGameID);
            }
            Advertisement.Banner.Load(BannerId);
        }
    }
    /// <summary>
    /// 视频广告是否准备完毕
    /// </summary>
    /// <returns></returns>
    public bool RVisOK()
    {
        return Advertisement.IsReady();
    }

    /// <summary>
    /// 播放MV
    /// </summary>
    /// <param name="value"></param>
    public void PlayMV(System.Action<string> value)
    {
        // Replaces any callback still pending. If no ad is ready, the callback is kept but not
        // called, and a toast is shown instead.
        callBack = value;
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions
            {
                resultCallback = HandleShowResult

            };
            Advertisement.Show(options);
        }
        else
        {
            UI_Clew.Show("Please try again later.", new Vector3(0, 0, 0), Color.red, 36, false, false);
        }
    }

    public void ShowBanner()
    {
        Advertisement.Banner.Show(BannerId);
    }
    public void HideBanner()
    {
        Advertisement.Banner.Hide(false);
    }

    void HandleShowResult(ShowResult result)
    {
        // Finished maps to "5", while Failed and Skipped both map to "0".
        switch (result)
        {
            case ShowResult.Finished:
                OnCallBack("5");
                break;
            case ShowResult.Failed:
                OnCallBack("0");
                break;
            case ShowResult.Skipped:
                OnCallBack("0");
                break;
        }
    }

    System.Action<string> callBack;
    public void OnCallBack(string type)
    {
        if (callBack != null)
        {
            // Only codes "5" and "0" reach the caller, and the callback is cleared after that one
            // call. Other codes such as "1" to "4" are ignored and leave it pending.
            if (type == "5" || type == "0")
            {
                callBack(type);
                callBack = null;
            }
        }
    }
}
