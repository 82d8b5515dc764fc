// Stand-in for the Android side (activity, ad SDK, vibration), reached through AndroidJavaClass/AndroidJavaObject.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class AndroidJavaObject
{
    readonly string m_className;

    public AndroidJavaObject(string className, params object[] args) => m_className = className;

    /// <summary>On the current activity: showAd, playShock and doback; other calls do nothing.</summary>
    public void Call(string methodName, params object[] args)
    {
        if (m_className == AndroidActivity.Name) AndroidActivity.Call(methodName, args);
    }

    public T GetStatic<T>(string fieldName) =>
        fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject(AndroidActivity.Name) : default;
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className) { }
}

/// <summary>
/// The activity. An ad answers on the next frame (counted in frames, so also while time is
/// frozen) with the outcome env AD_RESULT names at call time, by SendMessage to "AndroidHelper".
/// </summary>
internal static class AndroidActivity
{
    internal const string Name = "currentActivity";
    internal static readonly List<(int frame, string id, string outcome)> s_replies = new();

    internal static void Call(string method, object[] args)
    {
        string arg = args?.Length > 0 ? Convert.ToString(args[0]) : "";
        string r = Environment.GetEnvironmentVariable("AD_RESULT")?.Trim().ToLowerInvariant();
        if (method == "showAd") s_replies.Add((Time.frameCount + 1, arg, r == "skip" || r == "error" ? r : "complete"));
        else if (method == "playShock") Console.WriteLine("vibrate " + arg + " ms");
        else if (method == "doback") Application.Quit();
    }

    internal static void Deliver()
    {
        foreach (var (frame, id, outcome) in s_replies.ToArray())
        {
            if (frame > Time.frameCount) continue;
            s_replies.Remove((frame, id, outcome));
            Console.WriteLine("ad " + id + ": " + outcome);
            string callback = outcome == "skip" ? "AdSkipCallback" : outcome == "error" ? "AdErrorCallback" : "AdCompleteCallback";
            GameObject helper = GameObject.Find("AndroidHelper");
            if (helper != null) helper.SendMessage(callback);
            else Debug.LogWarning("no active AndroidHelper for " + callback);
        }
    }
}
