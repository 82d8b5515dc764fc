/*
 * Runs a seven-day sign-in panel, where each claim grants the reward for the current day index,
 * `SignCount`, and then advances it. `InitView` marks the days already claimed by showing the
 * first `SignCount` entries of both item arrays. `ClickGetReward` refuses a second claim on the
 * same calendar day by comparing against `SignDate`. It grants either the doubled reward after an
 * ad succeeds or the plain reward at once. In both cases it then shares the same steps: increment
 * `SignCount`, store the date, call `GameManager.OnPause` and update the main menu's sign-in tip
 * and button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SignView : ViewBase<SignView> {
    /// <summary>
    /// Both arrays are indexed by day, so each needs at least as many entries as the highest
    /// `SignCount` reached below seven.
    /// </summary>
    public GameObject[] m_ItemMask;
    public GameObject[] m_ItemGet;
	// Use this for initialization
	void Start () {
        InitView();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private static AndroidControl.Callback dt;
    private void InitView() {
        // At exactly seven claims the panel shows a tip and destroys itself before any item array
        // is touched.
        if (GameManager.Instance.m_UserInfo.SignCount==7) {
            PopDialogControl.Instance.popTipsView("已完成七日签到");
            Destroy(gameObject);
            return;
        }
        // Everything is hidden first, so only the claimed prefix ends up visible; with `SignCount`
        // 3, entries 0, 1 and 2 are shown.
        foreach(GameObject item in m_ItemMask) {
            item.SetActive(false);
        }
        foreach(GameObject item in m_ItemGet) {
            item.SetActive(false);
        }
        for (int i = 0; i < GameManager.Instance.m_UserInfo.SignCount; i++) {
            m_ItemMask[i].SetActive(true);
            m_ItemGet[i].SetActive(true);
        }
    }

    public void ClickClose() {
    }

    public void ClickGetReward(bool isDouble) {
        // The date is built as Year/Month/Day without zero padding and compared as plain text, so
        // it must match the format stored into `SignDate` further down.
        string date = DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day;
        if (date == GameManager.Instance.m_UserInfo.SignDate) {
            PopDialogControl.Instance.popTipsView("今日已领取签到奖励");
            return;
        }
        // On the doubled path, rewards and bookkeeping happen only inside the ad's success
        // callback. On failure only a tip appears, and `SignCount` and `SignDate` stay unchanged,
        // so the claim can be tried again.
        if (isDouble) {
            AdControl.Instance.ShowAd("6",() => {
                // The switch reads `SignCount` before it is incremented, so case 0 is the first
                // day; each coin amount here is twice the matching plain one (100 against 50).
                switch (GameManager.Instance.m_UserInfo.SignCount) {
                    case 0:
                        GameManager.Instance.m_UserInfo.Coin += 100;
                        break;
                    case 1:
                        // This collects the still-locked indices among skins 9 to 17. If any
                        // remain, one is picked with the integer `Random.Range`, whose upper bound
                        // is exclusive; with 2 locked, it yields 0 or 1. If all nine are unlocked,
                        // nothing is granted in their place.
                        int count = 0;
                        List<int> list = new List<int>();
                        for (int i = 9; i < 18; i++) {
                            if (GameManager.Instance.m_UserInfo.UnlockSkin[i] == 1) {
                                count++;
                            }
                            else {
                                list.Add(i);
                            }
                        }
                        if (count!=9) {
                            int num = UnityEngine.Random.Range(0, list.Count);
                            GameManager.Instance.m_UserInfo.UnlockSkin[list[num]] = 1;
                        }
                        // The scan is repeated because the first unlock changed the array, so the
                        // second pick can never land on the skin just granted.
                        count = 0;
                        list.Clear();
                        for (int i = 9; i < 18; i++) {
                            if (GameManager.Instance.m_UserInfo.UnlockSkin[i] == 1) {
                                count++;
                            }
                            else {
                                list.Add(i);
                            }
                        }
                        if (count != 9) {
                            int num = UnityEngine.Random.Range(0, list.Count);
                            GameManager.Instance.m_UserInfo.UnlockSkin[list[num]] = 1;
                        }
                        break;
                    case 2:
                        GameManager.Instance.m_UserInfo.Coin += 160;
                        break;
                    case 3:
                        GameManager.Instance.m_UserInfo.Coin += 200;
                        break;
                    case 4:
                        GameManager.Instance.m_UserInfo.Coin += 240;
                        break;
                    case 5:
                        GameManager.Instance.m_UserInfo.Coin += 360;
                        break;
                    case 6:
                        // The last day draws from skins 1 to 8 instead, so the all-unlocked test
                        // compares against 8; on this path the draw is again done twice.
                        count = 0;
                        list = new List<int>();
                        for (int i = 1; i < 9; i++) {
                            if (GameManager.Instance.m_UserInfo.UnlockSkin[i] == 1) {
                                count++;
                            }
                            else {
                                list.Add(i);
                            }
                        }
                        if (count != 8) {
                            int num = UnityEngine.Random.Range(0, list.Count);
                            GameManager.Instance.m_UserInfo.UnlockSkin[list[num]] = 1;
                        }

                        count = 0;
                        list.Clear();
                        for (int i = 1; i < 9; i++) {
                            if (GameManager.Instance.m_UserInfo.UnlockSkin[i] == 1) {
                                count++;
                            }
                            else {
                                list.Add(i);
                            }
                        }
                        if (count != 8) {
                            int num = UnityEngine.Random.Range(0, list.Count);
                            GameManager.Instance.m_UserInfo.UnlockSkin[list[num]] = 1;
                        }
                        break;
                    default:
                        break;
                }
                // The day advances only after the reward is applied, and the stored date is the
                // one computed before the ad started.
                GameManager.Instance.m_UserInfo.SignCount++;
                GameManager.Instance.m_UserInfo.SignDate = date;
                GameManager.Instance.OnPause();
                PopDialogControl.Instance.popTipsView("领取成功");
                // Once seven claims are reached, the main menu's sign-in button is hidden as well
                // as the tip.
                MainMenu.m_MainMenu.m_SignTip.SetActive(false);
                if (GameManager.Instance.m_UserInfo.SignCount >= 7) {
                    MainMenu.m_MainMenu.m_SignBtn.SetActive(false);
                }
            }, () => {
                // This callback shows only a tip; no state changes.
                PopDialogControl.Instance.popTipsView("广告加载失败");
            });
        }
        else {
            // The plain path applies the reward at once, with half the coins and a single skin
            // draw on the skin days.
            switch (GameManager.Instance.m_UserInfo.SignCount) {
                case 0:
                    GameManager.Instance.m_UserInfo.Coin += 50;
                    break;
                case 1:
                    int count = 0;
                    List<int> list = new List<int>();
                    for (int i = 9; i < 18; i++) {
                        if (GameManager.Instance.m_UserInfo.UnlockSkin[i] == 1) {
                            count++;
                        }
                        else {
                            list.Add(i);
                        }
                    }
                    if (count != 9) {
                        int num = UnityEngine.Random.Range(0, list.Count);
                        GameManager.Instance.m_UserInfo.UnlockSkin[list[num]] = 1;
                    }
                    break;
                case 2:
                    GameManager.Instance.m_UserInfo.Coin += 80;
                    break;
                case 3:
                    GameManager.Instance.m_UserInfo.Coin += 100;
                    break;
                case 4:
                    GameManager.Instance.m_UserInfo.Coin += 120;
                    break;
                case 5:
                    GameManager.Instance.m_UserInfo.Coin += 180;
                    break;
                case 6:
                    count = 0;
                    list = new List<int>();
                    for (int i = 1; i < 9; i++) {
                        if (GameManager.Instance.m_UserInfo.UnlockSkin[i] == 1) {
                            count++;
                        }
                        else {
                            list.Add(i);
                        }
                    }
                    if (count != 8) {
                        int num = UnityEngine.Random.Range(0, list.Count);
                        GameManager.Instance.m_UserInfo.UnlockSkin[list[num]] = 1;
                    }
                    break;
                default:
                    break;
            }
            // This is the same bookkeeping as in the ad callback, so a change to one copy needs
            // the same change in the other.
            GameManager.Instance.m_UserInfo.SignCount++;
            GameManager.Instance.m_UserInfo.SignDate = date;
            GameManager.Instance.OnPause();
            PopDialogControl.Instance.popTipsView("领取成功");
            MainMenu.m_MainMenu.m_SignTip.SetActive(false);
            if (GameManager.Instance.m_UserInfo.SignCount >= 7) {
                MainMenu.m_MainMenu.m_SignBtn.SetActive(false);
            }
        }
    }
}
