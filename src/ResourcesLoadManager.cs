/*
 * Merges asynchronous Resources loads by asset name. Every Load call for a name still in progress
 * joins the same UILoadData, adding its callbacks and parent objects, and finished entries are
 * reset and kept in a free list for reuse. Nothing completes on its own: the static Update must be
 * called regularly to poll each entry, report progress, instantiate the asset under the collected
 * parents and run the completion callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcesLoadManager
{
    static List<UILoadData> loadingReqList = new List<UILoadData>();
    static List<UILoadData> freeLoadDatas = new List<UILoadData>();
    public delegate void UILoadCompleteFun(GameObject obj,string url);
    public delegate void UILoadProgressFun(float value);

    public static void Load(string name, UILoadCompleteFun completeFun, GameObject parent = null, UILoadProgressFun progressFun = null)
    {
        if (completeFun == null) return;

        UILoadData req = null;
        for (int i = 0, len = loadingReqList.Count; i < len; i++)
        {
            req = loadingReqList[i];
            if (req.name != name) { req = null; }
            else
            {
                break;
            }
        }
        if (req == null)
        {
            int lastIndex = freeLoadDatas.Count - 1;
            if(lastIndex >= 0)
            {
                req = freeLoadDatas[lastIndex];
                freeLoadDatas.RemoveAt(lastIndex);
            }else
            {
                req = new UILoadData();
            }
            loadingReqList.Add(req);
        }
        req.name = name;
        // Delegate equality keeps the same callback from being registered twice for one load.
        // Parents are not checked, so a parent added twice gets two copies.
        if (completeFun != null && req.completeFuns.IndexOf(completeFun) == -1)
        {
            req.completeFuns.Add(completeFun);
        }
        if (progressFun != null && req.progressFuns.IndexOf(progressFun) == -1)
        {
            req.progressFuns.Add(progressFun);
        }

        if (parent != null) req.parents.Add(parent);
        // Every call starts a new LoadAsync, and the entry keeps only the latest request.
        req.Load();
    }

    static int updateIndex = 0;
    static UILoadData updateData;
    //最重要的更新显示
    public static void Update()
    {
        updateIndex = 0;
        while (loadingReqList.Count > updateIndex)
        {
            updateData = loadingReqList[updateIndex];
            // An entry that finishes is removed without advancing updateIndex, so the next entry
            // is checked at the same index.
            if (updateData.CheackLoadProgress())
            {
                updateData.Clear();
                freeLoadDatas.Add(updateData);
                loadingReqList.RemoveAt(updateIndex);
            }
            else
            {
                updateIndex++;
            }
        }
    }
}

/// <summary>
/// Holds one pending load: its latest ResourceRequest plus every callback and parent collected for
/// that name. The single completeFun, progressFun and parent fields only hold the current loop
/// item.
/// </summary>
class UILoadData
{
    public string name;
    public ResourceRequest req;
    ResourcesLoadManager.UILoadCompleteFun completeFun;
    ResourcesLoadManager.UILoadProgressFun progressFun;
    GameObject parent;

    public List<GameObject> parents = new List<GameObject>();
    public List<ResourcesLoadManager.UILoadCompleteFun> completeFuns = new List<ResourcesLoadManager.UILoadCompleteFun>();
    public List<ResourcesLoadManager.UILoadProgressFun> progressFuns = new List<ResourcesLoadManager.UILoadProgressFun>();

    public void Load()
    {
        req = Resources.LoadAsync(name);
    }

    public bool CheackLoadProgress()
    {
        if (req != null)
        {
            // Progress callbacks run on every poll while the load is pending, and once more on the
            // poll where it finishes.
            if (progressFuns.Count > 0)
            {
                for (int i = 0, len = progressFuns.Count; i < len; i++)
                {
                    progressFun = progressFuns[i];
                    // A static method has no Target and is called back too.
                    if (progressFun.Method.IsStatic || progressFun.Target != null)
                    {
                        progressFun(req.progress);
                    }
                }
            }
            // Both the done flag and a full progress value are required before the asset is handed
            // out.
            if (req.isDone && req.progress >= 1f)
            {
                if (parents.Count > 0)
                {
                    for (int i = 0, len = parents.Count; i < len; i++)
                    {
                        parent = parents[i];
                        if (parent != null && req.asset != null)
                        {
                            // NGUITools.AddChild creates a separate instance of the asset under
                            // each live parent.
                            NGUITools.AddChild(parent, req.asset as GameObject);
                        }
                    }
                }
                if (completeFuns.Count > 0)
                {
                    for (int i = 0, len = completeFuns.Count; i < len; i++)
                    {
                        completeFun = completeFuns[i];
                        if (completeFun.Method.IsStatic || completeFun.Target != null)
                        {
                            // An asset that is not a GameObject reaches the callbacks as null.
                            completeFun(req.asset as GameObject, name);
                        }
                    }
                }
                return true;
            }
        }
        return false;
    }
    

    public void Clear()
    {
        completeFun = null;
        progressFun = null;
        completeFuns.Clear();
        progressFuns.Clear();
        parents.Clear();
        // name is left as is; Load overwrites it when the entry is reused.
        req = null;
    }
}
