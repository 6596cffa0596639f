/*
 * One floating message. Show sets the label, then tweens it 100 units upward over one second while
 * fading it out. When the tween completes, the item is parked off-screen and handed back through
 * completeFun.
 */
using DG.Tweening;
using UnityEngine;

public class UI_ClewItem : MonoBehaviour
{
    public UILabel label;
    //动画结束后的回调
    public CompleteCallBack completeFun;

    private Tweener tweener;
    private Tweener tweenerAlpha;

    private Vector3 movePos = Vector3.zero;

    public static Color addScoreColor = new Color(177 / 255f, 253 / 255f, 2 / 255f);

    public void Show(string value, Color color, int size = 36)
    {
        label.text = value;
        label.color = color;
        label.fontSize = size;
        movePos = this.transform.localPosition;
        movePos.y += 100;
        // Tweeners are built once with auto-kill off, so a pooled item can restart them from its
        // new position and current label alpha.
        if (tweener == null)
        {
            tweener = Atween.toPosition(transform, movePos, 1, Ease.Linear, 0, false, TweenerComplete);
            tweener.SetAutoKill(false);
            tweenerAlpha = Atween.toAlpha(transform, 0, 0.4f, null, false, 0.5f);
            tweenerAlpha.SetAutoKill(false);
        }
        else
        {

            tweener.ChangeValues(transform.localPosition, movePos);
            tweener.Restart(true);
            tweenerAlpha.ChangeValues(label.alpha, 0);
            tweenerAlpha.Restart(true);
        }

    }

    private void TweenerComplete()
    {
        if (completeFun != null)
        {
            transform.localPosition = new Vector2(100000, 0);
            completeFun.Invoke(this);
        }
    }

    public delegate void CompleteCallBack(UI_ClewItem value);
}
