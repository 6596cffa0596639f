/*
 * Gives a button press feedback: pressing scales target down to scaleValue and plays the button
 * sound, and releasing scales it back to scaleOriginal. Nothing happens while isDisabled is set.
 */
using UnityEngine;

public class UIC_BtnBase: MonoBehaviour
{
	public bool isDisabled;
	public Transform target;
	[HideInInspector]
	public UIButton btn;
	public float effTime_In = 0.1f;
	public float effTime_Out = 0.16f;
	public float scaleValue = 0.9f;
	public float scaleOriginal = 1;
	public string soundName = "S_Menu";
	
	
	void Awake(){
		Init ();
	}
	
	protected virtual void Init(){
		enabled = false;
		// btn and target fall back to this object's UIButton and transform when not assigned in
		// the inspector.
		if(btn == null){
			btn = GetComponent<UIButton>();	
		}
		if(target == null){
			target = transform;	
		}
	}
	
	private void OnPress(bool isPressed){
		if(isDisabled){
			return;	
		}
		if(isPressed){
			startEffect();
		}else{
			endEffect();
		}	
	}
	
	protected virtual void startEffect(){
		// Killing the tweens keyed to target first stops a press or release scale still in
		// progress.
		DG.Tweening.DOTween.Kill(target);
		Atween.toScale(target,new Vector3(scaleValue,scaleValue,scaleValue),effTime_In,DG.Tweening.Ease.OutQuad);
        SingletonClass<GameManager>.Instance.main.soundManager.PlaySound(SoundManager.SoundType.btn);
	}
	protected virtual void endEffect(){
		DG.Tweening.DOTween.Kill(target);
		Atween.toScale(target,new Vector3(scaleOriginal,scaleOriginal,scaleOriginal),effTime_Out,DG.Tweening.Ease.InQuad);
	}
	
	void OnDestroy(){
		// Clears the tweens on target so none keep running after the button is gone.
		DG.Tweening.DOTween.Kill(target);
	}
	
}
