using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the pathfinding grid for a city. In Start, addBuildObj runs first because InitMapData
/// tests against the BoxColliders it adds. Building and wall children that have a MeshRenderer get
/// mesh and trigger box colliders on layer 8, and only buildings are collected in m_builds.
/// InitMapData then samples the area of this object's own BoxCollider at mapUnitSize steps. It
/// marks each point walkable or blocked in an AStarMAP, places a marker prefab at each point, and
/// wraps the map in mAStarController.
/// </summary>
public class ReDataCityView : MonoBehaviour {
	public List<Transform> m_builds = new List<Transform>();
	public List<AStarNode> m_EmpPos = new List<AStarNode>();
	public Transform[,] m_list;
	public AStarNode m_star;
	public AStarController mAStarController;

	void Start () {
		addBuildObj();
		InitMapData();
	}
	
	void addBuildObj()
	{
		Transform[] children =  GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{
			if (child.gameObject.tag.Equals("Building"))
			{
				if (child.GetComponent<MeshRenderer>() != null)
				{
					child.gameObject.AddComponent<MeshCollider>();
					child.gameObject.AddComponent<BuildingView>();
					child.gameObject.AddComponent<BoxCollider>();
					child.gameObject.GetComponent<BoxCollider>().isTrigger = true;
					child.gameObject.layer = 8;
					m_builds.Add(child);
				}
			}
			else if (child.gameObject.tag.Equals("Wall"))
			{
				if (child.GetComponent<MeshRenderer>() != null)
				{
					child.gameObject.AddComponent<MeshCollider>();
					child.gameObject.AddComponent<BoxCollider>();
					child.gameObject.GetComponent<BoxCollider>().isTrigger = true;
					child.gameObject.layer = 8;
				}
			}
		}
	}

	public void InitMapData()
	{	
		BoxCollider boxCollider = transform.GetComponent<BoxCollider>();
		float minX = boxCollider.bounds.min.x;
		float minZ = boxCollider.bounds.min.z;
		float allLengthX = boxCollider.bounds.size.x;
		float allLengthZ = boxCollider.bounds.size.z;

		Vector3 size = AppConst.mapUnitSize;
		// Counts are truncated: a width of 101 with unit 2 gives 50.
		int countX = (int)(allLengthX / size.x);
		int countZ = (int)(allLengthZ / size.z);

		AStarMAP map = new AStarMAP(countX, countZ, new Vector3(minX, 0, minZ), new Vector3(allLengthX, 0, allLengthZ), size);
		m_list = new Transform[countZ, countX];
		
		// Both loops include the end value, so a count of 50 visits 51 points, 0 through 50.
		for(int z = 0; z <= countZ; ++z)
		{
			for(int x = 0; x <= countX; ++x)
			{
				// corner is at minX + x*size.x, not at a cell centre.
				Vector3 corner = new Vector3(minX + size.x * x, 0 , minZ + size.z * z);
				Bounds testBounds = new Bounds(corner, size);
				bool isBlock = false;

				for(int j = 0; j < m_builds.Count; ++j)
				{
					// Only buildings are tested, so walls never block a grid point.
					bool isInclude = m_builds[j].GetComponent<BoxCollider>().bounds.Intersects(testBounds);
					if(isInclude)
					{
						isBlock = true;
					}
				}
				// Edge points are always blocked, enclosing the walkable area.
				if(isBlock || (z == 0 || x == 0 || x == countX || z == countZ))
				{
					GameObject go = Instantiate(ResourcesLoad.Load("Prefab/flog1")) as GameObject;
					go.transform.SetParent(transform);
					go.transform.localScale = Vector3.one*2;
					go.transform.position = corner;

					AStarNode node = new AStarNode(true, corner, x, z);
					map.setNode(node, x, z);
				}
				else
				{
					GameObject go = Instantiate(ResourcesLoad.Load("Prefab/flog0")) as GameObject;
					go.transform.SetParent(transform);
					go.transform.localScale = Vector3.one*2;
					go.transform.position = corner;
					
					AStarNode node = new AStarNode(false, corner, x, z);
					map.setNode(node, x, z);
					// Only walkable nodes are collected in m_EmpPos.
					m_EmpPos.Add(node);
				}
			}
		}

		this.mAStarController = new AStarController(map);
	}

	void Update () {
	}
}
