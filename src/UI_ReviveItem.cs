/*
 * A notice panel that clears DataServer.isClewReviveItem when it opens and closes when its yes
 * button is clicked.
 */
using UnityEngine;
using Data;

public class UI_ReviveItem : UI_Base
{
    public UIButton u_yesBtn;

    #region 初始化
    public override void Init()
    {
        base.Init();
        EventDelegate.Add(u_yesBtn.onClick, OnClickBtn);
        DataServer.isClewReviveItem = false;
    }
    #endregion

    /// <summary>
    /// 点击事件
    /// </summary>
    public void OnClickBtn()
    {
        if (UIButton.current == u_yesBtn)
        {
            Close();
        }
    }
}
