using System.Collections.Generic;
using UnityEngine;

public class UIManager
{
	/// <summary>
	/// Holds at most one open instance per resource path.
	/// </summary>
	static Dictionary<string,UI_Base> curShowUI = new Dictionary<string, UI_Base>();
    public static UI_Base ShowUI(string url)
    {
		UI_Base ib;
		if(curShowUI.TryGetValue(url,out ib)){
			// A live instance means the UI is already open and callers get null; a destroyed one
			// left a stale entry that is cleared before reopening.
			if(ib!=null){
				return null;	
			}else{
				curShowUI.Remove(url);	
			}
		}
		ib = (NGUITools.AddChild(SingletonClass<GameManager>.Instance.main.uiRoot.gameObject,Resources.Load(url) as GameObject).GetComponent<UI_Base>());
		ib.Init();
		curShowUI.Add(url,ib);
        return ib;
    }
	
	public static void CloseUI(string url){
		UI_Base ib;
		if(curShowUI.TryGetValue(url,out ib)){
			ib.Close();
			curShowUI.Remove(url);
		}	
	}

    public static void CloseAllUI()
    {
        foreach(var dic in curShowUI)
        {
            if(dic.Value != null && dic.Value.gameObject != null)
            {
                dic.Value.Close();
            }
        }
        curShowUI.Clear();
    }

	/// <summary>
	/// Drops the entry without closing, for UIs that destroy themselves.
	/// </summary>
	public static void RemoveUI(string url){
		curShowUI.Remove(url);	
	}

  
}
