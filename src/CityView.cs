/*
 * Builds a walkability grid over the city map and spawns objects on its open cells. initData first
 * runs initBuild, which adds colliders and BuildingView to tagged children once and collects the
 * Building and Tree transforms in m_builds. Each grid cell is then blocked if its bounds meet any
 * collected BoxCollider or it lies on the map border; open cells fill m_EmpPos and m_InitPos. An
 * AStarController is built over the finished map, then 100 roles are spawned. getPathByPos later
 * routes from a given point to a random open cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CityView : MonoBehaviour
{


    public Transform m_userInitPos;
    public Transform[] m_cupmInitPos;
    public int m_loopTimes;

    List<Transform> m_builds = new List<Transform>();
    List<AStarNode> m_EmpPos = new List<AStarNode>();
    List<AStarNode> m_InitPos = new List<AStarNode>();
    List<AStarNode> m_EntityPos = new List<AStarNode>();

    public AStarController m_AStarController;

    public Transform m_roleBg;


    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Set by initBuild so the scene's components are added only once.
    /// </summary>
    private bool m_isInitBuild;

    public void initData(CityModels data, Transform comBg)
    {
        // The start position is the centre of cell (0,0), and cells step by unitSize from there.
        var startX = data.m_mapStarPos.x;
        var startZ = data.m_mapStarPos.z;
        var mapSizeWidth = data.m_mapSize.x;
        var mapSizeHeight = data.m_mapSize.z;

        initBuild();

        var unitSize = AppConst.mapUnitSize;
        // Truncating division: a width of 105 with unitSize.x of 10 gives 10 columns, dropping the
        // partial cell.
        var horizontalNum = (int)(mapSizeWidth / unitSize.x);
        var verticalNum = (int)(mapSizeHeight / unitSize.z);
        AStarMAP asMap = new AStarMAP(horizontalNum, verticalNum, new Vector3(startX, 0, startZ), new Vector3(mapSizeWidth, 0, mapSizeHeight), unitSize);
        // Indexed [y, x], rows first.
        m_list = new Transform[verticalNum, horizontalNum];
        for (var y = 0; y < verticalNum; y++)
        {

            for (var x = 0; x < horizontalNum; x++)
            {

				var pos = new Vector3(startX+ unitSize.x * x, 0, startZ + unitSize.z * y);

				Bounds bounds = new Bounds(pos, unitSize);

                bool isBlock = false;


                for (int index = 0; index < m_builds.Count; index++)
                {
					var boxCollider = m_builds[index].GetComponent<BoxCollider>();
					// One intersection with any collected trigger box's world bounds is enough to
					// block the cell.
					if (boxCollider.bounds.Intersects(bounds))
                    {
						isBlock = true;
                    }
                }

                // The outer ring is always blocked, so with 50 columns x = 0 and x = 49 never
                // become open.
                if (isBlock || y == 0 || x == 0 || x == horizontalNum - 1 || y == verticalNum - 1)
                {
                    AStarNode node = new AStarNode(true, pos, x, y);
                    asMap.setNode(node, x, y);
                }
                else
                {
                    AStarNode node = new AStarNode(false, pos, x, y);
                    asMap.setNode(node, x, y);
                    m_EmpPos.Add(node);
                    // m_InitPos stays the spawn pool, while m_EmpPos loses cells as they are
                    // spawned on and serves as path targets.
                    m_InitPos.Add(node);
				}

            }
        }

        m_AStarController = new AStarController(asMap);
        // Must be set before addRole, which parents each spawned object under it.
        m_roleBg = comBg;
        for (int i = 0; i < 100; i++)
        {

            addRole();
        }
    }

    private void initBuild()
    {
        // Keeps a second initData call from adding duplicate components and m_builds entries.
        if (!m_isInitBuild)
        {
            m_isInitBuild = true;
            addBuildObj();
        }
    }

    #region 改变方法
    private void addBuildObj()
    {
        foreach (var i in GetComponentsInChildren<Transform>())
        {
            if (i.gameObject.tag.Equals("Building"))
            {
                if (i.GetComponent<MeshRenderer>() != null)
                {
                    i.gameObject.AddComponent<MeshCollider>();
                    i.gameObject.AddComponent<BuildingView>();
                    i.gameObject.AddComponent<BoxCollider>();
                    // This trigger box's bounds are what initData tests grid cells against.
                    i.gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    i.gameObject.layer = 8;


                    m_builds.Add(i);
                }

            }
            else if (i.gameObject.tag.Equals("Wall"))
            {
                // Walls get the same components as buildings but are not added to m_builds, so
                // they block no grid cells.
                if (i.GetComponent<MeshRenderer>() != null)
                {

                    i.gameObject.AddComponent<MeshCollider>();
                    i.gameObject.AddComponent<BuildingView>();
                    i.gameObject.AddComponent<BoxCollider>();
                    i.gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    i.gameObject.layer = 8;
                }
            }

            else if (i.gameObject.tag.Equals("Tree"))
            {
                if (i.GetComponent<MeshRenderer>() != null)
                {
                    i.gameObject.AddComponent<CapsuleCollider>();
                    // Trees get fixed collider shapes in local space, set after each AddComponent.
                    i.gameObject.GetComponent<CapsuleCollider>().center = new Vector3(-0.008314512f, 0.8026115f, 0.02919799f);
                    i.gameObject.GetComponent<CapsuleCollider>().radius = 0.2294179f;
                    i.gameObject.GetComponent<CapsuleCollider>().height = 1.924373f;
                    i.gameObject.AddComponent<BuildingView>();
                    i.gameObject.AddComponent<BoxCollider>();
                    i.gameObject.GetComponent<BoxCollider>().center = new Vector3(-0.01327114f, 0.8287927f, 0.04925694f);
                    i.gameObject.GetComponent<BoxCollider>().size = new Vector3(0.6000511f, 1.671863f, 0.4936144f);
                    i.gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    i.gameObject.layer = 8;
                    m_builds.Add(i);
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// 创建人物
    /// </summary>
    public void addRole()
    {
        // Random.value scaled by the pool size gives the index; with 40 open cells, 0.5 picks
        // index 20.
        var ind = (int)(Random.value * m_InitPos.Count);

        var item = m_InitPos[ind];
        // Only m_EmpPos loses the cell; m_InitPos keeps it, so later spawns may reuse the same
        // cell.
        m_EmpPos.Remove(m_InitPos[ind]);

        GameObject go = Object.Instantiate(ResourcesLoad.Load("Prefab/computerobj")) as GameObject;
        go.transform.SetParent(m_roleBg);
        go.transform.position = new Vector3(item.pos.x, 0, item.pos.z);
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 创建道具
    /// </summary>
    public void addProp()
    {
        var ind = (int)(Random.value * m_InitPos.Count);


        var item = m_InitPos[ind];
        m_EmpPos.Remove(m_InitPos[ind]);

        GameObject go = null;
        // The integer overload excludes the upper bound, so this yields 0 or 1.
        int i = Random.Range(0, 2);
        if (i == 0)
        {
            go = Object.Instantiate(ResourcesLoad.Load("naonaoxiyou/yuzhi/xiaodaoju_001")) as GameObject;
        }
        else
        {
            go = Object.Instantiate(ResourcesLoad.Load("naonaoxiyou/yuzhi/xiaodaoju_002")) as GameObject;
        }

        go.transform.SetParent(m_roleBg);
        go.transform.position = new Vector3(item.pos.x, 0, item.pos.z);
        go.transform.localScale = Vector3.one * 5;
    }


    IEnumerator acallBack()
    {
        // Waits one frame, then requests a path from the world origin to a random open cell.
        yield return null;

        var max = m_EmpPos.Count;
        var ind = (int)(Random.value * max);
        var endNode = m_EmpPos[ind];
        List<AStarNode> list = m_AStarController.PeopleGoToWithNode(Vector3.zero, endNode.pos);
    }

    public List<AStarNode> getPathByPos(Vector3 pos)
    {
        var max = m_EmpPos.Count;
        var ind = (int)(Random.value * max);
        var endNode = m_EmpPos[ind];

        List<AStarNode> list = m_AStarController.PeopleGoToWithNode(pos, endNode.pos);

        // Copies the path into a new list that the caller owns.
        var arr = new List<AStarNode>();
        for (int k = 0; k < list.Count; k++)
        {
            arr.Add(list[k]);
        }
        return arr;
    }

    public Transform[,] m_list;



    // Update is called once per frame
    void Update()
	{



	}
}
