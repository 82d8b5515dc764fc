// Stand-in for the Unity engine: Host, the part the start and the tests drive (not Unity API).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>Plays Unity's part: scenes, assets, the frame loop and input.</summary>
public static class Host
{
    internal static readonly Dictionary<string, Action> s_scenes = new();
    internal static bool s_quit;

    /// <summary>An empty engine: all objects gone without messages, all registrations forgotten, PlayerPrefs reloaded.</summary>
    public static void Reset()
    {
        Engine.Reset();
        PhysicsWorld.Reset();
        Resources.Reset();
        AndroidActivity.s_replies.Clear();
        s_scenes.Clear();
        SceneManager.s_pending = null;
        Time.Reset();
        Input.Reset();
        mousePosition = Vector3.zero;
        s_quit = false;
        SetScreenSize(1080, 1920);
        PlayerPrefs.Reload();
    }

    public static void RegisterScene(string name, Action build) => s_scenes[name] = build;

    /// <summary>Resources.Load returns the asset for that path.</summary>
    public static void RegisterAsset(string path, Object asset) => Resources.s_assets[path] = asset;

    /// <summary>An asset GameObject registered at the path; it and its descendants get no messages and no physics.</summary>
    public static GameObject NewPrefab(string path)
    {
        var g = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false, true);
        RegisterAsset(path, g);
        return g;
    }

    /// <summary>Now: destroys every scene object not kept by DontDestroyOnLoad, then runs the builder.</summary>
    public static void LoadScene(string name)
    {
        if (!s_scenes.TryGetValue(name, out Action build)) throw new ArgumentException("No scene registered as '" + name + "'.");
        Engine.FlushDestroys();
        LoadNow(build);
        Engine.Compact();
    }

    internal static void LoadNow(Action build)
    {
        foreach (GameObject g in SceneRoots())
            if (g.m_tr.m_parent == null && !g.m_dontDestroy) Engine.DestroyNow(g);
        Engine.FlushDestroys();
        build();
    }

    /// <summary>One frame: Starts, FixedUpdate+physics steps due, Updates, Invokes, Android replies, Destroys, scene load.</summary>
    public static void Step() => Engine.Step();

    /// <summary>Steps seconds*60 frames (rounded), stopping early once Application.Quit was called.</summary>
    public static void Run(float seconds)
    {
        int frames = (int)Math.Round(seconds * 60.0);
        for (int i = 0; i < frames && !s_quit; i++) Step();
    }

    public static void SetKey(KeyCode key, bool held)
    {
        if (!held) Input.s_held.Remove(key);
        else if (Input.s_held.Add(key)) Input.s_downNext.Add(key);
    }

    /// <summary>GetKeyDown (and GetKey) are true during the next frame only.</summary>
    public static void PressKey(KeyCode key) => Input.s_downNext.Add(key);

    public static Vector3 mousePosition { get; set; }

    public static bool QuitRequested => s_quit;

    /// <summary>Sets Screen.width and Screen.height (1080x1920 after Reset).</summary>
    public static void SetScreenSize(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
    }

    /// <summary>Live root objects (DontDestroyOnLoad ones included), in creation order.</summary>
    public static List<GameObject> SceneRoots()
    {
        return Engine.s_objects.FindAll(g => !g.m_destroyed && !g.m_asset && g.m_tr.m_parent == null);
    }
}
