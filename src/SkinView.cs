/*
 * Skin shop panel. On start it slides up, builds 27 items from a prefab (three roles with nine
 * colors each) and selects the item that matches the current role and color. Selecting an unlocked
 * item makes it the user's role and color; selecting a locked one only previews it on the player
 * and enables the buy button. Buying spends coins, unlocks the item, and runs selection and
 * refresh again. Closing restores the menu, colors and camera, then slides the panel out and
 * destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Util;

public class SkinView : ViewBase<SkinView> {
    public GameObject m_BuyBtn;
    public Text m_CoinNum;
    public Transform m_Layout;

    /// <summary>
    /// Index, from 0 to 26, of the last selected item; ClickBuy uses it for both the price and the
    /// unlock slot.
    /// </summary>
    private int m_SelectInd;
    /// <summary>
    /// Prices by item index: nine per role, in the same order as UnlockSkin and the item list.
    /// </summary>
    private int[] m_SkinPrice = new int[] {
      500,//白色角色
      500,
      500,
      500,
      500,
      500,
      500,
      500,
      500,
      200, //虚线角色
      200,
      200,
      200,
      200,
      200,
      200,
      200,
      200,
      100, //文字角色
      100,
      100,
      100,
      100,
      100,
      100,
      100,
      100,
    };

    /// <summary>
    /// Items in creation order, so a list index is the same as the skin index used by UnlockSkin
    /// and m_SkinPrice.
    /// </summary>
    private List<GameObject> m_SkinItem = new List<GameObject>();

    public SkinView () {}

    private void Start () {
      //滑动弹出
      transform.DOBlendableLocalMoveBy(new Vector3(0, 800), 0.25f);

      InitView();
    }

    private void Update () {}

    private void InitView () {
      for (int i = 0; i < 27; i++) {
        GameObject item = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/skin_item"));

        if (item != null) {
          // Copies the loop variable so that each button's listener keeps its own index.
          int index = i;
          item.transform.SetParent(m_Layout, false);
          item.transform.Find("bg").Find("num").GetComponent<Text>().text = m_SkinPrice[i].ToString();
          // Sprite names are 1-based and padded to two digits; for example, item 0 loads Role_01.
          item.transform.Find("skin").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Shop_Role/Role_" + string.Format("{0:D2}", i + 1));
          item.transform.Find("skin").GetComponent<Image>().SetNativeSize();
          item.GetComponent<Button>().onClick.AddListener(() => {
            this.ClickSelect(index);
          });

          m_SkinItem.Add(item);
        }
      }

      // Converts role and color to an item index; for example, role 2 with color 3 gives 2 + 9 =
      // 11.
      int selectInd = Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1;
      if (Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd == 2) {
        selectInd += 9;
      } else if (Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd == 3) {
        selectInd += 18;
      }
      // Selecting the current skin also writes it back to user info and updates the player's look.
      ClickSelect(selectInd);

      RefreshView();
    }

    public void RefreshView () {
      m_CoinNum.text = Singleton<GameManager>.Instance.m_UserInfo.Coin.ToString();

      for (int i = 0; i < m_SkinItem.Count; i ++) {
        // Unlocked items hide the price background, and locked ones show it.
        if (Singleton<GameManager>.Instance.m_UserInfo.UnlockSkin[i] == 1) {
          m_SkinItem[i].transform.Find("bg").gameObject.SetActive(false);
          m_SkinItem[i].transform.Find("lock").gameObject.SetActive(false);
        } else {
          m_SkinItem[i].transform.Find("bg").gameObject.SetActive(true);
          m_SkinItem[i].transform.Find("lock").gameObject.SetActive(false);
        }
      }
    }

    //选择角色
    public void ClickSelect (int ind) {
      m_SelectInd = ind;

      // Only the chosen item's select marker is shown, tinted with g_colors at that item index.
      for (int i = 0; i < m_SkinItem.Count; i ++) {
        if (i == ind) {
          m_SkinItem[i].transform.Find("select").gameObject.SetActive(true);
          m_SkinItem[i].transform.Find("select").GetComponent<Image>().color = AppConst.g_colors[ind];
        } else {
          m_SkinItem[i].transform.Find("select").gameObject.SetActive(false);
        }
      }
      if (Singleton<GameManager>.Instance.m_UserInfo.UnlockSkin[ind] == 1) { //已购买
        m_BuyBtn.GetComponent<Button>().interactable = false;

        // Splits the item index into role and color; for example, index 20 gives role 3 and color
        // 20 - 18 + 1 = 3.
        if (ind < 9) {
          Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd = 1;
        }
        else if (ind >= 9 && ind < 18) {
          Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd = 2;
          ind -= 9;
        }
        else if (ind >= 18 && ind < 27) {
          Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd = 3;
          ind -= 18;
        }
        Singleton<GameManager>.Instance.m_UserInfo.UserColorInd = ind + 1;
        Singleton<GameManager>.Instance.OnPause();

        MainMenu.m_MainMenu.m_nameTxt.color = AppConst.g_colors [Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
        MainMenu.m_MainMenu.m_titleTxt.color = AppConst.g_colors [Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];

        if (MainMenu.m_MainMenu.m_gameView.m_player) {
          MainMenu.m_MainMenu.m_gameView.m_player.GetComponent<PlayerView>().changeColor(
            Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd,
            Singleton<GameManager>.Instance.m_UserInfo.UserColorInd);
        }
      } else {
        // For a locked skin only the text colors and the player's look change; user info stays as
        // it was, so closing brings back the saved skin.
        m_BuyBtn.GetComponent<Button>().interactable = true;

        MainMenu.m_MainMenu.m_nameTxt.color = AppConst.g_colors[ind];
        MainMenu.m_MainMenu.m_titleTxt.color = AppConst.g_colors[ind];

        if (MainMenu.m_MainMenu.m_gameView.m_player) {
          int role = 1;
          if (ind < 9) {
            role = 1;
          }
          else if (ind >= 9 && ind < 18) {
            role = 2;
            ind -= 9;
          }
          else if (ind >= 18 && ind < 27) {
            role = 3;
            ind -= 18;
          }
          MainMenu.m_MainMenu.m_gameView.m_player.GetComponent<PlayerView>().changeColor(role, ind + 1);
        }
      }
    }

    //点击购买按钮
    public void ClickBuy () {
      // Buying needs at least the price; for example, exactly 200 coins buys a role 2 skin and
      // leaves zero.
      if (Singleton<GameManager>.Instance.m_UserInfo.Coin >= m_SkinPrice[m_SelectInd]) {
        Singleton<GameManager>.Instance.m_UserInfo.Coin -= m_SkinPrice[m_SelectInd];
        Singleton<GameManager>.Instance.m_UserInfo.UnlockSkin[m_SelectInd] = 1;
        Singleton<GameManager>.Instance.OnPause();

        // Selecting again now takes the unlocked branch, which equips the new skin and disables
        // the buy button.
        ClickSelect(m_SelectInd);
        RefreshView();

        // After a purchase, ad "3" is shown with no callbacks.
        ControlsBase<AdControl>.Instance.ShowAd("3", null, null);
      } else {
        ControlsBase<PopDialogControl>.Instance.popTipsView("金币不足");
      }
    }

    public void ClcikClose () {
      MainMenu.m_MainMenu.gameObject.SetActive(true);

      // Applies the saved skin again, undoing any preview of a locked item.
      MainMenu.m_MainMenu.m_nameTxt.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
      MainMenu.m_MainMenu.m_titleTxt.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];

      if (MainMenu.m_MainMenu.m_gameView.m_player) {
        MainMenu.m_MainMenu.m_gameView.m_player.GetComponent<PlayerView>().changeColor(
          Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd,
          Singleton<GameManager>.Instance.m_UserInfo.UserColorInd);
      }

      // Resets the player's rotation and reverses ClickShop's camera move and tilt.
      MainMenu.m_MainMenu.m_gameView.m_player.eulerAngles = Vector3.zero;
      MainMenu.m_MainMenu.m_gameView.m_cameraflow.transform.DOLocalMove(new Vector3(0f, 0f, -2f), 0.25f);
      MainMenu.m_MainMenu.m_gameView.m_cameraflow.transform.DOBlendableRotateBy(new Vector3(13.5f, 0f), 0.25f);

      // The shop flag is cleared and the camera is rebound to the player only after the slide-out
      // ends; then the panel is destroyed.
      DOTween.Sequence().Append(transform.DOBlendableLocalMoveBy(new Vector3(0, -800), 0.25f)).AppendCallback(() => {
        MainMenu.m_MainMenu.m_IsShowShop = false;
        MainMenu.m_MainMenu.m_gameView.m_cameraflow.InitFlowObj(MainMenu.m_MainMenu.m_gameView.m_player);
        Destroy(gameObject);
      });
    }
}
