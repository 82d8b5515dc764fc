using UnityEngine;
using UnityEngine.UI;
public class ComPlayerLogoView: MonoBehaviour {
    public Image m_bg;
    public Image m_jt;
    public Transform m_rota;
    public Text m_num;
	// Use this for initialization
	void Start () {
        this.setNum(1);
    }
    /// <summary>
    /// ind is 1-based: 1 selects g_colors[0].
    /// </summary>
    public void setColor(int ind)
    {
        m_bg.color = AppConst.g_colors[ind-1];
        m_jt.color = AppConst.g_colors[ind-1];
    }

    public string m_name;
    /// <summary>
    /// jd is a movement vector. Straight-axis cases return early, which keeps Atan(x / z) from
    /// dividing by zero.
    /// </summary>
    public void setJd(Vector3 jd)
    {
        if (jd.x == 0 && jd.z == 0) //速度为0代表不移动
            return;
        if (jd.x == 0 && jd.z > 0) {
            m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            return;
        }
        if (jd.x == 0 && jd.z < 0)
        {
            m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            return;
        }
        if (jd.z == 0 && jd.x > 0)
        {
            m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
            return;
        }
        if (jd.z == 0 && jd.x < 0)
        {
            m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
            return;
        }
        // Angle from the z axis in degrees, e.g. (1, 0, 1) gives 45.
        var na = Mathf.Atan (jd.x / jd.z) * 180 / 3.1415927f;

        if (na < 0) {
            na = -na;
        }

        // Folds the absolute angle into the right quadrant. (1, 0, 1) ends in the last branch as
        // -45, and (-1, 0, -1) becomes 135.
        if (jd.x < 0 && jd.z >= 0)
        {
            na = na;
        }
        else if (jd.x < 0 && jd.z < 0)
        {
            na = 180 - na;
        }
        else if (jd.x >= 0 && jd.z < 0)
        {
            na = -180 + na;
        }
        else {
            na = -na;
        }
               
        m_rota.localRotation = Quaternion.Euler (new Vector3 (0, 0, na));
    }

    public void setNum(int num)
    {
        m_num.text = num + string.Empty;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
