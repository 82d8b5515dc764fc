using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the start's scenes on a fresh engine, fresh saved data and a fixed seed, and plays
/// console commands as a user would type them.
/// </summary>
public static class Play
{
    /// <summary>
    /// A fresh engine and PlayerPrefs file; then boot and, unless asked not to, wait for the menu.
    /// </summary>
    public static void Boot(int seed = 1, string adResult = "complete", bool toMenu = true, string prefs = null)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        Ad(adResult);
        AudioManager.m_isStop = false;
        Game.Boot(seed);
        if (toMenu)
        {
            Do("wait 5");
        }
    }

    /// <summary>
    /// Runs console lines; returns what they printed, the Android side's lines included.
    /// </summary>
    public static string Do(params string[] lines)
    {
        StringWriter output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (string line in lines)
            {
                Game.Command(line, output);
            }
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }

    public static string Screen()
    {
        StringWriter output = new StringWriter();
        Game.Show(output);
        return output.ToString();
    }

    public static UserInfo User => GameManager.Instance.m_UserInfo;

    public static MainGame Hud => MainGame.m_MainGame;

    /// <summary>
    /// Every live object of the scene carrying T, active or not.
    /// </summary>
    public static List<T> All<T>() where T : Component
    {
        List<T> found = new List<T>();
        foreach (GameObject root in Host.SceneRoots())
        {
            Collect(root.transform, found);
        }
        return found;
    }

    static void Collect<T>(Transform t, List<T> found) where T : Component
    {
        T c = t.GetComponent<T>();
        if (c != null)
        {
            found.Add(c);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Collect(t.GetChild(i), found);
        }
    }

    public static GameObject Find(string name)
    {
        return All<Transform>().Select(t => t.gameObject).FirstOrDefault(g => Game.Named(g, name));
    }

    /// <summary>
    /// How every ad from now on ends: complete, skip or error.
    /// </summary>
    public static void Ad(string outcome) => Environment.SetEnvironmentVariable("AD_RESULT", outcome);

    /// <summary>
    /// The text of the tip on screen, or null.
    /// </summary>
    public static string Tip() => Find("Tips")?.transform.Find("content").GetComponent<Text>().text;

    /// <summary>
    /// Closes the sign-in dialog that opens by itself on a day not yet signed.
    /// </summary>
    public static void CloseSign()
    {
        if (Find("SignView") != null)
        {
            Do("click sign_close", "wait 0.1");
        }
    }

    /// <summary>
    /// From the menu into a round with the own skin (the trial offered to a new user declined).
    /// </summary>
    public static void StartRound()
    {
        CloseSign();
        Do("click start", "wait 0.5", "click trial_close", "wait 0.1");
    }
}
