/*
 * Runs a loading screen: tints the logo with the user's colour and fills the slider over four
 * seconds, then asks for the MainGame scene and an ad, and asks for the scene once more at six
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class LoadView : MonoBehaviour
{
    private bool m_IsOver;
    private bool m_IsTOver;
    public Image m_logo;
    private float m_deltaTime;
    public Slider mSlider;
    private bool mIsLoad;
    private float timeCounter;

    // Use this for initialization
    void Start()
    {
        timeCounter = 0;
        // UserColorInd is treated as 1-based, so a value of 1 picks g_colors[0].
        m_logo.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
    }

    // Update is called once per frame
    void Update()
    {
        m_deltaTime += Time.deltaTime;
        // From 4 s on, the slider stops growing.
        if (m_deltaTime >= 4f)
        {
            if (!m_IsOver)
            {
                // Set first so later frames skip this branch and go to the 6 s check.
                m_IsOver = true;
                Singleton<SceneManager>.Instance.LoadSceneAsync("MainGame");
                ControlsBase<AdControl>.Instance.ShowAd("1", () =>
                {
                    if (!mIsLoad)
                    {
                        mIsLoad = true;
                    }
                }, () => { });
            }
            else if (m_deltaTime >= 6f && !m_IsTOver)
            {
                m_IsTOver = true;
                Singleton<SceneManager>.Instance.LoadSceneAsync("MainGame");
            }
        }
        else
        {
            // Per second, so the bar is full when the 4 s are up.
            mSlider.value += Time.deltaTime / 4f;
        }
    }
}
