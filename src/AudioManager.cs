using UnityEngine;

/// <summary>
/// Background music on one looping source that survives scene loads, and the effects volume.
/// </summary>
public static class AudioManager
{
    /// <summary>
    /// While set, PlayBGM plays nothing.
    /// </summary>
    public static bool m_isStop;
    private static AudioSource m_bgmSource;
    private static float m_bgmVolume = 1f;
    private static float m_effectVolume = 1f;

    /// <summary>
    /// Plays the clip Audio/name, looping.
    /// </summary>
    public static void PlayBGM(string name)
    {
        if (m_isStop)
        {
            return;
        }
        if (m_bgmSource == null)
        {
            GameObject go = new GameObject("AudioManager");
            Object.DontDestroyOnLoad(go);
            m_bgmSource = go.AddComponent<AudioSource>();
        }
        m_bgmSource.clip = Resources.Load<AudioClip>("Audio/" + name);
        m_bgmSource.loop = true;
        m_bgmSource.volume = m_bgmVolume;
        m_bgmSource.Play();
    }

    public static void StopBGM()
    {
        if (m_bgmSource != null)
        {
            m_bgmSource.Stop();
        }
    }

    public static void SetBGMVolume(int volume)
    {
        m_bgmVolume = volume;
        if (m_bgmSource != null)
        {
            m_bgmSource.volume = m_bgmVolume;
        }
    }

    public static void SetEffectVolume(int volume)
    {
        m_effectVolume = volume;
    }
}

/// <summary>
/// Game settings: 1 when music and effects are on, 0 when muted.
/// </summary>
public static class GameSet
{
    public static int m_toggleMusicEffect = 1;
}
