using UnityEngine;

/// <summary>
/// 城市的基础数据
/// </summary>
public class CityModels : ModelsBase {
    //地图坐标
    public Vector3 m_mapStarPos;

    //地图大小
    public Vector3 m_mapSize;

    /// <summary>
    /// 构造
    /// </summary>
    public CityModels(Vector3 mapStarPos, Vector3 mapSize) {
        // Both vectors are stored as given, with no check on size or sign.
        m_mapStarPos = mapStarPos;
        m_mapSize = mapSize;
    }
}
