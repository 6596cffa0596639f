/*
 * A pause overlay: opening it sets the game state to Pause, and its play button sets the state
 * back to Game and closes the overlay.
 */
using UnityEngine;

public class UI_Pause : UI_Base
{
    public UIButton u_playBtn;

    #region 初始化
    public override void Init()
    {
        base.Init();
        // The state is set in Init, so the pause takes effect as soon as the overlay is shown.
        GameManager.Instance.gameState.curState = GameState.StateType.Pause;
        EventDelegate.Add(u_playBtn.onClick, OnClickBtn);
    }
    #endregion

    /// <summary>
    /// 点击事件
    /// </summary>
    public void OnClickBtn()
    {
        GameManager.Instance.gameState.curState = GameState.StateType.Game;
        Close();
    }
    void SDKCallBack(string value)
    {
        if (value == "0")
        {
        }
        else if (value == "2")
        {

        }
        else if (value == "3")
        {

        }
        else if (value == "4")
        {

        }
        else if (value == "5")
        {
        }
    }
}
