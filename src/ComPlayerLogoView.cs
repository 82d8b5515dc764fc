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
    /// dir is a movement vector. Straight-axis cases return early, which keeps Atan(x / z) from
    /// dividing by zero.
    /// </summary>
    public void setDirection(Vector3 dir)
    {
        if (dir.x == 0 && dir.z == 0) //速度为0代表不移动
            return;
        if (dir.x == 0 && dir.z > 0) {
            m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            return;
        }
        if (dir.x == 0 && dir.z < 0)
        {
            m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            return;
        }
        if (dir.z == 0 && dir.x > 0)
        {
            m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
            return;
        }
        if (dir.z == 0 && dir.x < 0)
        {
            m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
            return;
        }
        // Angle from the z axis in degrees, e.g. (1, 0, 1) gives 45.
        var angle = Mathf.Atan (dir.x / dir.z) * 180 / Mathf.PI;

        if (angle < 0) {
            angle = -angle;
        }

        // Folds the absolute angle into the right quadrant. (1, 0, 1) ends in the last branch as
        // -45, and (-1, 0, -1) becomes 135.
        if (dir.x < 0 && dir.z >= 0)
        {
            // The positive angle stands as it is.
        }
        else if (dir.x < 0 && dir.z < 0)
        {
            angle = 180 - angle;
        }
        else if (dir.x >= 0 && dir.z < 0)
        {
            angle = -180 + angle;
        }
        else {
            angle = -angle;
        }
               
        m_rota.localRotation = Quaternion.Euler (new Vector3 (0, 0, angle));
    }

    public void setNum(int num)
    {
        m_num.text = num + string.Empty;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
