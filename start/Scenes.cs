// The start program that plays Unity's part: the two scenes, Boot and MainGame, as the Unity editor would have laid them out.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    /// <summary>
    /// Where the user and the 8 rivals start: free street cells of the city.
    /// </summary>
    public static readonly Vector3 UserStart = new Vector3(0, 0, -40);
    public static readonly Vector3[] RivalStarts =
    {
        new Vector3(-44, 0, -44), new Vector3(44, 0, -44), new Vector3(-44, 0, 0), new Vector3(44, 0, 0),
        new Vector3(-44, 0, 44), new Vector3(44, 0, 44), new Vector3(-22, 0, 22), new Vector3(22, 0, -22)
    };

    public static void Register()
    {
        Host.RegisterScene("Boot", Boot);
        Host.RegisterScene("MainGame", MainGame);
    }

    /// <summary>
    /// AppInit first (its Start loads the user data that LoadView's Start reads), then the
    /// loading canvas, then the ad receiver.
    /// </summary>
    static void Boot()
    {
        Go("AppInit", null).AddComponent<AppInit>();
        GameObject canvas = Go("Canvas", null, true);
        canvas.AddComponent<Canvas>();
        LoadView load = Go("LoadView", canvas.transform).AddComponent<LoadView>();
        load.m_logo = Img("logo", load.transform);
        load.mSlider = Go("slider", load.transform).AddComponent<Slider>();
        Go("AndroidHelper", null).AddComponent<AndroidHelper>();
    }

    static void MainGame()
    {
        // Camera rig: the camera sits 2 back from the rig, looking down at 45 degrees at the
        // user's start point 16 ahead; "Cube" spans the line of sight up to the user.
        GameObject rig = Go("CameraRig", null);
        rig.transform.position = UserStart + new Vector3(0, 10, -10);
        rig.transform.rotation = Quaternion.Euler(new Vector3(45, 0, 0));
        GameObject cam = Go("Main Camera", rig.transform);
        cam.tag = "MainCamera";
        At(cam, 0, 0, -2);
        cam.AddComponent<Camera>();
        CameraFlow flow = cam.AddComponent<CameraFlow>();
        GameObject cube = Go("Cube", cam.transform);
        Box(cube, new Vector3(0, 0, 8), new Vector3(0.3f, 0.3f, 14), true);
        cube.AddComponent<Rigidbody>().isKinematic = true;
        cube.AddComponent<CameraView>();
        GameObject vision = Go("Vision", cam.transform);
        Box(vision, new Vector3(0, 0, 16), new Vector3(24, 24, 32), true);
        vision.AddComponent<Rigidbody>().isKinematic = true;
        vision.AddComponent<BuildVisionView>();
        vision.AddComponent<PlayerViewVision>();

        // The world: the city, the leaders' root and the bystanders' root.
        GameObject cityBg = Go("CityRoot", null);
        CityView city = BuildCity(cityBg.transform);
        GameObject playerBg = Go("PlayerRoot", null);
        GameObject compBg = Go("CompRoot", null);

        GameObject canvas = Go("Canvas", null, true);
        canvas.AddComponent<Canvas>();

        // Results and loading screens: hidden, outside the HUD and the menu.
        ResultView result = BuildResult(canvas.transform);
        GameObject loadGo = Off(Go("LoadingView", canvas.transform));
        LoadingView loading = loadGo.AddComponent<LoadingView>();
        Img("bg", loadGo.transform);

        MainGame hud = BuildHud(canvas.transform);
        hud.m_playerBg = playerBg.transform;
        hud.m_compBg = compBg.transform;
        hud.m_cityBg = cityBg.transform;
        hud.m_cameraflow = flow;
        hud.m_CityView = city;
        hud.m_resultView = result;
        Fill(hud, "m_player", "m_Canvas");

        BuildMenu(canvas.transform, hud, loading);

        // The dialog parent, always active, outside the menu and the HUD.
        GameObject sec = Go("SecPageCanvas", null, true);
        sec.AddComponent<Canvas>();
        Go("SecPage", sec.transform);
        Go("AndroidHelper", null).AddComponent<AndroidHelper>();
    }

    /// <summary>
    /// A 100 x 100 city (AppConst.g_cityDatas[0]): a 4 x 4 grid of 10 x 10 blocks with streets
    /// 12 wide between them; 12 blocks hold a building, 4 are parks of 9 trees; walls ring it.
    /// </summary>
    static CityView BuildCity(Transform root)
    {
        GameObject cityGo = Go("City", root);
        CityView city = cityGo.AddComponent<CityView>();
        Transform t = cityGo.transform;
        int n = 0;
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                Vector3 c = new Vector3(-33 + 22 * i, 0, -33 + 22 * j);
                if ((i + j) % 3 == 0 && i != j)
                {
                    for (int k = 0; k < 9; k++)
                    {
                        Vector3 p = c + new Vector3(3 * (k % 3 - 1), 0, 3 * (k / 3 - 1));
                        Mesh("Tree" + n++, "Tree", t, p, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
                    }
                }
                else
                {
                    float h = 6 + (i * 7 + j * 3) % 8;
                    Mesh("Building" + n++, "Building", t, c, new Vector3(0, h / 2 - 0.5f, 0), new Vector3(10, h + 1, 10));
                }
            }
        }
        for (int k = 0; k < 4; k++)
        {
            Vector3 p = k < 2 ? new Vector3(0, 0, k == 0 ? -50 : 50) : new Vector3(k == 2 ? -50 : 50, 0, 0);
            Vector3 size = k < 2 ? new Vector3(100, 3, 1) : new Vector3(1, 3, 100);
            Mesh("Wall" + k, "Wall", t, p, new Vector3(0, 1, 0), size);
        }
        city.m_userInitPos = Go("UserStart", t).transform;
        city.m_userInitPos.localPosition = UserStart;
        city.m_cupmInitPos = new Transform[8];
        for (int k = 0; k < 8; k++)
        {
            city.m_cupmInitPos[k] = Go("CompStart" + k, t).transform;
            city.m_cupmInitPos[k].localPosition = RivalStarts[k];
        }
        return city;
    }

    /// <summary>
    /// The round's HUD: clock, kills, top three, 8 rival markers, kill tip and last-seconds
    /// banner (hidden), item icons (hidden), and the defeat screen (hidden).
    /// </summary>
    static MainGame BuildHud(Transform canvas)
    {
        GameObject go = Go("GameHUD", canvas);
        MainGame hud = go.AddComponent<MainGame>();
        Transform t = go.transform;
        hud.m_sizeSPos = At(Go("SizeS", t), -540, -960);
        hud.m_sizeEPos = At(Go("SizeE", t), 540, 960);
        for (int i = 1; i <= 3; i++)
        {
            Image row = Img("top" + i, t);
            At(row.gameObject, -380, 900 - 60 * i);
            Set(hud, "m_topNameBg" + i, row.transform);
            Row(hud, row.transform, i, "m_topName", "m_topNum", "m_topLogo");
        }
        hud.m_comPlayerLogoView = new List<ComPlayerLogoView>();
        for (int i = 0; i < 8; i++)
        {
            ComPlayerLogoView logo = Go("logo" + i, t).AddComponent<ComPlayerLogoView>();
            logo.m_rota = Go("rota", logo.transform).transform;
            logo.m_jt = Img("jt", logo.m_rota);
            Fill(logo);
            hud.m_comPlayerLogoView.Add(logo);
        }
        GameObject kill = Off(Img("KillTip", t).gameObject);
        hud.m_KillTipBg = kill.transform;
        hud.m_KillNameTxt = Txt("name", kill.transform);
        GameObject last = Off(Img("LastTime", t).gameObject);
        hud.m_lastViewBg = last.transform;
        hud.m_lastTimeTxt = Txt("time", last.transform);
        hud.m_ChaoticItem = Off(Img("ChaoticItem", t).gameObject).GetComponent<Image>();
        hud.m_SpeedUpItem = Off(Img("SpeedUpItem", t).gameObject).GetComponent<Image>();

        GameObject failGo = Off(Go("FailView", t));
        FailView fail = failGo.AddComponent<FailView>();
        Image main = Img("mainBg", failGo.transform);
        fail.m_mainBg = main.transform;
        fail.m_showInd = Txt("rank", main.transform);
        fail.m_KillName = Txt("name", main.transform);
        Fill(fail);
        hud.m_fialView = fail;
        return hud;
    }

    /// <summary>
    /// The results screen: tips, then 9 rows (m_TopBg) with name, count, logo and knock-out
    /// mark; the double-reward button with the rows, the close button always there (the handler
    /// ignores it for 6 s).
    /// </summary>
    static ResultView BuildResult(Transform canvas)
    {
        GameObject go = Off(Go("ResultView", canvas));
        ResultView res = go.AddComponent<ResultView>();
        Transform t = go.transform;
        res.m_tips = Img("tips", t).transform;
        Transform main = Img("mainBg", t).transform;
        res.m_mainBg = main;
        res.m_TopBg = new Transform[9];
        for (int i = 1; i <= 9; i++)
        {
            Transform row = Go("row" + i, main).transform;
            At(row.gameObject, 0, i <= 3 ? 327 : 300 - 110 * (i - 3));
            res.m_TopBg[i - 1] = row;
            Set(res, "m_topNameBg" + i, row);
            Row(res, row, i, "m_topName", "m_topNum", "m_topLogo", "m_topLogoDie", "m_topLogoInd");
            row.Find("logodie").gameObject.SetActive(false);
            Text rank = row.Find("logoind").GetComponent<Text>();
            if (rank != null)
            {
                rank.text = i.ToString();
            }
        }
        res.m_Anim = Off(Go("anim", main)).AddComponent<Spine.Unity.SkeletonAnimation>();
        res.m_CoinNum = Txt("coin", main);
        Btn("result_double", main, res.ClickReward);
        Btn("result_close", t, res.clickClose);
        res.m_closeTips = Img("closeTips", t).transform;
        return res;
    }

    /// <summary>
    /// The main menu (active at load) with its buttons, the name field and the settings panel.
    /// </summary>
    static void BuildMenu(Transform canvas, MainGame hud, LoadingView loading)
    {
        GameObject go = Go("MainMenu", canvas);
        MainMenu menu = go.AddComponent<MainMenu>();
        Transform t = go.transform;
        menu.m_gameView = hud;
        menu.m_loadView = loading;
        menu.m_titleTxt = Img("Txt", t);
        menu.m_nameTxt = Txt("nameTxt", t);
        menu.m_bestScore = Txt("bestScore", t);
        GameObject field = Go("name", t);
        menu.m_InputField = field.AddComponent<InputField>();
        field.AddComponent<InputCallBack>();
        Btn("left", t, menu.clickChangeLeft);
        Btn("right", t, menu.clickChangeRight);
        Btn("randname", t, menu.clickRandName);
        Btn("start", t, menu.clickGame);
        Btn("reward", t, menu.clickRewardGame);
        Btn("shop", t, menu.ClickShop);
        menu.m_SignBtn = Btn("sign", t, menu.ClickSign).gameObject;
        menu.m_SignTip = Img("tip", menu.m_SignBtn.transform).gameObject;
        Btn("settings", t, menu.clickSys);

        GameObject sysGo = Go("SysView", t);
        SysView sys = sysGo.AddComponent<SysView>();
        sys.m_soundView = Btn("sound", sysGo.transform, sys.clickSound).GetComponent<Image>();
        sys.m_zhendView = Btn("vibrate", sysGo.transform, sys.clickZhend).GetComponent<Image>();
        Btn("settings_close", sysGo.transform, sys.clickClose);
        menu.m_sysView = sysGo.transform;
    }
}
