/*
 * Builds the same [z][y][x] grid of cubes as a playable board. Only the bottom layer starts
 * active, and the player extends a path from a random bottom cube through button presses routed by
 * UIControy. haveCube holds the path in order, and its last entry is the current position. Every
 * accepted move calls SetColor, which repaints all cubes from their CubeData flags, marks path
 * cubes white, moves Game/SelfCube above the current cube and asks UIControy to show only the
 * moves that stay on the grid. HidOtherCube is a separate reveal step that hides every cube except
 * those flagged isRead and the path itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateCube_SD : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so that UIControy and other scripts can reach the board; only the last
    /// instance to wake is kept.
    /// </summary>
    public static CreateCube_SD nInstace;
    
    private GameObject otherCube;
    private GameObject cubePrefab;

    private GameObject gameParent;

    /// <summary>
    /// Marker that UpdateSelfCube places one unit above the current end of the path.
    /// </summary>
    private Transform selfCube;

    //生成方块预计个数
    public int countX = 6;
    public int countY = 6;
    public int countZ = 6;

    //正方体边长
    public int cubeWight = 1;
    //方块间距
    public float offset = GameData.offset;

    //进行多少步
    public int stepNumber = 10;

    //正方体存储规则（X表示行，Y表示列，Z表示页）（每个cube都有自己的XYZ）
    public List< List<List<GameObject>>> cubeArray = new List<  List<List<GameObject>>>();

    //存储创建正方体的Transform
    private List<Transform> haveCube = new List<Transform>();

    private void Awake()
    {
        nInstace = this;
        this.otherCube = GameObject.Find("Game/OtherCube");
        this.cubePrefab = GameObject.Find("Game/CubePrefab");
        this.selfCube = GameObject.Find("Game/SelfCube").transform;
        this.gameParent = GameObject.Find("Game/Game");
    }

    // Start is called before the first frame update
    void Start()
    {
        this.cubeArray.Clear();
        int allCount = 0;
        // Collects the bottom-layer cubes, the only ones left active, as candidates for the
        // starting point.
        List<Transform> oneTry = new List<Transform>();

        for (int z = 0; z < this.countZ; z++)
        {
            List<List<GameObject>> XZList = new List<  List<GameObject>>();
            for (int y = 0; y < this.countY; y++)
            {
                List<GameObject> XList = new List<GameObject>();
                for (int x = 0; x < this.countX; x++)
                {
                    allCount++;
                    GameObject nCube = GameObject.Instantiate(this.cubePrefab);

                    nCube.transform.SetParent(otherCube.transform);

                    // Same spacing as CreateCube: each step is one unit plus offset, and offset
                    // defaults to GameData.offset.
                    nCube.transform.localPosition = new Vector3((x+x*this.offset),(y+y*this.offset),(z+z*this.offset));

                    CubeData nCubeData = nCube.GetComponent<CubeData>();

                    nCube.name = allCount + "";

                    nCubeData.x = x;
                    nCubeData.y = y;
                    nCubeData.z = z;

                    XList.Add(nCube);

                    // Upper layers exist in cubeArray but start inactive. childCount still counts
                    // inactive children, so SetColor repaints them too.
                    if(y==0)
                    {
                        nCube.SetActive(true);
                        oneTry.Add(nCube.transform);
                    }
                    else
                    {
                        nCube.gameObject.SetActive(false);
                    }
                }

                XZList.Add(XList);
            }

            this.cubeArray.Add(XZList);

        }

        // The start is chosen only after the whole grid exists, because SetColor walks every
        // child.
        this.GameRandom(oneTry);

    }



    /// <summary>
    /// Adds one random bottom cube to haveCube without clearing it, then refreshes colours and
    /// controls. oneTry must be non-empty, which holds when countX and countZ are positive.
    /// </summary>
    public void GameRandom(List<Transform> oneTry)
    {

        int randomValue = UnityEngine.Random.Range(0,oneTry.Count);

        haveCube.Add(oneTry[randomValue]);

        this.SetColor();

    }


    /// <summary>
    /// Runs two passes in a fixed order. The first paints each child red and keeps it if
    /// CubeData.isRead is set, and otherwise paints it gray and flags it through SetIsRemove(true).
    /// The second paints path cubes white and unflags them, so a path cube that is also isRead ends
    /// up white. Every move ends here, and so does the SelfCube and button update.
    /// </summary>
    public void SetColor()
    {
        for (int i = 0; i < this.otherCube.transform.childCount; i++)
        {
            if(otherCube.transform.GetChild(i).GetComponent<CubeData>().isRead)
            {
                otherCube.transform.GetChild(i).GetComponent<CubeData>().SetColor(Color.red);

                Debug.Log("设置我红色");


                

                otherCube.transform.GetChild(i).GetComponent<CubeData>().SetIsRemove(false);
            }
            else
            {
                otherCube.transform.GetChild(i).GetComponent<CubeData>().SetColor(Color.gray);

                otherCube.transform.GetChild(i).GetComponent<CubeData>().SetIsRemove(true);
            }

        }



        
        for (int i = 0; i < this.haveCube.Count; i++)
        {
            this.haveCube[i].GetComponent<CubeData>().SetColor(Color.white);


            this.haveCube[i].GetComponent<CubeData>().SetIsRemove(false);
        }

        UpdateSelfCube();

    }


    /// <summary>
    /// Accepts a cube as a move target unless it, or the cube directly above it, has isRead set. On
    /// the top layer there is no cube above, so only the cube's own flag counts. For example,
    /// moving onto (2,0,3) is refused when (2,1,3) is isRead.
    /// </summary>
    public bool isLQ(Transform nTry)
    {
        CubeData nData = nTry.GetComponent<CubeData>();

        if(nData.isRead)
        {
            return false;
        }

        if(nData.y + 1 < this.countY )
        {
            var waikCube = this.cubeArray[nData.z][nData.y + 1][nData.x];

            //检查一下是否装载

            CubeData sData = waikCube.GetComponent<CubeData>();

            if(sData.isRead)
            {
                return false;
            }

        }

        return true;
    }


    /// <summary>
    /// Deactivates every child, then reactivates the isRead ones and tints them red, then
    /// reactivates the path in white. Writing through Renderer.material uses that renderer's own
    /// material instance. The final step flags the last path cube with isEndObj, so haveCube must
    /// not be empty.
    /// </summary>
    public void HidOtherCube()
    {

        //隐藏
        for (int i = 0; i < this.otherCube.transform.childCount; i++)
        {
            otherCube.transform.GetChild(i).gameObject.SetActive(false);

            CubeData nCData = otherCube.transform.GetChild(i).GetComponent<CubeData>();

            if(nCData.isRead)
            {
                otherCube.transform.GetChild(i).gameObject.SetActive(true);

                otherCube.transform.GetChild(i).GetComponent<MeshRenderer>().material.color = Color.red;
            }

        }

        
        for (int i = 0; i < this.haveCube.Count; i++)
        {
            this.haveCube[i].GetComponent<MeshRenderer>().material.color = Color.white;

            this.haveCube[i].gameObject.SetActive(true);
        }

        this.haveCube[this.haveCube.Count - 1 ].GetComponent<CubeData>().isEndObj = true;

    }

    //把rader设置到自己上方
    public void UpdateSelfCube()
    {
        // The current position is always the last entry in haveCube, and SelfCube sits one world
        // unit above it.
        Transform TargetCube = this.haveCube[this.haveCube.Count-1];

        Vector3 nControyPo = TargetCube.position;

        selfCube.position = new Vector3(nControyPo.x,nControyPo.y+1,nControyPo.z);

        // This works during Start because UIControy sets its instance in Awake, which Unity runs
        // before any Start for objects active at load.
        UIControy.nInstace.UpdateBtnShow(TargetCube.GetComponent<CubeData>());

    }


    /// <summary>
    /// Appends the X neighbour of the current cube if it is not already on the path and passes
    /// isLQ. Callers must keep x + aVlue within 0..countX-1; UIControy.UpdateBtnShow does this by
    /// hiding the button that would step past either X edge.
    /// </summary>
    public void SetX(int aVlue)
    {
        CubeData nLastData = haveCube[haveCube.Count-1].GetComponent<CubeData>();

        Transform nNextCube = this.cubeArray[nLastData.z][nLastData.y][nLastData.x+aVlue].transform;

        if(!IsHaveCube(nNextCube) && isLQ(nNextCube) )
        {

            this.haveCube.Add(nNextCube);

            this.SetColor();
        }
            

    }


    /// <summary>
    /// Unlike SetX and SetZ, a vertical move replaces the end of the path instead of appending to
    /// it. Given a path A, B, calling SetY(1) gives A, C, where C is the cube above B. B leaves
    /// haveCube, and SetColor then repaints it by its own flags.
    /// </summary>
    public void SetY(int aVlue)
    {
        CubeData nLastData = haveCube[haveCube.Count-1].GetComponent<CubeData>();

        Transform nNextCube = this.cubeArray[nLastData.z][nLastData.y + aVlue][nLastData.x].transform;

        if(!IsHaveCube(nNextCube) && isLQ(nNextCube) )
        {

            this.haveCube.RemoveAt(haveCube.Count-1);


            this.haveCube.Add(nNextCube);

            this.SetColor();
        }
            

    }


    /// <summary>
    /// Works like SetX along Z; UpdateBtnShow hides the Z buttons at z = 0 and z = countZ - 1.
    /// </summary>
    public void SetZ(int aVlue)
    {
        CubeData nLastData = haveCube[haveCube.Count-1].GetComponent<CubeData>();

        Transform nNextCube = this.cubeArray[nLastData.z + aVlue ][nLastData.y][nLastData.x].transform;

        if(!IsHaveCube(nNextCube) && isLQ(nNextCube) )
        {

            this.haveCube.Add(nNextCube);

            this.SetColor();
        }
            

    }


    /// <summary>
    /// Reference match against every path entry; SetX, SetY and SetZ use it to refuse a cube
    /// already on the path.
    /// </summary>
    public bool IsHaveCube(Transform nextTry)
    {
        for(int i = 0;i<haveCube.Count;i++)
        {
            if(nextTry == haveCube[i] )
            {
                return true;
            }
        }
        return false;
    }


}
