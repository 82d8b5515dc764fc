/*
 * Item dialog. InitView fills in the icon, name and description for item 0 or any other id.
 * ClickUse shows ad "7" and, on success, applies the chaotic or speed-up item through MainGame.
 * Both ad outcomes and closing set timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UseItemView : MonoBehaviour {
    public int m_ItemId;
    public Image m_Item;
    public Text m_ItemName;
    public Text m_ItemContent;

    void Start () {}

    void Update () {}

    public void InitView () { //0:恶魔 1:药水
      if (m_ItemId == 0) {
        m_Item.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/daoju/emo");
        m_Item.SetNativeSize();
        m_ItemName.text = "恶魔图腾";
        m_ItemContent.text = "使用后，可以使场上的所有敌人操作为相反方向，持续时间4秒";
      } else {
        m_Item.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/daoju/teyin");
        m_Item.SetNativeSize();
        m_ItemName.text = "功能特饮";
        m_ItemContent.text = "使用后，可以使自身增加30%的移动速度，持续时间6秒";
      }
    }

    public void ClickUse () {
      // timeScale is reset inside the callbacks, after the ad result arrives, not before the ad is
      // shown.
      ControlsBase<AdControl>.Instance.ShowAd("7", () => {
        if (m_ItemId == 0) {
          MainGame.m_MainGame.ChaoticItem(0);
        } else {
          MainGame.m_MainGame.SpeedUpItem(0);
        }
        Time.timeScale = 1f;
      }, () => {
        Time.timeScale = 1f;
        ControlsBase<PopDialogControl>.Instance.popTipsView("广告加载失败");
      });
    }

    public void ClickClose () {
      Time.timeScale = 1f;
    }
}
