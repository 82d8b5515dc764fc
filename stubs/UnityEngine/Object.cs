// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

/// <summary>Engine bookkeeping that Instantiate does not copy.</summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class NoCloneAttribute : Attribute { }

public class Object
{
    static int s_nextId;
    [NoClone] internal int m_id = ++s_nextId;
    [NoClone] internal bool m_destroyed, m_pendingDestroy;
    [NoClone] internal string m_name = "";

    public string name
    {
        get => this is Component c ? c.m_go.m_name : m_name;
        set { if (this is Component c) c.m_go.m_name = value; else m_name = value; }
    }

    // A destroyed object equals null and converts to false; two objects are equal only if the same.
    static bool Dead(Object o) => o is null || o.m_destroyed;
    public static bool operator ==(Object a, Object b) => a is null ? Dead(b) : b is null ? Dead(a) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);
    public override bool Equals(object other) => other is Object o ? this == o : other == null && m_destroyed;
    public override int GetHashCode() => m_id;

    /// <summary>A deep copy named "name(Clone)"; for a component, the copy of its object's component.</summary>
    public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
        (T)Cloner.Instantiate(original, position, rotation);

    /// <summary>At the end of the frame, children too.</summary>
    public static void Destroy(Object obj) => Engine.Destroy(obj);

    /// <summary>Marks the object's root to survive scene loads.</summary>
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject g = target as GameObject ?? (target as Component)?.m_go;
        if (g != null) g.m_tr.root.m_go.m_dontDestroy = true;
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> m_comps = new();
    internal readonly Transform m_tr;
    // m_live: active in hierarchy and in the scene (not under a prefab asset).
    internal bool m_activeSelf = true, m_live, m_asset, m_dontDestroy;
    internal string m_tag = "Untagged";

    public GameObject(string name) : this(name, false, false) { }

    /// <summary>With typeof(RectTransform) among the types the transform is a RectTransform.</summary>
    public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, false)
    {
        foreach (Type t in components) AddComponent(t);
    }

    internal GameObject(string name, bool rect, bool asset)
    {
        m_name = name;
        m_asset = asset;
        m_live = !asset;
        m_tr = rect ? new RectTransform() : new Transform();
        m_tr.m_go = this;
        m_comps.Add(m_tr);
        Engine.s_objects.Add(this);
    }

    public Transform transform => m_tr;
    public string tag { get => m_tag; set => m_tag = value; }
    public int layer { get; set; }
    public bool activeSelf => m_activeSelf;
    public bool activeInHierarchy => m_activeSelf && (m_tr.m_parent == null || m_tr.m_parent.m_go.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (m_activeSelf == value) return;
        m_activeSelf = value;
        Engine.UpdateLive(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    /// <summary>On an active scene object the script's Awake and OnEnable run at once.</summary>
    public Component AddComponent(Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type)) return m_tr;
        var c = (Component)Activator.CreateInstance(type, true);
        c.m_go = this;
        m_comps.Add(c);
        c.OnAdded();
        Engine.Register(c);
        if (c is MonoBehaviour mb) Engine.Refresh(mb);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in m_comps) if (c is T t) return t;
        return default;
    }

    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>() is { Length: > 0 } a ? a[0] : default;
    public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

    /// <summary>The object's own components and those of its (active) descendants.</summary>
    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
        var list = new List<T>();
        Collect(this, list, includeInactive);
        return list.ToArray();
    }

    static void Collect<T>(GameObject g, List<T> list, bool inactive)
    {
        foreach (Component c in g.m_comps) if (c is T t) list.Add(t);
        foreach (Transform ch in g.m_tr.m_children)
            if (inactive || ch.m_go.m_activeSelf) Collect(ch.m_go, list, inactive);
    }

    /// <summary>An active scene object by name.</summary>
    public static GameObject Find(string name) => Engine.s_objects.Find(g => g.m_live && g.m_name == name);

    /// <summary>Calls the named method (any access level, no parameters) on each script of an active object.</summary>
    public void SendMessage(string methodName)
    {
        if (!m_live) return;
        bool found = false;
        foreach (Component c in m_comps.ToArray())
        {
            MethodInfo m = c is MonoBehaviour ? Engine.FindMethod(c.GetType(), methodName) : null;
            found |= m != null;
            Engine.Call(c as MonoBehaviour, m);
        }
        if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }
}

public class Component : Object
{
    [NoClone] internal GameObject m_go;

    public GameObject gameObject => m_go;
    public Transform transform => m_go.m_tr;
    public string tag { get => m_go.m_tag; set => m_go.m_tag = value; }
    public T GetComponent<T>() => m_go.GetComponent<T>();
    public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>() => m_go.GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive) => m_go.GetComponentsInChildren<T>(includeInactive);

    /// <summary>Runs once when AddComponent creates the component (not for copies).</summary>
    internal virtual void OnAdded() { }
}

public class Behaviour : Component
{
    bool m_enabled = true;

    public bool enabled
    {
        get => m_enabled;
        set
        {
            m_enabled = value;
            if (this is MonoBehaviour mb) Engine.Refresh(mb);
        }
    }

    public bool isActiveAndEnabled => m_enabled && m_go.m_live && !m_destroyed;
}

public class MonoBehaviour : Behaviour
{
    [NoClone] internal bool m_awake, m_onEnabled, m_started, m_startQueued;
    [NoClone] internal MethodInfo[] m_msgs;
    [NoClone] internal Action m_update, m_fixedUpdate;
    [NoClone] internal Action<Collider> m_triggerEnter, m_triggerExit;

    /// <summary>Calls the named method (any access level) after time seconds of scaled time.</summary>
    public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0f);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke() => Engine.CancelInvoke(this, null);
    public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
}
