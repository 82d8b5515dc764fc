/*
 * Plays whole rounds: steering, catching bystanders, stealing followers, knock-outs, rival
 * pathing, off-screen markers, items, the closing countdown, defeat and building transparency.
 * Each test enters a round with Round. Put teleports an object and runs the world briefly,
 * returning the printed output so vibration and ad lines can be checked. H.m_catchNum holds crowd
 * counts, index 0 for the user and index i for rival i, which Rival maps to m_computerplayer[i -
 * 1]. Tests write these counts directly to set up a comparison.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    static MainGame H => Play.Hud;
    static Transform U => H.m_player;
    static GameManager G => GameManager.Instance;
    static Transform Rival(int i) => H.m_computerplayer[i - 1];
    /// <summary>
    /// Picks the first bystander still tagged "Computer"; a caught one is retagged "Role", as
    /// checked below.
    /// </summary>
    static ComputerView Free() => Play.All<ComputerView>().First(c => c.tag == "Computer");
    static Vector3 V(float x, float z) => new Vector3(x, 0, z);

    /// <summary>
    /// The default run of 0.05 s is enough for the contact to be handled.
    /// </summary>
    static string Put(Component c, Vector3 p, float s = 0.05f)
    {
        c.transform.position = p;
        return Play.Do("wait " + s);
    }

    /// <summary>
    /// Passes when the two vectors are closer than d, and prints both on failure.
    /// </summary>
    static void Near(Vector3 e, Vector3 a, float d = 0.01f) => Assert.True(Vector3.Distance(e, a) < d, e + " vs " + a);

    static void Round()
    {
        Play.Boot();
        Play.StartRound();
    }

    /// <summary>
    /// Checks the velocities the drags produce. A small drag of (6, 8) after (-40, -30) leaves the
    /// velocity at the mirror image of the first drag's. Moves under keys are checked as offsets
    /// from the position before each press, with a tolerance where the steering carries over
    /// between presses.
    /// </summary>
    [Fact]
    public void DragAndKeysSteer()
    {
        Round();
        Rigidbody rb = U.GetComponent<Rigidbody>();
        Play.Do("drag 30 40 0.1");
        Near(V(2.16f, 3.84f), rb.velocity);
        Play.Do("drag -40 -30 0.1", "drag 6 8 0.1");
        Near(V(-3.84f, -2.16f), rb.velocity);
        Play.Do("drag 0 50 0.1");
        Vector3 p = U.position;
        Play.Do("key D 0.5", "key A 0.25");
        Assert.Equal(p.x + 1.2f, U.position.x, 2);
        p = U.position;
        Play.Do("key W 0.5");
        Assert.Equal(p.z + 5.4f, U.position.z, 0.15f);
        p = U.position;
        Play.Do("key S 0.5");
        Assert.Equal(p.z + 0.6f, U.position.z, 0.15f);
    }

    /// <summary>
    /// With the user at 20, one catch gives 21 and triggers a 50 ms vibration, the user's skin
    /// texture on the follower, and the user at the top of the leaderboard with a crown. The caught
    /// follower then stays within 3 units. A bystander touching a follower 10 units away also joins
    /// the user. Rival 1 at 40 + 1 = 41 takes the crown. The user going from 29 to 30 is expected
    /// to set moveOffsetMax to 3 and pull the camera back by 3.
    /// </summary>
    [Fact]
    public void RadarAndRecruitsCatchBystanders()
    {
        Round();
        PlayerView user = U.GetComponent<PlayerView>();
        H.m_catchNum[0] = 20;
        ComputerView b = Free();
        string printed = Put(b, U.position);
        Assert.Equal("Role", b.tag);
        Assert.Same(U, b.m_flowObj);
        Assert.Equal(21, H.m_catchNum[0]);
        Assert.Equal("21", user.m_numtext.text);
        Assert.Contains("vibrate 50 ms", printed);
        Assert.Equal("Tex_Role_01", b.m_viewObj.GetComponent<SkinnedMeshRenderer>().material.mainTexture.name);
        Assert.Equal(Play.User.UserName, H.m_topName1.text);
        Assert.Equal("x21", H.m_topNum1.text);
        Assert.Equal(AppConst.g_colors[0], H.m_topName1.color);
        Assert.True(user.m_Crown.activeSelf);
        Play.Do("wait 2");
        Assert.True(Vector3.Distance(b.transform.position, U.position) < 3);

        ComputerView c = Free();
        Put(b, U.position + V(10, 0), 0.02f);
        Put(c, b.transform.position);
        Assert.Same(U, c.m_flowObj);

        Transform r = Rival(1);
        H.m_catchNum[1] = 40;
        Put(Free(), r.position);
        Assert.Equal("41", H.m_comPlayerLogoView[0].m_num.text);
        Assert.True(r.GetComponent<PlayerView>().m_Crown.activeSelf);
        Assert.Equal(H.m_computerplayerName[1], H.m_topName1.text);
        Assert.Equal(AppConst.g_colors[r.GetComponent<PlayerView>().m_playerColorInd - 1], H.m_topName1.color);

        H.m_catchNum[0] = 29;
        Vector3 back = Camera.main.transform.position - U.position;
        Put(Free(), U.position);
        Assert.False(user.m_Crown.activeSelf);
        Assert.Equal(3f, H.m_cameraflow.moveOffsetMax);
        Play.Do("wait 5");
        Assert.Equal(back.magnitude + 3, (Camera.main.transform.position - U.position).magnitude, 0.05f);
    }

    /// <summary>
    /// A rival with a crowd equal to the user's does not take the follower. Rival 1 with the user's
    /// count + 3 does: the follower switches to r1, the user loses one and r1 gains one.
    /// </summary>
    [Fact]
    public void LargerCrowdStealsFollowerEqualDoesNot()
    {
        Round();
        ComputerView b = Free();
        Put(b, U.position);
        Vector3 far = U.position + V(0, -15);
        Transform r1 = Rival(1), r2 = Rival(2);
        H.m_catchNum[2] = H.m_catchNum[0];
        // A zero wait moves the follower far from the user before rival 2 is placed beside it.
        Put(b, far, 0);
        Put(r2, far + V(1, 0));
        Assert.Same(U, b.m_flowObj);
        Put(r2, V(40, 40));
        int u = H.m_catchNum[0], n = H.m_catchNum[0] + 3;
        H.m_catchNum[1] = n;
        Put(r1, b.transform.position + V(1, 0));
        Assert.Same(r1, b.m_flowObj);
        Assert.Equal(u - 1, H.m_catchNum[0]);
        Assert.Equal(n + 1, H.m_catchNum[1]);
    }

    /// <summary>
    /// The user at 10 touching rival 3 with a count of 2 leaves it standing. Rival 3 with a count
    /// of 1, meaning alone, is knocked out: it is deactivated, a 100 ms vibration is printed, and
    /// the kill count and kill tip show its name and colour. The tip is gone after five seconds.
    /// </summary>
    [Fact]
    public void UserKnocksOutLoneLeaderOnly()
    {
        Round();
        H.m_catchNum[0] = 10;
        Transform r = Rival(3);
        H.m_catchNum[3] = 2;
        Put(r, U.position + V(1.8f, 0));
        Assert.True(r.gameObject.activeSelf);
        // Separates the two before the count changes, so the next Put brings them into contact
        // again.
        Put(r, U.position + V(30, 0));
        H.m_catchNum[3] = 1;
        string printed = Put(r, U.position + V(1.8f, 0));
        Assert.False(r.gameObject.activeSelf);
        Assert.Contains("vibrate 100 ms", printed);
        Assert.Equal(1, G.m_killNum);
        Assert.Equal("击杀:1", H.m_killNumTxt.text);
        Assert.True(H.m_KillTipBg.gameObject.activeSelf);
        Assert.Equal(H.m_computerplayerName[3], H.m_KillNameTxt.text);
        Assert.Equal(AppConst.g_colors[r.GetComponent<PlayerView>().m_playerColorInd - 1], H.m_KillNameTxt.color);
        Play.Do("wait 5");
        Assert.False(H.m_KillTipBg.gameObject.activeSelf);
    }

    /// <summary>
    /// After three seconds each of the eight rivals has moved more than 3 units. Every path node
    /// must be unblocked, and each step may change x and y by at most one cell. The rival counts
    /// together must exceed eight, the number of rivals.
    /// </summary>
    [Fact]
    public void RivalsWalkAStarPathsAndGatherCrowds()
    {
        Round();
        Vector3[] start = H.m_computerplayer.Select(r => r.position).ToArray();
        Play.Do("wait 3");
        for (int i = 0; i < 8; i++)
        {
            Transform r = H.m_computerplayer[i];
            Assert.True(Vector3.Distance(start[i], r.position) > 3);
            var path = r.GetComponent<PlayerView>().m_movePath;
            Assert.All(path, n => Assert.False(n.isBlock));
            for (int k = 1; k < path.Count; k++)
            {
                Assert.True(System.Math.Abs(path[k].x - path[k - 1].x) <= 1 && System.Math.Abs(path[k].y - path[k - 1].y) <= 1);
            }
        }
        Assert.True(H.m_catchNum.Skip(1).Sum() > 8);
    }

    /// <summary>
    /// A rival 6 units ahead stays on screen, so its marker is hidden. Ten units to the side shows
    /// the marker near x = 440. Fifteen units behind puts the rival below the screen, and the
    /// marker's y is clamped to -860; both offsets give the corner (440, -860). Setting a direction
    /// turns only the arrow child, not the marker itself.
    /// </summary>
    [Fact]
    public void OffScreenRivalGetsEdgeMarker()
    {
        Round();
        Play.Do("wait 0.5");
        ComPlayerLogoView logo = H.m_comPlayerLogoView[0];
        Transform r = Rival(1);
        Put(r, U.position + V(0, 6));
        Assert.False(logo.gameObject.activeSelf);
        Put(r, U.position + V(10, 0));
        Assert.True(logo.gameObject.activeSelf);
        Near(new Vector3(440, 0, 0), logo.transform.localPosition, 20);
        Assert.Equal(H.m_catchNum[1].ToString(), logo.m_num.text);
        Put(r, U.position + V(0, -15));
        Assert.True(Camera.main.WorldToScreenPoint(r.position).y < 0);
        Assert.Equal(-860, logo.transform.localPosition.y, 1);
        Put(r, U.position + V(10, -15));
        Near(new Vector3(440, -860, 0), logo.transform.localPosition, 1);
        logo.setDirection(new Vector3(5, 0, 0.01f));
        Vector3 arrow = logo.m_rota.localRotation * Vector3.up;
        logo.setDirection(new Vector3(-5, 0, 1));
        logo.setDirection(new Vector3(5, 0, 0));
        Near(arrow, logo.m_rota.localRotation * Vector3.up);
        Near(Vector3.right, logo.transform.localRotation * Vector3.right);
    }

    static ItemView Item(int id) => Play.All<ItemView>().First(i => i.m_ItemId == id);

    /// <summary>
    /// Sets the remaining time, runs one second so the spawn for that time happens, then moves
    /// every item to (500 + 5i, 500), away from anyone. Items are moved, not removed, so the counts
    /// add up: 10 at 74, 17 at 49 and 27 at 19, still 27 at 73.
    /// </summary>
    static int Spawn(int left = 74)
    {
        G.m_gametimes = left;
        Play.Do("wait 1");
        var all = Play.All<ItemView>();
        for (int i = 0; i < all.Count; i++)
        {
            all[i].transform.position = V(500 + 5 * i, 500);
        }
        return all.Count;
    }

    /// <summary>
    /// The user picking up item 1 removes it, opens the use dialog and freezes both timeScale and
    /// the round clock. Closing the dialog plays no ad and resumes time. An ad error prints "ad 7:
    /// error" and grants nothing. A completed ad speeds the user up: the drag that normally gives
    /// (2.16, 3.84) gives (2.808, 4.992), which is 1.3 times as fast. After six seconds the normal
    /// velocity returns.
    /// </summary>
    [Fact]
    public void ItemsAppearAndUserItemDialogFreezesTime()
    {
        Round();
        Assert.Equal(10, Spawn());
        Rigidbody rb = U.GetComponent<Rigidbody>();
        ItemView it = Item(1);
        Put(it, U.position, 0.3f);
        Assert.True(it == null);
        Assert.Equal("功能特饮", Play.All<UseItemView>().Single().m_ItemName.text);
        Assert.Equal(0f, Time.timeScale);
        int left = G.m_gametimes;
        Play.Do("wait 1");
        Assert.Equal(left, G.m_gametimes);
        Assert.DoesNotContain("ad ", Play.Do("click item_close", "wait 0.1"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Play.All<UseItemView>());
        Assert.Equal(-1, H.SpeedUpInd);

        Play.Ad("error");
        Put(Item(1), U.position, 0.3f);
        Assert.Contains("ad 7: error", Play.Do("click item_use", "wait 0.1"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("广告加载失败", Play.Tip());
        Assert.Equal(-1, H.SpeedUpInd);

        Play.Ad("complete");
        Put(Item(1), U.position, 0.3f);
        Play.Do("click item_use", "wait 0.1");
        Near(V(0, 7.8f), rb.velocity);
        Assert.True(H.m_SpeedUpItem.gameObject.activeSelf);
        Play.Do("drag 30 40 0.1");
        Near(V(2.808f, 4.992f), rb.velocity);
        Play.Do("wait 6");
        Assert.False(H.m_SpeedUpItem.gameObject.activeSelf);
        Assert.Equal(17, Spawn(49));
        Assert.Equal(27, Spawn(19));
        Assert.Equal(27, Spawn(73));
        Play.Do("drag 30 40 0.1");
        Near(V(2.16f, 3.84f), rb.velocity);
    }

    /// <summary>
    /// Using item 0 sets ChaoticInd to the user's index 0 and marks rivals, but not the user, for
    /// about four seconds. Rivals take items on contact with no dialog and no pause. Rival 2 on
    /// item 1 sets SpeedUpInd to 2 without showing the user's speed-up icon. Rival 3 on item 0 sets
    /// ChaoticInd to 3 and shows the HUD's chaotic item.
    /// </summary>
    [Fact]
    public void ConfusionReversesOthersAndRivalsTakeItemsAtOnce()
    {
        Round();
        Spawn();
        Put(Item(0), U.position, 0.3f);
        Assert.Equal("恶魔图腾", Play.All<UseItemView>().Single().m_ItemName.text);
        Play.Do("click item_use", "wait 0.1");
        PlayerView r1 = Rival(1).GetComponent<PlayerView>();
        Assert.Equal(0, H.ChaoticInd);
        Assert.True(r1.m_Chaotic.activeSelf);
        Assert.False(U.GetComponent<PlayerView>().m_Chaotic.activeSelf);
        Play.Do("wait 4");
        Assert.False(r1.m_Chaotic.activeSelf);

        Put(Item(1), Rival(2).position);
        Assert.Equal(2, H.SpeedUpInd);
        Assert.True(Rival(2).GetComponent<PlayerView>().m_SpeedUp.activeSelf);
        Assert.False(H.m_SpeedUpItem.gameObject.activeSelf);
        Put(Item(0), Rival(3).position);
        Assert.Equal(3, H.ChaoticInd);
        Assert.True(H.m_ChaoticItem.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// From 6 seconds left, the banner is hidden after one second and shown after two, reading
    /// "00:05". It is still up three seconds later and gone after two more.
    /// </summary>
    [Fact]
    public void LastSecondsBannerShowsAtFiveForFiveSeconds()
    {
        Round();
        G.m_gametimes = 6;
        Play.Do("wait 1");
        GameObject banner = H.m_lastViewBg.gameObject;
        Assert.False(banner.activeSelf);
        Play.Do("wait 1");
        Assert.True(banner.activeSelf);
        Assert.Equal("00:05", H.m_lastTimeTxt.text);
        Play.Do("wait 3");
        Assert.True(banner.activeSelf);
        Play.Do("wait 2");
        Assert.False(banner.activeSelf);
    }

    /// <summary>
    /// Rival 2 at 51 and rival 1 at 41 outrank the lone user, and rival 1 touching the user knocks
    /// the user out. The completed ad line is printed, and the fail view shows the killer's rank
    /// "#2", name and colour. The round clock stays stopped, then the loading view shows, and the
    /// old menu is replaced by a fresh one holding 100 bystanders.
    /// </summary>
    [Fact]
    public void DefeatShowsKillerRankAndNameThenFreshMenu()
    {
        Round();
        Transform r1 = Rival(1), r2 = Rival(2);
        H.m_catchNum[2] = 50;
        Put(Free(), r2.position);
        H.m_catchNum[1] = 40;
        Put(Free(), r1.position);
        H.m_catchNum[0] = 1;
        string printed = Put(r1, U.position + V(1.8f, 0));
        Assert.False(U.gameObject.activeSelf);
        Assert.Contains("ad 3: complete", printed);
        FailView f = H.m_fialView;
        Assert.True(f.gameObject.activeSelf);
        Assert.Equal("#2", f.m_showInd.text);
        Assert.Equal(H.m_computerplayerName[1], f.m_KillName.text);
        Assert.Equal(AppConst.g_colors[r1.GetComponent<PlayerView>().m_playerColorInd - 1], f.m_KillName.color);
        int left = G.m_gametimes;
        Play.Do("wait 3.1");
        Assert.Equal(left, G.m_gametimes);
        Assert.True(f.m_mainBg.gameObject.activeSelf);
        MainMenu old = MainMenu.m_MainMenu;
        Play.Do("wait 3");
        Assert.True(old.m_loadView.gameObject.activeSelf);
        Play.Do("wait 3.5");
        Assert.True(old == null);
        Assert.True(MainMenu.m_MainMenu.gameObject.activeInHierarchy);
        Assert.False(MainMenu.m_MainMenu.m_gameView.gameObject.activeSelf);
        Assert.Equal(100, Play.All<ComputerView>().Count);
    }

    /// <summary>
    /// With the user at (-11, -4), Building13 switches to the "toushi" material. Moving the user to
    /// (-11, 30) restores the building's own material, disables its renderer, and hides the model
    /// and shadow of the bystander left behind. Returning shows the building again, and bringing
    /// the bystander close shows its model and shadow.
    /// </summary>
    [Fact]
    public void CameraSeesThroughBuildingsAndVisionHidesFarOnes()
    {
        Round();
        MeshRenderer m = Play.Find("Building13").GetComponent<MeshRenderer>();
        Material own = m.GetComponent<BuildingView>().m_initMaterial;
        ComputerView b = Free();
        Transform model = b.transform.Find("Role_Mode"), shadow = b.transform.Find("shadow");
        Put(U, V(-11, -4), 0.1f);
        Assert.Equal("toushi", m.material.name);
        Put(b, U.position + V(6, 3));
        Put(U, V(-11, 30), 0.1f);
        Assert.Same(own, m.material);
        Assert.False(m.enabled);
        Assert.False(model.gameObject.activeSelf || shadow.gameObject.activeSelf);
        Put(U, V(-11, -4), 0.1f);
        Assert.True(m.enabled);
        Put(b, U.position + V(6, 3));
        Assert.True(model.gameObject.activeSelf && shadow.gameObject.activeSelf);
    }
}
