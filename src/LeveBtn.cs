/*
 * Level-select button: SetLeve labels it and enables it only up to the highest unlocked level in
 * DataSave, and a click starts that level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeveBtn : MonoBehaviour
{

   public int nLeve;
    /// <summary>
    /// 设置关卡
    /// </summary>
    public void SetLeve( int nNumber)
    {
        nLeve = nNumber;
        transform.Find("Text").GetComponent<Text>().text = nNumber + string.Empty;

        int maxLeve = DataSave.GetMaxLeve();
        if (nLeve <= maxLeve)
        {
            transform.GetComponent<Button>().interactable = true;
        }
        else
        {
            transform.GetComponent<Button>().interactable = false;

        }
    }

    public void BtnClick()
    {
        GameUI.nInstace.StarLeveBtn(nLeve);
    }
}
