/*
 * Reads and writes the save in PlayerPrefs: the highest unlocked level (1 when unset), the gold (0
 * when unset), and whether ads are removed. It also holds the gold won per level and the cost of
 * skipping a level.
 */
using UnityEngine;

/// <summary>
/// 存档，保存在PlayerPrefs
/// </summary>
public static class DataSave
{
    //每过一关奖励的金币
    public static int goldLeveNumber = 10;

    //跳关消耗的金币
    public static int overNextLeve = -20;

    /// <summary>
    /// 已解锁的最大关卡
    /// </summary>
    public static int GetMaxLeve()
    {
        return PlayerPrefs.GetInt("MaxLeve", 1);
    }

    /// <summary>
    /// 重玩以前的关卡不降低最大关卡
    /// </summary>
    public static void SetMaxLeve(int nLeve)
    {
        if (nLeve > GetMaxLeve())
        {
            PlayerPrefs.SetInt("MaxLeve", nLeve);
        }
    }

    public static int GetGoldNumber()
    {
        return PlayerPrefs.GetInt("Gold", 0);
    }

    public static void SetGoldNumber(int nGold)
    {
        PlayerPrefs.SetInt("Gold", nGold);
    }

    public static bool GetIsRemoveAD()
    {
        // Only a stored 1 means removed.
        return PlayerPrefs.GetInt("RemoveAD", 0) == 1;
    }
}
