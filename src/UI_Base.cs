/*
 * Base window class: Init fills in fields and plays an optional scale-in. Close plays an optional
 * scale-out and destroys the object once effectTime_Out has passed.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UI_Base:AutoLoadMonoBehaviour
{
	public float effectTime_In;
	public float effectTime_Out;
	public UIWidget content;

	public virtual void Init ()
	{
		setFieldValue ();
		if(effectTime_In>0){
			In_Effect();
		}
	}
	
	public virtual void Close(){
		if(effectTime_Out>0){
			Out_Effect();
			Invoke("UnLoad",effectTime_Out);
		}else{
			UnLoad();	
		}
	}
	
	protected virtual void UnLoad(){
		// Cancelling the pending call stops a scheduled UnLoad from following a direct one.
		CancelInvoke("UnLoad");
		Destroy(gameObject);
	}
	
	protected virtual void In_Effect(){
		if(content!=null&&effectTime_In>0){
			content.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
			Atween.toScale(content.transform,Vector3.one,effectTime_In,DG.Tweening.Ease.OutBack);
		}
	}
	
	protected virtual void Out_Effect(){
		if(content!=null&&effectTime_Out>0){
			Atween.toScale(content.transform,new Vector3(0.8f,0.8f,0.8f),effectTime_Out,DG.Tweening.Ease.InBack);
		}
	}
}
