/*
 * Reveals nearby scenery: a collider tagged "Building" or "Tree" gets its MeshRenderer enabled
 * when it enters this object's trigger and disabled when it leaves, and its tag is logged both
 * times.
 */
using UnityEngine;

public class BuildVisionView : MonoBehaviour
{

	// Use this for initialization
	void Start()

	{

	}
	
	// Update is called once per frame
	void Update()

	{

	}

	void OnTriggerEnter(Collider collider)

	{

		if (collider.transform.tag.Equals("Building"))

		{

			collider.transform.GetComponent<MeshRenderer>().enabled = true;

			Debug.Log(collider.transform.tag);

		}
		if (collider.transform.tag.Equals("Tree"))

		{

			collider.transform.GetComponent<MeshRenderer>().enabled = true;

			Debug.Log(collider.transform.tag);

		}
	}



	/// <summary>
	/// Mirrors OnTriggerEnter, so such a mesh stays visible only while inside the trigger.
	/// </summary>
	void OnTriggerExit(Collider collider)

	{
		if (collider.transform.tag.Equals("Building"))

		{

			collider.transform.GetComponent<MeshRenderer>().enabled = false;

			Debug.Log(collider.transform.tag);

		}

		if (collider.transform.tag.Equals("Tree"))

		{
			collider.transform.GetComponent<MeshRenderer>().enabled = false;

			Debug.Log(collider.transform.tag);

		}
	}



}
