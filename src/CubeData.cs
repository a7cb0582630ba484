/*
 * Holds one cube's place in the grid, its red, removed and end flags, and its colour.
 */
using UnityEngine;

public class CubeData : MonoBehaviour
{
    //方块在网格中的位置
    public int x;
    public int y;
    public int z;

    //红色方块，不能走
    public bool isRead;

    //已经被消耗或不在路径上
    public bool isRemove;

    //路径的终点，游戏的起始点
    public bool isEndObj;

    public Color myColor;

    /// <summary>
    /// 设置颜色
    /// </summary>
    public void SetColor(Color nColor)
    {
        myColor = nColor;
        // Reading material gives this renderer its own copy first, so other cubes keep their
        // colour.
        GetComponent<MeshRenderer>().material.color = nColor;
    }

    public void SetIsRemove(bool isTrue)
    {
        isRemove = isTrue;
    }
}
