/*
 * Drives the level editor scene through Play's commands and checks the 216 grid cubes under
 * Game/OtherCube. Seed 30 starts the path on cube 2,0,2. The direction and Up/Down buttons grow or
 * reshape the white path, UpdateCube hides every cube but the path and the red ones, and a saved
 * level then opens in the game. The last test checks the generator scene instead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : Play
{
    [Fact]
    public void EditorStartsOnARandomBottomCube()
    {
        Editor();
        Transform cubes = Find("Game/OtherCube");
        // Of the 216 grid cubes, 36 start active and gray, and only the start cube is white.
        Assert.Equal(216, cubes.childCount);
        Assert.Equal(36, Enumerable.Range(0, 216).Count(i => cubes.GetChild(i).gameObject.activeSelf));
        Assert.Equal(new[] { "2,0,2" }, White());
        Assert.Equal(Color.gray, cubes.GetChild(0).GetComponent<CubeData>().myColor);
        // Cubes are spaced 1.03 apart and the marker sits one unit above its cube, so for 2,0,2
        // the marker is at 2.06, 1, 2.06.
        At(2 * 1.03f, 1, 2 * 1.03f, Find("Game/SelfCube").position);
        Assert.False(Shows("Canvas/Down"));
        Assert.True(Shows("Canvas/Up") && Shows("Canvas/LeftDwonBtn"));

        Click("LeftDwonBtn", "LeftDwonBtn");
        Assert.False(Shows("Canvas/LeftDwonBtn"));
    }

    [Fact]
    public void PathRefusesCubesOnItRedOnesAndOnesUnderRed()
    {
        Editor();
        Run("red 3 0 2", "red 1 1 2");
        // From 2,0,2: RightUpBtn aims at the red 3,0,2, LeftDwonBtn at 1,0,2 under the red 1,1,2,
        // LeftUpBtn adds 2,0,3 and RightDownBtn aims back at 2,0,2 on the path. Only one of the
        // four clicks is accepted.
        Click("RightUpBtn", "LeftDwonBtn", "LeftUpBtn", "RightDownBtn");
        Assert.Equal(new[] { "2,0,2", "2,0,3" }, White());
        Assert.Equal(Color.red, CreateCube_SD.nInstace.cubeArray[2][0][3].GetComponent<CubeData>().myColor);
    }

    [Fact]
    public void UpAndDownReplaceTheLastCubeNeverTwiceTheSameWay()
    {
        // RightUpBtn adds 3,0,2 and Up lifts it to 3,1,2. The second Up is refused, and Down then
        // puts the cube back at 3,0,2.
        Editor("RightUpBtn", "Up", "Up");
        Assert.Equal(new[] { "2,0,2", "3,1,2" }, White());
        Click("Down");
        Assert.Equal(new[] { "2,0,2", "3,0,2" }, White());
    }

    [Fact]
    public void FinishedLevelKeepsThePathAndRedCubesAndPlaysFromItsEnd()
    {
        Editor();
        Run("red 0 0 0");
        Click(WinPath.Append("UpdateCube").ToArray());
        Transform cubes = Find("Game/OtherCube");
        // 5 = the four path cubes plus the red cube 0,0,0.
        Assert.Equal(5, Enumerable.Range(0, 216).Count(i => cubes.GetChild(i).gameObject.activeSelf));
        Assert.True(CreateCube_SD.nInstace.cubeArray[3][0][4].GetComponent<CubeData>().isEndObj);

        Run("save 1");
        string shown = StartGame() + Run("show");
        Assert.Contains("cubes: 5: 0,0,0 red;", shown);
        // The game starts from the path's end cube, cubeArray[3][0][4], numbered 3 × 36 + 4 + 1 =
        // 113.
        Assert.Contains("起始点是:" + (3 * 36 + 4 + 1), shown);
    }

    [Fact]
    public void GeneratorKeepsOnlyTheWalkAndPutsTheMarkerOnItsLastCube()
    {
        Run("seed 7", "scene generator");
        Transform cubes = Find("Game/OtherCube");
        Transform[] walk = Enumerable.Range(0, 216).Select(cubes.GetChild).Where(c => c.gameObject.activeSelf).ToArray();
        Assert.Equal(216, cubes.childCount);
        Assert.InRange(walk.Length, 2, 11);
        Assert.Equal(0, walk.Min(c => c.GetComponent<CubeData>().y));
        Vector3 marker = Find("Game/SelfCube").position;
        // The marker must sit one unit above one of the walk's cubes.
        Assert.Contains(walk, c => Vector3.Distance(c.position + new Vector3(0, 1, 0), marker) < 0.01f);
    }
}
