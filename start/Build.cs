// The start program that plays Unity's part: helpers that build scene and prefab objects, and the small button components a Unity scene would hold.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Object-building helpers. UI objects get a RectTransform; every child is parented at once, so
/// objects built inside a prefab never get messages.
/// </summary>
public static class Build
{
    public static GameObject Go(string name, Transform parent, bool ui = false)
    {
        GameObject go = ui || parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static Transform At(GameObject go, float x, float y, float z = 0)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go.transform;
    }

    public static Image Img(string name, Transform parent)
    {
        return Go(name, parent, true).AddComponent<Image>();
    }

    public static Text Txt(string name, Transform parent)
    {
        return Go(name, parent, true).AddComponent<Text>();
    }

    /// <summary>
    /// A button (Image + Button) whose click calls each handler in turn.
    /// </summary>
    public static Button Btn(string name, Transform parent, params UnityAction[] calls)
    {
        GameObject go = Go(name, parent, true);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        foreach (UnityAction call in calls)
        {
            b.onClick.AddListener(call);
        }
        return b;
    }

    /// <summary>
    /// A box collider with the given centre and size.
    /// </summary>
    public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.center = center;
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// A visible mesh with the given local bounds, tagged for the city.
    /// </summary>
    public static GameObject Mesh(string name, string tag, Transform parent, Vector3 pos, Vector3 center, Vector3 size)
    {
        GameObject go = Go(name, parent);
        go.tag = tag;
        go.transform.localPosition = pos;
        Mesh mesh = new Mesh();
        mesh.bounds = new Bounds(center, size);
        go.AddComponent<MeshFilter>().mesh = mesh;
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// A child named after a field (less its "m_"), carrying what the field's type needs.
    /// </summary>
    public static object Make(Type t, string field, Transform parent)
    {
        string name = field.StartsWith("m_") ? field.Substring(2) : field;
        bool ui = parent is RectTransform || t.Namespace == "UnityEngine.UI";
        GameObject go = Go(name, parent, ui);
        if (t == typeof(GameObject))
        {
            return go;
        }
        if (t == typeof(Transform))
        {
            if (ui)
            {
                go.AddComponent<Image>();
            }
            return go.transform;
        }
        if (t == typeof(Button))
        {
            go.AddComponent<Image>();
        }
        return go.AddComponent(t);
    }

    /// <summary>
    /// Gives every unset public reference field of an engine type (Transform, GameObject, Text,
    /// Image, SkeletonAnimation, ...) a child carrying it; project scripts, lists and the
    /// skipped fields are left alone.
    /// </summary>
    public static void Fill(Component c, params string[] skip)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            bool engine = t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && t.Assembly != typeof(MainMenu).Assembly);
            if (engine && f.GetValue(c) == null && Array.IndexOf(skip, f.Name) < 0)
            {
                f.SetValue(c, Make(t, f.Name, c.transform));
            }
        }
    }

    /// <summary>
    /// Fills the numbered fields prefix+i (e.g. m_topName3) with children of one row.
    /// </summary>
    public static void Row(Component c, Transform row, int i, params string[] prefixes)
    {
        foreach (string p in prefixes)
        {
            FieldInfo f = c.GetType().GetField(p + i);
            if (f != null)
            {
                f.SetValue(c, Make(f.FieldType, p.Replace("m_top", "").ToLower(), row));
            }
        }
    }

    public static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field).SetValue(o, value);
    }
}

/// <summary>
/// On a dialog's root: a button of the dialog destroys it, for dialogs whose handlers leave
/// them open.
/// </summary>
public class Closer : MonoBehaviour
{
    public void Close()
    {
        Destroy(gameObject);
    }
}

/// <summary>
/// On a sign-in button: claims the day's reward, plain or doubled (a bool the listener cannot
/// carry).
/// </summary>
public class SignClaim : MonoBehaviour
{
    public SignView m_view;
    public bool m_double;

    public void Claim()
    {
        m_view.ClickGetReward(m_double);
    }
}
