/*
 * Shows the defeat screen: show fills the rank and killer name and shows the tip panel. After 3
 * seconds the main panel replaces it, and after 6 seconds the view hides itself and opens the
 * loading view. An ad with id "3" is requested on alternate calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailView : MonoBehaviour {
	public Transform m_tips;
	public Transform m_mainBg;
    public Text m_showInd;
    public Text m_KillName;
	int m_ind = 0;

	void Start () {
		m_mainBg.gameObject.SetActive(false);
		m_tips.gameObject.SetActive(true);
	}

    public void show(int ind,string killName, int colorId){
        m_showInd.text = "#"+ind;
        m_KillName.text = killName;
		gameObject.SetActive(true);
		m_mainBg.gameObject.SetActive(false);
		m_tips.gameObject.SetActive(true);
        // colorId is 1-based: colorId 1 selects g_colors[0].
        m_mainBg.Find("name").GetComponent<Text>().color = AppConst.g_colors[colorId-1];
        // Both timers are started by name and are not cancelled by a later show call.
        Invoke("showTipEnd", 3);
		Invoke("showEnd", 6);
		// m_ind toggles between 0 and 1, so the first call shows the ad, the second skips it, the
		// third shows it again.
		if(m_ind == 0)
		{
			m_ind = 1;
			ControlsBase<AdControl>.Instance.ShowAd("3", delegate
			{
			}, delegate
			{
			});
		}
		else
			m_ind = 0;
    }

	public void showTipEnd(){
		m_tips.gameObject.SetActive(false);
		m_mainBg.gameObject.SetActive(true);
	}

	public void showEnd(){
		gameObject.SetActive(false);
		MainMenu.m_MainMenu.m_loadView.show();
	}

	void Update () {
       
	}
}
