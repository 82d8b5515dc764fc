/*
 * Drives ads, vibration and the back key through the Play harness and checks what the game prints
 * and shows. Printed gathers both console streams into one writer, and CatchOne stages a catch by
 * moving the nearest bystander onto the user.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>What an action prints, on standard output and standard error.</summary>
    static string Printed(Action act)
    {
        StringWriter w = new StringWriter();
        TextWriter o = Console.Out, e = Console.Error;
        Console.SetOut(w);
        Console.SetError(w);
        // The finally restores both streams even if the action throws, so later output is not
        // captured.
        try { act(); }
        finally { Console.SetOut(o); Console.SetError(e); }
        return w.ToString();
    }

    [Fact]
    public void DoubleRewardAddsCoinsOnlyAfterCompletedAd()
    {
        Play.Boot();
        Play.StartRound();
        GameManager.Instance.m_gametimes = 1;
        Play.Do("wait 5.5");
        ResultView result = Play.All<ResultView>()[0];
        int coins = Play.User.Coin, reward = int.Parse(result.m_CoinNum.text);
        Assert.True(reward > 0);
        foreach (string bad in new[] { "skip", "error" })
        {
            // For skip and error, the click prints ad id 5 with its outcome, shows the failure
            // text and leaves coins unchanged, and the text is gone 1.5 s later.
            Play.Ad(bad);
            Assert.Contains("ad 5: " + bad, Play.Do("click result_double", "wait 0.1"));
            Assert.Contains("广告加载失败", Play.Screen());
            Assert.Equal(coins, Play.User.Coin);
            Play.Do("wait 1.5");
            Assert.DoesNotContain("广告加载失败", Play.Screen());
        }
        Play.Ad("complete");
        Assert.Contains("ad 5: complete", Play.Do("click result_double", "wait 0.1"));
        // Only a completed ad pays: coins rise by the reward once and the shown number doubles.
        Assert.Equal(coins + reward, Play.User.Coin);
        Assert.Equal((2 * reward).ToString(), result.m_CoinNum.text);
    }

    [Fact]
    public void OutcomeReachesItsCallbackWithNullsAllowedAndShockLeavingItPending()
    {
        Play.Boot();
        string printed = Printed(() =>
        {
            foreach (string outcome in new[] { "complete", "skip", "error" })
            {
                string got = "";
                Play.Ad(outcome);
                AdControl.Instance.ShowAd("9", () => got += "ok", () => got += "fail");
                AndroidControl.Instance.PlayShock(30);
                Console.Write(Play.Do("wait 0.05"));
                Assert.Equal(outcome == "complete" ? "ok" : "fail", got);
                AdControl.Instance.ShowAd("8", null, null);
                Console.Write(Play.Do("wait 0.05"));
            }
        });
        // Exactly one 30 ms vibration per outcome is expected, and ad 8's null callbacks must not
        // raise anything printed as an exception.
        Assert.Equal(3, printed.Split("vibrate 30 ms").Length - 1);
        Assert.Contains("ad 9: skip", printed);
        Assert.Contains("ad 8: error", printed);
        Assert.DoesNotContain("Exception", printed);
    }

    static string CatchOne()
    {
        Vector3 user = Play.All<PlayerView>().First(p => p.m_playerInd == 0).transform.position;
        int before = Play.Hud.m_catchNum[0];
        // Putting the nearest bystander on the user must raise player 0's catch count within 0.1
        // s.
        Play.All<ComputerView>().Where(c => c.tag == "Computer").OrderBy(c => Vector3.Distance(c.transform.position, user)).First().transform.position = user;
        string printed = Play.Do("wait 0.1");
        Assert.True(Play.Hud.m_catchNum[0] > before);
        return printed;
    }

    [Fact]
    public void CatchVibratesOnlyWhileVibrationIsOn()
    {
        Play.Boot();
        Play.StartRound();
        Assert.Contains("vibrate 50 ms", CatchOne());
        Play.Boot();
        Play.CloseSign();
        Play.Do("click settings", "click vibrate", "click settings_close");
        Play.StartRound();
        Assert.DoesNotContain("vibrate", CatchOne());
    }

    [Fact]
    public void BackKeyOnMenuEndsProgram()
    {
        Play.Boot();
        Assert.False(Host.QuitRequested);
        // On the menu, Escape is expected to return false and set the flag that Application.Quit
        // writes.
        Assert.False(Game.Command("press Escape", TextWriter.Null));
        Assert.True(Host.QuitRequested);
    }
}
