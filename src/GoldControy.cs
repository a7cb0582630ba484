/*
 * Shows the gold count and animates level rewards. DataSave holds the stored amount, and
 * GoldNumber mirrors it for the label.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GoldControy : MonoBehaviour
{
    public static GoldControy nInstace;

    /// <summary>
    /// 金币面板
    /// </summary>
    public Transform goldPanel;

    /// <summary>
    /// 记录金币存在
    /// </summary>
    int GoldNumber;

    private void Awake()
    {
        nInstace = this;
        goldPanel = transform.Find("GamePanel/Gold");
        GoldNumber=DataSave.GetGoldNumber();
        UpdateGold();
    }
    /// <summary>
    /// 设置金币 大于0 增加 小于0 减少
    /// </summary>
    public void SetGold(int nValue)
    {
        // Adds to the stored value, not the cached one, and saves it; the label changes only on
        // the next UpdateGold.
        GoldNumber = DataSave.GetGoldNumber()+ nValue;
        DataSave.SetGoldNumber(GoldNumber);
    }

    /// <summary>
    /// 刷新金币数据
    /// </summary>
    public void UpdateGold()
    {
        goldPanel.Find("Text").GetComponent<Text>().text = GoldNumber + string.Empty;
    }
    /// <summary>
    /// 过关奖励金币动态表现
    /// </summary>
    /// <param name="nValue"></param>
    public void StarAnima(int nValue)
    {
        // Saves the gold first. The popup then grows from 0.5 to 2 scale in 0.5 s and shrinks back
        // while flying to the gold panel; the label refreshes when that second tween ends, about 1
        // s after the start.
        SetGold(nValue);

        float AnimaTime = 0.5f;

        Transform nAnima = transform.Find("GoldAnima");
        nAnima.gameObject.SetActive(true);
        nAnima.Find("Text").GetComponent<Text>().text = "+" + nValue;
        nAnima.localPosition = Vector3.zero;
        Vector3 minV3 = new Vector3(0.5f, 0.5f, 0.5f);
        nAnima.localScale = minV3;

        Tweener t1 = nAnima.transform.DOScale(new Vector3(2f, 2f, 2f), AnimaTime);
        t1.SetEase(Ease.Linear);
        t1.onComplete = delegate ()
        {
            Tweener t2 = nAnima.transform.DOScale(minV3, AnimaTime);

            nAnima.transform.DOMove(goldPanel.position, AnimaTime);
            t2.onComplete = delegate () {
                nAnima.gameObject.SetActive(false);
                UpdateGold();
            };
        };
    
    }

     
}
