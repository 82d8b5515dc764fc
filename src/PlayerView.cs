/*
 * Drives one runner's model and movement. changeColor loads a role model and colour texture and
 * must run before the animation calls, which use m_Animation. Once startRun sets the running flag,
 * FixedUpdate steers every runner except index 0. delMovePath takes the next node from m_movePath,
 * which is refilled from the city view when it is empty, and turns the offset to that node into a
 * velocity. setVelocity then applies the chaos and speed-up effects and turns the model to face
 * the final motion.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;

public class PlayerView : MonoBehaviour
{
	public int m_playerColorInd = 3;
	public Transform m_viewObj;
	public Transform m_showTxt;
	public int m_playerInd;
	List<ComputerView> m_comLists;
	public Animation m_Animation;
	public List<AStarNode> m_movePath;
	public bool m_isStartRun;
	public Transform m_leida;
	public TextMesh m_numtext;
	public SpriteRenderer m_numBg1;
	public SpriteRenderer m_numBg2;
	public int m_jianceNum;
	public GameObject m_Crown;
	
	public GameObject m_Model;
	public GameObject m_Chaotic;
	public GameObject m_SpeedUp;

	void Start()
	{
		// Both lists are created here rather than at declaration, so they are only usable after
		// Start.
		m_comLists = new List<ComputerView>();
		m_movePath = new List<AStarNode>();

		m_jianceNum = 0;
	}

	public void changeColor(int roleInd, int colorInd)
	{
		if (m_Model != null) {
			Destroy(m_Model);
			m_Model = null;
		}
		// The old model is destroyed first so only one copy stays parented under this transform.
		// The path uses roleInd directly, so roleInd 2 gives "Role_Model/02".
		m_Model = Instantiate(ResourcesLoad.Load<GameObject>("Role_Model/0"+roleInd+"/Role_Mode"));
		m_viewObj = m_Model.transform.Find("Role_Mode");
		m_Model.transform.SetParent(transform, false);
		m_Animation = m_Model.GetComponent<Animation>();
		m_playerColorInd = colorInd;
		// colorInd is padded to two digits, so 3 selects "Tex_Role_03".
		m_viewObj.GetComponent<SkinnedMeshRenderer>().material.mainTexture = ResourcesLoad.Load<Texture>("Role_Model/0"+roleInd+"/Tex_Role/Tex_Role_"+string.Format("{0:D2}", colorInd));

		// colorInd is 1-based here: colorInd 1 reads g_colors[0].
		m_numBg1.color = AppConst.g_colors[colorInd - 1];
		m_numBg2.color = AppConst.g_colors[colorInd - 1];
		if(MainMenu.m_MainMenu.m_IsShowShop)
			MainMenu.m_MainMenu.m_gameView.m_player.localRotation = Quaternion.Euler(new Vector3(0, 170, 0));
	}

	public void showNum(int num)
	{
		m_numtext.text = num+"";
	}

	public void startRun()
	{
		m_isStartRun = true;
		// The radar tag and layer are keyed by player index, so player 2 gets "leida2" and layer
		// 16.
		m_leida.tag = "leida"+m_playerInd;
		m_leida.gameObject.layer = 14 + m_playerInd;
		doRun();
	}

	/// <summary>
	/// Unlike doStop, this also deactivates the object.
	/// </summary>
	public void doKill()
	{
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		gameObject.SetActive(false);
		m_isStartRun = false;
	}

	public void doStop()
	{
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		m_isStartRun = false;

	}

	public void addCom(ComputerView computer)
	{
		// A computer is added only once, even if reported again.
		if(!m_comLists.Contains(computer))
			m_comLists.Add(computer);
	}

	//站立
	public void doReady()
	{
		m_Animation.CrossFade("idle");
	}

	//走
	public void doWalk()
	{
		m_Animation.CrossFade("walk");
	}

	//跑
	public void doRun()
	{
		m_Animation.CrossFade("run");
	}

	public void setVelocity(Vector3 sv)
	{
		// Once a chaos player is set, every other player's input is reversed. The reversed vector
		// also feeds setDirection, so the model faces the way it actually moves.
		if(MainGame.m_MainGame.ChaoticInd >= 0 && m_playerInd != MainGame.m_MainGame.ChaoticInd)
		{
			sv *= -1;
			m_Chaotic.SetActive(true);
		}
		else
		{
			m_Chaotic.SetActive(false);
		}
		
		if(MainGame.m_MainGame.SpeedUpInd >= 0 && m_playerInd == MainGame.m_MainGame.SpeedUpInd)
		{
			// Speed-up scales by 1.3 after any reversal, so both can stack only on non-chaos
			// players.
			sv *= 1.3f;
			m_SpeedUp.SetActive(true);
		}
		else
		{
			m_SpeedUp.SetActive(false);
		}
		// The vertical component is always dropped, keeping motion on the ground plane.
		GetComponent<Rigidbody>().velocity = new Vector3(sv.x, 0, sv.z);
		setDirection(sv);
	}

	void setDirection(Vector3 sv)
	{
		// A zero vector keeps the last facing.
		if(sv.x == 0 && sv.z == 0) return;
		if(sv.x == 0 && sv.z > 0)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, 0));
			// The text is reset to world identity every turn, so the label never rotates with the
			// body.
			m_showTxt.rotation = Quaternion.Euler(new Vector3(0f, 0, 0));
			return;
		}
		
		if(sv.x == 0 && sv.z < 0)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0));
			m_showTxt.rotation = Quaternion.Euler(new Vector3(0f, 0, 0));
			return;
		}
		
		if(sv.z == 0 && sv.x > 0)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0f, 90, 0));
			m_showTxt.rotation = Quaternion.Euler(new Vector3(0f, 0, 0));
			return;
		}
		
		if(sv.z == 0 && sv.x < 0)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0f, -90f, 0));
			m_showTxt.rotation = Quaternion.Euler(new Vector3(0f, 0, 0));
			return;
		}
		
		// Yaw is measured from +z toward +x. For example, (-1,0,1) gives 45, flipped to -45;
		// (-1,0,-1) gives -135; and (1,0,-1) gives 135.
		float angle = Mathf.Atan(sv.x/sv.z) * 180 / 3.1415926f;
		if(angle < 0)
		{
			angle = -angle;
		}
		if(sv.x < 0 && sv.z >= 0)
		{
			angle = -angle;
		}
		else if(sv.x < 0 && sv.z < 0)
		{
			angle = -180 + angle;
		}
		else if(sv.x >= 0 && sv.z < 0)
		{
			angle = 180 - angle;
		}
		transform.localRotation = Quaternion.Euler(new Vector3(0f, angle, 0));
		m_showTxt.rotation = Quaternion.Euler(new Vector3(0f, 0, 0));
	}

	void getMovePath()
	{
		m_movePath = MainMenu.m_MainMenu.m_gameView.m_CityView.getPathByPos(transform.position);
	}

	Vector3 delMovePath()
	{
		Vector3 direction = Vector3.zero;
		AStarNode cur = null;
		// When the path is empty a new path is fetched, but cur stays null, so this step returns
		// zero and motion resumes on the next FixedUpdate.
		if(m_movePath.Count > 0)
		{
			cur = m_movePath[0];
		}
		else
		{
			getMovePath();
		}

		//delete
		if(cur != null)
		{
			// The node is dropped when the position is within 0.5 of the point offset by (+1, -1)
			// from the node.
			if(transform.position.x <= cur.pos.x + 1 + 0.5f  && transform.position.x >= cur.pos.x + 1 - 0.5f && transform.position.z <= cur.pos.z - 1 + 0.5f && transform.position.z >= cur.pos.z - 1 - 0.5f)
			{
				m_movePath.Remove(cur);
			}
		}

		if(cur != null)
		{
			Vector3 curPos = transform.position;
			Vector3 delPos = curPos - cur.pos;
			// A squared distance of at most 0.5 counts as arrival, so the node is removed and no
			// velocity is given this step.
			if(delPos.x*delPos.x + delPos.z*delPos.z <= 0.5f)
			{
				m_movePath.Remove(cur);
				return direction;
			}
			// Each axis gets its share of the squared distance, scaled so the two absolute speeds
			// sum to 6. For example, delPos (3,0,4) gives 9/25*6=2.16 and 16/25*6=3.84.
			float speedX = delPos.x*delPos.x/(delPos.x*delPos.x+delPos.z*delPos.z)*6;
			float speedZ = delPos.z*delPos.z/(delPos.x*delPos.x+delPos.z*delPos.z)*6;
			int indX = 1;
			int indZ = 1;
			if(delPos.x < 0) indX = -1;
			if(delPos.z < 0) indZ = -1;
			direction = new Vector3(speedX*indX, 0, speedZ*indZ);
		}

		// delPos points from the node to the runner, so the negation heads toward the node.
		return -direction;
	}

	void FixedUpdate()
	{
		if(!m_isStartRun || m_playerInd == 0) return;
		Vector3 dv = delMovePath();
		setVelocity(dv);
	}

	void Update()
	{
	}

}
