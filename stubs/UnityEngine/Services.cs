// Stand-in for the Unity engine: Resources, PlayerPrefs, JsonUtility, Debug, Application and Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine;

/// <summary>Assets are named after the path's last part; unknown paths give blank placeholders.</summary>
public static class Resources
{
    internal static readonly Dictionary<string, Object> s_assets = new();
    static readonly Dictionary<string, Object> s_blank = new();

    internal static void Reset()
    {
        s_assets.Clear();
        s_blank.Clear();
    }

    /// <summary>The asset registered for the path, else a blank asset GameObject.</summary>
    public static Object Load(string path) => Load<Object>(path);

    /// <summary>The registered asset of type T, else a blank T (null for component types).</summary>
    public static T Load<T>(string path) where T : Object
    {
        Type type = typeof(T) == typeof(Object) ? typeof(GameObject) : typeof(T);
        if (s_assets.TryGetValue(path, out Object a) && a)
        {
            if (a is T t) return t;
            if (a is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent<T>();
        }
        if (typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
        string key = type.Name + ":" + path, last = path.Substring(path.LastIndexOf('/') + 1);
        if (!s_blank.TryGetValue(key, out Object o) || !o)
        {
            o = type == typeof(GameObject) ? new GameObject(last, false, true) : (Object)Activator.CreateInstance(type, true);
            o.name = last;
            s_blank[key] = o;
        }
        return (T)o;
    }
}

/// <summary>Keys live in a JSON file at env PLAYERPREFS (default playerprefs.json), written on every change.</summary>
public static class PlayerPrefs
{
    // Each value is kept as its type letter, a colon and its text: "i:3", "f:0.5", "s:name".
    static Dictionary<string, string> s_keys;
    static string s_path;

    static string EnvPath => Environment.GetEnvironmentVariable("PLAYERPREFS") is { Length: > 0 } p ? p : "playerprefs.json";

    internal static void Reload()
    {
        s_path = EnvPath;
        s_keys = null;
        try
        {
            s_keys = File.Exists(s_path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(s_path)) : null;
        }
        catch (Exception e)
        {
            Debug.LogWarning("PlayerPrefs: cannot read " + s_path + ": " + e.Message);
        }
        s_keys ??= new();
    }

    // Read on first use, and again when PLAYERPREFS names another file.
    static Dictionary<string, string> Keys
    {
        get
        {
            if (s_keys == null || s_path != EnvPath) Reload();
            return s_keys;
        }
    }

    public static void Save()
    {
        try { File.WriteAllText(s_path, JsonSerializer.Serialize(Keys)); }
        catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot write " + s_path + ": " + e.Message); }
    }

    static string Get(string key, char type) => Keys.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;

    static void Set(string key, char type, string value)
    {
        Keys[key] = type + ":" + value;
        Save();
    }

    public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
    public static void SetString(string key, string value) => Set(key, 's', value ?? "");
}

/// <summary>(De)serialises public instance fields only.</summary>
public static class JsonUtility
{
    static readonly JsonSerializerOptions s_opt = Options();

    static JsonSerializerOptions Options()
    {
        var resolver = new DefaultJsonTypeInfoResolver();
        resolver.Modifiers.Add(ti =>
        {
            if (ti.Kind != JsonTypeInfoKind.Object) return;
            for (int i = ti.Properties.Count - 1; i >= 0; i--)
                if (ti.Properties[i].AttributeProvider is not FieldInfo) ti.Properties.RemoveAt(i);
        });
        return new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = resolver,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        };
    }

    public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), s_opt);
    public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, s_opt);
}

/// <summary>Writes to standard error.</summary>
public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
}

public static class Application
{
    /// <summary>Sets the flag the host reads (Host.QuitRequested).</summary>
    public static void Quit() => Host.s_quit = true;
}

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow,
}

/// <summary>Keys and mouse as the host sets them; a key-down lasts one frame.</summary>
public static class Input
{
    internal static readonly HashSet<KeyCode> s_held = new(), s_downNext = new();
    static readonly HashSet<KeyCode> s_down = new();

    public static bool GetKey(KeyCode key) => s_held.Contains(key) || s_down.Contains(key);
    public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
    public static Vector3 mousePosition => Host.mousePosition;

    internal static void BeginFrame()
    {
        s_down.UnionWith(s_downNext);
        s_downNext.Clear();
    }

    internal static void EndFrame() => s_down.Clear();

    internal static void Reset()
    {
        s_held.Clear();
        s_downNext.Clear();
        s_down.Clear();
    }
}
