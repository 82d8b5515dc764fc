/*
 * Exercises the grid path search through AStarController. Small hand-built grids check the shape
 * of paths, and a booted round checks that the planned paths and later positions of rivals and
 * bystanders stay clear of building and tree colliders. A last test ties a ReDataCityView's marker
 * grid to the controller it builds. Walk is the shared checker: a path leaves out the start cell,
 * moves one cell per step (diagonals allowed) and ends on the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AStarTests
{
    /// <summary>
    /// Cells are 2 units square in x and z; At(3, 2), for example, is (-10 + 6, 0, 4 + 4) = (-4, 0,
    /// 8).
    /// </summary>
    static readonly Vector3 Unit = new Vector3(2, 0, 2), Origin = new Vector3(-10, 0, 4);

    static Vector3 At(float x, float y) => Origin + new Vector3(x * Unit.x, 0, y * Unit.z);

    /// <summary>Cells 0..6 each way (the far edge set too), the given ones blocked.</summary>
    static AStarController Grid(params (int, int)[] blocked)
    {
        AStarMAP map = new AStarMAP(6, 6, Origin, Unit * 6, Unit);
        for (int x = 0; x <= 6; x++)
            for (int y = 0; y <= 6; y++)
                map.setNode(new AStarNode(blocked.Contains((x, y)), At(x, y), x, y), x, y);
        return new AStarController(map);
    }

    /// <summary>Free cells only, one neighbour a step, from after (fx, fy) to (tx, ty).</summary>
    static void Walk(List<AStarNode> path, int fx, int fy, int tx, int ty)
    {
        Assert.NotEmpty(path);
        foreach (AStarNode n in path)
        {
            Assert.False(n.isBlock);
            // A Chebyshev distance of 1 allows diagonal steps, and the first node must already be
            // a neighbour of the start, so the start cell is never in the path.
            Assert.True(Math.Max(Math.Abs(n.x - fx), Math.Abs(n.y - fy)) == 1, "step " + n.x + "," + n.y);
            (fx, fy) = (n.x, n.y);
        }
        Assert.Equal((tx, ty), (fx, fy));
    }

    [Fact]
    public void PathGoesRoundWallAndStartsInsideBlockedCell()
    {
        Play.Boot(toMenu: false);
        // Column 3 is walled for rows 0 to 5, leaving only (3, 6) open: the shortest route is 6
        // steps up to it and 6 down to (6, 0), hence 12 to 14 nodes. The off-grid points must snap
        // to cells (0, 0) and (6, 0).
        AStarController a = Grid(Enumerable.Range(0, 6).Select(y => (3, y)).ToArray());
        List<AStarNode> path = a.PeopleGoToWithNode(At(0.3f, -0.4f), At(6, 0.2f));
        Walk(path, 0, 0, 6, 0);
        Assert.InRange(path.Count, 12, 14);
        Walk(a.PeopleGoToWithNode(At(3, 2), At(6, 2)), 3, 2, 6, 2);
        // These eight cells are every neighbour of (5, 5), so it cannot be reached.
        AStarController shut = Grid((4, 4), (5, 4), (6, 4), (4, 5), (6, 5), (4, 6), (5, 6), (6, 6));
        Assert.Empty(shut.PeopleGoToWithNode(At(0, 0), At(5, 5)));
    }

    [Fact]
    public void RivalsAndBystandersWalkRoundBuildingsAndTrees()
    {
        Play.Boot();
        Play.StartRound();
        Play.Do("wait 1");
        List<Bounds> solid = Play.All<CityView>()[0].GetComponentsInChildren<Transform>()
            .Where(t => t.tag == "Building" || t.tag == "Tree").Select(t => t.GetComponent<BoxCollider>().bounds).ToList();
        List<PlayerView> rivals = Play.All<PlayerView>().Where(p => p.m_playerInd > 0).ToList();
        List<ComputerView> free = Play.All<ComputerView>().Where(c => c.tag == "Computer").ToList();
        List<List<AStarNode>> paths = rivals.Select(p => p.m_movePath).Concat(free.Select(c => c.m_movePath)).Where(l => l.Count > 0).ToList();
        Assert.True(paths.Count > 90);
        int detours = 0;
        foreach (List<AStarNode> path in paths)
        {
            Assert.DoesNotContain(path, n => n.isBlock || solid.Any(b => b.Intersects(new Bounds(n.pos, AppConst.mapUnitSize))));
            Assert.All(path.Zip(path.Skip(1)), s => Assert.Equal(1, Math.Max(Math.Abs(s.First.x - s.Second.x), Math.Abs(s.First.y - s.Second.y))));
            // A path longer than the Chebyshev distance between its ends bent somewhere; at least
            // one must, so obstacles really changed a route.
            detours += path.Count - 1 > Math.Max(Math.Abs(path[^1].x - path[0].x), Math.Abs(path[^1].y - path[0].y)) ? 1 : 0;
        }
        Assert.True(detours > 0);
        Vector3[] start = rivals.Select(p => p.transform.position).ToArray();
        Play.Do("wait 4");
        Assert.All(rivals.Where(p => p != null), p => Assert.True(Vector3.Distance(start[rivals.IndexOf(p)], p.transform.position) > 2));
        foreach (Transform t in rivals.Where(p => p != null).Select(p => p.transform).Concat(free.Where(c => c != null && c.tag == "Computer").Select(c => c.transform)))
            Assert.DoesNotContain(solid, b => b.Contains(new Vector3(t.position.x, 0.5f, t.position.z)));
    }

    [Fact]
    public void ReDataCityViewMarksEveryCornerWithBordersBlocked()
    {
        Play.Boot(toMenu: false);
        GameObject city = new GameObject("city");
        // The box spans x 0 to 10 and z 0 to 8; on the 2-unit grid the later checks imply, that
        // gives 6 by 5 marks, with the house at (4, 4).
        Build.Box(city, new Vector3(5, 0, 4), new Vector3(10, 1, 8), false);
        Build.Mesh("house", "Building", city.transform, new Vector3(4, 0, 4), Vector3.zero, new Vector3(0.5f, 1, 0.5f));
        ReDataCityView view = city.AddComponent<ReDataCityView>();
        Play.Do("wait 0.05");
        List<Transform> marks = Enumerable.Range(0, city.transform.childCount).Select(city.transform.GetChild).Where(t => t.name.StartsWith("flog")).ToList();
        Assert.Equal(6 * 5, marks.Count);
        foreach (Transform m in marks)
        {
            Vector3 p = m.position;
            bool blocked = p.x == 0 || p.x == 10 || p.z == 0 || p.z == 8 || (p.x == 4 && p.z == 4);
            Assert.Equal(blocked ? "flog1(Clone)" : "flog0(Clone)", m.name);
        }
        // (2, 0, 4) and (6, 0, 4) are cells (1, 2) and (3, 2), with the blocked house cell (2, 2)
        // between them, so the path must go round it.
        Walk(view.mAStarController.PeopleGoToWithNode(new Vector3(2, 0, 4), new Vector3(6, 0, 4)), 1, 2, 3, 2);
    }
}
