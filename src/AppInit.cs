/*
 * Starts the app when the scene starts: Start runs the timer manager, the word filter and the
 * resumed game, and schedules LoadPool for two seconds later; the first Update schedules ToLogin.
 */
using UnityEngine;
using Util;

/// <summary>
/// 应用入口
/// </summary>
public class AppInit : MonoBehaviour
{
    /// <summary>
    /// 是否加载结束
    /// </summary>
    private bool m_isLoad = false;
    private void Start()
    {



        //启动定时器
        TimeTaskManager.Instance.start();
        //延时预加载缓存池

        Invoke("LoadPool", 2.0f);

        IllegalWordDetection.Init(AppConst.Gl_name);

        GameManager.Instance.resumeGame();
    }
    private void Init()
    {

    }
    private void LoadPool()
    {


    }
    /// <summary>
    /// 切换到登录阶段
    /// </summary>
    private void ToLogin()
    {

    }
    private void Update()
    {
        if (!m_isLoad)
        {
            // The flag is set at once, so ToLogin is scheduled only on the first frame.
            m_isLoad = true;
            // Invoke finds the method by its name string, so renaming ToLogin breaks this call
            // without a compile error.
            Invoke("ToLogin", 2.0f);
        }
    }
}
