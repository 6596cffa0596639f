/*
 * Pooled floating text messages plus a sound toggle. Idle UI_ClewItem objects sit in items, with
 * lastIndex at the last one. ShowItem takes from the end of the list, or clones the first item
 * when the pool is empty, and each item comes back through ReturnItem when its animation ends. The
 * static Show forwards to the live instance and does nothing when there is none.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Clew : MonoBehaviour
{
    private static UI_Clew _instance;
    public List<UI_ClewItem> items;
    private GameObject prefab;
    private int lastIndex = -1;
    private UI_ClewItem item;

    public UIButton u_soundBtn;//音乐按钮
    public UISprite u_soundStateIcon;//音乐状态图标
    private void Awake()
    {
        // The first pooled item also serves as the template for new clones, so the list must hold
        // at least one item at Awake.
        prefab = items[0].gameObject;
        lastIndex = items.Count - 1;
        _instance = this;
        EventDelegate.Add(u_soundBtn.onClick, OnClickBtn);
    }

    public static void Show(string value,Vector3 pos,Color color,int size = 36,bool isWordPos = false,bool isXie = false)
    {
        if (_instance != null)
        {
            _instance.ShowItem(value, pos, color, size, isWordPos, isXie);
        }
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public void ShowItem(string value, Vector3 pos, Color color, int size,bool isWordPos = false,bool isXie = false)
    {
        if (_instance == null)
            return;
        if (lastIndex > -1)
        {
            item = items[lastIndex];
            items.RemoveAt(lastIndex);
            lastIndex--;
        }
        else
        {
            item = NGUITools.AddChild(gameObject, prefab.gameObject).GetComponent<UI_ClewItem>();
        }
        item.completeFun = ReturnItem;
        if (isWordPos)
        {
            // A world position goes through the game camera to screen space and back out through
            // the UI camera; z is zeroed between the two steps.
            pos = SingletonClass<GameManager>.Instance.main.gameCamer.WorldToScreenPoint(pos);
            pos.z = 0;
            pos = SingletonClass<GameManager>.Instance.main.uiCamer.ScreenToWorldPoint(pos);
            item.transform.position = pos;
        }else
        {
            item.transform.localPosition = pos;
        }

        pos = item.transform.localPosition;
        // Slanted text tilts 12 degrees when x is beyond ±20: x = 100 gives -12 and x = -100 gives
        // +12. Otherwise rotation is reset, because pooled items keep their last rotation.
        if (isXie)
        {
            if (pos.x < -20 || pos.x > 20)
            {
                item.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, pos.x > 0 ? -12 : 12));
            }
            else
            {
                item.transform.localRotation = Quaternion.identity;
            }
        }
        else
        {
            item.transform.localRotation = Quaternion.identity;
        }

        item.Show(value, color, size);
    }

    public void ReturnItem(UI_ClewItem value)
    {
        items.Add(value);
        lastIndex++;
    }

    public void OnClickBtn()
    {
        if (UIButton.current == u_soundBtn)
        {
            // Toggles on the current icon name, setting global listener volume to 0 or 1.
            if (u_soundStateIcon.spriteName == "btn_1")
            {
                u_soundStateIcon.spriteName = "btn_4";
                AudioListener.volume = 0;
            }
            else
            {
                u_soundStateIcon.spriteName = "btn_1";
                AudioListener.volume = 1;
            }
        }
    }
}
