/*
 * Builds the level-select grid by cloning its first child once per level; later calls only refresh
 * the existing buttons' unlock state.
 */
using UnityEngine;


public class LeveUIControl : MonoBehaviour 
{
    public static LeveUIControl nInstace;


    void Awake()
    {
        nInstace = this;
        Init();

    }

    /// <summary>
    /// 初始化关卡数据
    /// </summary>
    public void Init()
    {
        GameObject firstObj = transform.GetChild(0).gameObject;

        // More than 10 children means the buttons already exist; child 0 is the template, so child
        // i is level i.
        if (transform.childCount > 10)
        {
            for (int i = 1; i < transform.childCount; i++)
            {
                LeveBtn nScript = transform.GetChild(i).GetComponent<LeveBtn>();

                nScript.SetLeve(i);
            }
        }
        else
        {
            for (int i = 0; i < GameData.maxLeve; i++)
            {
                GameObject oneObj = Instantiate(firstObj);
                oneObj.SetActive(true);
                oneObj.name = (i+1) + string.Empty;
                oneObj.transform.SetParent(transform);

                LeveBtn nScript = oneObj.GetComponent<LeveBtn>();
                nScript.SetLeve(i+1);
            }
        }
        int nV = 5;

        //最小单位为
        int minHeight = 120;
        // Five columns at 120 units per row: 130 levels give 26 rows and a height of 3120, and the
        // content is shifted down by 1560.
        int nRow = Mathf.CeilToInt(GameData.maxLeve / (float)nV);

        Vector2 myVv2= transform.GetComponent<RectTransform>().sizeDelta;
        int nHeight = minHeight * nRow;
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(myVv2.x,nHeight);
      
        transform.GetComponent<RectTransform>().localPosition = new Vector2(0, -nHeight / 2);
    }

}
