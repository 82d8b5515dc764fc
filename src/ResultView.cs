/*
 * Drives the end-of-match results screen in three timed phases. show fills the nine ranking rows
 * from the game view's shared sort order and catch counts, credits the placement coins at once,
 * and schedules showTipEnd at 3 seconds and showEnd at 6 seconds by name through Invoke.
 * showTipEnd swaps the tip panel for the main board and tweens the rows in. showEnd hides the game
 * view and unlocks closing. clickClose and ClickReward depend on flags that show resets, so show
 * must run first in each round.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills nine ranking rows from m_playersort, where slot 0 is the best place. A player index of 0
/// is the local user, coloured by UserColorInd; index n above 0 is m_computerplayer[n - 1]. Both
/// colour indices are 1-based into AppConst.g_colors.
/// </summary>
public class ResultView : MonoBehaviour
{
    public Transform m_tips;
    public Transform m_mainBg;
    public Transform m_closeTips;
    public Transform m_topNameBg1;
    public Transform m_topNameBg2;
    public Transform m_topNameBg3;
    public Transform m_topNameBg4;
    public Transform m_topNameBg5;
    public Transform m_topNameBg6;
    public Transform m_topNameBg7;
    public Transform m_topNameBg8;
    public Transform m_topNameBg9;
    public Text m_topName1;
    public Text m_topName2;
    public Text m_topName3;
    public Text m_topName4;
    public Text m_topName5;
    public Text m_topName6;
    public Text m_topName7;
    public Text m_topName8;
    public Text m_topName9;

    public Text m_topNum1;
    public Text m_topNum2;
    public Text m_topNum3;
    public Text m_topNum4;
    public Text m_topNum5;
    public Text m_topNum6;
    public Text m_topNum7;
    public Text m_topNum8;
    public Text m_topNum9;

    public Image m_topLogo1;
    public Image m_topLogo2;
    public Image m_topLogo3;
    public Image m_topLogo4;
    public Image m_topLogo5;
    public Image m_topLogo6;
    public Image m_topLogo7;
    public Image m_topLogo8;
    public Image m_topLogo9;
    
    public Image m_topLogoInd1;
    public Image m_topLogoInd2;
    public Image m_topLogoInd3;
    public Image m_topLogoDie1;
    public Image m_topLogoDie2;
    public Image m_topLogoDie3;
    public Image m_topLogoDie4;
    public Image m_topLogoDie5;
    public Image m_topLogoDie6;
    public Image m_topLogoDie7;
    public Image m_topLogoDie8;
    public Image m_topLogoDie9;
    public Text m_topLogoInd4;
    public Text m_topLogoInd5;
    public Text m_topLogoInd6;
    public Text m_topLogoInd7;
    public Text m_topLogoInd8;
    public Text m_topLogoInd9;

    /// <summary>
    /// Indexed 0 to 8 by showTipEnd, so the array needs at least nine elements: entries 0 to 2 drop
    /// in from above and entries 3 to 8 slide in from the right.
    /// </summary>
    public Transform[] m_TopBg;
    /// <summary>
    /// Optional, since every use is null-checked: showTipEnd activates it and plays its clip once,
    /// and clickClose hides it again.
    /// </summary>
    public SkeletonAnimation m_Anim;

    /// <summary>
    /// Optional label: show writes the base grant into it, and a successful ClickReward overwrites
    /// it with twice that amount.
    /// </summary>
    public Text m_CoinNum;

    /// <summary>
    /// False from show until showEnd runs at 6 seconds, and clickClose ignores every call while it
    /// is false.
    /// </summary>
    private bool isCanClose;
    /// <summary>
    /// show resets this to 1, the grant for rows 5 to 9; a local-user finish in rows 1 to 4 then
    /// sets it to 20, 10, 5 or 2.
    /// </summary>
    private int m_RewardCoin = 1;
    /// <summary>
    /// Set only in the success callback of ClickReward's ad, so a failed ad leaves it false and the
    /// claim can be retried; show clears it each round.
    /// </summary>
    private bool m_IsDouble;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void show()
    {
        gameObject.SetActive(true);
        m_tips.gameObject.SetActive(true);
        m_mainBg.gameObject.SetActive(false);
        m_closeTips.gameObject.SetActive(false);
        isCanClose = false;
        m_RewardCoin = 1;
        m_IsDouble = false;
        
        // Invoke finds these methods by their string names, so renaming showTipEnd or showEnd
        // silently stops those phases. The timers start before any row is filled.
        this.Invoke("showTipEnd",3f);
        this.Invoke("showEnd",6f);
        
        // Slots 0 to 8 are places 1 to 9, and each value is a player index that selects the row's
        // name, catch count and colour. Example: m_playersort[0] = 4 puts m_computerplayerName[4]
        // and "x" plus m_catchNum[4] in row 1, coloured from m_computerplayer[3].
        int ind1 = MainMenu.m_MainMenu.m_gameView.m_playersort[0];
        int ind2 = MainMenu.m_MainMenu.m_gameView.m_playersort[1];
        int ind3 = MainMenu.m_MainMenu.m_gameView.m_playersort[2];
        int ind4 = MainMenu.m_MainMenu.m_gameView.m_playersort[3];
        int ind5 = MainMenu.m_MainMenu.m_gameView.m_playersort[4];
        int ind6 = MainMenu.m_MainMenu.m_gameView.m_playersort[5];
        int ind7 = MainMenu.m_MainMenu.m_gameView.m_playersort[6];
        int ind8 = MainMenu.m_MainMenu.m_gameView.m_playersort[7];
        int ind9 = MainMenu.m_MainMenu.m_gameView.m_playersort[8];
        m_topName1.text = MainMenu.m_MainMenu.m_gameView.m_computerplayerName[ind1];
        m_topNum1.text = "x" + MainMenu.m_MainMenu.m_gameView.m_catchNum[ind1];
        // Row 1 tints only its logo, so its name and number keep their inspector colour, and it
        // has no die check. If index 0 appears only once in the sort, only one of the reward
        // assignments in rows 1 to 4 runs.
        if (ind1 == 0)
        {
            // Example: a UserColorInd of 3 selects g_colors[2].
            m_topLogo1.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_RewardCoin = 20;
        }
        else
        {
            // For ind1 = 4 this reads element 3, and that object's PlayerView supplies the colour
            // index.
            int col = MainMenu.m_MainMenu.m_gameView.m_computerplayer[ind1 - 1].GetComponent<PlayerView>()
                .m_playerColorInd;
            m_topLogo1.color = AppConst.g_colors[col - 1];
        }

        m_topName2.text = MainMenu.m_MainMenu.m_gameView.m_computerplayerName[ind2];
        m_topNum2.text = "x" + MainMenu.m_MainMenu.m_gameView.m_catchNum[ind2];
        if (ind2 == 0)
        {
            m_topName2.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topNum2.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topLogo2.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_RewardCoin = 10;
        }
        else
        {
            int col = MainMenu.m_MainMenu.m_gameView.m_computerplayer[ind2 - 1].GetComponent<PlayerView>()
                .m_playerColorInd;
            m_topName2.color = AppConst.g_colors[col - 1];
            m_topNum2.color = AppConst.g_colors[col - 1];
            m_topLogo2.color = AppConst.g_colors[col - 1];
        }

        m_topName3.text = MainMenu.m_MainMenu.m_gameView.m_computerplayerName[ind3];
        m_topNum3.text = "x" + MainMenu.m_MainMenu.m_gameView.m_catchNum[ind3];
        if (ind3 == 0)
        {
            m_topName3.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topNum3.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topLogo3.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_RewardCoin = 5;
        }
        else
        {
            int col = MainMenu.m_MainMenu.m_gameView.m_computerplayer[ind3 - 1].GetComponent<PlayerView>()
                .m_playerColorInd;
            m_topName3.color = AppConst.g_colors[col - 1];
            m_topNum3.color = AppConst.g_colors[col - 1];
            m_topLogo3.color = AppConst.g_colors[col - 1];
        }

        m_topName4.text = MainMenu.m_MainMenu.m_gameView.m_computerplayerName[ind4];
        m_topNum4.text = "x" + MainMenu.m_MainMenu.m_gameView.m_catchNum[ind4];
        // From row 4 down, a catch count of 1 or less is shown as x0 with the die marker. A count
        // of 1 reads x0, while a count of 2 reads x2 and hides the marker. Rows 1 to 3 skip this
        // check.
        if (MainMenu.m_MainMenu.m_gameView.m_catchNum[ind4] <= 1)
        {
            m_topNum4.text = "x" + 0;
            m_topLogoDie4.gameObject.SetActive(true);
        }
        else
        {
            // The marker's active state persists between show calls on this reused object, so it
            // must be hidden explicitly.
            m_topLogoDie4.gameObject.SetActive(false);
        }

        if (ind4 == 0)
        {
            m_topName4.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topNum4.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topLogo4.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_RewardCoin = 2;
        }
        else
        {
            int col = MainMenu.m_MainMenu.m_gameView.m_computerplayer[ind4 - 1].GetComponent<PlayerView>()
                .m_playerColorInd;
            m_topName4.color = AppConst.g_colors[col - 1];
            m_topNum4.color = AppConst.g_colors[col - 1];
            m_topLogo4.color = AppConst.g_colors[col - 1];
        }

        m_topName5.text = MainMenu.m_MainMenu.m_gameView.m_computerplayerName[ind5];
        m_topNum5.text = "x" + MainMenu.m_MainMenu.m_gameView.m_catchNum[ind5];
        if (MainMenu.m_MainMenu.m_gameView.m_catchNum[ind5] <= 1)
        {
            m_topNum5.text = "x" + 0;
            m_topLogoDie5.gameObject.SetActive(true);
        }
        else
        {
            m_topLogoDie5.gameObject.SetActive(false);
        }

        if (ind5 == 0)
        {
            m_topName5.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topNum5.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topLogo5.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
        }
        else
        {
            int col = MainMenu.m_MainMenu.m_gameView.m_computerplayer[ind5 - 1].GetComponent<PlayerView>()
                .m_playerColorInd;
            m_topName5.color = AppConst.g_colors[col - 1];
            m_topNum5.color = AppConst.g_colors[col - 1];
            m_topLogo5.color = AppConst.g_colors[col - 1];
        }

        m_topName6.text = MainMenu.m_MainMenu.m_gameView.m_computerplayerName[ind6];
        m_topNum6.text = "x" + MainMenu.m_MainMenu.m_gameView.m_catchNum[ind6];
        if (MainMenu.m_MainMenu.m_gameView.m_catchNum[ind6] <= 1)
        {
            m_topNum6.text = "x" + 0;
            m_topLogoDie6.gameObject.SetActive(true);
        }
        else
        {
            m_topLogoDie6.gameObject.SetActive(false);
        }

        if (ind6 == 0)
        {
            m_topName6.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topNum6.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topLogo6.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
        }
        else
        {
            int col = MainMenu.m_MainMenu.m_gameView.m_computerplayer[ind6 - 1].GetComponent<PlayerView>()
                .m_playerColorInd;
            m_topName6.color = AppConst.g_colors[col - 1];
            m_topNum6.color = AppConst.g_colors[col - 1];
            m_topLogo6.color = AppConst.g_colors[col - 1];
        }

        m_topName7.text = MainMenu.m_MainMenu.m_gameView.m_computerplayerName[ind7];
        m_topNum7.text = "x" + MainMenu.m_MainMenu.m_gameView.m_catchNum[ind7];
        if (MainMenu.m_MainMenu.m_gameView.m_catchNum[ind7] <= 1)
        {
            m_topNum7.text = "x" + 0;
            m_topLogoDie7.gameObject.SetActive(true);
        }
        else
        {
            m_topLogoDie7.gameObject.SetActive(false);
        }

        if (ind7 == 0)
        {
            m_topName7.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topNum7.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topLogo7.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
        }
        else
        {
            int col = MainMenu.m_MainMenu.m_gameView.m_computerplayer[ind7 - 1].GetComponent<PlayerView>()
                .m_playerColorInd;
            m_topName7.color = AppConst.g_colors[col - 1];
            m_topNum7.color = AppConst.g_colors[col - 1];
            m_topLogo7.color = AppConst.g_colors[col - 1];
        }

        m_topName8.text = MainMenu.m_MainMenu.m_gameView.m_computerplayerName[ind8];
        m_topNum8.text = "x" + MainMenu.m_MainMenu.m_gameView.m_catchNum[ind8];
        if (MainMenu.m_MainMenu.m_gameView.m_catchNum[ind8] <= 1)
        {
            m_topNum8.text = "x" + 0;
            m_topLogoDie8.gameObject.SetActive(true);
        }
        else
        {
            m_topLogoDie8.gameObject.SetActive(false);
        }

        if (ind8 == 0)
        {
            m_topName8.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topNum8.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topLogo8.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
        }
        else
        {
            int col = MainMenu.m_MainMenu.m_gameView.m_computerplayer[ind8 - 1].GetComponent<PlayerView>()
                .m_playerColorInd;
            m_topName8.color = AppConst.g_colors[col - 1];
            m_topNum8.color = AppConst.g_colors[col - 1];
            m_topLogo8.color = AppConst.g_colors[col - 1];
        }

        m_topName9.text = MainMenu.m_MainMenu.m_gameView.m_computerplayerName[ind9];
        m_topNum9.text = "x" + MainMenu.m_MainMenu.m_gameView.m_catchNum[ind9];
        if (MainMenu.m_MainMenu.m_gameView.m_catchNum[ind9] <= 1)
        {
            m_topNum9.text = "x" + 0;
            m_topLogoDie9.gameObject.SetActive(true);
        }
        else
        {
            m_topLogoDie9.gameObject.SetActive(false);
        }

        if (ind9 == 0)
        {
            m_topName9.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topNum9.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topLogo9.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
        }
        else
        {
            int col = MainMenu.m_MainMenu.m_gameView.m_computerplayer[ind9 - 1].GetComponent<PlayerView>()
                .m_playerColorInd;
            m_topName9.color = AppConst.g_colors[col - 1];
            m_topNum9.color = AppConst.g_colors[col - 1];
            m_topLogo9.color = AppConst.g_colors[col - 1];
        }


        // Placement "2" is requested with empty success and failure callbacks, so the coin credit
        // below happens whatever the ad outcome.
        ControlsBase<AdControl>.Instance.ShowAd("2", () => { },()=> { });
        
        // The base grant is credited immediately, before any button is pressed, and ClickReward
        // later adds the same amount again for the double. Example: second place credits 10 here
        // and 10 more on a successful ad, 20 in total.
        Util.Singleton<GameManager>.Instance.m_UserInfo.Coin += m_RewardCoin;
        Util.Singleton<GameManager>.Instance.OnPause();
        if (m_CoinNum != null)
        {
            m_CoinNum.text = m_RewardCoin + "";
        }

    }

    /// <summary>
    /// Runs 3 seconds after show through Invoke. It hides the tip panel and MainGame's player,
    /// computer and city backgrounds, shows the main board, then stages the row animations on
    /// DOTween sequences that all count from this call.
    /// </summary>
    public void showTipEnd()
    {
        m_tips.gameObject.SetActive(false);
        m_mainBg.gameObject.SetActive(true);
        MainGame.m_MainGame.m_playerBg.gameObject.SetActive(false);
        MainGame.m_MainGame.m_compBg.gameObject.SetActive(false);
        MainGame.m_MainGame.m_cityBg.gameObject.SetActive(false);

        // Absolute start positions put the top three back above the board every round. Each then
        // moves down 560 and up 60, a net of 500, so entry 0 ends at y 327 and entries 1 and 2 at
        // y 315.
        m_TopBg[0].localPosition = new Vector3(0, 827);
        m_TopBg[1].localPosition = new Vector3(-230, 815);
        m_TopBg[2].localPosition = new Vector3(230, 815);

        for (int i = 0; i < 3; i++)
        {
            // Per-iteration copy for the closure. Capturing i directly would make every delayed
            // callback see its final value, 3.
            int j = i;
            // Delays of 0, 0.25 and 0.5 seconds drop the three in order, each landing 0.33 seconds
            // after it starts.
            DOTween.Sequence().AppendInterval(j * 0.25F).AppendCallback(() =>
            {
                DOTween.Sequence().Append(m_TopBg[j].DOBlendableLocalMoveBy(new Vector3(0f, -560f), 0.2f))
                    .Append(m_TopBg[j].DOBlendableLocalMoveBy(new Vector3(0f, 60f), 0.13f));
            });
        }

        for (int i = 3; i < 9; i++)
        {
            // A zero-length relative move offsets entries 3 to 8 by 720 to the right. Unlike the
            // top three this is relative to where they stand, so the later moves must net exactly
            // -720 (-800 then +80) to return each entry to its place.
            m_TopBg[i].DOBlendableLocalMoveBy(new Vector3(720, 0), 0f);
        }

        for (int i = 3; i < 9; i++)
        {
            int j = i;
            // The j * 0.14 delay staggers starts from 0.42 seconds for entry 3 to 1.12 seconds for
            // entry 8. Each move takes 0.34 seconds, so the last one finishes near 1.46 seconds.
            DOTween.Sequence().AppendInterval(j * 0.14f)
                .Append(m_TopBg[j].DOBlendableLocalMoveBy(new Vector3(-800f, 0f), 0.27f))
                .Append(m_TopBg[j].DOBlendableLocalMoveBy(new Vector3(80, 0f), 0.07f));
        }


        if (m_Anim != null)
        {
            
            // Starts 1.3 seconds after this call, when the top three and entries 3 to 6 have
            // finished moving.
            DOTween.Sequence().AppendInterval(1.3F).AppendCallback(() =>
            {
                m_Anim.gameObject.SetActive(true);
                // Plays on track 0 without looping, so the clip runs once per round.
                m_Anim.state.SetAnimation(0, "animation", false);
            });
        }
    }

    /// <summary>
    /// Runs 6 seconds after show. It hides the game view, then sets isCanClose and shows the close
    /// hint, which together make clickClose work.
    /// </summary>
    public void showEnd()
    {
        MainMenu.m_MainMenu.m_gameView.gameObject.SetActive(false);
        isCanClose = true;
        m_closeTips.gameObject.SetActive(true);
    }

    /// <summary>
    /// Does nothing until showEnd has run. Otherwise it hides the Spine animation and this view and
    /// hands over to the load view. ClickReward also calls it after a successful ad, and if that
    /// happens before showEnd this returns early and the board stays open.
    /// </summary>
    public void clickClose()
    {
        if (!isCanClose)
        {
            return;
        }

        if (m_Anim != null)
        {
            m_Anim.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
        MainMenu.m_MainMenu.m_loadView.show();
    }

    //领取奖励，看广告
    public void ClickReward()
    {
        if (!m_IsDouble)
        {

            // Runs only after the ad succeeds: it marks the double as claimed, shows twice the
            // reward, credits the base amount a second time, calls OnPause as show does, then
            // tries to close.
            AndroidControl.Callback success = () =>
            {
                // Once this is set, later taps take the else branch instead of requesting another
                // ad.
                m_IsDouble = true;
                if (m_CoinNum != null)
                {
                    // This is display only. The credit below is m_RewardCoin rather than the
                    // doubled figure, because show already credited the first half.
                    m_CoinNum.text = (m_RewardCoin * 2) + "";
                }

                Util.Singleton<GameManager>.Instance.m_UserInfo.Coin += m_RewardCoin;
                Util.Singleton<GameManager>.Instance.OnPause();
                clickClose();
            };

            // On failure m_IsDouble stays false, so another tap requests the ad again.
            AndroidControl.Callback fail = () =>
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("广告加载失败");
            };

            // The success callback of this request is the only path to the second credit.
            ControlsBase<AdControl>.Instance.ShowAd("5", success,fail);
            
        }
        else
        {
            // Reached after a successful claim: it shows a tip and grants nothing.
            ControlsBase<PopDialogControl>.Instance.popTipsView("已领取双倍奖励");
        }
    }


    // Update is called once per frame
    void Update()
    {
    }
}
