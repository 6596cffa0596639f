/*
 * Builds DOTween tweens on a Transform with one shared setup. Each single-target helper applies
 * the ease, an optional delay, an optional completion callback, unscaled-time updating and, last,
 * From mode, then returns the tweener. Position tweens detach NGUI anchors first, and the relative
 * variants add the target's current local position to the given offset before handing off to
 * toPosition. The _Seq helpers start a Sequence with a delayStart interval and join one tween per
 * list entry, staggering each by delayStep times its index.
 */
using System.Collections.Generic;
using UnityEngine;
using DG;
using DG.Tweening;

public class Atween
{
    /// <summary>
    /// Tweens the alpha of the UIRect on target through a getter and setter pair, so target must
    /// carry a UIRect. With isFrom, the tween runs from endAlpha back to the current alpha.
    /// </summary>
    public static Tweener toAlpha(Transform target, float endAlpha, float duration, TweenCallback callback = null, bool isFrom = false, float delay = 0f, Ease easeType = Ease.Linear, bool ingoreTimeScale = false)
    {
        UIRect rect = target.GetComponent<UIRect>();
        Tweener tweener = DOTween.To(() => { return rect.alpha; }, x => { rect.alpha = x; }, endAlpha, duration);
        tweener.SetEase(easeType);
        if (delay > 0f)
        {
            tweener.SetDelay(delay);

        }
        if (callback != null)
        {
            tweener.OnComplete(callback);
        }
        // SetUpdate(true) makes the tween advance on unscaled time, so it keeps running while
        // Time.timeScale is zero.
        if (ingoreTimeScale) tweener.SetUpdate(ingoreTimeScale);
        if (isFrom) tweener.From();
        return tweener;
    }

    public static Tweener toPosition(Transform target, Vector3 pos, float duration, Ease easeType = Ease.Linear, float delay = 0f, bool isFrom = false, TweenCallback callback = null, bool ingoreTimeScale = false)
    {
        UIRect rect = target.GetComponent<UIRect>();
        // Clearing every anchor target stops NGUI anchoring from repositioning the widget while
        // the tween moves it.
        if (rect && rect.isAnchored)
        {
            rect.leftAnchor.target = rect.rightAnchor.target = rect.topAnchor.target = rect.bottomAnchor.target = null;
        }

        // The third argument turns on snapping, so positions are rounded to whole units as the
        // tween runs.
        Tweener tweener = target.DOLocalMove(pos, duration, true);
        tweener.SetEase(easeType);
        if (delay > 0f) tweener.SetDelay(delay);
        if (callback != null) tweener.OnComplete(callback);
        if (ingoreTimeScale) tweener.SetUpdate(ingoreTimeScale);
        if (isFrom) tweener.From();
        return tweener;
    }

    public static Tweener rltToPosition(Transform target, Vector3 vPos, float duration, Ease easeType = Ease.InQuad, float delay = 0f, TweenCallback callback = null, bool ingoreTimeScale = false)
    {
        UIRect rt = target.GetComponent<UIRect>();
        if (rt != null)
        {
            rt.Update();
        }
        // Turns the offset into an absolute end point: localPosition (10,0,0) with vPos (0,50,0)
        // tweens to (10,50,0).
        vPos += target.localPosition;
        return toPosition(target, vPos, duration, easeType, delay, false, callback, ingoreTimeScale);
    }

    public static Tweener rltFromPosition(Transform target, Vector3 vPos, float duration, Ease easeType = Ease.OutQuad, float delay = 0f, TweenCallback callback = null, bool ingoreTimeScale = false)
    {
        UIRect rt = target.GetComponent<UIRect>();
        if (rt != null)
        {
            rt.Update();
        }
        // With isFrom set, toPosition makes the offset point the start instead; in the same
        // example the target moves from (10,50,0) back to its current (10,0,0).
        vPos += target.localPosition;
        return toPosition(target, vPos, duration, easeType, delay, true, callback, ingoreTimeScale);
    }

    public static Tweener toScale(Transform target, Vector3 endValue, float duration, Ease easeType = Ease.Linear, float delay = 0f, bool isFrom = false, TweenCallback callback = null, bool ingoreTimeScale = false)
    {
        Tweener tweener = target.DOScale(endValue, duration);
        tweener.SetEase(easeType);
        if (delay > 0f) tweener.SetDelay(delay);
        if (callback != null) tweener.OnComplete(callback);
        if (ingoreTimeScale) tweener.SetUpdate(ingoreTimeScale);
        if (isFrom) tweener.From();
        return tweener;
    }

    public static Tweener toRotation(Transform target, Vector3 endValue, float duration, Ease easeType = Ease.Linear, float delay = 0f, bool isFrom = false, TweenCallback callback = null, bool ingoreTimeScale = false)
    {
        // RotateMode.Fast takes the shortest route to the end angles instead of spinning through
        // full turns.
        Tweener tweener = target.DORotate(endValue, duration, RotateMode.Fast);
        tweener.SetEase(easeType);
        if (delay > 0f) tweener.SetDelay(delay);
        if (callback != null) tweener.OnComplete(callback);
        if (ingoreTimeScale) tweener.SetUpdate(ingoreTimeScale);
        if (isFrom) tweener.From();
        return tweener;
    }

    public static Sequence toScale_Seq(List<Transform> target, Vector3 pos, float duration, Ease easeType = Ease.InQuad, float delayStep = 0f, float delayStart = 0f, bool isFrom = false, TweenCallback callback = null, bool ingoreTimeScale = false)
    {
        Sequence seq = DOTween.Sequence();
        // Join attaches each tween alongside the last appended item, so every target starts after
        // delayStart and then waits its own delay. With delayStep 0.1, the third target (i = 2)
        // waits another 0.2 seconds.
        seq.AppendInterval(delayStart);
        for (int i = 0; i < target.Count; i++)
        {
            seq.Join(toScale(target[i].transform, pos, duration, easeType, delayStep * i, isFrom));
        }
        seq.OnComplete(callback);
        return seq;
    }

    public static Sequence toPosition_Seq(List<Transform> target, Vector3 pos, float duration, Ease easeType = Ease.InQuad, float delayStep = 0f, float delayStart = 0f, bool isFrom = false, TweenCallback callback = null, bool ingoreTimeScale = false)
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(delayStart);
        for (int i = 0; i < target.Count; i++)
        {
            if (isFrom)
            {
                // The same offset pos is applied relative to each target's own local position, so
                // the targets keep their spacing while moving together.
                seq.Join(rltFromPosition(target[i].transform, pos, duration, easeType, delayStep * i));
            }
            else
            {
                seq.Join(rltToPosition(target[i].transform, pos, duration, easeType, delayStep * i));
            }
        }
        seq.OnComplete(callback);
        return seq;
    }

    public static Sequence toAlpha_Seq(List<Transform> target, float endAlpha, float duration, Ease easeType = Ease.Linear, float delayStep = 0f, float delayStart = 0f, bool isFrom = false, TweenCallback callback = null, bool ingoreTimeScale = false)
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(delayStart);
        for (int i = 0; i < target.Count; i++)
        {
            seq.Join(toAlpha(target[i].transform, endAlpha, duration, null, isFrom, delayStep * i, easeType, ingoreTimeScale));
        }
        seq.OnComplete(callback);
        return seq;
    }
}
