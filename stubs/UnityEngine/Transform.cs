// Stand-in for the Unity engine: Transform and RectTransform (poses composed through parents).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Transform m_parent;
    internal readonly List<Transform> m_children = new();
    Vector3 m_lp, m_ls = Vector3.one, m_wp, m_ws;
    Quaternion m_lr = Quaternion.identity, m_wr;
    // The world pose is cached; a dirty transform has only dirty descendants.
    bool m_dirty = true;
    // Changes whenever the world pose may have changed.
    internal int m_version;

    internal Transform() { }

    void Clean()
    {
        if (!m_dirty) return;
        if (m_parent == null)
        {
            m_wp = m_lp; m_wr = m_lr; m_ws = m_ls;
        }
        else
        {
            Transform p = m_parent;
            p.Clean();
            m_wr = p.m_wr * m_lr;
            m_ws = Vector3.Scale(p.m_ws, m_ls);
            m_wp = p.m_wp + p.m_wr * Vector3.Scale(p.m_ws, m_lp);
        }
        m_dirty = false;
    }

    void Dirty()
    {
        m_dirty = true;
        m_version++;
        foreach (Transform c in m_children) if (!c.m_dirty) c.Dirty();
    }

    internal virtual void CopyPose(Transform src)
    {
        m_lp = src.m_lp; m_lr = src.m_lr; m_ls = src.m_ls;
        Dirty();
    }

    public Vector3 localPosition { get => m_lp; set { m_lp = value; Dirty(); } }
    public Quaternion localRotation { get => m_lr; set { m_lr = value; Dirty(); } }
    public Vector3 localScale { get => m_ls; set { m_ls = value; Dirty(); } }
    public Vector3 lossyScale { get { Clean(); return m_ws; } }

    public Vector3 position
    {
        get { Clean(); return m_wp; }
        set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get { Clean(); return m_wr; }
        set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

    public Vector3 TransformPoint(Vector3 p)
    {
        Clean();
        return m_wp + m_wr * Vector3.Scale(m_ws, p);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Clean();
        Vector3 v = Quaternion.Inverse(m_wr) * (p - m_wp);
        return new Vector3(Div(v.x, m_ws.x), Div(v.y, m_ws.y), Div(v.z, m_ws.z));
    }

    static float Div(float a, float b) => b == 0f ? 0f : a / b;

    public Transform parent { get => m_parent; set => SetParent(value, true); }

    public Transform root
    {
        get
        {
            Transform t = this;
            while (t.m_parent != null) t = t.m_parent;
            return t;
        }
    }

    public int childCount => m_children.Count;
    public Transform GetChild(int index) => m_children[index];
    public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

    /// <summary>A direct child by name, or a path "a/b"; inactive children included.</summary>
    public Transform Find(string n)
    {
        Transform t = this;
        foreach (string part in n.Split('/'))
        {
            t = t.m_children.Find(c => c.m_go.m_name == part);
            if (t == null) return null;
        }
        return t;
    }

    public void SetParent(Transform p) => SetParent(p, true);

    /// <summary>Keeps the world pose, or with false the local one.</summary>
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (ReferenceEquals(p, m_parent)) return;
        for (Transform a = p; a != null; a = a.m_parent) if (a == this) return;
        Vector3 wp = position, ws = lossyScale;
        Quaternion wr = rotation;
        m_parent?.m_children.Remove(this);
        m_parent = p;
        p?.m_children.Add(this);
        if (worldPositionStays && p == null)
        {
            m_lp = wp; m_lr = wr; m_ls = ws;
        }
        else if (worldPositionStays)
        {
            Vector3 ps = p.lossyScale;
            m_lp = p.InverseTransformPoint(wp);
            m_lr = Quaternion.Inverse(p.rotation) * wr;
            m_ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
        }
        Dirty();
        Engine.UpdateLive(m_go);
    }
}

public sealed class RectTransform : Transform
{
    internal RectTransform() { }

    internal override void CopyPose(Transform src)
    {
        base.CopyPose(src);
        sizeDelta = ((RectTransform)src).sizeDelta;
    }

    public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

    /// <summary>Kept equal to localPosition's x and y.</summary>
    public Vector2 anchoredPosition
    {
        // Unity measures anchoredPosition from the anchor reference point to the pivot, so there
        // it matches localPosition only for some anchor and pivot settings; this stub always ties
        // the two together.
        get => new Vector2(localPosition.x, localPosition.y);
        set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }
}
