/*
 * Stores one level's settings as six public integers, copied from the constructor arguments
 * without checks, so negative or zero counts and intervals are kept as given; the fields stay
 * writable afterwards.
 */
using UnityEngine;

/// <summary>
/// 关卡数据
/// </summary>
public class MissionModels : ModelsBase {
    //关卡唯一ID
    public int m_id;

    //关卡玩家最大数
    public int m_playerMaxs;

    //最多刷新次数
    public int m_times;

    //起始状态下，电脑玩家的数量
    public int m_initCmps;

    //循环刷新时间
    public int m_loopTimes;

    //每轮循环添加的电脑数量
    public int m_loopAddNums;

    public MissionModels(int id, int plMax, int times, int initCps, int loopTimes, int loopAddNums) {
        m_id = id;
        m_playerMaxs = plMax;
        m_times = times;
        m_initCmps = initCps;
        m_loopTimes = loopTimes;
        m_loopAddNums = loopAddNums;
    }
}
