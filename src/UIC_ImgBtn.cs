/*
 * Adds a cue sprite to the base press feedback: it is reset to transparent and faded in on press,
 * then faded out on release.
 */
using DG.Tweening;
using UnityEngine;

public class UIC_ImgBtn:UIC_BtnBase
{
	public UISprite cue;

	protected override void startEffect ()
	{
		base.startEffect ();
		if(cue!=null){
			cue.alpha = 0;
			Atween.toAlpha(cue.transform,1,0.1f);	
		}
	}
	
	protected override void endEffect ()
	{
		base.endEffect ();
		if(cue!=null){
			Atween.toAlpha(cue.transform,0,0.16f);	
		}
	}
}
