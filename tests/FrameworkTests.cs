/*
 * Checks saved user data, name masking, the sound and gold rules of UserBaseInfoControl, and
 * result-row colours, each on a freshly booted game.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void UserDataSavedOnPauseIsLoadedAfterRestart()
    {
        string prefs = Path.GetTempFileName();
        Play.Boot(prefs: prefs);
        UserInfo u = Play.User;
        Assert.True(u.UserRoleInd == 1 && u.UserColorInd == 1 && u.Coin == 0 && u.SoundState && u.ZhendState);
        Assert.Equal(new[] { 1 }.Concat(new int[26]), u.UnlockSkin);
        Assert.NotEmpty(u.UserName);
        string name = u.UserName;
        u.Coin = 77;
        u.BestScore = 12;
        u.UnlockSkin[13] = 1;
        u.SignDate = "2025-3-4";
        GameManager.Instance.OnPause();
        // Replacing the in-memory user before rebooting means the values below can only come from
        // the prefs file that OnPause wrote.
        GameManager.Instance.m_UserInfo = new UserInfo();
        Play.Boot(seed: 7, prefs: prefs);
        u = Play.User;
        Assert.True(u.Coin == 77 && u.BestScore == 12 && u.SignDate == "2025-3-4");
        Assert.Equal(name, u.UserName);
        Assert.Equal(1, u.UnlockSkin[13]);
        Assert.Contains("nameTxt: text \"" + name + "\"", Play.Screen());
        // A different, empty temp file holds no saved user, so the coin count is back to its
        // default of 0.
        Play.Boot(prefs: Path.GetTempFileName());
        Assert.Equal(0, Play.User.Coin);
    }

    [Fact]
    public void TypedNameIsStoredWithIllegalWordsMasked()
    {
        Play.Boot();
        Play.Do("type name ShitHead操你");
        // Each masked word becomes one star per character: 4 for the English word and 2 for the
        // two Chinese characters; in the next name, two five-letter words give 10.
        Assert.Equal("****Head**", Play.User.UserName);
        Play.Do("type name 小明idiotbitchX");
        Assert.Equal("小明**********X", Play.User.UserName);
        Play.Do("type name 小明abc");
        Assert.Equal("小明abc", Play.User.UserName);
    }

    [Fact]
    public void UserBaseInfoControlKeepsIdSoundAndNonNegativeGold()
    {
        Play.Boot();
        UserBaseInfoControl c = UserBaseInfoControl.Instance;
        c.Init();
        AudioSource bgm = Play.All<AudioSource>().Single(a => a.loop);
        Assert.True(bgm.isPlaying);
        c.setUserData(new UserInfo { UserId = "u7", SoundState = false });
        UserInfo back = c.getUserData();
        Assert.True(back.UserId == "u7" && !back.SoundState);
        Assert.Equal(0, bgm.volume);
        Assert.Equal(0, GameSet.m_toggleMusicEffect);
        c.setSoundState(true);
        Assert.True(c.getSoundState());
        Assert.Equal(1, bgm.volume);
        Assert.Equal(1, GameSet.m_toggleMusicEffect);

        c.setGold(30);
        // A change that would make gold negative is refused with false and leaves gold as it was:
        // 30 - 31 is refused, 30 - 30 reaches 0 and is accepted, and 0 - 1 is refused.
        Assert.False(c.addGold(-31));
        Assert.Equal(30, c.getGold());
        Assert.True(c.addGold(-30));
        Assert.Equal(0, c.getGold());
        Assert.False(c.addGold(-1));
        Assert.Equal(0, c.getGold());
        Assert.True(c.addGold(45));
        Assert.Equal(45, c.getGold());
    }

    [Fact]
    public void ResultsColourTheUserRowByColourNotRole()
    {
        Play.Boot();
        Play.Do("click right", "click right", "click right", "click right");
        Assert.NotEqual(Play.User.UserRoleInd, Play.User.UserColorInd);
        Play.StartRound();
        GameManager.Instance.m_gametimes = 1;
        Play.Do("wait 2.1");
        int rank = System.Array.IndexOf(Play.Hud.m_playersort, 0);
        Transform row = Play.All<ResultView>()[0].m_TopBg[rank];
        // The colour index is 1-based, hence the - 1; the name colour is checked only when the
        // user's row is not the top one.
        Color want = AppConst.g_colors[Play.User.UserColorInd - 1];
        Assert.Equal(want, row.Find("logo").GetComponent<Image>().color);
        Assert.True(rank == 0 || row.Find("name").GetComponent<Text>().color.Equals(want));
    }
}
