using UnityEngine;

/// <summary>
/// Calls the Android activity and passes its answer to the callbacks of the pending call.
/// </summary>
public class AndroidControl : ControlsBase<AndroidControl>
{
    public delegate void Callback();

    private Callback m_success;
    private Callback m_fail;

    /// <summary>
    /// Keeps the callbacks for the answer and calls func on the activity with data.
    /// </summary>
    public void CallAndroidFunc(string funcName, string data, Callback success, Callback fail)
    {
        m_success = success;
        m_fail = fail;
        getActivity().Call(funcName, data);
    }

    public void CompleteCallback()
    {
        answer(m_success);
    }

    public void SkipCallback()
    {
        answer(m_fail);
    }

    public void ErrorCallback()
    {
        answer(m_fail);
    }

    /// <summary>
    /// Vibrates for ms milliseconds when vibration is on; pending callbacks are left alone.
    /// </summary>
    public void PlayShock(int ms)
    {
        if (GameManager.Instance.m_UserInfo.ZhendState)
        {
            getActivity().Call("playShock", ms.ToString());
        }
    }

    /// <summary>
    /// A call is answered once: both callbacks are dropped before the chosen one runs.
    /// </summary>
    private void answer(Callback callback)
    {
        m_success = null;
        m_fail = null;
        if (callback != null)
        {
            callback();
        }
    }

    private static AndroidJavaObject getActivity()
    {
        return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }
}

/// <summary>
/// Rewarded ads: success runs after a completed ad, fail after a skipped or failed one.
/// </summary>
public class AdControl : ControlsBase<AdControl>
{
    public void ShowAd(string adId, AndroidControl.Callback success, AndroidControl.Callback fail)
    {
        AndroidControl.Instance.CallAndroidFunc("showAd", adId, success, fail);
    }
}
