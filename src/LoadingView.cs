/*
 * Covers the step between rounds: enabling it clears the game view, and show keeps it up for 3
 * seconds. showEnd then restores the three MainGame backgrounds, hides itself, resets the menu and
 * loads the "MainGame" scene asynchronously.
 */
using UnityEngine;

public class LoadingView : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    public void show()
    {
        gameObject.SetActive(true);
        Invoke("showEnd", 3);
	}

	public void showEnd(){
		MainGame.m_MainGame.m_playerBg.gameObject.SetActive(true);
		MainGame.m_MainGame.m_compBg.gameObject.SetActive(true);
		MainGame.m_MainGame.m_cityBg.gameObject.SetActive(true);
		gameObject.SetActive(false);
		MainMenu.m_MainMenu.initView();
		Util.Singleton<SceneManager>.Instance.LoadSceneAsync("MainGame");
	}
	
	void OnDisable(){
	}

	void OnEnable(){
		// Runs on every activation, including the one in show, so the game is cleared before the
		// 3-second wait begins.
		MainMenu.m_MainMenu.m_gameView.clearGame();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
