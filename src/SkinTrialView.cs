/*
 * Skin trial dialog that MainMenu.clickGame opens while time is paused. Using the trial saves the
 * current role and color, switches the player to role 2 with a random still-locked color, resumes
 * time, starts the game and shows ad "6". Closing only resumes time and starts the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Util;

public class SkinTrialView : ViewBase<SkinTrialView> {
    public SkinTrialView () {}

    private void Start () {}

    private void Update () {}

    public void ClickUse () {
      int num = 0;
      List<int> list = new List<int>();

      for (int i = 9; i < 18; i++) { //9-17
        if (Singleton<GameManager>.Instance.m_UserInfo.UnlockSkin[i] == 1) {
          num += 1;
        } else {
          list.Add(i);
        }
      }

      if (num != 9) {
        Singleton<GameManager>.Instance.m_UserInfo.SkinTrial = true;
        Singleton<GameManager>.Instance.m_UserInfo.SkinTrialInd = Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd;
        Singleton<GameManager>.Instance.m_UserInfo.SkinTrialColor = Singleton<GameManager>.Instance.m_UserInfo.UserColorInd;
        // A locked index i in 9..17 becomes color i - 8; for example, index 12 gives color 4 of
        // role 2. The previous choices are kept in the SkinTrial fields.
        int randInd = Random.Range(0, list.Count);
        Singleton<GameManager>.Instance.m_UserInfo.UserColorInd = list[randInd] + 1 - 9;
        Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd = 2;

        if (MainMenu.m_MainMenu.m_gameView.m_player) {
          MainMenu.m_MainMenu.m_gameView.m_player.GetComponent<PlayerView>().changeColor(
            Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd,
            Singleton<GameManager>.Instance.m_UserInfo.UserColorInd);
        }
      }

      // Runs whether or not a trial skin was applied, and undoes the pause that MainMenu set.
      Time.timeScale = 1f;
      ViewBase<MainMenu>.Instance.m_gameView.startGame();
      
      ControlsBase<AdControl>.Instance.ShowAd("6", () => {

      }, () => {
        ControlsBase<PopDialogControl>.Instance.popTipsView("广告加载失败");
      });
    }

    public void ClickClose () {
      Time.timeScale = 1f;
      ViewBase<MainMenu>.Instance.m_gameView.startGame();
    }
}
