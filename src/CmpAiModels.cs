using UnityEngine;

/// <summary>
/// 电脑玩家的数据
/// </summary>
public class CmpAiModels : ModelsBase {
    /// <summary>
    /// 角色type 0电脑
    /// </summary>
    public int roleTp;

    /// <summary>
    /// AI脚本 0默认
    /// </summary>
    public int ind;

    /// <summary>
    /// Both fields stay 0, which marks a computer role using the default AI script.
    /// </summary>
    public CmpAiModels() { }
}
