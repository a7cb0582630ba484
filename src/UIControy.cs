/*
 * Maps six on-screen buttons to moves on the CreateCube_SD board and hides any button that would
 * step off the grid. Each diagonal button moves one step along X or Z, and Up and Down move along
 * Y. CreateCube_SD calls UpdateBtnShow after every accepted move.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIControy : MonoBehaviour
{

    private GameObject upBtn;
    private GameObject downBtn;

    private GameObject leftUpBtn;
    private GameObject rightUpBtn;
    private GameObject leftDownBtn;
    private GameObject rightDownBtn;

    public static UIControy nInstace;

    /// <summary>
    /// Records the last vertical press: 1 after Up, -1 after Down, and 0 after any X or Z press. A
    /// repeat of the same vertical direction is ignored until another button resets it, and the
    /// value is set even when SetY refuses the move.
    /// </summary>
    private int clickY;//设置上下，

    private void Awake()
    {
        nInstace = this;    
        upBtn = transform.Find("Up").gameObject;
        downBtn = transform.Find("Down").gameObject;

        leftUpBtn = transform.Find("LeftUpBtn").gameObject;
        rightUpBtn = transform.Find("RightUpBtn").gameObject;
        leftDownBtn = transform.Find("LeftDwonBtn").gameObject;
        rightDownBtn = transform.Find("RightDownBtn").gameObject;

    }

    public void LeftUpClick()
    {
        CreateCube_SD.nInstace.SetZ(1);
        this.clickY = 0; //清空记号

    }
    public void RightUpClick()
    {
        CreateCube_SD.nInstace.SetX(1);
        this.clickY = 0; //清空记号

    }
    public void LeftDownClick()
    {
        CreateCube_SD.nInstace.SetX(-1);
        this.clickY = 0; //清空记号

    }
    public void RightDownClick()
    {
        CreateCube_SD.nInstace.SetZ(-1);
        this.clickY = 0; //清空记号

    }


    public void UPClick()
    {
        if(this.clickY == 1) //如果都点击过一次，则不能去
        {
            return ;
        }
        
        CreateCube_SD.nInstace.SetY(1);

        this.clickY = 1;

    }
    public void DownClick()
    {
        if(this.clickY == -1) //如果都点击过一次，则不能去
        {
            return ;
        }

        CreateCube_SD.nInstace.SetY(-1);

        this.clickY = -1;

    }


    private void Znumbert()
    {
        
    }

    public void RedBtnClick()
    {

    }

    public void UpdateCube()
    {
        CreateCube_SD.nInstace.HidOtherCube();
    }

    /// <summary>
    /// Shows all six buttons, then hides each one whose move would leave the grid; for example, x =
    /// 0 hides LeftDownBtn, which calls SetX(-1). This is the only bounds guard for SetX, SetY and
    /// SetZ, so the pairing of buttons to axes here must match the click handlers.
    /// </summary>
    public void UpdateBtnShow(CubeData nData)
    {
        this.leftUpBtn.SetActive(true);
        this.rightUpBtn.SetActive(true);
        this.downBtn.SetActive(true);
        this.upBtn.SetActive(true);
        this.leftDownBtn.SetActive(true);
        this.rightDownBtn.SetActive(true);
        
        if(nData.x == 0)
        {
            this.leftDownBtn.SetActive(false);
        }
        else if(nData.x == CreateCube_SD.nInstace.countX - 1)
        {
            this.rightUpBtn.SetActive(false);
        }

        if(nData.y == 0)
        {
            this.downBtn.SetActive(false);
        }
        else if(nData.y == CreateCube_SD.nInstace.countY - 1)
        {
            this.upBtn.SetActive(false);
        }

        if(nData.z == 0)
        {
            this.rightDownBtn.SetActive(false);
        }
        else if(nData.z == CreateCube_SD.nInstace.countZ - 1)
        {
            this.leftUpBtn.SetActive(false);
        }
    }






}
