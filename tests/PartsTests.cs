/*
 * Exercises the smaller parts one at a time after a boot: the tip popup, the confirm dialogs and
 * their callbacks, the loading overlay, the joystick, the score popup, sprite lookup and the map
 * model's walkability check. Pop and Sec are shortcuts to the popup singleton and the SecPage
 * container that popups are placed under. Several tests create a bare object under the Canvas, add
 * one component, and call its methods or wait on its timing directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
    static PopDialogControl Pop => PopDialogControl.Instance;
    static Transform Sec => Play.Find("SecPage").transform;
    static Text Txt(GameObject g, string child) => g.transform.Find(child).GetComponent<Text>();

    /// <summary>
    /// A second tip replaces the first: Single fails if both clones remain. The tip has started
    /// fading by 1.2 s and is gone by 1.5 s.
    /// </summary>
    [Fact]
    public void TipReplacesPreviousFadesAndGoes()
    {
        Play.Boot();
        Pop.popTipsView("a");
        Pop.popTipsView("b");
        Play.Do("wait 0.1");
        GameObject tip = Sec.Cast<Transform>().Single(t => t.name == "Tips(Clone)").gameObject;
        Assert.Equal("b", Txt(tip, "content").text);
        Play.Do("wait 1.1");
        Assert.True(tip.GetComponent<Image>().color.a < 1);
        Play.Do("wait 0.3");
        // Unity's overloaded equality reports a destroyed object as null even though the C#
        // reference still exists.
        Assert.True(tip == null);
    }

    /// <summary>
    /// Each tips dialog runs only the callback for the button pressed. For the DialogueBox prefab,
    /// "button" runs the first callback, while "button1" and "close" both run the second. A null
    /// second callback still lets "button" work, and an empty prefab path yields null.
    /// </summary>
    [Fact]
    public void DialogsShowTextAndCallTheirCallbacks()
    {
        Play.Boot();
        var calls = new List<string>();
        Pop.popTipsDialog("q1", () => calls.Add("sure"), () => calls.Add("close"));
        Assert.Equal("q1", Sec.GetComponentInChildren<TipsDialogView>().m_Content.text);
        Play.Do("click sure", "wait 0.1");
        Pop.popTipsDialog("q2", () => calls.Add("sure2"), () => calls.Add("close2"));
        Play.Do("click close", "wait 0.1");
        Assert.Equal(new[] { "sure", "close2" }, calls);

        GameObject box = Pop.popSecPageDialog("Prefab/Public/DialogueBox", "hi", () => calls.Add("f"), () => calls.Add("fa"));
        Assert.Same(Sec, box.transform.parent);
        Assert.Equal("hi", Txt(box, "tip").text);
        foreach (string b in new[] { "button", "button1", "close" })
        {
            box.transform.Find(b).GetComponent<Button>().onClick.Invoke();
        }
        Assert.Equal(new[] { "sure", "close2", "f", "fa", "fa" }, calls);

        box = Pop.popSecPageDialog("Prefab/Public/DialogueBox", "x", () => calls.Add("g"), null);
        box.transform.Find("button").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("x", Txt(box, "tip").text);
        Assert.Equal("g", calls.Last());
        Assert.Null(Pop.popSecPageDialog("", "x", null, null));

        box = Pop.popDialogueBox();
        Assert.Equal("DialogueBox(Clone)", box.name);
        Assert.Same(Sec, box.transform.parent);
    }

    /// <summary>
    /// The overlay clone appears under SecPageCanvas at once. After closing, it is checked only
    /// after a short wait.
    /// </summary>
    [Fact]
    public void LoadingOverlayOpensAndCloses()
    {
        Play.Boot();
        Transform canvas = Play.Find("SecPageCanvas").transform;
        Pop.OpenLoading();
        Assert.NotNull(canvas.Find("loading(Clone)"));
        Pop.CloseLoading();
        Play.Do("wait 0.1");
        Assert.Null(canvas.Find("loading(Clone)"));
    }

    /// <summary>
    /// The knob is 200 by 200, so drags are clamped to a radius of 100. The first drag of (30, 40)
    /// has length 50 and is kept as is. A further (90, 120) makes the total (120, 160), of length
    /// 200, which is scaled to length 100, giving (60, 80). Release parks the joystick at (-1000,
    /// 1000, 0).
    /// </summary>
    [Fact]
    public void JoystickClampsToCircleAndParksOnRelease()
    {
        Play.Boot();
        GameObject go = Build.Go("joystick", Play.Find("Canvas").transform, true);
        ScrollCircle joy = go.AddComponent<ScrollCircle>();
        joy.content = (RectTransform)Build.Go("knob", go.transform, true).transform;
        joy.content.sizeDelta = new Vector2(200, 200);
        // Lets a frame pass after the component is added, before the first drag.
        Play.Do("wait 0.1");
        joy.OnDrag(new PointerEventData { delta = new Vector2(30, 40) });
        Assert.Equal(new Vector2(30, 40), joy.content.anchoredPosition);
        joy.OnDrag(new PointerEventData { delta = new Vector2(90, 120) });
        Assert.Equal(60f, joy.content.anchoredPosition.x, 3);
        Assert.Equal(80f, joy.content.anchoredPosition.y, 3);
        joy.OnEndDrag(new PointerEventData());
        Assert.Equal(new Vector3(-1000, 1000, 0), go.transform.localPosition);
    }

    /// <summary>
    /// After 0.7 s the popup is about 25 units up and at about half alpha. It still exists at 1.15
    /// s and is gone by 1.25 s, so it is removed at about 1.2 s.
    /// </summary>
    [Fact]
    public void ScorePopUpRisesFadesAndGoesAtOnePointTwo()
    {
        Play.Boot();
        GameObject go = Build.Go("score", Play.Find("Canvas").transform, true);
        ScoreShowView view = go.AddComponent<ScoreShowView>();
        view.m_Txt = Build.Go("txt", go.transform, true).AddComponent<Text>();
        Play.Do("wait 0.7");
        Assert.Equal(25f, go.transform.localPosition.y, 2f);
        Assert.Equal(0.5f, view.m_Txt.color.a, 0.05f);
        Play.Do("wait 0.45");
        Assert.True(go != null);
        Play.Do("wait 0.1");
        Assert.True(go == null);
    }

    /// <summary>
    /// Returns null while no sprites are set, the sprite at index 1 from a two-item list, and null
    /// for index 2, which is past the end.
    /// </summary>
    [Fact]
    public void SpriteFrameFindsNthSpriteOrNull()
    {
        Play.Boot();
        SpriteFrame frames = Build.Go("frames", Play.Find("Canvas").transform, true).AddComponent<SpriteFrame>();
        Assert.Null(frames.SearchSprite(0));
        Sprite a = new Sprite(), b = new Sprite();
        frames.m_SpriteFrame = new List<Sprite> { a, b };
        Assert.Same(b, frames.SearchSprite(1));
        Assert.Null(frames.SearchSprite(2));
    }

    /// <summary>
    /// Row 0 holds 1, 0, 2 and row 1 stays empty. Only a cell holding 1 is walkable, so (0, 0)
    /// passes while the 0 and the 2 fail. Any x outside the row, any negative index and the empty
    /// row all return false. The first argument indexes within a row and the second picks the row.
    /// </summary>
    [Fact]
    public void MapModelOnlyWalksOnOnesInRange()
    {
        Play.Boot(toMenu: false);
        MapModels map = new MapModels();
        map.addMapListLine();
        map.addMapListLine();
        map.m_MapDatas[0].AddRange(new[] { 1, 0, 2 });
        Assert.True(map.isCanMove(0, 0));
        Assert.False(map.isCanMove(1, 0) || map.isCanMove(2, 0) || map.isCanMove(3, 0) || map.isCanMove(-1, 0));
        Assert.False(map.isCanMove(0, 1) || map.isCanMove(0, 2) || map.isCanMove(0, -1));
    }
}
