// Stand-in for the Unity engine: Rigidbody, colliders and plain trigger physics on a uniform grid.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine;

/// <summary>Each physics step moves a non-kinematic body by its velocity; nothing else.</summary>
public class Rigidbody : Component
{
    public Vector3 velocity { get; set; }
    public bool isKinematic { get; set; }
}

public class Collider : Component
{
    public bool enabled { get; set; } = true;
    public bool isTrigger { get; set; }

    /// <summary>The nearest Rigidbody up the parent chain.</summary>
    public Rigidbody attachedRigidbody
    {
        get
        {
            for (Transform t = transform; t != null; t = t.m_parent)
                foreach (Component c in t.m_go.m_comps)
                    if (c is Rigidbody rb) return rb;
            return null;
        }
    }

    /// <summary>The world box: the local box transformed (rotation, scale) and boxed again.</summary>
    public Bounds bounds
    {
        get
        {
            Bounds b = default;
            if (WorldBox(out Vector3 mn, out Vector3 mx)) b.SetMinMax(mn, mx);
            else b.center = transform.position;
            return b;
        }
    }

    /// <summary>Centre and size in local space; null when there is no shape.</summary>
    internal virtual (Vector3 c, Vector3 size)? LocalBox() => null;

    // The last world box, kept while the transform and the local box stay the same.
    [NoClone] Vector3 m_c, m_size, m_min, m_max;
    [NoClone] int m_version = -1;

    internal bool WorldBox(out Vector3 min, out Vector3 max)
    {
        min = max = Vector3.zero;
        if (LocalBox() is not (Vector3 c, Vector3 size)) return false;
        Transform t = transform;
        if (t.m_version == m_version && c == m_c && size == m_size)
        {
            min = m_min;
            max = m_max;
            return true;
        }
        Vector3 s = t.lossyScale, wc = t.TransformPoint(c);
        float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2, hz = Math.Abs(size.z * s.z) / 2;
        Quaternion q = t.rotation;
        float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z, xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
        float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
        var e = new Vector3(
            Math.Abs(1 - 2 * (yy + zz)) * hx + Math.Abs(2 * (xy - wz)) * hy + Math.Abs(2 * (xz + wy)) * hz,
            Math.Abs(2 * (xy + wz)) * hx + Math.Abs(1 - 2 * (xx + zz)) * hy + Math.Abs(2 * (yz - wx)) * hz,
            Math.Abs(2 * (xz - wy)) * hx + Math.Abs(2 * (yz + wx)) * hy + Math.Abs(1 - 2 * (xx + yy)) * hz);
        min = m_min = wc - e;
        max = m_max = wc + e;
        (m_c, m_size, m_version) = (c, size, t.m_version);
        return true;
    }

    internal Mesh ObjectMesh => GetComponent<MeshFilter>()?.sharedMesh;
}

public class BoxCollider : Collider
{
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;

    /// <summary>Fits the object's mesh bounds when added, as Unity does.</summary>
    internal override void OnAdded()
    {
        if (ObjectMesh is not Mesh m) return;
        center = m.bounds.center;
        size = m.bounds.size;
    }

    internal override (Vector3, Vector3)? LocalBox() => (center, size);
}

/// <summary>Its box is 2·radius wide and height tall along Y.</summary>
public class CapsuleCollider : Collider
{
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    public float height { get; set; } = 2f;

    internal override (Vector3, Vector3)? LocalBox() => (center, new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius));
}

/// <summary>Its box is the mesh's bounds (the object's MeshFilter mesh when added).</summary>
public class MeshCollider : Collider
{
    public Mesh sharedMesh { get; set; }

    internal override void OnAdded() => sharedMesh = ObjectMesh;

    internal override (Vector3, Vector3)? LocalBox() => (sharedMesh ?? ObjectMesh) is Mesh m ? (m.bounds.center, m.bounds.size) : null;
}

/// <summary>
/// Moves the bodies, then finds overlapping pairs (at least one a trigger, not of one body: the
/// nearest Rigidbody up the chain, else the collider's GameObject) on a uniform x/z grid. Pairs
/// whose collider goes inactive, disabled or destroyed are dropped without OnTriggerExit.
/// </summary>
internal static class PhysicsWorld
{
    const float Cell = 4f;
    const int MaxCells = 64;

    struct Entry
    {
        public Collider c;
        public Vector3 min, max;
        public object body;
        public bool trigger, big;
    }

    // A pair needs a trigger, so triggers and the other colliders are listed apart.
    sealed class GridCell
    {
        public int cx, cz;
        public readonly List<int> triggers = new(), others = new();
    }

    static Entry[] s_e = new Entry[512];
    static int s_n;
    static readonly Dictionary<(int, int), GridCell> s_cells = new();
    static readonly List<GridCell> s_used = new();
    static readonly List<int> s_big = new();
    // Overlapping pairs, with the last step that saw each.
    static readonly Dictionary<(int, int), (Collider a, Collider b, int step)> s_pairs = new();
    static readonly List<(Collider, Collider)> s_enter = new(), s_exit = new();
    static readonly List<(int, int)> s_gone = new();
    static int s_step;

