using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One path-finding cell: blocked or free, its world position and grid index.
/// </summary>
public class AStarNode
{
    public readonly bool isBlock;
    public readonly Vector3 pos;
    public readonly int x;
    public readonly int y;

    public AStarNode(bool isBlock, Vector3 pos, int x, int y)
    {
        this.isBlock = isBlock;
        this.pos = pos;
        this.x = x;
        this.y = y;
    }
}

/// <summary>
/// The grid of cells. Indices run 0..width and 0..height inclusive, so the far edge can be set
/// too; cells never set count as blocked.
/// </summary>
public class AStarMAP
{
    internal readonly Vector3 m_startPos;
    internal readonly Vector3 m_unitSize;
    internal readonly AStarNode[,] m_nodes;

    public AStarMAP(int horizontalNum, int verticalNum, Vector3 startPos, Vector3 mapSize, Vector3 unitSize)
    {
        m_startPos = startPos;
        m_unitSize = unitSize;
        m_nodes = new AStarNode[horizontalNum + 1, verticalNum + 1];
    }

    public void setNode(AStarNode node, int x, int y)
    {
        m_nodes[x, y] = node;
    }
}

/// <summary>
/// A* over the free cells of a map, 8 neighbours without cutting the corner of a blocked cell.
/// </summary>
public class AStarController
{
    private const int STRAIGHT = 10;
    private const int DIAGONAL = 14;

    private readonly AStarMAP m_map;
    private readonly int m_w;
    private readonly int m_h;
    private readonly int[] m_cost;
    private readonly int[] m_parent;
    private readonly int[] m_seen;
    private readonly bool[] m_closed;
    private int m_search;
    private readonly PriorityQueue<int, int> m_open = new PriorityQueue<int, int>();

    public AStarController(AStarMAP map)
    {
        m_map = map;
        m_w = map.m_nodes.GetLength(0);
        m_h = map.m_nodes.GetLength(1);
        m_cost = new int[m_w * m_h];
        m_parent = new int[m_w * m_h];
        m_seen = new int[m_w * m_h];
        m_closed = new bool[m_w * m_h];
    }

    /// <summary>
    /// Returns a new list of the nodes to walk through after the start cell, ending at the target
    /// cell; empty when the target is blocked or cannot be reached. The start cell may be blocked.
    /// </summary>
    public List<AStarNode> PeopleGoToWithNode(Vector3 startPos, Vector3 endPos)
    {
        List<AStarNode> path = new List<AStarNode>();
        int start = cellOf(startPos);
        int end = cellOf(endPos);
        if (!isFree(end % m_w, end / m_w))
        {
            return path;
        }

        m_search++;
        m_open.Clear();
        visit(start, 0, -1, end);
        while (m_open.Count > 0)
        {
            int cur = m_open.Dequeue();
            if (m_closed[cur])
            {
                continue;
            }
            m_closed[cur] = true;
            if (cur == end)
            {
                for (int c = end; c != start; c = m_parent[c])
                {
                    path.Add(m_map.m_nodes[c % m_w, c / m_w]);
                }
                path.Reverse();
                return path;
            }
            int cx = cur % m_w;
            int cy = cur / m_w;
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    int nx = cx + dx;
                    int ny = cy + dy;
                    if ((dx == 0 && dy == 0) || !isFree(nx, ny))
                    {
                        continue;
                    }
                    if (dx != 0 && dy != 0 && (!isFree(cx + dx, cy) || !isFree(cx, cy + dy)))
                    {
                        continue;
                    }
                    visit(ny * m_w + nx, m_cost[cur] + (dx != 0 && dy != 0 ? DIAGONAL : STRAIGHT), cur, end);
                }
            }
        }
        return path;
    }

    /// <summary>
    /// Opens a cell, or improves it when the new cost is lower.
    /// </summary>
    private void visit(int cell, int cost, int parent, int end)
    {
        if (m_seen[cell] == m_search)
        {
            if (m_closed[cell] || cost >= m_cost[cell])
            {
                return;
            }
        }
        else
        {
            m_seen[cell] = m_search;
            m_closed[cell] = false;
        }
        m_cost[cell] = cost;
        m_parent[cell] = parent;
        int dx = System.Math.Abs(cell % m_w - end % m_w);
        int dy = System.Math.Abs(cell / m_w - end / m_w);
        int h = STRAIGHT * System.Math.Max(dx, dy) + (DIAGONAL - STRAIGHT) * System.Math.Min(dx, dy);
        m_open.Enqueue(cell, cost + h);
    }

    private bool isFree(int x, int y)
    {
        if (x < 0 || y < 0 || x >= m_w || y >= m_h)
        {
            return false;
        }
        AStarNode node = m_map.m_nodes[x, y];
        return node != null && !node.isBlock;
    }

    /// <summary>
    /// Cell (x, y) is centred at start + unit * (x, y); positions outside are clamped into the grid.
    /// </summary>
    private int cellOf(Vector3 p)
    {
        int x = (int)System.Math.Floor((p.x - m_map.m_startPos.x) / m_map.m_unitSize.x + 0.5f);
        int y = (int)System.Math.Floor((p.z - m_map.m_startPos.z) / m_map.m_unitSize.z + 0.5f);
        x = System.Math.Min(System.Math.Max(x, 0), m_w - 1);
        y = System.Math.Min(System.Math.Max(y, 0), m_h - 1);
        return y * m_w + x;
    }
}
