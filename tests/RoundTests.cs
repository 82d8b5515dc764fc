/*
 * Drives the game end to end through the Play harness in xUnit tests: booting, clicking and
 * waiting through a round, then checking the menu, HUD, result view, saved user record and coin
 * payouts. The first test boots twice on one prefs file, so values changed before a pause must
 * reach the rebuilt menu. The second plays a full timed round to results and back to a new menu.
 * The third forces each finishing place by setting catch counts, then ends the game directly.
 * Saved reads the persisted record, so assertions compare memory against storage.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// Parses the JSON stored under the "UserInfo" key, so a test can tell a persisted value apart
    /// from one held only in Play.User.
    /// </summary>
    static UserInfo Saved() => JsonUtility.FromJson<UserInfo>(PlayerPrefs.GetString("UserInfo"));

    /// <summary>
    /// The user's coins for places 1 to 4, then for any lower place.
    /// </summary>
    static readonly int[] Coins = { 20, 10, 5, 2, 1 };

    [Fact]
    public void MenuShowsSavedScoreNameColourCityAndMusic()
    {
        string prefs = Path.GetTempFileName();
        Play.Boot(prefs: prefs);
        Play.User.BestScore = 12;
        // The second boot reuses the same prefs file, so the best score must be stored by this
        // pause for the menu to show 12.
        GameManager.Instance.OnPause();
        Play.Boot(prefs: prefs);
        MainMenu m = MainMenu.m_MainMenu;
        Assert.Equal("最佳成绩:12", m.m_bestScore.text);
        Assert.False(string.IsNullOrEmpty(Play.User.UserName));
        Assert.Equal(Play.User.UserName, m.m_nameTxt.text);
        Assert.Equal(Play.User.UserName, m.m_InputField.text);
        Assert.Equal(AppConst.g_colors[0], m.m_nameTxt.color);
        Assert.Equal(AppConst.g_colors[0], m.m_titleTxt.color);
        Assert.Equal(100, Play.All<ComputerView>().Count);
        Assert.Equal(9, Play.All<PlayerView>().Count);
        Assert.False(Play.Hud.gameObject.activeInHierarchy);
        Assert.True(Play.Find("AudioManager").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void WholeRoundToResultsAndBackToFreshMenu()
    {
        Play.Boot();
        MainMenu menu = MainMenu.m_MainMenu;
        MainGame g = Play.Hud;
        Play.Do("click start", "wait 1", "click trial_close");
        // Captured before waiting, so the later NotEqual shows that the first computer player
        // moved.
        Vector3 rival = g.m_computerplayer[0].position;
        Play.Do("wait 2");
        Assert.True(g.gameObject.activeInHierarchy);
        Assert.False(menu.gameObject.activeInHierarchy);
        Assert.Equal("01:28", g.m_timeTxt.text);
        Assert.Equal("击杀:0", g.m_killNumTxt.text);
        Assert.NotEqual(rival, g.m_computerplayer[0].position);
        Assert.Equal(g.m_computerplayerName[g.m_playersort[0]], g.m_topName1.text);
        Assert.Equal("x" + g.m_catchNum[g.m_playersort[0]], g.m_topNum1.text);

        // Ninety-eight more seconds runs the timer down to 00:00, which opens the result view.
        Play.Do("wait 98");
        ResultView res = g.m_resultView;
        Assert.True(res.gameObject.activeInHierarchy);
        Assert.False(g.m_fialView.gameObject.activeSelf);
        Assert.Equal("00:00", g.m_timeTxt.text);
        // Place is player 0's index in the sorted order plus one: at index 2, rank is 3.
        int rank = System.Array.IndexOf(g.m_playersort, 0) + 1;
        for (int r = 1; r <= 9; r++)
        {
            Text name = (Text)typeof(ResultView).GetField("m_topName" + r).GetValue(res);
            Assert.True(name.gameObject.activeInHierarchy);
            Assert.Equal(g.m_computerplayerName[g.m_playersort[r - 1]], name.text);
        }
        int best = g.m_catchNum[0];
        // Places below 4 share the last entry. For rank 7, Min(7, 5) is 5, so Coins[4] gives 1.
        int coins = Coins[System.Math.Min(rank, 5) - 1];
        Assert.True(best > 1);
        Assert.Equal(coins, Play.User.Coin);
        Assert.Equal(coins + "", res.m_CoinNum.text);
        Assert.Equal(best, Play.User.BestScore);
        Assert.Equal(best, Saved().BestScore);

        Play.Do("click result_close", "wait 0.1");
        Assert.True(menu.m_loadView.gameObject.activeInHierarchy);
        Play.Do("wait 5");
        MainMenu fresh = MainMenu.m_MainMenu;
        Assert.NotNull(fresh);
        Assert.NotSame(menu, fresh);
        Assert.True(fresh.gameObject.activeInHierarchy);
        Assert.False(Play.Hud.gameObject.activeInHierarchy);
        Assert.Equal("最佳成绩:" + best, fresh.m_bestScore.text);
        Assert.Equal(coins, Play.User.Coin);
        // The new round starts every one of the nine catch counts at 1.
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 }, Play.Hud.m_catchNum);
        Assert.Equal(100, Play.All<ComputerView>().Count);
        Assert.Equal(9, Play.All<PlayerView>().Count);
    }

    [Fact]
    public void CoinsByRankAndBestScoreOnlyWhenBetter()
    {
        Play.Boot();
        Play.CloseSign();
        Play.User.UserColorInd = 4;
        Play.User.BestScore = 15;
        MainGame g = Play.Hud;
        ResultView res = g.m_resultView;
        for (int r = 1; r <= 5; r++)
        {
            for (int i = 1; i < 9; i++)
            {
                // The rivals get 18, 16, down to 4.
                g.m_catchNum[i] = 20 - 2 * i;
            }
            // Player 0 gets 19, 17, 15, 13 and 11 for places 1 to 5. For r = 2, 17 sits between 18
            // and 16, so the place is 2. Only 19 beats the earlier best of 15, so the saved best
            // stays 19.
            g.m_catchNum[0] = 21 - 2 * r;
            g.sortList();
            int before = Play.User.Coin;
            GameManager.Instance.endGame();
            g.endGame(true);
            Assert.Equal(before + Coins[r - 1], Play.User.Coin);
            Assert.Equal(Coins[r - 1] + "", res.m_CoinNum.text);
            Assert.Equal(Play.User.Coin, Saved().Coin);
            Assert.Equal(19, Saved().BestScore);
            Text name = (Text)typeof(ResultView).GetField("m_topName" + r).GetValue(res);
            Image logo = (Image)typeof(ResultView).GetField("m_topLogo" + r).GetValue(res);
            Assert.Equal(Play.User.UserName, name.text);
            // With UserColorInd set to 4, the logo is expected at g_colors[3].
            Assert.Equal(AppConst.g_colors[3], logo.color);
            // Claiming the reward pays the place's coins a second time, so after the short wait
            // the total rises by twice the payout.
            res.ClickReward();
            Play.Do("wait 0.1");
            Assert.Equal(before + 2 * Coins[r - 1], Play.User.Coin);
        }
    }
}