    internal static void Reset()
    {
        s_pairs.Clear();
        s_cells.Clear();
        s_used.Clear();
    }

    static bool Takes(Collider c) => !c.m_destroyed && c.enabled && c.m_go.m_live;
    static int Fl(float v) => (int)Math.Floor(v / Cell);

    internal static void Step(float dt)
    {
        foreach (Rigidbody rb in Engine.s_bodies)
            if (!rb.m_destroyed && !rb.isKinematic && rb.m_go.m_live && rb.velocity != Vector3.zero)
                rb.transform.position += rb.velocity * dt;

        foreach (GridCell g in s_used)
        {
            g.triggers.Clear();
            g.others.Clear();
        }
        s_used.Clear();
        s_big.Clear();
        s_n = 0;
        foreach (Collider c in Engine.s_colliders)
        {
            if (!Takes(c) || !c.WorldBox(out Vector3 mn, out Vector3 mx)) continue;
            if (s_n == s_e.Length) Array.Resize(ref s_e, s_n * 2);
            int x0 = Fl(mn.x), x1 = Fl(mx.x), z0 = Fl(mn.z), z1 = Fl(mx.z);
            bool big = (long)(x1 - x0 + 1) * (z1 - z0 + 1) > MaxCells;
            s_e[s_n] = new Entry { c = c, min = mn, max = mx, body = (object)c.attachedRigidbody ?? c.m_go, trigger = c.isTrigger, big = big };
            if (big) s_big.Add(s_n);
            for (int cx = x0; !big && cx <= x1; cx++)
                for (int cz = z0; cz <= z1; cz++)
                {
                    if (!s_cells.TryGetValue((cx, cz), out GridCell g)) s_cells[(cx, cz)] = g = new GridCell { cx = cx, cz = cz };
                    if (g.triggers.Count + g.others.Count == 0) s_used.Add(g);
                    (c.isTrigger ? g.triggers : g.others).Add(s_n);
                }
            s_n++;
        }

        s_step++;
        s_enter.Clear();
        s_exit.Clear();
        s_gone.Clear();
        foreach (GridCell g in s_used)
            for (int a = 0; a < g.triggers.Count; a++)
            {
                for (int b = a + 1; b < g.triggers.Count; b++) Test(g.triggers[a], g.triggers[b], g);
                foreach (int b in g.others) Test(g.triggers[a], b, g);
            }
        foreach (int i in s_big)
            for (int j = 0; j < s_n; j++)
                if (j != i && !(s_e[j].big && j < i)) Test(i, j, null);

        foreach (var kv in s_pairs)
        {
            if (kv.Value.step == s_step) continue;
            s_gone.Add(kv.Key);
            if (Takes(kv.Value.a) && Takes(kv.Value.b)) s_exit.Add((kv.Value.a, kv.Value.b));
        }
        foreach (var key in s_gone) s_pairs.Remove(key);
        Array.Clear(s_e, 0, s_n);

        foreach ((Collider a, Collider b) in s_exit)
        {
            Send(a, b, false);
            Send(b, a, false);
        }
        foreach ((Collider a, Collider b) in s_enter)
        {
            Send(a, b, true);
            Send(b, a, true);
        }
    }

    static void Test(int i, int j, GridCell cell)
    {
        ref Entry a = ref s_e[i];
        ref Entry b = ref s_e[j];
        if (!a.trigger && !b.trigger || ReferenceEquals(a.body, b.body)) return;
        if (!(a.min.x < b.max.x && b.min.x < a.max.x && a.min.z < b.max.z && b.min.z < a.max.z && a.min.y < b.max.y && b.min.y < a.max.y)) return;
        // A pair is kept once: in the cell that holds the low corner of the overlap.
        if (cell != null && (Fl(Math.Max(a.min.x, b.min.x)) != cell.cx || Fl(Math.Max(a.min.z, b.min.z)) != cell.cz)) return;
        (Collider lo, Collider hi) = a.c.m_id < b.c.m_id ? (a.c, b.c) : (b.c, a.c);
        var key = (lo.m_id, hi.m_id);
        ref var slot = ref CollectionsMarshal.GetValueRefOrAddDefault(s_pairs, key, out bool known);
        if (!known) s_enter.Add((lo, hi));
        slot = (lo, hi, s_step);
    }

    static void Send(Collider self, Collider other, bool enter)
    {
        List<Component> comps = self.m_go.m_comps;
        for (int i = 0; i < comps.Count; i++)
        {
            Action<Collider> h = comps[i] is MonoBehaviour { m_onEnabled: true } mb ? enter ? mb.m_triggerEnter : mb.m_triggerExit : null;
            try { h?.Invoke(other); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
