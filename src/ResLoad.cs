/*
 * Downloads one URL with WWW in a coroutine that polls each frame. When done, it logs the error or
 * hands the result to the stored callback, then destroys this component. A second Load before
 * completion replaces that single callback.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ResLoad : MonoBehaviour
{
    //加载完成委托
    public delegate void LoadComplete(WWW www);

    //加载完成调用函数
    LoadComplete completeFun = null;

    //加载
    public void Load(string url,LoadComplete callback)
    {
        completeFun = callback;
        StartCoroutine(Load(url));
    }

    private IEnumerator Load(string url)
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return null;
        }
        if (www.error != null)
        {
            Debug.LogError("error -> " + www.error + "  url:" + url);

        }else if (completeFun != null)
        {
            completeFun(www);
        }
        Destroy(this);
    }

    private void OnDestroy()
    {
        completeFun = null;
    }
}
