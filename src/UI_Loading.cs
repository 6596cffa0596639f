/*
 * Splash loader. A one-second DOTween drives pv from 0 to 100, and OnUpdate widens both bars to
 * that percent of the first bar's starting width. At 100 it switches the game to Login and closes.
 */
using UnityEngine;

public class UI_Loading : UI_Base {
    public UILabel u_pLabel;//进度描述
    public UISprite u_p1;//进度
    public UISprite u_p2;//进度2
    private int pv;
    private int maxW;

    private void Start()
    {
        Init();
        maxW = u_p1.width;
        OnUpdate();
        var tweener= DG.Tweening.DOTween.To(() => { return pv; }, x => { pv = x; },100,1);
        tweener.OnUpdate(OnUpdate);
    }


    private void OnUpdate()
    {
        u_p1.width = pv * maxW / 100;
        u_p2.width = pv * maxW/ 100;
        u_pLabel.text = pv + "%";
        if(pv >=100)
        {
            SingletonClass<GameManager>.Instance.ChangeGameState(GameState.StateType.Login);
            Close();
        }
    }
}
