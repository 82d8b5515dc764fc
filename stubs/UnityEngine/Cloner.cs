// Stand-in for the Unity engine: Instantiate's deep copy of a GameObject hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

/// <summary>
/// Copies a hierarchy with its components and all their fields. References into the original
/// hierarchy (in fields, arrays, List&lt;T&gt; and the targets of UnityEvent listeners, which
/// plays Unity's persistent listeners) point at the copy's counterparts.
/// </summary>
internal sealed class Cloner
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Dictionary<Type, FieldInfo[]> s_fields = new();
    readonly Dictionary<object, object> m_map = new(ReferenceEqualityComparer.Instance);
    readonly List<Component> m_from = new(), m_to = new();

    internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot)
    {
        if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
        var cl = new Cloner();
        GameObject g = original as GameObject ?? (original as Component)?.m_go;
        if (g == null)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            cl.CopyFields(original, copy);
            copy.m_name = original.m_name + "(Clone)";
            return copy;
        }
        GameObject root = cl.Make(g, null);
        for (int i = 0; i < cl.m_from.Count; i++) cl.CopyFields(cl.m_from[i], cl.m_to[i]);
        root.m_name = g.m_name + "(Clone)";
        root.m_tr.localPosition = pos ?? g.m_tr.position;
        root.m_tr.localRotation = rot ?? g.m_tr.rotation;
        foreach (Component c in cl.m_to) Engine.Register(c);
        Engine.UpdateLive(root);
        return original is GameObject ? root : (Object)cl.m_map[original];
    }

    GameObject Make(GameObject g, Transform parent)
    {
        var c = new GameObject(g.m_name, g.m_tr is RectTransform, false) { m_live = false, m_activeSelf = g.m_activeSelf, m_tag = g.m_tag, layer = g.layer };
        c.m_tr.CopyPose(g.m_tr);
        m_map[g] = c;
        m_map[g.m_tr] = c.m_tr;
        c.m_tr.m_parent = parent;
        parent?.m_children.Add(c.m_tr);
        foreach (Component comp in g.m_comps)
        {
            if (comp is Transform) continue;
            var n = (Component)Activator.CreateInstance(comp.GetType(), true);
            n.m_go = c;
            c.m_comps.Add(n);
            m_map[comp] = n;
            m_from.Add(comp);
            m_to.Add(n);
        }
        foreach (Transform ch in g.m_tr.m_children) Make(ch.m_go, c.m_tr);
        return c;
    }

    static FieldInfo[] FieldsOf(Type type)
    {
        if (s_fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
        var list = new List<FieldInfo>();
        for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields))
                if (!f.IsDefined(typeof(NoCloneAttribute), false)) list.Add(f);
        return s_fields[type] = list.ToArray();
    }

    void CopyFields(object from, object to)
    {
        // Every instance field is copied, private and non-serialized ones included, unless it is
        // marked NoClone; Unity's Instantiate copies only serialized fields and leaves the others
        // in the copy at their default values.
        foreach (FieldInfo f in FieldsOf(from.GetType())) f.SetValue(to, Remap(f.GetValue(from)));
    }

    object Remap(object v)
    {
        switch (v)
        {
            case null or string or ValueType: return v;
            case Object o: return m_map.TryGetValue(o, out object m) ? m : o;
            case UnityEventBase e: return e.CloneWith(this);
            case Delegate d: return RemapDelegate(d);
            case Array a when a.Rank != 1 || a.GetType().GetElementType().IsValueType: return a.Clone();
            case Array a:
                var r = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i)), i);
                return r;
            case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                var nl = (IList)Activator.CreateInstance(v.GetType(), l.Count);
                foreach (object x in l) nl.Add(Remap(x));
                return nl;
            default: return v;
        }
    }

    /// <summary>Rebinds each listener whose target is an object in the original hierarchy.</summary>
    internal Delegate RemapDelegate(Delegate d)
    {
        Delegate result = null;
        foreach (Delegate one in d.GetInvocationList())
        {
            object t = one.Target, nt = t is Object ? Remap(t) : t;
            result = Delegate.Combine(result, ReferenceEquals(nt, t) ? one : Delegate.CreateDelegate(one.GetType(), nt, one.Method));
        }
        return result;
    }
}
