/*
 * Drives the main menu through console commands and checks the results in the saved user record
 * and on screen: colour choice, naming, settings, daily sign-in, the skin shop, the trial offer
 * before a round and the ad-gated reward start. Each test boots a fresh engine, and Play.Boot
 * points PlayerPrefs at a new temporary file unless a path is passed. Tests that check persistence
 * pass the same file to a second boot, so it reads back what the first one saved. The sign-in
 * dialog opens by itself on an unsigned day, so most tests close it before clicking anything else.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Built from plain integers with no zero padding, to match the exact string the sign-in code
    /// is expected to store in SignDate.
    /// </summary>
    static string Today => DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day;
    /// <summary>
    /// Counts UnlockSkin entries equal to 1 over the inclusive range from..to; for example,
    /// Owned(9, 17) checks 17 - 9 + 1 = 9 entries. The tests treat 1..8 and 9..17 as two separate
    /// skin ranges.
    /// </summary>
    static int Owned(int from, int to) => Enumerable.Range(from, to - from + 1).Count(i => Play.User.UnlockSkin[i] == 1);
    /// <summary>
    /// The PlayerView on the HUD's player transform, which is the figure the menu shows.
    /// </summary>
    static PlayerView Figure => Play.Hud.m_player.GetComponent<PlayerView>();

    /// <summary>
    /// Boots to the menu, optionally sharing a prefs file or setting the ad outcome, then closes
    /// the auto-opened sign dialog so later clicks reach the menu itself.
    /// </summary>
    static void Menu(string prefs = null, string ad = "complete")
    {
        Play.Boot(adResult: ad, prefs: prefs);
        Play.CloseSign();
    }

    /// <summary>
    /// Colour indices are 1-based, so g_colors[c - 1] is the colour for index c. The check covers
    /// the saved index, both menu texts, the figure's own index and its number background.
    /// </summary>
    static void AssertColour(int c)
    {
        Assert.Equal(c, Play.User.UserColorInd);
        Assert.Equal(AppConst.g_colors[c - 1], MainMenu.m_MainMenu.m_nameTxt.color);
        Assert.Equal(AppConst.g_colors[c - 1], MainMenu.m_MainMenu.m_titleTxt.color);
        Assert.Equal(c, Figure.m_playerColorInd);
        Assert.Equal(AppConst.g_colors[c - 1], Figure.m_numBg1.color);
    }

    /// <summary>
    /// Left from the default colour 1 wraps to 9, and a second boot on the same file still shows 9.
    /// Right from 9 wraps back to 1 and then moves to 2, so the colour range is 1..9.
    /// </summary>
    [Fact]
    public void ColourWrapsRecoloursAndLasts()
    {
        // GetTempFileName creates the file, and both boots below share it.
        string prefs = Path.GetTempFileName();
        Menu(prefs);
        Play.Do("click left");
        AssertColour(9);
        Menu(prefs);
        AssertColour(9);
        Play.Do("click right");
        AssertColour(1);
        Play.Do("click right");
        AssertColour(2);
    }

    /// <summary>
    /// Checks that a random name changes both the name text and the input field, and that a typed
    /// name is masked to the same length while the outer x characters stay. The masked name is then
    /// checked on the in-round leaderboard.
    /// </summary>
    [Fact]
    public void NameRandomTypedMaskedAndInRankings()
    {
        Menu();
        string first = Play.User.UserName;
        Play.Do("click randname");
        MainMenu m = MainMenu.m_MainMenu;
        Assert.NotEqual(first, Play.User.UserName);
        Assert.Equal(Play.User.UserName, m.m_nameTxt.text);
        Assert.Equal(Play.User.UserName, m.m_InputField.text);
        Play.Do("type name Zed");
        Assert.Equal("Zed", Play.User.UserName);
        Play.Do("type name xfuckx");
        Assert.Equal("x****x", Play.User.UserName);
        Play.StartRound();
        // Filters on m_flowObj == null to pick five bystanders that follow no one. Moving them
        // onto the player makes them join the player's crowd, which puts the user at the top of
        // the ranking.
        foreach (ComputerView c in Play.All<ComputerView>().Where(c => c.m_flowObj == null).Take(5))
        {
            c.transform.position = Play.Hud.m_player.position;
        }
        // Gives the catches and the ranking update a moment to run before the top name is read.
        Play.Do("wait 0.1");
        Assert.Equal("x****x", Play.Hud.m_topName1.text);
    }

    /// <summary>
    /// Toggling sound stops the music and swaps the sound sprite; vibrate swaps its sprite and
    /// clears ZhendState. A second boot on the same file must keep both off, with no music playing.
    /// </summary>
    [Fact]
    public void SettingsSwitchSoundAndVibrationSavedAndClose()
    {
        string prefs = Path.GetTempFileName();
        Menu(prefs);
        Play.Do("click settings", "wait 0.1");
        SysView sys = Play.All<SysView>()[0];
        AudioSource music = Play.Find("AudioManager").GetComponent<AudioSource>();
        Assert.True(sys.gameObject.activeInHierarchy);
        Assert.Equal("yy-01", sys.m_soundView.sprite.name);
        Assert.Equal("zhen01", sys.m_zhendView.sprite.name);
        Play.Do("click sound");
        Assert.False(music.isPlaying);
        Assert.Equal("yy-02", sys.m_soundView.sprite.name);
        Play.Do("click sound");
        Assert.True(music.isPlaying);
        Assert.Equal("yy-01", sys.m_soundView.sprite.name);
        // Sound is switched off again before vibrate, so the file saves both as off.
        Play.Do("click sound", "click vibrate");
        Assert.Equal("zhen02", sys.m_zhendView.sprite.name);
        Assert.False(Play.User.ZhendState);
        Play.Do("click settings_close");
        Assert.False(sys.gameObject.activeInHierarchy);
        Menu(prefs);
        Assert.False(Play.User.SoundState || Play.User.ZhendState);
        // Find returns null when no AudioManager exists. The ?? false treats that case as not
        // playing, so the assert still holds.
        Assert.False(Play.Find("AudioManager")?.GetComponent<AudioSource>().isPlaying ?? false);
        Play.Do("click settings", "wait 0.1");
        // Fetched again because the second boot built a new scene, and the old reference belongs
        // to the previous one.
        sys = Play.All<SysView>()[0];
        Assert.Equal("yy-02", sys.m_soundView.sprite.name);
        Assert.Equal("zhen02", sys.m_zhendView.sprite.name);
    }

    /// <summary>
    /// Boots without the usual five-second wait and polls in 0.05 s steps, so the dialog's delay is
    /// measured from the moment the menu appears. The dialog must be absent after 0.4 s and present
    /// after 0.55 s. The first claim grants 50 coins, sets the count to 1 and stores today's date.
    /// A second claim on the same day only shows a tip.
    /// </summary>
    [Fact]
    public void SignOpensByItselfGrantsOncePerDayAndCloses()
    {
        Play.Boot(toMenu: false);
        while (MainMenu.m_MainMenu == null || !MainMenu.m_MainMenu.gameObject.activeInHierarchy)
        {
            Play.Do("wait 0.05");
        }
        MainMenu m = MainMenu.m_MainMenu;
        Assert.True(m.m_SignTip.activeInHierarchy);
        Play.Do("wait 0.4");
        Assert.Null(Play.Find("SignView"));
        Play.Do("wait 0.15");
        Assert.NotNull(Play.Find("SignView"));
        Play.Do("click sign_get", "wait 0.1");
        Assert.Equal(50, Play.User.Coin);
        Assert.Equal(1, Play.User.SignCount);
        Assert.Equal(Today, Play.User.SignDate);
        Assert.Equal("领取成功", Play.Tip());
        Assert.Null(Play.Find("SignView"));
        Assert.False(m.m_SignTip.activeInHierarchy);
        Play.Do("click sign", "wait 0.1");
        SignView view = Play.All<SignView>()[0];
        // After one claim, the first day's item shows its claimed mark and the second day's does
        // not.
        Assert.True(view.m_ItemGet[0].activeSelf);
        Assert.False(view.m_ItemGet[1].activeSelf);
        Play.Do("click sign_get", "wait 0.1");
        Assert.Equal("今日已领取签到奖励", Play.Tip());
        Assert.Equal(50, Play.User.Coin);
        Assert.Equal(1, Play.User.SignCount);
        Play.Do("click sign", "wait 0.1", "click sign_close", "wait 0.1");
        Assert.Null(Play.Find("SignView"));
    }

    /// <summary>
    /// Clears SignDate before each claim so every pass counts as a new day. The coin amount is
    /// checked per day, along with the extra skins on the second claim (range 9..17) and the
    /// seventh claim (range 1..8). After seven claims the sign button stays hidden, also after a
    /// reboot on the same file, and no dialog opens by itself.
    /// </summary>
    [Fact]
    public void SignRewardPerDayAndSeventhClaim()
    {
        string prefs = Path.GetTempFileName();
        Menu(prefs);
        // Indexed by claim number; for example, d = 2 expects +80 coins and no new skin, while d =
        // 1 expects no coins but one more skin in 9..17.
        int[] coins = { 50, 0, 80, 100, 120, 180, 0 };
        for (int d = 0; d < 7; d++)
        {
            Play.User.SignDate = "";
            int coin = Play.User.Coin, r1 = Owned(1, 8), r2 = Owned(9, 17);
            Play.Do("click sign", "wait 0.1", "click sign_get", "wait 0.1");
            Assert.Equal(coin + coins[d], Play.User.Coin);
            Assert.Equal(r2 + (d == 1 ? 1 : 0), Owned(9, 17));
            Assert.Equal(r1 + (d == 6 ? 1 : 0), Owned(1, 8));
            Assert.Equal(d + 1, Play.User.SignCount);
        }
        Assert.False(MainMenu.m_MainMenu.m_SignBtn.activeInHierarchy);
        Play.Boot(prefs: prefs);
        Assert.False(MainMenu.m_MainMenu.m_SignBtn.activeInHierarchy);
        Assert.Null(Play.Find("SignView"));
    }

    /// <summary>
    /// With ads ending in "skip", a double claim shows the ad-failure tip and grants nothing. With
    /// a completed ad, the first claim pays 50 × 2 = 100.
    /// </summary>
    [Fact]
    public void SignDoubleOnlyAfterCompletedAd()
    {
        Play.Boot(adResult: "skip");
        // Play.Boot has waited five seconds here, so the auto-opened dialog is already up and
        // sign_double acts on it directly.
        Play.Do("click sign_double", "wait 0.1");
        Assert.Equal("广告加载失败", Play.Tip());
        Assert.Equal(0, Play.User.Coin);
        Assert.Equal(0, Play.User.SignCount);
        Play.Ad("complete");
        Play.Do("click sign", "wait 0.1", "click sign_double", "wait 0.1");
        Assert.Equal(100, Play.User.Coin);
        Assert.Equal(1, Play.User.SignCount);
        // Clearing SignDate lets another claim go through on the same day.
        Play.User.SignDate = "";
        Play.Do("click sign", "wait 0.1", "click sign_double", "wait 0.1");
        Assert.Equal(2, Owned(9, 17));
        // Jumping SignCount to 6 makes the next claim the seventh, which is expected to unlock a
        // skin in 1..8 and hide the sign button.
        Play.User.SignCount = 6;
        Play.User.SignDate = "";
        Play.Do("click sign", "wait 0.1", "click sign_double", "wait 0.1");
        Assert.Equal(7, Play.User.SignCount);
        Assert.Equal(2, Owned(1, 8));
        Assert.False(MainMenu.m_MainMenu.m_SignBtn.activeInHierarchy);
    }

    /// <summary>
    /// The camera pose is captured before the shop opens, so the end of the test can check it was
    /// restored. The shop hides the menu and lists 27 items. Selecting item 4 previews colour 5
    /// without saving it. Buying with no coins fails; with 600 coins the purchase leaves 100,
    /// unlocks and equips the skin, and disables the buy button.
    /// </summary>
    [Fact]
    public void ShopPreviewsBuysEquipsAndCloses()
    {
        Menu();
        Transform cam = Play.Hud.m_cameraflow.transform;
        Vector3 camPos = cam.localPosition, camRot = cam.eulerAngles;
        Play.Do("click shop", "wait 0.5");
        SkinView shop = Play.All<SkinView>()[0];
        Assert.False(MainMenu.m_MainMenu.gameObject.activeInHierarchy);
        // 27 items, which is three roles of nine, matching the item / 9 and item % 9 mapping
        // checked in the next test.
        Assert.Equal(27, shop.m_Layout.childCount);
        Assert.Equal(0f, shop.transform.localPosition.y, 3);
        Assert.Equal("0", shop.m_CoinNum.text);
        Play.Do("click skin_item 4");
        Assert.Equal(5, Figure.m_playerColorInd);
        Assert.Equal(AppConst.g_colors[4], MainMenu.m_MainMenu.m_nameTxt.color);
        Assert.Equal(1, Play.User.UserColorInd);
        Play.Do("click shop_buy");
        Assert.Equal("金币不足", Play.Tip());
        Assert.Equal(0, Play.User.UnlockSkin[4]);
        Play.User.Coin = 600;
        Play.Do("click shop_buy", "wait 0.1");
        Assert.Equal(100, Play.User.Coin);
        Assert.Equal("100", shop.m_CoinNum.text);
        Assert.Equal(1, Play.User.UnlockSkin[4]);
        Assert.Equal(5, Play.User.UserColorInd);
        Assert.False(shop.m_BuyBtn.GetComponent<Button>().interactable);
        // Selecting an owned item equips it at once, so the saved colour goes back to 1.
        Play.Do("click skin_item 0");
        Assert.Equal(1, Play.User.UserColorInd);
        // Item 20 is only previewed. Closing the shop must drop the preview and restore the
        // equipped role 1 and colour 1.
        Play.Do("click skin_item 20", "click shop_close", "wait 0.5");
        Assert.Null(Play.Find("SkinView"));
        Assert.True(MainMenu.m_MainMenu.gameObject.activeInHierarchy);
        Assert.False(MainMenu.m_MainMenu.m_IsShowShop);
        AssertColour(1);
        Assert.Equal(1, Play.User.UserRoleInd);
        Assert.Equal(camPos, cam.localPosition);
        // Only the x Euler angle is compared, to two decimal places.
        Assert.Equal(camRot.x, cam.eulerAngles.x, 2);
    }

    /// <summary>
    /// Each role has its own price. One coin short changes neither coins nor locks, and the exact
    /// price leaves 0 coins. Item maps to role item / 9 + 1 and colour item % 9 + 1; for example,
    /// item 10 gives role 2 and colour 2.
    /// </summary>
    [Fact]
    public void ShopPricePerRoleAndCoinsMustCover()
    {
        Menu();
        Play.Do("click shop", "wait 0.5");
        foreach ((int item, int price) in new[] { (1, 500), (10, 200), (19, 100) })
        {
            Play.User.Coin = price - 1;
            Play.Do("click skin_item " + item, "click shop_buy");
            Assert.Equal(price - 1, Play.User.Coin);
            Assert.Equal(0, Play.User.UnlockSkin[item]);
            Play.User.Coin = price;
            Play.Do("click shop_buy");
            Assert.Equal(0, Play.User.Coin);
            Assert.Equal(1, Play.User.UnlockSkin[item]);
            Assert.Equal(item / 9 + 1, Play.User.UserRoleInd);
            Assert.Equal(item % 9 + 1, Play.User.UserColorInd);
        }
    }

    /// <summary>
    /// Clicking start shows the SkinTrial offer with time frozen. Accepting it puts the user in
    /// role 2 with a colour c whose skin index 8 + c is still locked; for c in 1..9 that index
    /// falls in 9..17. After the round, the menu must restore role 1 and colour 1.
    /// </summary>
    [Fact]
    public void TrialWearsLockedRoleTwoSkinForOneRound()
    {
        Menu();
        Play.Do("click start", "wait 0.3");
        Assert.NotNull(Play.Find("SkinTrial"));
        Assert.Equal(0f, Time.timeScale);
        Play.Do("click trial_use", "wait 1");
        int c = Play.User.UserColorInd;
        Assert.Equal(2, Play.User.UserRoleInd);
        Assert.Equal(0, Play.User.UnlockSkin[8 + c]);
        Assert.Equal(c, Figure.m_playerColorInd);
        Assert.Equal(1f, Time.timeScale);
        // One second after the round starts, the clock reads 01:29.
        Assert.Equal("01:29", Play.Hud.m_timeTxt.text);
        // Zeroing the remaining time ends the round. The waits cover the result screen and the
        // return to the menu.
        GameManager.Instance.m_gametimes = 0;
        Play.Do("wait 7", "click result_close", "wait 4");
        Assert.True(MainMenu.m_MainMenu.gameObject.activeInHierarchy);
        Assert.Equal(1, Play.User.UserRoleInd);
        Assert.Equal(1, Play.User.UserColorInd);
        Assert.Equal(1, Figure.m_playerColorInd);
    }

    /// <summary>
    /// With only skin 13 locked in 9..17, the trial must offer colour 13 - 8 = 5. Declining keeps
    /// role 1 and the round starts. With every role-two skin owned, no offer appears and the clock
    /// runs at once.
    /// </summary>
    [Fact]
    public void TrialOffersTheOnlyLockedSkinOrNoneWhenAllOwned()
    {
        Menu();
        for (int i = 9; i < 18; i++)
        {
            Play.User.UnlockSkin[i] = i == 13 ? 0 : 1;
        }
        Play.Do("click start", "wait 0.3", "click trial_use", "wait 0.1");
        Assert.Equal(2, Play.User.UserRoleInd);
        Assert.Equal(5, Play.User.UserColorInd);
        Menu();
        Play.Do("click start", "wait 0.3", "click trial_close", "wait 1");
        Assert.Equal(1, Play.User.UserRoleInd);
        Assert.Equal("01:29", Play.Hud.m_timeTxt.text);
        Menu();
        for (int i = 9; i < 18; i++)
        {
            Play.User.UnlockSkin[i] = 1;
        }
        Play.Do("click start", "wait 1");
        Assert.Null(Play.Find("SkinTrial"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("01:29", Play.Hud.m_timeTxt.text);
    }

    /// <summary>
    /// With an ad error, the Android side prints "ad 4: error", a tip shows, and the menu stays up.
    /// With a completed ad, the round opens with 110 bystander views and a user count of 6.
    /// </summary>
    [Fact]
    public void RewardStartNeedsCompletedAdAndGivesFiveBystanders()
    {
        Menu(ad: "error");
        string printed = Play.Do("click reward", "wait 0.1");
        Assert.Contains("ad 4: error", printed);
        Assert.Equal("广告加载失败", Play.Tip());
        Assert.True(MainMenu.m_MainMenu.gameObject.activeInHierarchy);
        Assert.False(Play.Hud.gameObject.activeInHierarchy);
        Play.Ad("complete");
        Play.Do("click reward", "wait 0.1");
        Assert.False(MainMenu.m_MainMenu.gameObject.activeInHierarchy);
        Assert.True(Play.Hud.gameObject.activeInHierarchy);
        Assert.Equal(110, Play.All<ComputerView>().Count);
        Assert.Equal(6, Play.Hud.m_catchNum[0]);
    }
}
