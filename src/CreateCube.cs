/*
 * Builds a countX by countY by countZ grid of cube copies under Game/OtherCube in Start, then
 * carves one random path through the grid and shows only that path. The grid is held both as child
 * objects and as cubeArray, indexed [z][y][x], and each cube's CubeData keeps its own x, y and z
 * so a neighbour can be looked up from any cube. GameRandom walks from a random bottom-layer cube
 * and collects the visited transforms in haveCube. RemoveCube then hides every other cube and
 * places Game/SelfCube one unit above the last cube reached. Awake must run before Start because
 * Start uses the scene objects that Awake finds.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateCube : MonoBehaviour
{
    
    /// <summary>
    /// Parent of every generated cube; RemoveCube walks its children to hide the whole grid.
    /// </summary>
    private GameObject otherCube;
    /// <summary>
    /// Scene template cloned once per grid cell; it must carry a CubeData component, because Start
    /// writes coordinates into it.
    /// </summary>
    private GameObject cubePrefab;

    private Transform selfCube;

    //生成方块预计个数
    public int countX = 6;
    public int countY = 6;
    public int countZ = 6;

    //正方体边长
    public int cubeWight = 1;
    //方块间距
    public float offset = 0.5f;

    //进行多少步
    public int stepNumber = 10;

    //上下的几率
    public int updownProbability = 30;

    //正方体存储规则（X表示行，Y表示列，Z表示页）（每个cube都有自己的XYZ）
    private List< List<List<GameObject>>> cubeArray = new List<  List<List<GameObject>>>();

    //存储创建正方体的Transform
    private List<Transform> haveCube = new List<Transform>();

    private void Awake()
    {
        this.otherCube = GameObject.Find("Game/OtherCube");
        this.cubePrefab = GameObject.Find("Game/CubePrefab");
        // GameObject.Find returns null when no object has that path, and the .transform access
        // then throws.
        this.selfCube = GameObject.Find("Game/SelfCube").transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        this.cubeArray.Clear();
        int allCount = 0;

        // Nesting z outermost and x innermost makes cubeArray index as [z][y][x], and every lookup
        // in this class follows that order.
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

                    // Each axis step is one unit plus offset. With offset 0.5, x = 2 sits at local
                    // 2 + 1 = 3, which leaves a half-unit gap between cubes.
                    nCube.transform.localPosition = new Vector3(x+x*this.offset,y+y*this.offset,z+z*this.offset);

                    // Without CubeData on the prefab, the coordinate writes below throw.
                    CubeData nCubeData = nCube.GetComponent<CubeData>();

                    // Names run 1..countX*countY*countZ in creation order (x fastest, then y, then
                    // z).
                    nCube.name = allCount + "";

                    nCubeData.x = x;
                    nCubeData.y = y;
                    nCubeData.z = z;

                    XList.Add(nCube);
                }

                XZList.Add(XList);
            }

            this.cubeArray.Add(XZList);

        }

        //先选择一个随机的值进行运动
        this.GameRandom(allCount);

    }

    /// <summary>
    /// Starts from a random bottom-layer cube. randomPoint in [0, countX*countZ) splits into z =
    /// randomPoint / countX and x = randomPoint % countX, so with countX 6 a value of 14 gives z 2,
    /// x 2. haveCube is replaced first, so each call begins a new path.
    /// </summary>
    public void GameRandom(int allCount)
    {
        this.haveCube = new List<Transform>();

        // 先选取 X * Z 层里面随机选择一个点出来

        int randomPoint = UnityEngine.Random.Range(0,countX*countZ);

        //找到一个随机值
        Transform oneTry = cubeArray[randomPoint / countX][0][randomPoint % countX].transform;


        //1表示X--，2表示X++，3表示Y++，4表示Y--，5表示Z++，6表示Z--
        List<int> XZRandArray = new List<int>(); 
        // Only codes 1, 2, 3 and 6 are offered. Each step therefore moves along X in either
        // direction, up in Y, or toward lower Z; codes 4 and 5 never enter the list.
        XZRandArray.Add(1);
        XZRandArray.Add(2);
        XZRandArray.Add(3);
        XZRandArray.Add(6);

        // Each pass records the current cube and then tries one random neighbour, so stepNumber
        // counts attempts rather than distinct cubes.
        for (int i = 0; i < this.stepNumber; i++)
        {
            //加入单个
            this.haveCube.Add(oneTry);
            
            //获取数据
            CubeData oneData = oneTry.GetComponent<CubeData>();

            // A fresh copy for each step, so the edge removals below only affect this cube's
            // choices.
            List<int> nCXZRandArray = new List<int>(XZRandArray);

            //如果不满足，则根据X，Y，Z
            if(oneData.x == 0)
            {
                // At x = 0 a move to x - 1 would leave the grid, so code 1 is dropped; at the far
                // X edge, code 2 is dropped instead.
                if(nCXZRandArray.Contains(1))
                {
                    nCXZRandArray.Remove(1);
                }
            }
            else if(oneData.x == this.countX - 1 )
            {
                if(nCXZRandArray.Contains(2))
                {
                    nCXZRandArray.Remove(2);
                }
            }


            // The same pruning for Y and Z keeps the new coordinates inside cubeArray. At the top
            // layer code 3 is removed, and at z = 0 code 6 is removed.
            if(oneData.y == 0)
            {
                if(nCXZRandArray.Contains(4))
                {
                    nCXZRandArray.Remove(4);
                }
            }
            else if(oneData.y == this.countY - 1 )
            {
                if(nCXZRandArray.Contains(3))
                {
                    nCXZRandArray.Remove(3);
                }
            }


            if(oneData.z == 0)
            {
                if(nCXZRandArray.Contains(6))
                {
                    nCXZRandArray.Remove(6);
                }
            }
            else if(oneData.z == this.countZ - 1 )
            {
                if(nCXZRandArray.Contains(5))
                {
                    nCXZRandArray.Remove(5);
                }
            }




            
            // At most one code is removed per axis, and codes 1 and 2 are never both removed, so
            // the list is never empty. Integer Range excludes its upper bound, so the index is
            // always valid.
            int nRandom = UnityEngine.Random.Range(0, nCXZRandArray.Count);

            // Starts from the current coordinates and changes exactly one axis by one.
            int newX = oneData.x;
            int newY = oneData.y;
            int newZ = oneData.z;

            if (nCXZRandArray[nRandom] == 1)
            {
                newX = oneData.x - 1 ;
            }
            else if (nCXZRandArray[nRandom] == 2)
            {
                newX = oneData.x + 1 ;
            }
            else if (nCXZRandArray[nRandom] == 3)
            {
                newY = oneData.y + 1;
            }
            else if (nCXZRandArray[nRandom] == 4)
            {
                newY = oneData.y - 1;
            }
            else if (nCXZRandArray[nRandom] == 5)
            {
                newZ = oneData.z + 1;
            }
            else if (nCXZRandArray[nRandom] == 6)
            {
                newZ = oneData.z - 1;
            }

            Debug.LogError(oneData.x +"~"+ oneData.y + "~~" + oneData.z + ":  " 
             + newX + "~~~" + newY + "~~~" + newZ 
             + "~~"
             + oneTry.name +"~~~~~~"+ nRandom );

            Debug.Log("~~~~~AA");

            // Same [z][y][x] order that Start used to fill cubeArray.
            Transform nextTry = cubeArray[newZ][newY][newX].transform;

            // Only a cube not yet on the path is taken, and it becomes the new current cube. On a
            // revisit the walk stays where it is and the next pass retries from the same cube.
            if(!IsHaveCube(nextTry))
            {

                this.haveCube.Add(nextTry);

                oneTry = nextTry;

            }
            else
            {
                continue;//循环进入下一次循环
            }


            

        }

         // Runs once after the walk and turns the collected path into the visible layout.
         this.RemoveCube();

    }

    //移除多余的正方体
    public void RemoveCube()
    {
        //隐藏全部正方体
        for (int i = 0; i < this.otherCube.transform.childCount; i++)
        {
            // Every grid cube is a child of otherCube, so hiding all children clears the grid
            // before the path is shown again.
            GameObject nCube = otherCube.transform.GetChild(i).gameObject;

            nCube.SetActive(false);
        }

        //显示触碰到正方体
        for (int i = 0; i < this.haveCube.Count; i++)
        {
            this.haveCube[i].gameObject.SetActive(true);
        }

        // The last entry in haveCube is where the walk ended. The list needs at least one entry,
        // which a positive stepNumber guarantees because each pass adds the current cube.
        Debug.Log("开始设置位置");

        //设置自己的正方体位置
        Transform TargetCube = this.haveCube[this.haveCube.Count-1];

        //往上移动一个
        selfCube.position = new Vector3(TargetCube.position.x,TargetCube.position.y+1,TargetCube.position.z);
    }


    /// <summary>
    /// Linear scan using Unity object equality that returns true on the first match, so its cost
    /// grows with path length.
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
