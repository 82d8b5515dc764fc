// Stand-in for the Unity engine: the frame loop behind MonoBehaviour messages, Invoke, Destroy and Time.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Time
{
    internal static double s_time, s_delta = 1.0 / 60, s_fixedAcc;
    internal static int s_frame;
    internal static bool s_inFixed;
    static float s_scale = 1f;

    public static float time => (float)s_time;
    public static float deltaTime => s_inFixed ? 0.02f : (float)s_delta;
    public static int frameCount => s_frame;
    public static float timeScale { get => s_scale; set => s_scale = Math.Max(0f, value); }

    internal static void Reset()
    {
        s_time = s_fixedAcc = 0;
        s_frame = 0;
        s_scale = 1f;
        s_delta = 1.0 / 60;
    }
}

internal static class Engine
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    // Indexes into a script class's message table.
    internal const int Awake = 0, OnEnable = 1, Start = 2, OnDisable = 3, OnDestroy = 4, Update = 5, FixedUpdate = 6, Enter = 7, Exit = 8;
    /// <summary>
    /// These nine messages are the only ones ever sent here; LateUpdate, OnTriggerStay, collision
    /// messages and the other messages Unity sends are never called in this stub.
    /// </summary>
    static readonly string[] s_names = { "Awake", "OnEnable", "Start", "OnDisable", "OnDestroy", "Update", "FixedUpdate", "OnTriggerEnter", "OnTriggerExit" };

    internal static readonly List<GameObject> s_objects = new();
    internal static readonly List<MonoBehaviour> s_behaviours = new();
    internal static readonly List<Collider> s_colliders = new();
    internal static readonly List<Rigidbody> s_bodies = new();
    internal static readonly List<Camera> s_cameras = new();
    static readonly List<MonoBehaviour> s_startQueue = new();
    static readonly List<Object> s_destroyQueue = new();
    static readonly List<Invocation> s_invokes = new();
    static readonly Dictionary<Type, MethodInfo[]> s_messages = new();
    static readonly Dictionary<(Type, string), MethodInfo> s_named = new();
    static bool s_dirty;

    sealed record Invocation(MonoBehaviour target, string name, MethodInfo method, float rate)
    {
        public double at;
        public bool dead;
    }

    // The most derived declaration wins (an override is called once); empty bodies count as none.
    static MethodInfo[] MessagesOf(Type type)
    {
        if (s_messages.TryGetValue(type, out MethodInfo[] ms)) return ms;
        ms = new MethodInfo[s_names.Length];
        for (int i = 0; i < ms.Length; i++)
        {
            Type[] args = i >= Enter ? new[] { typeof(Collider) } : Type.EmptyTypes;
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(s_names[i], All, null, args, null);
                if (m == null) continue;
                if (m.GetMethodBody()?.GetILAsByteArray().Length > 2) ms[i] = m;
                break;
            }
        }
        return s_messages[type] = ms;
    }

    /// <summary>A method without parameters by name on the class or a base class, any access level.</summary>
    internal static MethodInfo FindMethod(Type type, string name)
    {
        if (s_named.TryGetValue((type, name), out MethodInfo found)) return found;
        for (Type t = type; t != null && found == null; t = t.BaseType) found = t.GetMethod(name, All, Type.EmptyTypes);
        return s_named[(type, name)] = found;
    }

    internal static void Register(Component c)
    {
        switch (c)
        {
            case MonoBehaviour mb:
                MethodInfo[] m = mb.m_msgs = MessagesOf(mb.GetType());
                mb.m_update = Bind<Action>(mb, m[Update]);
                mb.m_fixedUpdate = Bind<Action>(mb, m[FixedUpdate]);
                mb.m_triggerEnter = Bind<Action<Collider>>(mb, m[Enter]);
                mb.m_triggerExit = Bind<Action<Collider>>(mb, m[Exit]);
                s_behaviours.Add(mb);
                break;
            case Collider col: s_colliders.Add(col); break;
            case Rigidbody rb: s_bodies.Add(rb); break;
            case Camera cam: s_cameras.Add(cam); break;
        }
    }

    static T Bind<T>(object target, MethodInfo m) where T : Delegate =>
        m == null || m.ReturnType != typeof(void) ? null : (T)m.CreateDelegate(typeof(T), target);

    /// <summary>Calls a script method; an exception is logged, as Unity does, and the frame goes on.</summary>
    internal static void Call(MonoBehaviour b, MethodInfo m)
    {
        if (m == null) return;
        try { m.Invoke(b, null); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        catch (Exception e) { Debug.LogException(e); }
    }

    /// <summary>Brings a script's Awake/OnEnable/OnDisable in line with its object and flag.</summary>
    internal static void Refresh(MonoBehaviour b)
    {
        if (b.m_destroyed) return;
        if (b.m_go.m_live && !b.m_awake)
        {
            b.m_awake = true;
            Call(b, b.m_msgs[Awake]);
            if (b.m_destroyed) return;
        }
        bool want = b.m_go.m_live && b.enabled;
        if (want && !b.m_onEnabled)
        {
            b.m_onEnabled = true;
            if (!b.m_started && !b.m_startQueued)
            {
                b.m_startQueued = true;
                s_startQueue.Add(b);
            }
            Call(b, b.m_msgs[OnEnable]);
        }
        else if (!want) Disable(b);
    }

    static void Disable(MonoBehaviour b)
    {
        if (!b.m_onEnabled) return;
        b.m_onEnabled = false;
        Call(b, b.m_msgs[OnDisable]);
    }

    /// <summary>Recomputes active-in-scene for an object and its subtree, sending messages.</summary>
    internal static void UpdateLive(GameObject g)
    {
        if (g.m_destroyed) return;
        Transform p = g.m_tr.m_parent;
        bool now = g.m_activeSelf && (p == null ? !g.m_asset : p.m_go.m_live);
        if (now == g.m_live) return;
        g.m_live = now;
        foreach (Component c in g.m_comps.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
        foreach (Transform ch in g.m_tr.m_children.ToArray()) UpdateLive(ch.m_go);
    }

    // Starts queued by other Starts run in the same pass.
    static void RunStarts()
    {
        while (s_startQueue.Count > 0)
        {
            MonoBehaviour[] batch = s_startQueue.ToArray();
            s_startQueue.Clear();
            foreach (MonoBehaviour b in batch)
            {
                b.m_startQueued = false;
                if (b.m_destroyed || b.m_started || !b.m_onEnabled) continue;
                b.m_started = true;
                // A Start that returns IEnumerator is invoked, but its body never runs because the
                // returned iterator is dropped; Unity runs such a Start as a coroutine.
                Call(b, b.m_msgs[Start]);
            }
        }
    }

    static void RunUpdates(bool fixedStep)
    {
        int n = s_behaviours.Count;
        for (int i = 0; i < n; i++)
        {
            MonoBehaviour b = s_behaviours[i];
            Action a = fixedStep ? b.m_fixedUpdate : b.m_update;
            if (a == null || !b.m_onEnabled || !b.m_started) continue;
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    internal static void AddInvoke(MonoBehaviour b, string name, float delay, float rate)
    {
        MethodInfo m = FindMethod(b.GetType(), name);
        if (m == null) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
        else s_invokes.Add(new Invocation(b, name, m, rate) { at = Time.s_time + delay });
    }

    internal static void CancelInvoke(MonoBehaviour b, string name)
    {
        foreach (Invocation v in s_invokes)
            if (ReferenceEquals(v.target, b) && (name == null || v.name == name)) v.dead = true;
    }

    // Invokes run while their object is inactive and stop once it is destroyed.
    static void RunInvokes()
    {
        int n = s_invokes.Count;
        for (int i = 0; i < n; i++)
        {
            Invocation v = s_invokes[i];
            if (v.target.m_destroyed) v.dead = true;
            while (!v.dead && v.at <= Time.s_time + 1e-6)
            {
                if (v.rate > 0f) v.at += v.rate;
                else v.dead = true;
                Call(v.target, v.method);
            }
        }
        s_invokes.RemoveAll(v => v.dead);
    }

    internal static void Destroy(Object o)
    {
        if (!o || o.m_pendingDestroy) return;
        o.m_pendingDestroy = true;
        s_destroyQueue.Add(o);
    }

    internal static void FlushDestroys()
    {
        while (s_destroyQueue.Count > 0)
        {
            Object[] batch = s_destroyQueue.ToArray();
            s_destroyQueue.Clear();
            foreach (Object o in batch) DestroyNow(o);
        }
    }

    /// <summary>OnDisable then OnDestroy for the scripts concerned, then the objects are gone.</summary>
    internal static void DestroyNow(Object o)
    {
        if (o.m_destroyed) return;
        s_dirty = true;
        if (o is Transform)
        {
            Debug.LogError("Destroying the transform component is not permitted.");
            return;
        }
        var all = new List<GameObject>();
        if (o is GameObject g) Subtree(g, all);
        var scripts = new List<MonoBehaviour>();
        foreach (GameObject x in all)
            foreach (Component c in x.m_comps) if (c is MonoBehaviour mb) scripts.Add(mb);
        if (o is MonoBehaviour one) scripts.Add(one);
        foreach (MonoBehaviour mb in scripts) Disable(mb);
        foreach (MonoBehaviour mb in scripts) if (mb.m_awake && !mb.m_destroyed) Call(mb, mb.m_msgs[OnDestroy]);
        o.m_destroyed = true;
        if (o is Component comp) comp.m_go.m_comps.Remove(comp);
        foreach (GameObject x in all) MarkGone(x);
        if (o is GameObject root) root.m_tr.m_parent?.m_children.Remove(root.m_tr);
    }

    static void Subtree(GameObject g, List<GameObject> all)
    {
        all.Add(g);
        foreach (Transform ch in g.m_tr.m_children) Subtree(ch.m_go, all);
    }

    static void MarkGone(GameObject g)
    {
        g.m_destroyed = true;
        g.m_live = false;
        foreach (Component c in g.m_comps) c.m_destroyed = true;
    }

    /// <summary>Drops destroyed entries from the registries (only between frames).</summary>
    internal static void Compact()
    {
        if (!s_dirty) return;
        s_dirty = false;
        s_objects.RemoveAll(x => x.m_destroyed);
        s_behaviours.RemoveAll(x => x.m_destroyed);
        s_colliders.RemoveAll(x => x.m_destroyed);
        s_bodies.RemoveAll(x => x.m_destroyed);
        s_cameras.RemoveAll(x => x.m_destroyed);
    }

    /// <summary>One frame of 1/60 s, in the order Host.Step documents.</summary>
    internal static void Step()
    {
        Time.s_frame++;
        // Every frame lasts exactly 1/60 s of real time, scaled by timeScale; in Unity, deltaTime
        // follows the measured length of each frame instead.
        Time.s_delta = Time.timeScale / 60.0;
        Time.s_time += Time.s_delta;
        Input.BeginFrame();
        RunStarts();
        for (Time.s_fixedAcc += Time.s_delta; Time.s_delta > 0 && Time.s_fixedAcc >= 0.02 - 1e-9; Time.s_fixedAcc -= 0.02)
        {
            Time.s_inFixed = true;
            RunUpdates(true);
            Time.s_inFixed = false;
            PhysicsWorld.Step(0.02f);
            RunStarts();
        }
        RunUpdates(false);
        RunInvokes();
        AndroidActivity.Deliver();
        FlushDestroys();
        string scene = SceneManagement.SceneManager.s_pending;
        SceneManagement.SceneManager.s_pending = null;
        if (scene != null && Host.s_scenes.TryGetValue(scene, out Action build)) Host.LoadNow(build);
        else if (scene != null) Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been registered.");
        Input.EndFrame();
        Compact();
    }

    /// <summary>Forgets every object at once, without messages.</summary>
    internal static void Reset()
    {
        foreach (GameObject g in s_objects) MarkGone(g);
        s_objects.Clear(); s_behaviours.Clear(); s_colliders.Clear(); s_bodies.Clear(); s_cameras.Clear();
        s_startQueue.Clear(); s_destroyQueue.Clear(); s_invokes.Clear();
        s_dirty = false;
    }
}
