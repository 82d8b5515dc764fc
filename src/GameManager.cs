using UnityEngine;

/// <summary>
/// Holds the user's saved profile and the state of the current round.
/// </summary>
public class GameManager : Util.Singleton<GameManager>
{
    private const string SAVE_KEY = "UserInfo";

    /// <summary>
    /// Round length in seconds per mission; mission 0 is the endless mode.
    /// </summary>
    private static readonly int[] s_missionTimes = { 90 };

    private static readonly string[] s_names =
    {
        "小明", "阿强", "大壮", "小美", "阿飞", "小龙", "胖虎", "石头", "豆豆", "乐乐",
        "小雨", "阿杰", "天天", "小白", "果果", "大毛", "糖糖", "阿宝", "星星", "木木"
    };

    /// <summary>
    /// The profile; a first-run profile until resumeGame loads the saved one.
    /// </summary>
    public UserInfo m_UserInfo = new UserInfo();
    /// <summary>
    /// Seconds left in the round.
    /// </summary>
    public int m_gametimes;
    public int m_killNum;
    public MainMenu m_mainMenu;
    private int m_mission;

    /// <summary>
    /// Selects the mission and sets its full clock with no kills.
    /// </summary>
    public void initGame(int mission)
    {
        m_mission = mission;
        m_gametimes = s_missionTimes[mission];
        m_killNum = 0;
    }

    /// <summary>
    /// A round always starts on the mission's full clock with no kills.
    /// </summary>
    public void startGame()
    {
        initGame(m_mission);
    }

    /// <summary>
    /// The round is over: the clock stays at zero and the profile is saved.
    /// </summary>
    public void endGame()
    {
        m_gametimes = 0;
        save();
    }

    /// <summary>
    /// Loads the saved profile; on the first run a new one with a random name is made and saved.
    /// </summary>
    public void resumeGame()
    {
        string json = PlayerPrefs.GetString(SAVE_KEY);
        if (string.IsNullOrEmpty(json))
        {
            m_UserInfo = new UserInfo();
            m_UserInfo.UserName = getRandName();
            save();
        }
        else
        {
            m_UserInfo = JsonUtility.FromJson<UserInfo>(json);
        }
    }

    public void pauseGame()
    {
        save();
    }

    public void OnPause()
    {
        save();
    }

    public string getRandName()
    {
        return s_names[Random.Range(0, s_names.Length)];
    }

    private void save()
    {
        PlayerPrefs.SetString(SAVE_KEY, JsonUtility.ToJson(m_UserInfo));
        PlayerPrefs.Save();
    }
}
