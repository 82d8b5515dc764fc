// Stand-in for DOTween (DG.Tweening): a small working replacement with linear tweens, sequences and loops, advanced once a frame by scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening;

public delegate void TweenCallback();

public enum Ease { Linear }

public enum LoopType { Restart, Yoyo, Incremental }

public abstract class Tween
{
    internal float duration, elapsed;
    internal int loops = 1, loop;
    internal LoopType loopType;
    internal bool started, done, owned;

    // Moves to time t since the start (t never goes back).
    internal abstract void Run(float t);

    // Back to the first loop, keeping the values read at the start.
    internal virtual void Rewind()
    {
        done = false;
        loop = 0;
    }
}

public class Tweener : Tween
{
    readonly Object target;
    readonly Action begin, next;
    readonly Action<float> set;

    internal Tweener(Object target, float duration, Action begin, Action<float> set, Action next)
    {
        this.target = target;
        this.duration = duration;
        this.begin = begin;
        this.set = set;
        this.next = next;
        DOTween.Add(this);
    }

    internal override void Run(float t)
    {
        if (target == null)
        {
            done = true;
            return;
        }
        if (!started)
        {
            started = true;
            begin();
        }
        if (duration <= 0)
        {
            set(1);
            done = true;
            return;
        }
        int n = (int)(t / duration);
        if (loops >= 0 && n >= Math.Max(loops, 1))
        {
            n = Math.Max(loops, 1) - 1;
            t = duration * (n + 1);
            done = true;
        }
        bool yoyo = loopType == LoopType.Yoyo;
        for (; loop < n; loop++)
        {
            set(yoyo && loop % 2 == 1 ? 0 : 1);
            if (loopType == LoopType.Incremental)
            {
                next();
            }
        }
        float p = Math.Clamp((t - n * duration) / duration, 0f, 1f);
        set(yoyo && n % 2 == 1 ? 1 - p : p);
    }
}

public class Sequence : Tween
{
    class Item
    {
        public float at;
        public Tween tween;
        public TweenCallback call;
        public bool called;
    }

    readonly List<Item> items = new List<Item>();

    internal Sequence()
    {
        DOTween.Add(this);
    }

    internal void Put(float at, Tween tween, TweenCallback call)
    {
        if (tween != null)
        {
            tween.owned = true;
            duration = Math.Max(duration, at + tween.duration * Math.Max(tween.loops, 1));
        }
        int i = items.FindIndex(x => x.at > at);
        items.Insert(i < 0 ? items.Count : i, new Item { at = at, tween = tween, call = call });
    }

    internal override void Run(float t)
    {
        for (;;)
        {
            float local = t - loop * duration;
            bool end = local >= duration;
            float run = end ? duration : local;
            // Callbacks fire in time order, each after the tweens before it have reached its time.
            for (int i = 0; i < items.Count && items[i].at <= run; i++)
            {
                Item c = items[i];
                if (c.call != null && !c.called)
                {
                    Move(c.at);
                    c.called = true;
                    c.call();
                }
            }
            Move(run);
            if (!end)
            {
                return;
            }
            // Each loop of a Sequence restarts from its beginning whatever loopType says, whereas
            // DOTween plays the Yoyo loops of a Sequence backward.
            if ((loops >= 0 && loop >= loops - 1) || duration <= 0)
            {
                done = true;
                return;
            }
            int next = loop + 1;
            Rewind();
            loop = next;
        }
    }

    void Move(float s)
    {
        for (int i = 0; i < items.Count && items[i].at <= s; i++)
        {
            Tween w = items[i].tween;
            if (w != null && !w.done)
            {
                w.Run(s - items[i].at);
            }
        }
    }

    internal override void Rewind()
    {
        base.Rewind();
        foreach (Item c in items)
        {
            c.called = false;
            c.tween?.Rewind();
        }
    }
}

public static class DOTween
{
    static readonly List<Tween> active = new List<Tween>(), pending = new List<Tween>();
    static GameObject host;

    public static Sequence Sequence()
    {
        return new Sequence();
    }

    internal static void Add(Tween t)
    {
        if (host == null)
        {
            // First use, or the engine destroyed the driver: old tweens are dropped.
            active.Clear();
            pending.Clear();
            host = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(host);
            host.AddComponent<TweenDriver>();
        }
        pending.Add(t);
    }

    internal static void Tick(float dt)
    {
        active.AddRange(pending);
        pending.Clear();
        foreach (Tween t in active)
        {
            if (!t.owned && !t.done)
            {
                t.elapsed += dt;
                try
                {
                    t.Run(t.elapsed);
                }
                catch (Exception e)
                {
                    // As in Unity, a failing callback is logged and the other tweens go on.
                    t.done = true;
                    Debug.Log(e);
                }
            }
        }
        active.RemoveAll(t => t.owned || t.done);
    }
}

internal sealed class TweenDriver : MonoBehaviour
{
    void Update()
    {
        DOTween.Tick(Time.deltaTime);
    }
}

public static class TweenSettingsExtensions
{
    public static T SetLoops<T>(this T t, int loops) where T : Tween
    {
        t.loops = loops;
        return t;
    }

    public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
    {
        t.loops = loops;
        t.loopType = loopType;
        return t;
    }

    public static T SetEase<T>(this T t, Ease ease) where T : Tween
    {
        // The ease argument is ignored, so every tween here runs linearly; DOTween shapes progress
        // by the chosen ease and uses OutQuad when none is set.
        return t;
    }

    public static Sequence Append(this Sequence s, Tween t)
    {
        s.Put(s.duration, t, null);
        return s;
    }

    public static Sequence Insert(this Sequence s, float atPosition, Tween t)
    {
        s.Put(atPosition, t, null);
        return s;
    }

    public static Sequence AppendInterval(this Sequence s, float interval)
    {
        s.duration += Math.Max(interval, 0);
        return s;
    }

    public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
    {
        s.Put(s.duration, null, callback);
        return s;
    }
}

public static class ShortcutExtensions
{
    // From-value read when the tween starts; Incremental loops shift both ends by the change.
    internal static Tweener To(Object target, float d, Func<Vector3> get, Action<Vector3> put, Vector3 end)
    {
        Vector3 from = end, to = end;
        return new Tweener(target, d, () => from = get(), p => put(from + (to - from) * p), () =>
        {
            Vector3 step = to - from;
            from = to;
            to = to + step;
        });
    }

    // Relative: each step adds only its own increment, so several may share a target.
    static Tweener By(Object target, float d, Action<float> add)
    {
        float last = 0;
        return new Tweener(target, d, () => last = 0, p =>
        {
            add(p - last);
            last = p;
        }, () => last = 0);
    }

    public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
    {
        return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
    }

    public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
    {
        Transform t = target;
        return To(t, duration, () => new Vector3(0, t.localPosition.y), v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), new Vector3(0, endValue));
    }

    public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
    {
        return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
    }

    public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
    {
        return By(target, duration, f => target.localPosition = target.localPosition + byValue * f);
    }

    public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration)
    {
        return By(target, duration, f => target.localRotation = target.localRotation * Quaternion.Euler(byValue * f));
    }
}

public static class ShortcutExtensions46
{
    public static Tweener DOFade(this Graphic g, float endValue, float duration)
    {
        return ShortcutExtensions.To(g, duration, () => new Vector3(g.color.a, 0), v => g.color = new Color(g.color.r, g.color.g, g.color.b, v.x), new Vector3(endValue, 0));
    }
}
