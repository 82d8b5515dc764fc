/*
 * Holds a walkability grid as rows indexed by y, each a list of cells indexed by x; addMapListLine
 * appends an empty row for the caller to fill, and isCanMove then reads one cell.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地图数据
/// </summary>
public class MapModels : ModelsBase {
    //地图基础单位，单位：m_MapData里存储的单位
    public static float mapUnitSizeX = 1.0f;

    public static float mapUnitSizeY = 1.0f;

    //地图 X轴方向的单位数
    public long m_MapUnitNumX;

    //地图 Y轴方向的单位数
    public long m_MapUnitNumY;

    //地图数据 0为不可走 1 为可走
    public List<List<int>> m_MapDatas = new List<List<int>>();

    public MapModels() { }

    public void InitMapData() {
    }

    /// <summary>
    /// 添加一行空数据
    /// </summary>
    public void addMapListLine() {
        List<int> mapDataLine = new List<int>();
        m_MapDatas.Add(mapDataLine);
    }

    public bool isCanMove(int x, int y) {
        bool isCan = false;
        // Out-of-range or negative x or y, and cells in rows not yet filled, report not walkable;
        // only a stored value of exactly 1 counts as walkable.
        if (y >= 0 && y < m_MapDatas.Count) {
            List<int> mapDataLine = m_MapDatas[y];
            if (x >= 0 && x < mapDataLine.Count) {
                int mp = mapDataLine[x];
                if (mp == 1) {
                    isCan = true;
                }
            }
        }
        return isCan;
    }

    /// <summary>
    /// 获取移动的下一个坐标
    /// </summary>
    /// <returns></returns>
    public Vector2 getNextPos(Vector2 starPos, Vector2 endPos) {
        Vector2 pos = new Vector2(starPos.x, starPos.y);

        return pos;
    }

}
