// Stand-in for DOTween (namespace DG.Tweening): tweens advanced every frame by a hidden behaviour,
// as DOTween's own does. DOTween.To for float and int, the Transform shortcuts the scripts use,
// eases, delays, callbacks, From, auto-kill, ChangeValues, Restart, Pause, Play, Kill (a tween, or
// by target) and Sequence with AppendInterval and Join. A tween whose target, or whose getter's
// owner, has been destroyed is dropped, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InQuad, OutQuad, InBack, OutBack }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal object target;
        internal UnityEngine.Object owner;
        internal float delay, duration, position;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, playing = true, started, complete, killed, independentUpdate;
        internal TweenCallback onComplete, onUpdate;

        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public void Pause() { playing = false; }
        public void Play() { playing = true; }
        public void Kill() { killed = true; }

        public void Restart(bool includeDelay = true)
        {
            position = includeDelay ? 0 : delay;
            complete = false;
            killed = false;
            playing = true;
            Rewind();
            DOTween.Replay(this);
        }

        /// <summary>Sets the tween to the given time since it was started, delay included.</summary>
        internal virtual void Goto(float time)
        {
            float local = time - delay;
            if (local < 0 || complete) return;
            if (!started)
            {
                started = true;
                Begin();
            }
            float t = duration <= 0 ? 1 : Math.Min(local / duration, 1);
            Apply(Eased(t));
            if (onUpdate != null) onUpdate();
            if (t >= 1)
            {
                complete = true;
                if (onComplete != null) onComplete();
            }
        }

        internal virtual float fullDuration { get { return delay + duration; } }
        internal abstract void Begin();
        internal abstract void Apply(float t);
        internal virtual void Rewind() { }

        float Eased(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                default: return t;
            }
        }

        internal bool Dead
        {
            get
            {
                return killed || (target is UnityEngine.Object o && !o) || (!ReferenceEquals(owner, null) && !owner);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1);
        internal abstract void MakeFrom();
    }

    sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        T start, end;
        bool hasStart;

        internal TweenerCore(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Begin()
        {
            if (!hasStart) start = getter();
            hasStart = true;
        }

        internal override void Apply(float t) { setter(lerp(start, end, t)); }

        internal override void Rewind()
        {
            if (hasStart) setter(start);
        }

        internal override void MakeFrom()
        {
            T current = getter();
            start = end;
            end = current;
            hasStart = true;
            setter(start);
        }

        static T Convert(object value)
        {
            return value is T t ? t : (T)System.Convert.ChangeType(value, typeof(T));
        }

        public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1)
        {
            start = Convert(newStartValue);
            end = Convert(newEndValue);
            hasStart = true;
            if (newDuration > 0) duration = newDuration;
            return this;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float lastAppend;

        public Sequence AppendInterval(float interval)
        {
            lastAppend = duration;
            duration += interval;
            return this;
        }

        /// <summary>Inserts the tween at the time of the last thing appended, as DOTween does.</summary>
        public Sequence Join(Tween tween)
        {
            DOTween.Remove(tween);
            items.Add(new KeyValuePair<float, Tween>(lastAppend, tween));
            duration = Math.Max(duration, lastAppend + tween.fullDuration);
            return this;
        }

        internal override void Goto(float time)
        {
            if (complete || time < delay) return;
            foreach (var item in items)
            {
                if (!item.Value.Dead) item.Value.Goto(time - delay - item.Key);
            }
            if (onUpdate != null) onUpdate();
            if (time - delay >= duration)
            {
                complete = true;
                if (onComplete != null) onComplete();
            }
        }

        internal override void Begin() { }
        internal override void Apply(float t) { }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        sealed class Runner : MonoBehaviour
        {
            void Update() { DOTween.Step(Time.deltaTime); }
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<Runner>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) { tweens.Remove(tween); }

        internal static void Replay(Tween tween)
        {
            if (!tweens.Contains(tween)) tweens.Add(tween);
        }

        static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.Dead)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (!t.playing || t.complete) continue;
                t.position += dt;
                t.Goto(t.position);
                if (t.complete && t.autoKill) tweens.Remove(t);
            }
        }

        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(() => getter(), v => setter(v), endValue, duration, Lerp) { owner = getter.Target as UnityEngine.Object });
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int>(() => getter(), v => setter(v), endValue, duration,
                (a, b, t) => (int)Math.Round(Lerp(a, b, t))) { owner = getter.Target as UnityEngine.Object });
        }

        internal static Tweener Vector(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped) { target = target });
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        /// <summary>
        /// The complete argument is ignored here, and matching tweens are dropped where they stand.
        /// DOTween with complete set to true first sends them to their end values and runs their
        /// completion.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!Equals(t.target, targetOrId)) continue;
                t.killed = true;
                tweens.Remove(t);
                count++;
            }
            return count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        /// <summary>
        /// The flag is stored but never read: every tween here advances by Time.deltaTime, so it
        /// follows Time.timeScale. In DOTween, an independent update uses unscaled time instead.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static Tweener From(this Tweener t) { t.MakeFrom(); return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Snap(Vector3 v) { return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)); }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector(target, () => target.localPosition, v => target.localPosition = snapping ? Snap(v) : v, endValue, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector(target, () => target.position, v => target.position = snapping ? Snap(v) : v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // Quaternion.Slerp clamps t to 0–1, so the Back eases do not overshoot on rotations in
            // this stub. DOTween eases the angles themselves, so they do overshoot.
            return DOTween.Add(new TweenerCore<Quaternion>(() => target.rotation, q => target.rotation = q,
                Quaternion.Euler(endValue), duration, Quaternion.Slerp) { target = target });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(new TweenerCore<Quaternion>(() => target.localRotation, q => target.localRotation = q,
                Quaternion.Euler(endValue), duration, Quaternion.Slerp) { target = target });
        }

        /// <summary>Moves along straight lines from the current position through the points,
        /// each line taking a share of the time by its length.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new TweenerCore<float>(() => { from = target.position; return 0f; }, t =>
            {
                var points = new List<Vector3> { from };
                points.AddRange(path);
                float total = 0;
                for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
                float left = t * total;
                for (int i = 1; i < points.Count; i++)
                {
                    float len = Vector3.Distance(points[i - 1], points[i]);
                    if (left <= len || i == points.Count - 1)
                    {
                        target.position = Vector3.Lerp(points[i - 1], points[i], len <= 0 ? 1 : Math.Min(left / len, 1));
                        return;
                    }
                    left -= len;
                }
            }, 1f, duration, DOTween.Lerp) { target = target });
        }
    }
}
