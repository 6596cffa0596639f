/*
 * Keeps at most one open window per resource path, loading it under the main UI root and tracking
 * it until it is closed or removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager
{
	static Dictionary<string,UI_Base> curShowUI = new Dictionary<string, UI_Base>();
    public static UI_Base ShowUI(string url)
    {
		UI_Base ui;
		// A live instance makes ShowUI return null. An entry whose window was destroyed is
		// dropped, and the window is loaded again.
		if(curShowUI.TryGetValue(url,out ui)){
			if(ui!=null){
				return null;	
			}else{
				curShowUI.Remove(url);	
			}
		}
		ui = (NGUITools.AddChild(SingletonClass<GameManager>.Instance.main.uiRoot.gameObject,Resources.Load(url) as GameObject).GetComponent<UI_Base>());
		ui.Init();
		curShowUI.Add(url,ui);
        return ui;
    }
	
	public static void CloseUI(string url){
		UI_Base ui;
		if(curShowUI.TryGetValue(url,out ui)){
			ui.Close();
			curShowUI.Remove(url);
		}	
	}

    public static void CloseAllUI()
    {
        foreach(var pair in curShowUI)
        {
            if(pair.Value != null && pair.Value.gameObject != null)
            {
                pair.Value.Close();
            }
        }
        curShowUI.Clear();
    }

	public static void RemoveUI(string url){
		// Forgets the entry without closing the window.
		curShowUI.Remove(url);	
	}

  
}
