/*
 * Drives the main menu. On start it registers itself as the shared menu, resets the panels and the
 * level-0 game view, plays music if sound is on, and offers the daily sign-in. Its buttons switch
 * between the menu and the game view, open the skin shop, skin trial and sign dialogs, and cycle
 * the player color among nine values, calling GameManager.OnPause after each user info change.
 * SkinView and SkinTrialView reach this object through the static m_MainMenu field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 主菜单
/// </summary>
public class MainMenu : ViewBase<MainMenu> {
	/// <summary>
	/// Assigned in Start, so it stays null until the menu has started; other views read the menu
	/// and its game view through it.
	/// </summary>
	public static MainMenu m_MainMenu;
	public LoadingView m_loadView;
	public Transform m_sysView;
	public MainGame m_gameView;
	public Image m_titleTxt;
	public Text m_nameTxt;
	public Text m_bestScore;
	public InputField m_InputField;
	public GameObject m_SignTip;
	public GameObject m_SignBtn;
	/// <summary>
	/// True while the skin shop is open; set by ClickShop and cleared by SkinView only after its
	/// closing slide ends.
	/// </summary>
	public bool m_IsShowShop;

	void Start()
	{
		m_MainMenu = this;
		GameManager.Instance.m_mainMenu = this;
		initView();
		if (GameManager.Instance.m_UserInfo.SoundState) {
			AudioManager.PlayBGM("bgm");
		}

		// The sign-in button is shown only while fewer than seven sign-ins are recorded.
		if (GameManager.Instance.m_UserInfo.SignCount >= 7) {
			m_SignBtn.SetActive(false);
		}
		else {
			m_SignBtn.SetActive(true);
			// Builds today's date as year/month/day without zero padding; it must match the stored
			// SignDate text exactly to count as already signed.
			string curDate = System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Day;
			if (curDate != GameManager.Instance.m_UserInfo.SignDate) {
				m_SignTip.SetActive(true);
				// When today is not yet signed, the sign dialog opens on its own after half a
				// second.
				DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() => {
					ClickSign();
				});
			}
			else {
				m_SignTip.SetActive(false);
			}
		}
	}

	public void clickSys()
	{
		m_sysView.gameObject.SetActive(true);
	}

	/// <summary>
	/// 初始化界面
	/// </summary>
	public void initView()
	{
		gameObject.SetActive(true);
		m_gameView.gameObject.SetActive(false);
		m_bestScore.text ="最佳成绩:"+GameManager.Instance.m_UserInfo.BestScore;
		m_nameTxt.text = GameManager.Instance.m_UserInfo.UserName;
		m_InputField.text = GameManager.Instance.m_UserInfo.UserName;
		m_sysView.gameObject.SetActive(false);
		m_loadView.gameObject.SetActive(false);
		initCityView();

		this.changeColor();
	}

	private void initCityView()
	{
		GameManager.Instance.initGame(0);//约定：第0关为无尽模式（嵌在里面）
		// Clears the game view before initializing level 0 again, so each call to initView
		// rebuilds it.
		m_gameView.clearGame();
		m_gameView.initGame(0);//初始化第0关 无尽模式
	}

	public void reLoadView()
	{
		m_loadView.gameObject.SetActive(false);
	}

	public void clickGame()
	{
		// Skins 9 to 17 are the second role's nine colors; if any of them is still locked, the
		// trial dialog appears before play.
		int colorCount = 0;
		List<int> lockList = new List<int>();

		for (int i = 9; i < 18; i++) { //9-17
			if (GameManager.Instance.m_UserInfo.UnlockSkin[i] == 1) {
				colorCount += 1;
			} else {
				lockList.Add(i);
			}
		}

		if (colorCount != 9) {
			ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/SkinTrial");
			// Time is paused 0.27 s later, after the dialog has appeared; SkinTrialView sets
			// timeScale back to 1 and starts the game.
			DOTween.Sequence().AppendInterval(0.27f).AppendCallback(() => {
				Time.timeScale = 0f;
			});
		} else {
			m_gameView.startGame();
		}
		// Runs in both branches, so GameManager starts the game even while the trial dialog holds
		// the game view paused.
		GameManager.Instance.startGame();
		m_gameView.gameObject.SetActive(true);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 点击复活宝石开始一关
	/// </summary>
	public void clickRewardGame()
	{
		// Ad "4": on success it starts a reward game and hides the menu; on failure it shows a
		// tip.
		ControlsBase<AdControl>.Instance.ShowAd(
			"4", 
			() => {
				GameManager.Instance.startGame();
				m_gameView.gameObject.SetActive(true);
				m_gameView.startRewardGame();
				gameObject.SetActive(false);
			},
			() => {
				ControlsBase<PopDialogControl>.Instance.popTipsView("广告加载失败");
			}
		);
	}

	public void ClickShop () {
		gameObject.SetActive(false);
		m_IsShowShop = true;

		// Moves and tilts the camera for the shop; SkinView.ClcikClose applies the opposite offset
		// and a +13.5 tilt.
		m_gameView.m_cameraflow.transform.DOLocalMove(new Vector3(0f, -1.5f, 11f), 0.25f);
		m_gameView.m_cameraflow.transform.DOBlendableRotateBy(new Vector3(-13.5f, 0f), 0.25f);

		ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/SkinView");
	}

	public void ClickSign () {
		// Ignored while the player is already running, so the delayed sign popup from Start cannot
		// open mid-run.
		if (m_gameView.m_player.GetComponent<PlayerView>().m_isStartRun) {
			return;
		}
		ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/SignView");
	}

	public void clickChangeLeft()
	{
		// The color index wraps within 1..9; for example, 1 stepped left becomes 9.
		GameManager.Instance.m_UserInfo.UserColorInd--;
		if (GameManager.Instance.m_UserInfo.UserColorInd < 1)
		{
			GameManager.Instance.m_UserInfo.UserColorInd = 9;
		}
        GameManager.Instance.OnPause();
        changeColor();
	}

	public void clickChangeRight()
	{
		GameManager.Instance.m_UserInfo.UserColorInd++;
		if (GameManager.Instance.m_UserInfo.UserColorInd > 9)
		{
			GameManager.Instance.m_UserInfo.UserColorInd = 1;
		}
        GameManager.Instance.OnPause();
		changeColor();
	}

	public void changeColor()
	{
		// The color list is zero-based, so color index 1 reads g_colors[0].
		this.m_nameTxt.color = AppConst.g_colors[GameManager.Instance.m_UserInfo.UserColorInd - 1];
		this.m_titleTxt.color = AppConst.g_colors[GameManager.Instance.m_UserInfo.UserColorInd - 1];

		// If there is no player object, only the texts are recolored.
		if (m_gameView.m_player)
		{
			m_gameView.m_player.GetComponent<PlayerView>().changeColor(
				GameManager.Instance.m_UserInfo.UserRoleInd,
				GameManager.Instance.m_UserInfo.UserColorInd);
		}
	}

	void Update () {//安卓手机返回（普通）
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// The Escape key, the Android back button, is passed to the native "doback" call with
			// empty callbacks.
			ControlsBase<AndroidControl>.Instance.CallAndroidFunc("doback", string.Empty,
				() => {},
				() => {}
			);
		}
	}

	public void clickRandName () {
		// The new random name goes to both the label and the input field so that they stay in
		// sync.
		GameManager.Instance.m_UserInfo.UserName = GameManager.Instance.getRandName();
		m_nameTxt.text = GameManager.Instance.m_UserInfo.UserName;
		m_InputField.text = GameManager.Instance.m_UserInfo.UserName;
	}
}
