/*
 * Drives a non-player character that either trails the transform in m_flowObj or walks along a
 * list of AStarNode entries fetched from the city view. Start sets up the path list and schedules
 * changeV every 0.3 seconds after a 1 second delay. It also applies the default texture and starts
 * the walk animation. changeV is the steering step: with m_flowObj set it steers toward that
 * object, otherwise delMovePath consumes path nodes and setVelocity applies a possible speed
 * boost. changeColor swaps the texture or the whole model and retags m_jiance so its tag and layer
 * follow the color index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComputerView : MonoBehaviour {
    public Transform m_flowObj;
    public Transform m_viewObj;
    public Animation m_Animation;
    public List<AStarNode> m_movePath;
    public bool m_isStartRun;
    public Rigidbody m_body;
    public Transform m_jiance;
    public Transform m_effect;
    public GameObject m_Model;

    void Start(){
        m_movePath = new List<AStarNode>();

        addComputer();
        // changeV is scheduled by name, so renaming it silently stops steering; movement is
        // updated at this 0.3 second rate because FixedUpdate and Update are empty.
        InvokeRepeating("changeV", 1f, 0.3f);
        m_isStartRun = true;
        changeColor(0);
        doWalk();
    }

    public void showEffect(){
        // The effect is shown only while the animation component is active and enabled, but
        // showEffectEnd hides it after 2 seconds either way.
        if(m_Animation.isActiveAndEnabled){
            m_effect.gameObject.SetActive(true);
        }
        Invoke("showEffectEnd",2f);

        // The followed object must carry a PlayerView; its counter is raised only while it is at
        // most 8, so once it passes 8 later calls disable m_jiance instead.
        if(m_flowObj.GetComponent<PlayerView>().m_jianceNum <= 8){
            m_flowObj.GetComponent<PlayerView>().m_jianceNum++;
            m_jiance.gameObject.SetActive(true);
        }else{
            m_jiance.gameObject.SetActive(false);
        }
    }

    void showEffectEnd(){
        m_effect.gameObject.SetActive(false);
    }

    public void changeColor(int ind){
        // Index 0 keeps the current model and sets the NPC texture; any other index destroys a
        // previously spawned model and instantiates the user's role model, with the role index
        // padded to two digits (3 becomes "03").
        if(ind == 0){
            m_viewObj.GetComponent<SkinnedMeshRenderer>().material.mainTexture = ResourcesLoad.Load<Texture>("Role_Model/Tex_NPC/"+"Tex_NPC_03");
        }else{
            if(m_Model!=null){
                Destroy(m_Model);
				m_Model = null;
            }
			m_Model = Instantiate(ResourcesLoad.Load<GameObject>("Role_Model/"+string.Format("{0:D2}",Util.Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd) + "/"+"Role_Mode"));
			m_Model.name = "Role_Mode";
			// m_viewObj and m_Animation are rebound to the new model, so later texture and
			// animation calls act on it.
			m_viewObj = m_Model.transform.Find ("Role_Mode");
			m_Model.transform.SetParent(transform, false);

			m_Animation = m_Model.GetComponent<Animation> ();
        	// The texture file suffix is ind padded to two digits, e.g. ind 2 loads "Tex_Role_02".
        	m_viewObj.GetComponent<SkinnedMeshRenderer>().material.mainTexture = ResourcesLoad.Load<Texture>("Role_Model/0"+Util.Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd+"/"+"Tex_Role"+"/"+"Tex_Role_"+string.Format("{0:D2}",ind));
        }
        // Tag and layer follow the index, e.g. ind 2 gives tag "leida2" and layer 16; the tag must
        // exist in the project and 14 + ind must stay within Unity's 32 layers.
        m_jiance.tag = "leida"+ind;
        m_jiance.gameObject.layer = 14 + ind;
    }

    void changeFx(){
        m_movePath.Clear();
    }

    public void doReady(){
        m_Animation.CrossFade("idle");
    }
    
    public void doWalk(){
        m_Animation.CrossFade("walk");
    }

    public void doRun(){
        m_Animation.CrossFade("run");
    }

    void isView(){
        
    }
    public void setVelocity(Vector3 sv){
        // The 1.3 boost applies only when m_jiance's player index equals MainGame's SpeedUpInd; a
        // negative SpeedUpInd means no boost.
        if(m_jiance != null && m_jiance.GetComponent<PlayerViewJiance>().m_player != null && MainGame.m_MainGame.SpeedUpInd >= 0 && m_jiance.GetComponent<PlayerViewJiance>().m_player.m_playerInd == MainGame.m_MainGame.SpeedUpInd)
        {
            sv *= 1.3f;
        }

        // Vertical velocity is always zeroed, so movement stays in the XZ plane.
        m_body.velocity = new Vector3(sv.x, 0, sv.z);
        setDirection(sv);
    }

    /// <summary>
    /// Yaw convention: +z faces 0, +x 90, -z 180, -x -90 degrees; the axis cases are handled first
    /// so the atan below never divides by a zero z.
    /// </summary>
    void setDirection(Vector3 sv){
        if(sv.x == 0 && sv.z == 0){
            return;
        }
        if(sv.x == 0 && sv.z >0){
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            return;
        }
        if(sv.x == 0 && sv.z <0){
            transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            return;
        }
        if(sv.z == 0 && sv.x >0){
            transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
            return;
        }
        if(sv.z == 0 && sv.x <0){
            transform.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
            return;
        }

        // The absolute angle is mapped into its quadrant, e.g. sv (-1, 0, -1): atan(1) gives 45,
        // third quadrant gives -180 + 45 = -135.
        float angle = Mathf.Atan(sv.x/sv.z) * 180/Mathf.PI;
        if(angle < 0){
            angle = -angle;
        }
        if(sv.x < 0 && sv.z >=0){
            angle = -angle;
        }else if(sv.x <0 && sv.z <0){
            angle = -180 + angle;
        }else if(sv.x >= 0 && sv.z <0){
            angle = 180 - angle;
        }
        transform.localRotation = Quaternion.Euler(new Vector3(0, angle, 0));
    }

	void getMovePath(){
		m_movePath = MainMenu.m_MainMenu.m_gameView.m_CityView.getPathByPos(transform.position);
	}

	/// <summary>
	/// Requests the path one frame later instead of immediately.
	/// </summary>
	IEnumerator acallBack(){
		yield return null;
		m_movePath = MainMenu.m_MainMenu.m_gameView.m_CityView.getPathByPos(this.transform.position);
	}

	/// <summary>
	/// Returns a velocity toward the first path node; with an empty list it requests a new path and
	/// returns the body's current velocity unchanged.
	/// </summary>
	Vector3 delMovePath(){
		Vector3 startVelocity = m_body.velocity;
		AStarNode node = null;
		if(m_movePath.Count>0){
            node = m_movePath[0];
        }else{
			getMovePath();
			return startVelocity;
        }
		if(node!=null){
			// A node is dropped when the character is within 0.5 of the point offset by +1 in x
			// and -1 in z, but this call still steers using it.
			if(transform.position.x <= node.pos.x + 1 + 0.5f){
				if(transform.position.x >= node.pos.x + 1 - 0.5f){
					if(transform.position.z <= node.pos.z - 1 + 0.5f){
						if(transform.position.z >= node.pos.z - 1 - 0.5f){
							m_movePath.Remove(node);
						}
					}
				}
			}
		}
		if(node != null){
			Vector3 pos = transform.position;
			Vector3 sv = pos - node.pos;
			// Within squared distance 0.5 of the node it is removed and the current velocity is
			// kept.
			if(sv.x*sv.x + sv.z*sv.z <= 0.5f){
				m_movePath.Remove(node);
				return startVelocity;
			}
			// Each axis gets its squared share of the distance, scaled so the two shares sum to 2,
			// e.g. sv (3, 0, 4) gives 0.72 and 1.28.
			float rate_x = (sv.x*sv.x)/((sv.x*sv.x)+(sv.z*sv.z));
			float rate_z = (sv.z*sv.z)/((sv.x*sv.x)+(sv.z*sv.z));
			rate_x *= 2;
			rate_z *= 2;
			int sign_x = 1;
			int sign_z = 1;
			if(sv.x<0){
				sign_x = -1;
			}
			if(sv.z<0){
				sign_z = -1;
			}

			startVelocity = new Vector3(rate_x*sign_x, 0, rate_z*sign_z);
		}
		// sv points from the node to the character, so it is negated to head toward the node.
		return -startVelocity;
	}

    void FixedUpdate () {
        
    }

    void changeV(){
        if(m_flowObj != null){
            Vector3 flowV = m_flowObj.position;
            Vector3 sv = flowV - transform.position;
            setDirection(sv);
            // Within squared distance 2 the character stops; at 1200 or more (about 34.6 units) it
            // jumps straight to the followed object.
            if(sv.x*sv.x + sv.z*sv.z <= 2){
                gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                return;
            }
            if(sv.x*sv.x + sv.z*sv.z >= 1200){
				transform.position = m_flowObj.position;
				return;
			}
            // Same split as in delMovePath but summing to 6, e.g. sv (3, 0, 4) gives velocity
            // (2.16, 0, 3.84).
            float rate_x = (sv.x*sv.x)/((sv.x*sv.x)+(sv.z*sv.z));
            float rate_z = (sv.z*sv.z)/((sv.x*sv.x)+(sv.z*sv.z));
            rate_x *= 6;
            rate_z *= 6;

            int sign_x = 1;
            int sign_z = 1;
            if(sv.x<0){
                sign_x = -1;
            }
            if(sv.z<0){
                sign_z = -1;
            }
            
            // Velocity is set directly here, so setVelocity's speed boost does not apply while
            // following.
            gameObject.GetComponent<Rigidbody>().velocity = new Vector3(rate_x*sign_x,0,rate_z*sign_z);

        }else{
			// Path following starts only once Start has set m_isStartRun.
			if(!m_isStartRun || m_flowObj != null){
				return;
			}
            Vector3 sv = delMovePath();
            setVelocity(sv);
        }
    }

    void Update () {
		
	}

    //添加电脑
    public void addComputer(){
    }
}
