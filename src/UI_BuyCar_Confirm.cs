/*
 * Confirms a car purchase. Both buttons share one handler; yes spends the car's expendValue from
 * Money and calls UI_ChangeCar.Buy, and either button then closes the window.
 */
using DG.Tweening;
using UnityEngine;
using Data;

public class UI_BuyCar_Confirm:UI_Base{
	public UIButton u_yesBtn;
	public UIButton u_noBtn;
    public UILabel u_info;

    public override void Init ()
	{
		base.Init ();
		EventDelegate.Add(u_yesBtn.onClick,OnClickBtn);
		EventDelegate.Add(u_noBtn.onClick,OnClickBtn);

        // When Money is short, u_info keeps the text it already had.
        if (DataServer.Money >= UI_ChangeCar.curCardata.expendValue)
        {
            u_info.text = string.Format("Do you want to cost {0} coin to buy a car?", UI_ChangeCar.curCardata.expendValue);
        }

	}



    private void OnClickBtn(){

		if(UIButton.current==u_yesBtn){
            DataServer.Money -= UI_ChangeCar.curCardata.expendValue;
			UI_ChangeCar.Buy();
		}
		Close();
	}
}
