/*
 * Shows a 3-2-1 countdown before the race and then switches the game to the Game state.
 */
using UnityEngine;

public class UI_ReadyUI : UI_Base
{
    public UILabel u_readyLabel;
    public int readyTime = 3;//3秒

    #region 初始化
    public override void Init()
    {
        base.Init();
	    
        StartEffect();
        
    }
    #endregion

    private void StartEffect()
    {

        // Re-invoked every second. With readyTime 3, the labels 3, 2 and 1 pop from triple size,
        // and on the fourth call, 3 s after Init, the game starts.
        if (readyTime <= 0)
        {
            GameManager.Instance.ChangeGameState(GameState.StateType.Game);
            Close();
            return;
        }
        u_readyLabel.text = readyTime.ToString();
        u_readyLabel.transform.localScale = Vector3.one * 3f;
        Atween.toScale(u_readyLabel.transform, Vector3.one, 0.3f, DG.Tweening.Ease.OutBack);
        readyTime--;
        Invoke("StartEffect", 1f);
    }
}
