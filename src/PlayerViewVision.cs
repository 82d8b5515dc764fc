/*
 * Shows Computer- and Role-tagged characters only while they are inside this trigger. Entering
 * turns on their "shadow" and "Role_Mode" children and plays walk for neutral characters and run
 * for followers. Leaving hides both children again.
 */
using UnityEngine;

public class PlayerViewVision : MonoBehaviour
{
	void Start()
	{
	
	}

	void Update()
	{
	
	}

	void OnTriggerEnter(Collider collider){
		if(collider.transform.tag.Equals("Computer"))
		{
			collider.transform.Find("shadow").gameObject.SetActive(true);
			collider.transform.Find("Role_Mode").gameObject.SetActive(true);
			collider.transform.Find("Role_Mode").GetComponent<Animation>().CrossFade("walk");
		}
		if(collider.transform.tag.Equals("Role"))
		{
			collider.transform.Find("shadow").gameObject.SetActive(true);
			collider.transform.Find("Role_Mode").gameObject.SetActive(true);
			collider.transform.Find("Role_Mode").GetComponent<Animation>().CrossFade("run");
		}
	}
	void OnTriggerExit(Collider collider){
		if(collider.transform.tag.Equals("Computer") || collider.transform.tag.Equals("Role"))
		{
			collider.transform.Find("shadow").gameObject.SetActive(false);
			collider.transform.Find("Role_Mode").gameObject.SetActive(false);
		}
	}
	
}
