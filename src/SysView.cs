/*
 * Settings panel with sound and vibration toggles. On start, each button's sprite is picked from
 * the saved state. Each click flips the flag in user info, swaps the sprite and calls
 * GameManager.OnPause; the sound toggle also stops or plays the background music. Closing only
 * hides the panel, which MainMenu.clickSys shows again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SysView : MonoBehaviour {
    public Image m_soundView;
    public Image m_zhendView;

    void Start () {
        if(GameManager.Instance.m_UserInfo.SoundState)
        {
            m_soundView.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/sz/yy-01");
        }
        else
        {
            m_soundView.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/sz/yy-02");
        }
        if (GameManager.Instance.m_UserInfo.ZhendState) {
            m_zhendView.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/sz/zhen01");
        } else {
            m_zhendView.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/sz/zhen02");
        }
    }

    public void clickSound () {
        if (GameManager.Instance.m_UserInfo.SoundState) {
            GameManager.Instance.m_UserInfo.SoundState = false;
            m_soundView.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/sz/yy-02");
            AudioManager.StopBGM();
            // The stop flag is raised after StopBGM and cleared before PlayBGM, so it is false
            // when PlayBGM runs.
            AudioManager.m_isStop = true;
            GameManager.Instance.OnPause();
        }
        else {
            GameManager.Instance.m_UserInfo.SoundState = true;
            m_soundView.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/sz/yy-01");
            AudioManager.m_isStop = false;
            AudioManager.PlayBGM("bgm");
            GameManager.Instance.OnPause();
        }
    }

    /// <summary>
    /// 震动开关
    /// </summary>
    public void clickZhend () {
        // Flips only the stored flag and the icon; nothing in this method triggers vibration.
        if (GameManager.Instance.m_UserInfo.ZhendState) {
            GameManager.Instance.m_UserInfo.ZhendState = false;
            m_zhendView.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/sz/zhen02");
            GameManager.Instance.OnPause();
        }
        else {
            GameManager.Instance.m_UserInfo.ZhendState = true;
            m_zhendView.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/sz/zhen01");
            GameManager.Instance.OnPause();
        }
    }

	public void clickClose()
	{
		gameObject.SetActive(false);
	}
    
    void Update () {}
}
