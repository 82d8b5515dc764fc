/// <summary>
/// Keeps the player's id, gold and sound setting in a UserBaseModels instance created once by Init,
/// and exposes getters and setters over it. getUserData and setUserData copy only the id and sound
/// state between the model and a UserInfo, while gold is handled separately through addGold and
/// setGold. Setting the sound state also pushes volume to AudioManager and a flag to GameSet.
/// </summary>
public class UserBaseInfoControl : ControlsBase<UserBaseInfoControl>
{
    /// <summary>
    /// Created only by Init. Every accessor dereferences it, so they throw NullReferenceException
    /// if called before Init.
    /// </summary>
    UserBaseModels m_UserBase;

    bool m_IsInit = false;



    public UserBaseInfoControl()
    {
    }

    /// <summary>
    /// 业务系统初始化处理函数
    /// </summary>
    public void Init()
    {
        // Later Init calls are ignored, so the model and its data are not replaced.
        if (m_IsInit == false)
        {
            m_IsInit = true;
            //初始化本系统有必要数据
            m_UserBase = new UserBaseModels();

            //初始事件监听，对于进入页是固定要监听的
            InitEventListener();
        }
    }

    public void InitEventListener()
    {
    }

    public void RemoveEventListener()
    {
    }
    /// <summary>
    /// 获取目前用户信息数据
    /// </summary>
    public UserInfo getUserData()
    {
        UserInfo info = new UserInfo();
        info.UserId = getUserId();
        info.SoundState = getSoundState();
        return info;
    }
    /// <summary>
    /// 保存用户信息
    /// </summary>
    public void setUserData(UserInfo info)
    {
        setUserId(info.UserId);
        // Goes through setSoundState, so restoring saved data also applies the audio volumes.
        setSoundState(info.SoundState);
    }
    /// <summary>
    /// 用户id获取及设置
    /// </summary>
    /// <param name="id"></param>
    public void setUserId(string id)
    {
        m_UserBase.UserId = id;
    }

    public string getUserId()
    {
        return m_UserBase.UserId;
    }
    /// <summary>
    /// 用户金钱数
    /// </summary>
    public bool addGold(int num)
    {
        // Negative amounts are applied only if gold stays at zero or above. With 50 gold,
        // addGold(-80) would give -30, so it returns false and leaves 50. Positive amounts are
        // always added.
        if (num < 0)
        {
            if (m_UserBase.Gold + num >= 0)
            {
                m_UserBase.Gold += num;
                return true;
            }
            return false;
        }
        else
        {
            m_UserBase.Gold += num;
            return true;
        }
    }

    public void setGold(long num)
    {
        m_UserBase.Gold = num;
    }

    public long getGold()
    {
        return m_UserBase.Gold;
    }

    /// <summary>
    /// 设置及获取声音状态
    /// </summary>
    public void setSoundState(bool state)
    {
        m_UserBase.SoundState = state;
        // true sets both the music and effect volumes and the GameSet flag to 1; false sets all
        // three to 0.
        if (state)
        {
            AudioManager.SetBGMVolume(1);
            AudioManager.SetEffectVolume(1);
            GameSet.m_toggleMusicEffect = 1;
        }
        else
        {
            AudioManager.SetBGMVolume(0);
            AudioManager.SetEffectVolume(0);
            GameSet.m_toggleMusicEffect = 0;
        }
    }

    public bool getSoundState()
    {
        return m_UserBase.SoundState;
    }

}
