/*
 * Runs one timed round of a catch-and-grow game on Unity: it spawns the human player and eight
 * rivals, steers the player from keys or drags, and keeps a catch count for each. Index 0 in the
 * shared lists means the human player and indices 1 to 8 mean the rivals, which sit at positions 0
 * to 7 of m_computerplayer and m_comPlayerLogoView. initGame builds the scene and startGame starts
 * a once-a-second loopTimes countdown, which spawns roles and props and calls endGame when time
 * runs out. Each addCatch call re-sorts the ranking and redraws the top-three board, and
 * FixedUpdate pins an edge marker for each running rival that is off screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System.Collections.Generic;
using DG.Tweening;

public class MainGame : MonoBehaviour
{
    /// <summary>
    /// Parent transform for the human and rival player objects; clearGame destroys its children.
    /// </summary>
    public Transform m_playerBg;
    public Transform m_compBg;
    public Transform m_cityBg;
    public FailView m_fialView;
    public ResultView m_resultView;
    public CameraFlow m_cameraflow;
    public Transform m_player;//玩家
    /// <summary>
    /// One marker per rival, in the same order as m_computerplayer, so rival player index p uses
    /// entry p - 1.
    /// </summary>
    public List<ComPlayerLogoView> m_comPlayerLogoView;
    /// <summary>
    /// Catch count per player index, with 0 for the human and 1 to 8 for the rivals; initGame fills
    /// it with 1 for each entry.
    /// </summary>
    public List<int> m_catchNum=new List<int>();
    public List<Transform> m_computerplayer=new List<Transform>();
    public List<string> m_computerplayerName = new List<string>();
    /// <summary>
    /// Player indices ordered by catch count, highest first; sortList rewrites it and the top-three
    /// board reads its first three entries.
    /// </summary>
    public int[] m_playersort = { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
    public Transform m_KillTipBg;
    public Transform m_lastViewBg;
    /// <summary>
    /// Static handle to the running instance, set in Start.
    /// </summary>
    public static MainGame m_MainGame;
    /// <summary>
    /// Width and height of the screen area in canvas units, measured in Start between m_sizeSPos
    /// and m_sizeEPos.
    /// </summary>
    public float m_width = 0.0f;
    public float m_height = 0.0f;
    public CityView m_CityView;
    public Transform m_topNameBg1;
    public Transform m_topNameBg2;
    public Transform m_topNameBg3;
    public Text m_topName1;
    public Text m_topName2;
    public Text m_topName3;
    public Text m_topNum1;
    public Text m_topNum2;
    public Text m_topNum3;
    public Image m_topLogo1;
    public Image m_topLogo2;
    public Image m_topLogo3;
    public Canvas m_Canvas;
    /// <summary>
    /// Shift that moves a bottom-left-origin point to a centre origin: (-width/2, -height/2, 0).
    /// </summary>
    public Vector3 m_offset = Vector3.zero;
    public Transform m_sizeSPos;
    public Transform m_sizeEPos;
    private GameObject m_PlayerObj;
    // Use this for initialization
    void Start()
    {
        // Later code reads m_width, m_height and m_offset in FixedUpdate, so they are measured
        // once here from the two marker transforms.
        m_MainGame = this;
        Vector3 screenSize= m_sizeEPos.localPosition - m_sizeSPos.localPosition;
        m_width = Mathf.Abs(screenSize.x);
        m_height = Mathf.Abs(screenSize.y);
        m_offset = new Vector3(-m_width / 2, -m_height / 2, 0);
        // Each icon fades out over 0.2 s and back in over 0.2 s, forever, so it blinks with a 0.4
        // s period while it is active.
        DOTween.Sequence().Append(m_ChaoticItem.DOFade(0, 0.2f)).Append(m_ChaoticItem.DOFade(1, 0.2f)).SetLoops(-1).SetEase(Ease.Linear);
        DOTween.Sequence().Append(m_SpeedUpItem.DOFade(0, 0.2f)).Append(m_SpeedUpItem.DOFade(1, 0.2f)).SetLoops(-1).SetEase(Ease.Linear);
        m_ChaoticAnim.gameObject.SetActive(false);
        m_SpeedUpAnim.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        // Keyboard steering moves the player 0.08 units per frame along local x and z, so the
        // speed depends on the frame rate.
        if (Input.GetKey(KeyCode.W))
        {
            m_player.localPosition = new Vector3(m_player.localPosition.x, m_player.localPosition.y, m_player.localPosition.z + 0.08f);
        }
        if (Input.GetKey(KeyCode.S))
        {
            m_player.localPosition = new Vector3(m_player.localPosition.x, m_player.localPosition.y, m_player.localPosition.z - 0.08f);
        }
        if (Input.GetKey(KeyCode.A))
        {
            m_player.localPosition = new Vector3(m_player.localPosition.x - 0.08f, m_player.localPosition.y, m_player.localPosition.z);
        }
        if (Input.GetKey(KeyCode.D))
        {
            m_player.localPosition = new Vector3(m_player.localPosition.x + 0.08f, m_player.localPosition.y, m_player.localPosition.z);
        }
        // The power-up timers count down in real frame time; at expiry the index drops back to -1
        // before setVelocity is called again with the current velocity.
        if (SpeedUpTime > 0)
        {
            SpeedUpTime -= Time.deltaTime;
            if (SpeedUpTime <= 0)
            {
                SpeedUpTime = 0.0f;
                SpeedUpInd = -1;
                m_player.GetComponent<PlayerView>().setVelocity(m_player.GetComponent<Rigidbody>().velocity);
                m_SpeedUpItem.gameObject.SetActive(false);
                m_SpeedUpAnim.gameObject.SetActive(false);
            }
        }
        if (ChaoticTime > 0)
        {
            ChaoticTime -= Time.deltaTime;
            if (ChaoticTime <= 0)
            {
                ChaoticTime = 0.0f;

                ChaoticInd = -1;
                m_player.GetComponent<PlayerView>().setVelocity(m_player.GetComponent<Rigidbody>().velocity);
                m_ChaoticItem.gameObject.SetActive(false);
                m_ChaoticAnim.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 给玩家排序
    /// </summary>
    public void sortList()
    {
        // Swap sort, descending: for each slot i, any later index with a strictly larger count is
        // swapped in. Example: counts {p0:1, p1:3, p2:2} give the order 1, 2, 0. Equal counts
        // never swap, so ties stay in their current relative order.
        for(int i=0;i<m_playersort.Length;i++)
        {
            for (int j = i; j < m_playersort.Length; j++)
            {
                if (m_catchNum[m_playersort[i]] < m_catchNum[m_playersort[j]])
                {
                    int temp = m_playersort[i];
                    m_playersort[i] = m_playersort[j];
                    m_playersort[j] = temp;
                }
            }
        }
    }
    public void initGame(int ind)
    {
        // The remaining seconds split into minutes and seconds; the minutes always get a leading
        // "0", so 125 shows as "02:05" and 70 as "01:10".
        int mins = Util.Singleton<GameManager>.Instance.m_gametimes / 60;
        int secs = Util.Singleton<GameManager>.Instance.m_gametimes % 60;
        m_catchNum.Clear();
        m_computerplayerName.Clear();
        m_playersort = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        // The names list is aligned with player indices: entry 0 is the user's name, then random
        // names follow.
        m_computerplayerName.Add(Util.Singleton<GameManager>.Instance.m_UserInfo.UserName);
        for (int i = 0; i < 9; i++)
        {
            m_catchNum.Add(1);
            m_computerplayerName.Add(Util.Singleton<GameManager>.Instance.getRandName());
        }
        string minsS = "0" + mins;
        string secsS = "0" + secs;
        if (secs >= 10)
        {
            secsS = secs + "";
        }
        m_timeTxt.text = minsS + ":" + secsS;
        m_killNumTxt.text = "击杀:" + Util.Singleton<GameManager>.Instance.m_killNum;
        // A pending skin trial is applied once: the trial role and colour become the user's
        // current ones and the flag is cleared before the game is paused.
        if (Util.Singleton<GameManager>.Instance.m_UserInfo.SkinTrial)
        {
            Util.Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd = Util.Singleton<GameManager>.Instance.m_UserInfo.SkinTrialInd;
            Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd = Util.Singleton<GameManager>.Instance.m_UserInfo.SkinTrialColor;
            Util.Singleton<GameManager>.Instance.m_UserInfo.SkinTrial = false;
            Util.Singleton<GameManager>.Instance.pauseGame();
        }
        // The city must be built before the players, because both spawners read spawn positions
        // from m_CityView.
        addCity();
        addPlayerObj();
        addRoleObj();
        // Cleared so that startGame gives the player its starting velocity.
        m_isRun = false;
    }
    /// <summary>
    /// Assigns the eight rivals distinct colours from 1 to 9, leaving out the colour that matches
    /// the user's.
    /// </summary>
    public void randComColorInd()
    {
        List<int> tempList = new List<int>();
        for(int i = 1; i < 10; i++)
        {
            // User colour indices above 9 and above 18 are folded back into 1 to 9, so the rivals
            // avoid the same base colour. Example: user colour 21 becomes 3, and the pool is {1,
            // 2, 4, 5, 6, 7, 8, 9}.
            if(Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd > 18)
            {
                int temp = Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 18;
                if(i != temp)
                {
                    tempList.Add(i);
                }                
            }
            else if(Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd > 9)
            {
                int temp = Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 9;
                if(i != temp)
                {
                    tempList.Add(i);
                }             
            }
            else
            {
                if (i != Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd)
                {
                    tempList.Add(i);
                }
            }
        }
        // Draws without replacement, so no two rivals share a colour; nine base colours minus the
        // user's one leave eight, one for each rival.
        for (int i = 0; i < m_computerplayer.Count; i++)
        {
            int randInd = (int)(Random.value * tempList.Count);
            m_computerplayer[i].GetComponent<PlayerView>().m_playerColorInd = tempList[randInd];
            tempList.Remove(tempList[randInd]);
            m_computerplayer[i].GetComponent<PlayerView>().changeColor(Util.Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd, m_computerplayer[i].GetComponent<PlayerView>().m_playerColorInd);
            // The rival's marker takes the same colour as its body.
            m_comPlayerLogoView[i].setColor(m_computerplayer[i].GetComponent<PlayerView>().m_playerColorInd);
        }       
    }
    /// <summary>
    /// 开始
    /// </summary>
    public void startGame()
    {
        // The countdown fires immediately and then every second.
        InvokeRepeating("loopTimes", 0f, 1f);
        m_player.GetComponent<PlayerView>().startRun();
        // Colours are handed out here, after spawning, and replace the placeholder index i + 1 set
        // in addRoleObj.
        randComColorInd();
        for (int i = 0; i < m_computerplayer.Count; i++)
        {
            m_computerplayer[i].GetComponent<PlayerView>().startRun();
        }
        // The starting push of 6 along +z is given only on the first start after initGame, because
        // that is the only time m_isRun is false here.
        if (!m_isRun)
        {
            m_isRun = true;
            m_player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 6f);
        }
        m_computerplayerName[0] = Util.Singleton<GameManager>.Instance.m_UserInfo.UserName;
        // Random.Range with int arguments excludes the upper bound, so this gives 25 to 54.
        RandItemTime = Random.Range(25,55);
    }
    public void startRewardGame()
    {
        // Spawns five extra objects from the computerobj prefab at the user's spawn point before
        // the normal start.
        for (int i = 0; i < 5; i++)
        {
            GameObject roleObj = Instantiate(ResourcesLoad.Load("Prefab/computerobj")) as GameObject;
            roleObj.transform.SetParent(m_CityView.m_roleBg);
            roleObj.transform.position = m_CityView.m_userInitPos.position;
            roleObj.transform.localScale = Vector3.one;
        }
        startGame();
    }
    /// <summary>
    /// 结束
    /// </summary>
    public void endGame(bool isTimeEnd)
    {
        // The countdown is cancelled in every case; a round that ends early does not show results
        // or stop the players here.
        CancelInvoke("loopTimes");
        if (isTimeEnd)
        {
            m_resultView.show();//结算界面
            // The best score is updated only on a strictly higher catch count for the human;
            // OnPause is called only then.
            if (m_catchNum[0] > Util.Singleton<GameManager>.Instance.m_UserInfo.BestScore)
            {
                Util.Singleton<GameManager>.Instance.m_UserInfo.BestScore = m_catchNum[0];
                Util.Singleton<GameManager>.Instance.OnPause();
            }
            m_player.GetComponent<PlayerView>().doStop();
            for (int i = 0; i < m_computerplayer.Count; i++)
            {
                m_computerplayer[i].GetComponent<PlayerView>().doStop();
            }
        }
    }
    /// <summary>
    /// Tears down a round: the camera stops following and every player and city object under the
    /// two containers is destroyed.
    /// </summary>
    public void clearGame()
    {
        m_cameraflow.ClearFlowObj();
        removeAllChild(m_playerBg);
        removeAllChild(m_compBg);
    }
    public void loopTimes()
    {
        // Zero time left ends the round. Because the display is written before the decrement, a
        // value of 1 shows "00:01" and the round ends on the next tick.
        if (Util.Singleton<GameManager>.Instance.m_gametimes <= 0)
        {
            m_timeTxt.text = "00:00";
            m_lastTimeTxt.text = "00:00";
            CancelInvoke("loopTimes");
            Util.Singleton<GameManager>.Instance.endGame();
            endGame(true);
        }
        else
        {
            // The final-seconds banner opens when 5 seconds remain and closes itself 5 seconds
            // later.
            if (Util.Singleton<GameManager>.Instance.m_gametimes == 5)
            {
                showLastTime();
            }
            // Ten props are added at each of three fixed moments in the countdown.
            if (Util.Singleton<GameManager>.Instance.m_gametimes == 74
              || Util.Singleton<GameManager>.Instance.m_gametimes == 49
              || Util.Singleton<GameManager>.Instance.m_gametimes == 19)
            {
                for(int i=0;i<10;i++)
                {
                    m_CityView.addProp();
                }                
            }
            int mins = Util.Singleton<GameManager>.Instance.m_gametimes / 60;
            int secs = Util.Singleton<GameManager>.Instance.m_gametimes % 60;
            string minsS = "0" + mins;
            string secsS = "0" + secs;
            if (secs >= 10)
            {
                secsS = secs + "";
            }
            // Five roles are added to the city on every one-second tick.
            m_CityView.addRole();
            m_CityView.addRole();
            m_CityView.addRole();
            m_CityView.addRole();
            m_CityView.addRole();
            m_timeTxt.text = minsS + ":" + secsS;
            m_lastTimeTxt.text = minsS + ":" + secsS;
            Util.Singleton<GameManager>.Instance.m_gametimes--;
        }
    }
    public void addCity()
    {
        // Always builds from the first city entry, with its objects parented under m_compBg.
        m_CityView.initData(AppConst.g_cityDatas[0], m_compBg);
    }
    /// <summary>
    /// Replaces any earlier human player object, gives it player index 0 and the user's colour, and
    /// makes the camera follow it.
    /// </summary>
    public void addPlayerObj()
    {
        if (m_PlayerObj != null)
        {
            Destroy(m_PlayerObj);
            m_PlayerObj = null;
        }
        m_PlayerObj = Instantiate(ResourcesLoad.Load("Prefab/playerobj")) as GameObject;
        m_PlayerObj.transform.SetParent(m_playerBg);
        m_PlayerObj.transform.localScale = Vector3.one;
        m_PlayerObj.GetComponent<PlayerView>().m_playerInd = 0;
        m_PlayerObj.GetComponent<PlayerView>().m_playerColorInd = Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd;
        m_PlayerObj.transform.position = m_CityView.m_userInitPos.position;
        m_player = m_PlayerObj.transform;
        m_cameraflow.InitFlowObj(m_player);
    }
    public void RemovePlayerObj()
    {
      
    }
    /// <summary>
    /// Spawns eight rivals with player indices 1 to 8, one at each rival spawn point. The list is
    /// cleared without destroying the old objects; clearGame removes those.
    /// </summary>
    public void addRoleObj()
    {
        m_computerplayer.Clear();
        for (int i = 0; i < 8; i++)
        {
            GameObject roleObj = Instantiate(ResourcesLoad.Load("Prefab/playerobj")) as GameObject;
            roleObj.transform.SetParent(m_playerBg);          
            roleObj.transform.localScale = Vector3.one;
            roleObj.transform.position = m_CityView.m_cupmInitPos[i].position;
            roleObj.GetComponent<PlayerView>().m_playerInd = (i + 1);
            roleObj.GetComponent<PlayerView>().m_playerColorInd = (i + 1);
            m_computerplayer.Add(roleObj.transform);
            // Each rival marker starts at a count of 1, matching initGame.
            m_comPlayerLogoView[i].setNum(1);
        }
    }
    /// <summary>
    /// Player index that holds the power-up, or -1 when none is active; Update resets it at expiry.
    /// </summary>
    public int SpeedUpInd = -1;
    public int ChaoticInd= -1;
    public Image m_ChaoticItem;
    public Image m_SpeedUpItem;
    public SkeletonAnimation m_ChaoticAnim;
    public SkeletonAnimation m_SpeedUpAnim;
    private float SpeedUpTime = 0.0f;
    private float ChaoticTime = 0.0f;
    /// <summary>
    /// Starts or restarts a 6 second speed-up for player ind. The index is stored before
    /// setVelocity runs, and the icon and animation appear only when the human (index 0) picked it
    /// up.
    /// </summary>
    public void SpeedUpItem(int ind)
    {
        SpeedUpTime = 6.0f;//加速6秒
        SpeedUpInd = ind;
        if (ind == 0)
        {
            m_SpeedUpItem.gameObject.SetActive(true);
            m_SpeedUpAnim.gameObject.SetActive(true);
            m_player.GetComponent<PlayerView>().setVelocity(m_player.GetComponent<Rigidbody>().velocity);
        }
    }
    /// <summary>
    /// Starts a 4 second confusion effect. Its icon shows when another player triggered it; when
    /// the human triggered it, the player's velocity is applied again instead.
    /// </summary>
    public void ChaoticItem(int ind)
    {
        ChaoticTime = 4.0f;//混乱4秒
        ChaoticInd = ind;
        if (ind != 0)
        {
            m_ChaoticItem.gameObject.SetActive(true);
            m_ChaoticAnim.gameObject.SetActive(true);
        }
        else
        {
            m_player.GetComponent<PlayerView>().setVelocity(m_player.GetComponent<Rigidbody>().velocity);
        }
    }
    private int RandItemTime=0;
    /// <summary>
    /// Screen position where the current drag began, set by onTouchEnter.
    /// </summary>
    private Vector3 m_touchSPos = new Vector3();
    public  bool m_isRun = false;
    public Text m_KillNameTxt;
    public Text m_timeTxt;
    public Text m_lastTimeTxt;
    public Text m_killNumTxt;
    /// <summary>
    /// Called when the human defeats rival ind: adds one to the kill count and shows the victim's
    /// name, plus a tip tinted with the 1-based colour colorId.
    /// </summary>
    public void killComp(int ind, int colorId)
    {
        Util.Singleton<GameManager>.Instance.m_killNum += 1;
        m_killNumTxt.text = "击杀:" + Util.Singleton<GameManager>.Instance.m_killNum;
        m_KillNameTxt.text = m_computerplayerName[ind];
        showKillCompu(ind, colorId);
    }
    /// <summary>
    /// Called when player ind defeats the human: stops the clock and shows the fail view with the
    /// 1-based position of ind in the current ranking, or 1 if ind is not found.
    /// </summary>
    public void killByComp(int ind, int colorId)
    {
        CancelInvoke("loopTimes");
        m_isRun = false;
        int rankInd = 1;
        for (int i = 0; i < m_playersort.Length; i++)
        {
            if (m_playersort[i] == ind)
            {
                rankInd = i + 1;
                break;
            }
        }
        m_fialView.show(rankInd, m_computerplayerName[ind], colorId);
    }
    void removeAllChild(Transform tran)
    {

        // The count is read once and every index stays valid, because Destroy takes effect only at
        // the end of the frame and the children stay in place during the loop.
        int childCount = tran.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (tran.GetChild(i) != null)
                Destroy(tran.GetChild(i).gameObject); 
        }

    }
    private void showLastTime()
    {
        Invoke("showLastTimeEnd", 5f);
        m_lastViewBg.gameObject.SetActive(true);
    }

    private void showLastTimeEnd()
    {
        m_lastViewBg.gameObject.SetActive(false);
    }
    /// <summary>
    /// Opens the kill tip for 5 seconds and tints the name with the 1-based colour colorId.
    /// </summary>
    private void showKillCompu(int ind,int colorId)
    {
        Invoke("showKillCompuEnd", 5f);
        m_KillTipBg.gameObject.SetActive(true);
        m_KillTipBg.Find("name").GetComponent<Text>().color = AppConst.g_colors[colorId - 1];
    }

    private void showKillCompuEnd()
    {
        m_KillTipBg.gameObject.SetActive(false);
    }
    /// <summary>
    /// Keeps an edge marker for each rival that has started running but is off screen; the marker
    /// hides when the rival is on screen or not yet running.
    /// </summary>
    void FixedUpdate()
    {
        if (m_isRun)
        {
            for (int i = 0; i < m_computerplayer.Count; i++)
            {
                if (!m_computerplayer[i].GetComponent<PlayerView>().m_isStartRun)
                {
                    m_comPlayerLogoView[i].gameObject.SetActive(false);
                }
                else
                {
                    // Screen pixels are compared directly with m_width and m_height, so the canvas
                    // units measured in Start are taken to match the screen pixels.
                    var screenPos = Camera.main.WorldToScreenPoint(m_computerplayer[i].position);                   
                    var centredPos = screenPos + m_offset;
               
                    // The marker is held 100 units in from the crossed edge, and its other axis is
                    // clamped the same way at the corners. Example: width 1080, height 1920, rival
                    // at (-50, 2000) gives (100, 1820), then + offset (-540, -960) gives a
                    // localPosition of (-440, 860).
                    if (screenPos.x <0)
                    {
                        m_comPlayerLogoView[i].gameObject.SetActive(true);
                        if (screenPos.y<0)
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(100, 100, 0)+ m_offset;
                        }
                        else if (screenPos.y > m_height)
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(100, m_height - 100, 0) + m_offset;
                        }
                        else
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(100, screenPos.y, 0) + m_offset;
                        }
                        // setDirection receives the rival's unclamped position in centred space, not the
                        // clamped marker position.
                        m_comPlayerLogoView[i].setDirection(centredPos);
                    }
                    else if (screenPos.x > m_width)
                    {
                        m_comPlayerLogoView[i].gameObject.SetActive(true);
                        if (screenPos.y < 0)
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(m_width-100, 100, 0) + m_offset;
                        }
                        else if (screenPos.y > m_height)
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(m_width - 100, m_height - 100, 0) + m_offset;
                        }
                        else
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(m_width - 100, screenPos.y, 0) + m_offset;
                        }
                        m_comPlayerLogoView[i].setDirection(centredPos);
                    }
                    else if (screenPos.y<0)
                    {
                        m_comPlayerLogoView[i].gameObject.SetActive(true);
                        if (screenPos.x < 0)
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(100, 100, 0) + m_offset;
                        }
                        else if (screenPos.x > m_width)
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(m_width - 100, 100, 0) + m_offset;
                        }
                        else
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(screenPos.x, 100, 0) + m_offset;
                        }
                        m_comPlayerLogoView[i].setDirection(centredPos);
                    }
                    else if (screenPos.y > m_height)
                    {
                        m_comPlayerLogoView[i].gameObject.SetActive(true);
                        if (screenPos.x < 0)
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(100, m_height - 100, 0) + m_offset;
                        }
                        else if (screenPos.x > m_width)
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(m_width - 100, m_height - 100, 0) + m_offset;
                        }
                        else
                        {
                            m_comPlayerLogoView[i].transform.localPosition = new Vector3(screenPos.x, m_height - 100, 0) + m_offset;
                        }
                        m_comPlayerLogoView[i].setDirection(centredPos);
                    }
                    else
                    {
                       m_comPlayerLogoView[i].gameObject.SetActive(false);
                    } 
                }
            }
        }
    }
    /// <summary>
    /// Records where a press starts; onTouchMove measures every drag against this point.
    /// </summary>
    public void onTouchEnter()
    {
        m_touchSPos=Input.mousePosition;
    }
    public void onTouchMove()
    {
        Vector3 drag = Input.mousePosition - m_touchSPos;
      
        // Drags of 10 pixels or less (squared length of 100 or less) are ignored.
        if (drag.x * drag.x + drag.y * drag.y <= 100)
        {
            return;
        }
        // The speed of 6 is split by the squared share of each axis, so |vx| + |vz| = 6, while the
        // vector length runs from about 4.24 on a diagonal up to 6 along an axis. Example: drag
        // (30, 40) gives 2.16 on x and 3.84 on z. Screen y maps to world z.
        float xSpeed = ( drag.x * drag.x / (drag.x * drag.x + drag.y * drag.y)) * 6;
        float zSpeed = (drag.y * drag.y / (drag.x * drag.x + drag.y * drag.y)) * 6;
        float xInd=1;
        float zInd = 1;
        if (drag.x < 0)
        {
            xInd = -1;
        }
        if (drag.y < 0)
        {
            zInd = -1;
        }
        m_player.GetComponent<PlayerView>().setVelocity(new Vector3(xSpeed*xInd, 0, zSpeed*zInd));

    }
    public void onTouchExit()
    {

    }
    /// <summary>
    /// True only when player st's catch count is strictly larger than endInd's; equal counts can't
    /// catch each other.
    /// </summary>
    public bool canCatch(int st ,int endInd)
    {
        bool isCan = false;
        if (m_catchNum[st] > m_catchNum[endInd])
        {
            isCan = true;
        }
        return isCan;
    }
    /// <summary>
    /// A player can be killed only when its count is 1 or less.
    /// </summary>
    public bool canKill(int ind)
    {
        bool isCan = false;
        if (m_catchNum[ind] <= 1)
        {
            isCan = true;
        }
        return isCan;
    }
    /// <summary>
    /// Adds num to player ind's count, updates that player's display, re-sorts the ranking and
    /// redraws the top three in the players' colours.
    /// </summary>
    public void addCatch(int ind,int num)
    {
        m_catchNum[ind] = m_catchNum[ind] + num;
        if (ind == 0)
        {          
            // The human's catches also vibrate the device for 50 through the Android controls.
            ControlsBase<AndroidControl>.Instance.PlayShock(50);
            // The camera range grows by 3 only when the count lands exactly on 30, 60, 90, 120 or
            // 150, so an increase that jumps past one of these values skips that step.
            if (m_catchNum[0] == 30)
            {
                m_cameraflow.moveOffsetMax += 3;
            }
            else if (m_catchNum[0] == 60)
            {
                m_cameraflow.moveOffsetMax += 3;
            }
            else if (m_catchNum[0] == 90)
            {
                m_cameraflow.moveOffsetMax += 3;
            }
            else if (m_catchNum[0] == 120)
            {
                m_cameraflow.moveOffsetMax += 3;
            }
            else if (m_catchNum[0] == 150)
            {
                m_cameraflow.moveOffsetMax += 3;
            }
            m_player.GetComponent<PlayerView>().showNum(m_catchNum[ind]);
        }
        else
        {
            // Rival player index ind maps to list position ind - 1 for its marker and object.
            m_comPlayerLogoView[ind - 1].setNum(m_catchNum[ind]);
            m_computerplayer[ind - 1].GetComponent<PlayerView>().showNum(m_catchNum[ind]);
        }
        sortList();
        // The top three player indices after the sort; index 0 takes the user's colour and a rival
        // takes its assigned colour. AppConst.g_colors is 1-based, so colour c reads entry c - 1.
        int rankInd1 = m_playersort[0];
        int rankInd2 = m_playersort[1];
        int rankInd3 = m_playersort[2];
        m_topName1.text = m_computerplayerName[rankInd1];
        m_topNum1.text = "x" + m_catchNum[rankInd1];
        if (rankInd1 == 0)
        {
            m_topName1.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topNum1.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topLogo1.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
        }
        else
        {
            int colorInd = m_computerplayer[rankInd1 - 1].GetComponent<PlayerView>().m_playerColorInd;
            m_topName1.color = AppConst.g_colors[colorInd - 1];
            m_topNum1.color = AppConst.g_colors[colorInd - 1];
            m_topLogo1.color = AppConst.g_colors[colorInd - 1];
        }
        m_topName2.text = m_computerplayerName[rankInd2];
        m_topNum2.text = "x" + m_catchNum[rankInd2];
        if (rankInd2 == 0)
        {
            m_topName2.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topNum2.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topLogo2.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
        }
        else
        {
            int colorInd = m_computerplayer[rankInd2-1].GetComponent<PlayerView>().m_playerColorInd;
            m_topName2.color = AppConst.g_colors[colorInd - 1];
            m_topNum2.color = AppConst.g_colors[colorInd - 1];
            m_topLogo2.color = AppConst.g_colors[colorInd - 1];
        }
        m_topName3.text = m_computerplayerName[rankInd3];
        m_topNum3.text = "x" + m_catchNum[rankInd3];
        if (rankInd3 == 0)
        {
            m_topName3.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topNum3.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
            m_topLogo3.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserColorInd - 1];
        }
        else
        {
            int colorInd = m_computerplayer[rankInd3 - 1].GetComponent<PlayerView>().m_playerColorInd;
            m_topName3.color = AppConst.g_colors[colorInd - 1];
            m_topNum3.color = AppConst.g_colors[colorInd - 1];
            m_topLogo3.color = AppConst.g_colors[colorInd - 1];
        }
    }
}
