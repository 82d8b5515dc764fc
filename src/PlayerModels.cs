using UnityEngine;

/// <summary>
/// 玩家数据
/// </summary>
public class PlayerModels : ModelsBase {
    /// <summary>
    /// 角色type 0电脑 1主角
    /// </summary>
    public int roleTp;

    /// <summary>
    /// AI脚本 0默认
    /// </summary>
    public int ind;

    /// <summary>
    /// Both fields stay 0, so this is a computer role until roleTp is set to 1.
    /// </summary>
    public PlayerModels() { }
}
