/// <summary>
/// The saved profile of the user, stored as JSON (public fields). Role 1..3 and colour 1..9 are
/// 1-based; UnlockSkin holds one flag per skin (flat index (role - 1) * 9 + colour - 1), 1 = owned.
/// </summary>
[System.Serializable]
public class UserInfo
{
    public string UserId = "";
    public string UserName = "";
    public int UserRoleInd = 1;
    public int UserColorInd = 1;
    public bool SkinTrial;
    public int SkinTrialInd;
    public int SkinTrialColor;
    public int BestScore;
    public int Coin;
    public int[] UnlockSkin = newUnlockSkin();
    public int SignCount;
    public string SignDate = "";
    public bool SoundState = true;
    public bool ZhendState = true;

    /// <summary>
    /// 27 skins; only the first one is owned at first.
    /// </summary>
    private static int[] newUnlockSkin()
    {
        int[] skins = new int[27];
        skins[0] = 1;
        return skins;
    }
}

/// <summary>
/// Basic account data kept by UserBaseInfoControl.
/// </summary>
[System.Serializable]
public class UserBaseModels
{
    public string UserId;
    public long Gold;
    public bool SoundState;
}
