/*
 * While a collider tagged "Building" or "Wall" that carries a BuildingView is inside this object's
 * trigger, its MeshRenderer uses the material loaded from "Sharder/toushi"; on exit the renderer
 * gets the BuildingView's m_initMaterial back.
 */
using UnityEngine;

public class CameraView : MonoBehaviour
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

		if (collider.transform.tag.Equals("Building") || collider.transform.tag.Equals("Wall"))
		{
			BuildingView buildingView = collider.transform.GetComponent<BuildingView>();
			if (buildingView != null)
			{
				var mesh = collider.transform.GetComponent<MeshRenderer>();
				// The material is loaded again on each entry.
				mesh.material = ResourcesLoad.Load<Material>("Sharder/toushi");
			}
		}
	}


	void OnTriggerExit(Collider collider)
	{
		if (collider.transform.tag.Equals("Building") || collider.transform.tag.Equals("Wall"))
		{
			BuildingView buildingView = collider.transform.GetComponent<BuildingView>();
			if (buildingView != null)
			{
				buildingView.GetComponent<MeshRenderer>().material = buildingView.m_initMaterial;
			}
		}
	}


}
