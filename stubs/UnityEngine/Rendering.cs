// Stand-in for the Unity engine: camera, screen, renderers, meshes, materials, animation and audio.
using System;

namespace UnityEngine;

/// <summary>1080x1920 unless the host sets another size.</summary>
public static class Screen
{
    public static int width { get; internal set; } = 1080;
    public static int height { get; internal set; } = 1920;
}

public class Camera : Behaviour
{
    public float fieldOfView { get; set; } = 60f;

    /// <summary>The first active, enabled camera whose object is tagged "MainCamera".</summary>
    public static Camera main => Engine.s_cameras.Find(c => c.isActiveAndEnabled && c.m_go.m_tag == "MainCamera");

    /// <summary>Perspective projection (vertical field of view) onto the Screen; z is the depth along the camera's +z.</summary>
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
        return new Vector3(Screen.width / 2f + l.x * f / z, Screen.height / 2f + l.y * f / z, l.z);
    }
}

public class Mesh : Object
{
    public Bounds bounds { get; set; }
}

public class MeshFilter : Component
{
    public Mesh sharedMesh { get; set; }
    public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
}

public class Texture : Object { }

public class Sprite : Object { }

public class Material : Object
{
    public Material() { }

    public Material(Material source)
    {
        name = source.name;
        color = source.color;
        mainTexture = source.mainTexture;
    }

    public Color color { get; set; } = Color.white;
    public Texture mainTexture { get; set; }
}

public class Renderer : Component
{
    Material m_material;
    [NoClone] bool m_own;

    public bool enabled { get; set; } = true;

    /// <summary>This renderer's own material: the shared one is copied on first use.</summary>
    public Material material
    {
        get
        {
            if (!m_own) m_material = m_material != null ? new Material(m_material) : new Material();
            m_own = true;
            return m_material;
        }
        set
        {
            m_material = value;
            m_own = true;
        }
    }
}

public class MeshRenderer : Renderer { }

public class SkinnedMeshRenderer : Renderer { }

public class SpriteRenderer : Renderer
{
    public Sprite sprite { get; set; }
    public Color color { get; set; } = Color.white;
}

public class TextMesh : Component
{
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;
}

/// <summary>Legacy animation; the clip last played is in playingClip.</summary>
public class Animation : Behaviour
{
    public string playingClip { get; private set; }

    public void CrossFade(string animation) => playingClip = animation;

    public bool Play(string animation)
    {
        playingClip = animation;
        return true;
    }
}

public class AudioClip : Object { }

/// <summary>Records what it would play: isPlaying from Play() (with a clip) until Stop().</summary>
public class AudioSource : Behaviour
{
    public AudioClip clip { get; set; }
    public bool loop { get; set; }
    public float volume { get; set; } = 1f;
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = clip != null;
    public void Stop() => isPlaying = false;
}

public class Canvas : Behaviour { }
