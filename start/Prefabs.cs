// The start program that plays Unity's part: the prefabs the scripts load by path (figures, props, dialogs), with their children, colliders, tags and buttons.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Prefabs
{
    public static void Register()
    {
        PlayerObj();
        ComputerObj();
        for (int r = 1; r <= 3; r++)
        {
            GameObject model = Host.NewPrefab("Role_Model/0" + r + "/Role_Mode");
            model.AddComponent<Animation>();
            Skin(Go("Role_Mode", model.transform));
        }
        for (int k = 0; k < 2; k++)
        {
            GameObject item = Host.NewPrefab("naonaoxiyou/yuzhi/xiaodaoju_00" + (k + 1));
            item.AddComponent<ItemView>().m_ItemId = k;
            Box(item, new Vector3(0, 0.2f, 0), new Vector3(0.3f, 0.4f, 0.3f), true);
        }
        Dialogs();
    }

    static void Skin(GameObject go)
    {
        go.AddComponent<SkinnedMeshRenderer>().material = Resources.Load<Material>("Role_Model/Materials/Role");
    }

    /// <summary>
    /// A crowd leader: root tagged "Player" with its body collider and Rigidbody; the radar
    /// child (3 x 3 trigger) shares that Rigidbody, so it never touches its own body.
    /// </summary>
    static void PlayerObj()
    {
        GameObject root = Host.NewPrefab("Prefab/playerobj");
        root.tag = "Player";
        root.AddComponent<Rigidbody>();
        Box(root, new Vector3(0, 1, 0), new Vector3(1, 2, 1), false);
        PlayerView pv = root.AddComponent<PlayerView>();
        GameObject radar = Go("leida", root.transform);
        Box(radar, new Vector3(0, 1, 0), new Vector3(3, 2, 3), true);
        PlayerViewJiance sensor = radar.AddComponent<PlayerViewJiance>();
        sensor.m_player = pv;
        sensor.m_mainObj = root.transform;
        pv.m_leida = radar.transform;
        pv.m_showTxt = At(Go("showTxt", root.transform), 0, 3);
        pv.m_numtext = Go("num", pv.m_showTxt).AddComponent<TextMesh>();
        pv.m_numtext.text = "1";
        pv.m_numBg1 = Go("numBg1", pv.m_showTxt).AddComponent<SpriteRenderer>();
        pv.m_numBg2 = Go("numBg2", pv.m_showTxt).AddComponent<SpriteRenderer>();
        pv.m_Crown = Off(Go("Crown", root.transform));
        pv.m_Chaotic = Off(Go("Chaotic", root.transform));
        pv.m_SpeedUp = Off(Go("SpeedUp", root.transform));
    }

    /// <summary>
    /// A bystander: root tagged "Computer" with body collider and Rigidbody, the embedded NPC
    /// model "Role_Mode", a "shadow", and its catch sensor (2 x 2 trigger, hidden until it is
    /// recruited) and effect (hidden).
    /// </summary>
    static void ComputerObj()
    {
        GameObject root = Host.NewPrefab("Prefab/computerobj");
        root.tag = "Computer";
        Rigidbody body = root.AddComponent<Rigidbody>();
        Box(root, new Vector3(0, 1, 0), new Vector3(0.8f, 2, 0.8f), false);
        ComputerView cv = root.AddComponent<ComputerView>();
        cv.m_body = body;
        GameObject model = Go("Role_Mode", root.transform);
        cv.m_Model = model;
        cv.m_Animation = model.AddComponent<Animation>();
        GameObject view = Go("Role_Mode", model.transform);
        Skin(view);
        cv.m_viewObj = view.transform;
        Go("shadow", root.transform);
        GameObject sensor = Go("jiance", root.transform);
        Box(sensor, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);
        sensor.AddComponent<PlayerViewJiance>();
        cv.m_jiance = Off(sensor).transform;
        cv.m_effect = Off(Go("effect", root.transform)).transform;
    }

    /// <summary>
    /// The dialogs popped under "SecPage". Where the handlers leave a dialog open (skin trial,
    /// item, sign-in, and the two generic dialogs) each button also destroys it.
    /// </summary>
    static void Dialogs()
    {
        GameObject go = Host.NewPrefab("Prefab/UseItemView");
        UseItemView use = go.AddComponent<UseItemView>();
        Closer close = go.AddComponent<Closer>();
        Fill(use);
        Btn("item_use", go.transform, use.ClickUse, close.Close);
        Btn("item_close", go.transform, use.ClickClose, close.Close);

        go = Host.NewPrefab("Prefab/SkinTrial");
        SkinTrialView trial = go.AddComponent<SkinTrialView>();
        close = go.AddComponent<Closer>();
        Img("bg", go.transform);
        Btn("trial_use", go.transform, trial.ClickUse, close.Close);
        Btn("trial_close", go.transform, trial.ClickClose, close.Close);

        // The shop is laid out 800 below its place: it slides up when it opens.
        go = Host.NewPrefab("Prefab/SkinView");
        go.transform.localPosition = new Vector3(0, -800, 0);
        SkinView shop = go.AddComponent<SkinView>();
        shop.m_Layout = Go("layout", go.transform, true).transform;
        shop.m_BuyBtn = Btn("shop_buy", go.transform, shop.ClickBuy).gameObject;
        Btn("shop_close", go.transform, shop.ClcikClose);
        Fill(shop);

        go = Host.NewPrefab("Prefab/skin_item");
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        Txt("num", Img("bg", go.transform).transform);
        Img("skin", go.transform);
        Img("lock", go.transform);
        Img("select", go.transform);

        go = Host.NewPrefab("Prefab/SignView");
        SignView sign = go.AddComponent<SignView>();
        close = go.AddComponent<Closer>();
        sign.m_ItemMask = new GameObject[7];
        sign.m_ItemGet = new GameObject[7];
        for (int d = 0; d < 7; d++)
        {
            Transform day = Img("day" + (d + 1), go.transform).transform;
            sign.m_ItemMask[d] = Img("mask", day).gameObject;
            sign.m_ItemGet[d] = Img("get", day).gameObject;
        }
        for (int k = 0; k < 2; k++)
        {
            Button b = Btn(k == 0 ? "sign_get" : "sign_double", go.transform);
            SignClaim claim = b.gameObject.AddComponent<SignClaim>();
            claim.m_view = sign;
            claim.m_double = k == 1;
            b.onClick.AddListener(claim.Claim);
            b.onClick.AddListener(close.Close);
        }
        Btn("sign_close", go.transform, sign.ClickClose, close.Close);

        go = Host.NewPrefab("Prefab/Tips");
        go.AddComponent<Image>();
        go.AddComponent<TipsView>();
        Txt("content", go.transform);

        go = Host.NewPrefab("Prefab/Public/TipsDialog");
        TipsDialogView tips = go.AddComponent<TipsDialogView>();
        close = go.AddComponent<Closer>();
        tips.m_Content = Txt("content", go.transform);
        tips.m_SureImg = Btn("sure", go.transform, close.Close).GetComponent<Image>();
        Btn("close", go.transform, close.Close);

        go = Host.NewPrefab("Prefab/Public/DialogueBox");
        close = go.AddComponent<Closer>();
        Txt("tip", go.transform);
        Btn("button", go.transform, close.Close);
        Btn("button1", go.transform, close.Close);
        Btn("close", go.transform, close.Close);
    }
}
