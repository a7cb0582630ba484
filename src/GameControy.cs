/*
 * Runs the cube-hopping board. LoadLeve clears the old board, instantiates a level prefab, frames
 * the camera and calls InitGame, which indexes every cube by z, y and x in cubeArray and collects
 * the white cubes in haveCube. Direction buttons call SetX or SetZ, which pick a landing cube
 * through JudY and YCube and hand it to MoveCube. MoveCube retires the cube just left, sends the
 * player cube on and asks GameUI to refresh, and GameUI then queries CubeExistenceX,
 * CubeExistenceZ and ISOver. dicObj, the cube currently stood on, is the shared state every lookup
 * starts from.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameControy : MonoBehaviour
{

    private Transform nCamera;
    /// <summary>
    /// Player cube; InitGame places it one unit above the start cube.
    /// </summary>
    Transform selfCube;

    //当前创建游戏节点的Parent
    Transform gameParent;

    /// <summary>
    /// Set in Awake; the UI, help and level code reach the board through it, and the last
    /// GameControy to wake replaces it.
    /// </summary>
    public static GameControy nInstace;

    //当前点击的按钮的方向
    Transform dicObj;

    //当前关卡   
    public int dicLeve;

    //保存游戏场景信息
    public Dictionary<int,Dictionary<int,Dictionary<int,Transform>>> cubeArray = new Dictionary<int, Dictionary<int, Dictionary<int, Transform>>>();

    //被消耗的Transform
    List<Transform> haveCube = new List<Transform>();

    //发射前目标cube
    Transform MoveTargetCube;

    //游戏整个节点
    Transform gameObj;

    /// <summary>
    /// Starts true, is cleared by LoadLeve and is set again by GameUI when a level is won.
    /// </summary>
    public bool gamePause=true;

    /// <summary>
    /// Loaded from Resources in Awake and applied by InitGame according to each cube's myColor.
    /// </summary>
    Material whiteMaterial;

    Material redMaterial;

    /// <summary>
    /// Caches scene objects by hierarchy path; if a path is missing, Find returns null and reading
    /// .transform throws, so these names must stay as they are.
    /// </summary>
    private void Awake()
    {
        nInstace = this;
        gameObj = GameObject.Find("Game").transform;
        gameParent = GameObject.Find("Game/Game").transform;
        selfCube= GameObject.Find("Game/Game/SelfCube").transform;
        MoveTargetCube = GameObject.Find("Game/Game/MoveTargetCube").transform;
        whiteMaterial = Resources.Load("Material/CubePrefab") as Material;
        redMaterial = Resources.Load("Material/RedCubePrefab") as Material;
        nCamera = GameObject.Find("Main Camera").transform;

    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    /// <param name="nLeve"></param>
    public void LoadLeve(int nLeve)
    {
        // Only level 1 shows the gesture hint.
        if (nLeve == 1)
        {
            HelpContol.nInstace.SetSZ(true);
        }
        else
        {

            HelpContol.nInstace.SetSZ(false);
        }

        gamePause = false;
        dicLeve = nLeve;
        // Reads dicLeve for the level label, so dicLeve must be set before this call.
        GameUI.nInstace.InitData();


        //删除本游戏节点下的所有对象      
        for (int i = 0; i < gameParent.childCount; i++)
        {
            // Keeps the player cube, the move target and the 3D arrow, which are reused across
            // levels; anything else under the group is an earlier board. Destroy is deferred to
            // the end of the frame, so childCount and the indices stay stable during the loop.
            if (gameParent.GetChild(i).name != "SelfCube"
                && gameParent.GetChild(i).name != "MoveTargetCube"
                && gameParent.GetChild(i).name != "MapArrow")
            {
                Destroy(gameParent.GetChild(i).gameObject);
            }
        }

        // Parents the new board into an unrotated group.
        InitGameRotation();

        // Past the last level (GameData.maxLeve, 130), the board stays empty and the final panel
        // is shown instead.
        if (nLeve > GameData.maxLeve)
        {
            GameUI.nInstace.ShowTGPanel();
            return;
        }

        //创建该关卡
        GameObject gameObj=Instantiate(Resources.Load("Prefab/Game" + nLeve)) as GameObject;

        //定位                   
        float xP = 0;
        float yP= 0;
        float zP = 0;
        // Finds the largest x, y and z among the board's cubes; because the search starts from 0,
        // negative coordinates never lower the result.
        for (int i = 0; i < gameObj.transform.childCount; i++)
        {
            Transform child= gameObj.transform.GetChild(i);
            
            if (child.position.x > xP)
                xP = child.position.x;
            if (child.position.y > yP)
                yP = child.position.y;
            if (child.position.z > zP)
                zP = child.position.z;
        }

        // Raises the camera for tall boards: up to a height of 3 it sits at 7, and above that it
        // rises 0.8 per extra unit. For example, a top cube at y = 5 gives 7 + 2 × 0.8 = 8.6.
        if (yP >3)
        {
            Debug.Log(yP);
            nCamera.localPosition = new Vector3(nCamera.position.x, 7 + (yP - 3) * 0.8f, nCamera.position.z);
        }
        else
        {
            nCamera.localPosition = new Vector3(nCamera.position.x, 7, nCamera.position.z);

        }

        // Puts the group's pivot at half the maxima, e.g. a board reaching x = 4 gives x = 2, so
        // the group turns about the middle of the board.
        gameParent.position = new Vector3(xP / 2,yP/2,zP/2);
        gameObj.transform.SetParent(gameParent);
        // Enabling GameData lets its Start run, which shows the game panel.
        gameObj.GetComponent<GameData>().enabled = true;

        //初始化游戏状态
        InitGame(gameObj.transform);
    }

    /// <summary>
    /// 初始化游戏的角度
    /// </summary>
    public void InitGameRotation()
    {
        // Called on level load and by the reset-view button.
        gameParent.localEulerAngles = new Vector3(0, 0, 0);
    }


    /// <summary>
    /// X轴方向点按钮
    /// </summary>
    /// <param name="aVlue"></param>
    public void SetX(int aVlue)
    {
        // Steps along x by aVlue (+1 or -1 from the buttons). Only the cube at the same height in
        // the neighbouring column is looked up; JudY then chooses the real landing cube above, at
        // or below it. There is no JudIsMove check here, because the button is visible only when
        // CubeExistenceX approved the same step.
        CubeData nData = dicObj.GetComponent<CubeData>();

        int x = nData.x + aVlue;
        
        // The current z and y layers exist because dicObj itself is stored there.
        if (!cubeArray[nData.z][nData.y].ContainsKey(x))
        {
            Debug.LogError("没有这个目标");
            return;
        }
        Transform target = cubeArray[nData.z][nData.y][x];
        Transform targetTry= JudY(target.GetComponent<CubeData>());
        MoveCube(targetTry);
    }

    /// <summary>
    /// Z轴方向点按钮
    /// </summary>
    /// <param name="aVlue"></param>
    public void SetZ(int aVlue)
    {
        // Works like SetX along z, but every dictionary level is checked because the neighbouring
        // z slice may be missing.
        CubeData nData = dicObj.GetComponent<CubeData>();

        int z = nData.z + aVlue;

        if (!cubeArray.ContainsKey(z) || !cubeArray[z].ContainsKey(nData.y) || !cubeArray[z][nData.y].ContainsKey(nData.x))
        {
            Debug.LogError("没有这个目标");
            return;
        }
        Transform target = cubeArray[z][nData.y][nData.x];
        Transform targetTry = JudY(target.GetComponent<CubeData>());
        MoveCube(targetTry);
    }
    /// <summary>
    /// 设置目标Cube
    /// </summary>
    private void MoveCube(Transform targetTry)
    {
        // Null when JudY found no landing cube.
        if (targetTry == null)
        {
            Debug.LogError("没有找到目标!");
            return;
        }

        // Must run before dicObj is replaced, since GetAngle compares the target with the current
        // cube.
        Vector3 angle = GetAngle(targetTry);

        // The cube just left is used up: it is dropped from the white-cube count, hidden and
        // flagged so YCube no longer offers it.
        haveCube.Remove(dicObj);
        dicObj.gameObject.SetActive(false);
        dicObj.GetComponent<CubeData>().SetIsRemove(true);
          
        dicObj = targetTry;
        CubeData nData = dicObj.GetComponent<CubeData>();

        // Zeroes the group's rotation while the move target is placed in grid coordinates, then
        // restores it; MoveTargetCube is a child of the group, so it turns back with it. Each cell
        // is 1 + GameData.offset wide, so x = 2 gives 2 × 1.03 = 2.06, and the target sits one
        // unit above the cube.
        Vector3 groupEuler = gameParent.localEulerAngles;
        gameParent.localEulerAngles = new Vector3(0, 0, 0);
        MoveTargetCube.position = new Vector3(nData.x + GameData.offset * nData.x, nData.y + 1 + GameData.offset * nData.y, nData.z + GameData.offset * nData.z);
        SelfCubeControl.nInstace.MoveTarget(MoveTargetCube,angle);

        gameParent.localEulerAngles = groupEuler;
        // Refreshing the buttons also runs the win/lose check.
        GameUI.nInstace.UpdateBtnShow();
    }

    /// <summary>
    /// 动作结束 处理是否显示隐藏
    /// </summary>
    public void OverObjAnima()
    {

        // Flags the cube now stood on as removed; from then on, YCube and JudIsMove skip it.
        if (dicObj != null)
        {
            dicObj.GetComponent<CubeData>().SetIsRemove(true);
        }
            
    }

    /// <summary>
    /// 旋转的矩阵
    /// </summary>
    /// <param name="targetCube"></param>
    private Vector3 GetAngle(Transform targetCube)
    {
        // Returns the direction handed to SelfCubeControl.MoveTarget: increasing x gives (0,0,-1),
        // decreasing x gives (0,0,1), increasing z gives (1,0,0) and decreasing z gives (-1,0,0).
        // A change in x takes precedence over z, and equal x and z give Vector3.zero.
        CubeData nDataP = dicObj.GetComponent<CubeData>();
        CubeData nDataD = targetCube.GetComponent<CubeData>();

        Vector3 returnV3 =Vector3.zero;
        if (nDataP.x != nDataD.x)
        {
            if (nDataP.x < nDataD.x)
            {
                returnV3 = new Vector3(0, 0, -1);
            }
            else
            {
                returnV3 = new Vector3(0, 0, 1);
            }

        }
        else if (nDataP.z != nDataD.z)
        {
            if (nDataP.z < nDataD.z)
            {
                returnV3= new Vector3(1, 0, 0);
            }
            else
            {
                returnV3= new Vector3(-1, 0, 0);
            }
        }

        return returnV3;
    }

    /// <summary>
    /// 判断游戏是否结束
    /// </summary>
    /// <returns></returns>
    public bool ISOver()
    {
        // haveCube holds the white cubes not yet left, and the one stood on is never in the
        // removed set, so a count of 1 means every other white cube is used. For example, a board
        // with 3 white cubes is won after 2 moves.
        if (haveCube.Count <= 1)
        {
            return true;
        }
                    

        return false;
    }

    /// <summary>
    /// 对Y进行判断
    /// </summary>
    /// <param name="nData"></param>
    /// <returns></returns>
    public Transform JudY(CubeData nData)
    {
        // Landing preference is the cube above, then the one at the same height, then the one
        // below; the result is null if YCube found none of them.
        Transform targetTryp=null;
        Transform targetTryd = null;
        Transform targetTryu = null;
        YCube(nData, out targetTryp, out targetTryd, out targetTryu);

        Transform targetTry = null;
        if (targetTryu != null)
            targetTry = targetTryu;
        else if (targetTryp != null)
            targetTry = targetTryp;
        else if (targetTryd != null)
            targetTry = targetTryd;
     
        return targetTry;
    }

 

    /// <summary>
    /// 判断方向按钮是否能点击
    /// </summary>
    /// <param name="nData"></param>
    public bool JudIsMove(CubeData nData)
    {
        // A step is refused when no cube in the column is reachable, when the upper candidate has
        // a reachable cube above it of its own, or when the cube JudY would pick (same up,
        // same-height, down order) has isRead set.
        bool isOver = true;
        Transform targetTryp = null;
        Transform targetTryd = null;
        Transform targetTryu = null;
        YCube(nData, out targetTryp, out targetTryd, out targetTryu);

        if (targetTryp == null &&  targetTryd == null&&targetTryu == null)
        {
            isOver = false;
        }
        else if (targetTryu !=null)
        {
            Transform targetTryp1 = null;
            Transform targetTryd1 = null;
            Transform targetTryu1 = null;
            CubeData nData1 = targetTryu.GetComponent<CubeData>();
            YCube(nData1, out targetTryp1, out targetTryd1, out targetTryu1);
            if (targetTryu1 != null)
            {
                isOver = false;
            }
        }

        if (isOver)
        {
            if (targetTryu != null)
            {
                CubeData nData1 = targetTryu.GetComponent<CubeData>();
                if (nData1.isRead)
                {
                    isOver = false;
                }
            }
            else if(targetTryp!=null)
            {
                CubeData nData1 = targetTryp.GetComponent<CubeData>();
                if (nData1.isRead)
                {
                    isOver = false;
                }
            }
            else if(targetTryd!=null)
            {
                CubeData nData1 = targetTryd.GetComponent<CubeData>();
                if (nData1.isRead)
                {
                    isOver = false;
                }
            }
        }

        return isOver;
    }
    /// <summary>
    /// 找到同一平面上的点xz相同y值不同的cube
    /// </summary>
    /// <param name="targetTryp"></param>
    /// <param name="targetTryd"></param>
    /// <param name="targetTryu"></param>
    public void YCube(CubeData nData, out Transform targetTryp, out Transform targetTryd, out Transform targetTryu)
    {
        // nData is the cube at the current height in the target column. targetTryp is that cube if
        // not removed; only when it is missing or removed does targetTryd become the cube one
        // lower, if not removed. targetTryu is the cube one higher if not removed, and it is
        // dropped when the cube two higher has isRead set. The z layer is indexed unchecked, which
        // works because nData comes from cubeArray.
        targetTryp = null;
        targetTryd = null;
        targetTryu = null;

        //寻找上面
        int targetY = nData.y + 1;

        //如果体块位置相等
        if (targetTryp == null)
        {
            if (cubeArray[nData.z][nData.y].ContainsKey(nData.x))
            {
                CubeData nData1 = cubeArray[nData.z][nData.y][nData.x].GetComponent<CubeData>();
                if (!nData1.isRemove)
                    targetTryp = cubeArray[nData.z][nData.y][nData.x];
            }          
        }

        //同层没有，则找下面一层
        if (targetTryp == null)
        {
            int keyDown = nData.y - 1;
            if (cubeArray[nData.z].ContainsKey(keyDown))
            {
                if (cubeArray[nData.z][keyDown].ContainsKey(nData.x))
                {
                    targetTryd = cubeArray[nData.z][keyDown][nData.x];
                    CubeData nData1 = targetTryd.GetComponent<CubeData>();

                    //因为是一个平面，所以在下面的只要有一个已经被消耗了，那么就不存在了
                    if (nData1.isRemove)
                    {
                        targetTryd = null;
                    }
                }
            }
        }

        if (cubeArray[nData.z].ContainsKey(targetY))
        {
            if (cubeArray[nData.z][targetY].ContainsKey(nData.x))
            {
                targetTryu = cubeArray[nData.z][targetY][nData.x];
                CubeData nData1 = targetTryu.GetComponent<CubeData>();
                if (nData1.isRemove)
                {
                    targetTryu = null;
                }

                if (cubeArray[nData.z].ContainsKey(targetY + 1))
                {
                    if (cubeArray[nData.z][targetY + 1].ContainsKey(nData.x))
                    {
                        CubeData nDatap = cubeArray[nData.z][targetY + 1][nData.x].GetComponent<CubeData>();

                        if (nDatap.isRead)
                        {
                            targetTryu = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初始化游戏场景数据
    /// </summary>
    void InitGame(Transform gameTry)
    {
        // Rebuilds both collections from the level's direct children; coordinates must be unique,
        // because a later cube with the same x, y, z overwrites the earlier entry.
        cubeArray.Clear();
        haveCube.Clear();

        for (int i = 0; i < gameTry.childCount; i++ )
        {
            Transform child = gameTry.GetChild(i);
            CubeData nData = child.GetComponent<CubeData>();

            //如果不包含这个表 ，则创建
            if (!cubeArray.ContainsKey(nData.z))
            {
                cubeArray[nData.z] = new Dictionary<int, Dictionary<int, Transform>>();
            }
            if (!cubeArray[nData.z].ContainsKey(nData.y))
            {
                cubeArray[nData.z][nData.y] = new Dictionary<int, Transform>();
            }

            cubeArray[nData.z][nData.y][nData.x] = child;

            // Only white cubes count toward ISOver and can be the start; red cubes get their
            // material but stay out of haveCube. If several white cubes have isEndObj set, the
            // last child wins.
            if (nData.myColor == Color.white)
            {

                if (nData.isEndObj)
                {
                    Debug.Log("起始点是:" + child.name);
                    dicObj = child;
                }

                child.GetComponent<MeshRenderer>().material = whiteMaterial;
                haveCube.Add(child);
            }
            else if(nData.myColor == Color.red)
            {
                child.GetComponent<MeshRenderer>().material = redMaterial;
            }
            
            
        }

        if (dicObj == null)
        {
            Debug.LogError("没有起始点，请检查!");
        }
        CubeData nDataP = dicObj.GetComponent<CubeData>();
        // Places the player cube one unit above the start cube's position within the level object.
        selfCube.position = new Vector3(nDataP.transform.localPosition.x, nDataP.transform.localPosition.y+1, nDataP.transform.localPosition.z);

        // Shows the first set of direction buttons.
        GameUI.nInstace.UpdateBtnShow();
    }

    /// <summary>
    /// 判断X轴是否有方块
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    public bool CubeExistenceX(int x)
    {
        // GameUI calls this to show or hide a button. Here x is the step, not a coordinate, and
        // the result is true when a cube exists at the current height that many cells away and
        // JudIsMove accepts it.
        CubeData nData = dicObj.GetComponent<CubeData>();

        int xP = nData.x + x;

        if (!cubeArray[nData.z][nData.y].ContainsKey(xP))
        {
            return false;
        }
        Transform target = cubeArray[nData.z][nData.y][xP];

        bool isMove = JudIsMove(target.GetComponent<CubeData>());
        if (!isMove)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 判断Z轴是否有方块
    /// </summary>
    /// <param name="z"></param>
    /// <returns></returns>
    public bool CubeExistenceZ(int z)
    {
        // Same test along z, with every dictionary level checked because the neighbouring slice
        // may be absent.
        CubeData nData = dicObj.GetComponent<CubeData>();

        int zP =nData.z + z;

        if (!cubeArray.ContainsKey(zP) || !cubeArray[zP].ContainsKey(nData.y) || !cubeArray[zP][nData.y].ContainsKey(nData.x))
        {
            return false;
        }

        Transform target = cubeArray[zP][nData.y][nData.x];

        bool isMove = JudIsMove(target.GetComponent<CubeData>());

        if (!isMove)
        {
            return false;
        }

        return true;
    }
    void Update()
    {
     
    }

}
