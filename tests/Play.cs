using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start's commands, as a player types them, on a fresh save.
/// </summary>
public abstract class Play
{
    // From the editor's start cube 2,0,2 (seed 30): a path 2,0,2 - 3,1,2 - 4,0,2 - 4,0,3, played from
    // its end by a step on the same level, one up and one down.
    protected static readonly string[] WinPath = { "RightUpBtn", "Up", "RightUpBtn", "Down", "LeftUpBtn" };
    protected static readonly string[] WinMoves = { "RightDownBtn", "LeftDwonBtn", "LeftDwonBtn" };

    // A path 2,0,2 - 3,0,2 - 4,0,2 - 4,0,3 - 3,0,3 whose two moves leave 4,0,2 and 4,0,3 behind.
    protected static readonly string[] LosePath = { "RightUpBtn", "RightUpBtn", "LeftUpBtn", "LeftDwonBtn" };
    protected static readonly string[] LoseMoves = { "RightDownBtn", "LeftDwonBtn" };

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        UnityHost.SetPlatform(RuntimePlatform.LinuxPlayer);
    }

    protected static string Capture(Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static string Run(params string[] lines)
    {
        return Capture(() => Array.ForEach(lines, Player.Do));
    }

    protected static string Editor(params string[] buttons)
    {
        return Run("seed 30", "scene editor") + Click(buttons);
    }

    protected static string Click(params string[] buttons)
    {
        return Run(buttons.Select(b => "click Canvas/" + b).ToArray());
    }

    protected static void MakeLevel(int nLeve, string[] path)
    {
        Editor(path.Append("UpdateCube").ToArray());
        Run("save " + nLeve);
    }

    protected static string StartGame()
    {
        return Run("scene game", "click Canvas/StarPanel/StarBtn");
    }

    /// <summary>
    /// Clicks the game's direction buttons, each followed by half a second.
    /// </summary>
    protected static string Moves(params string[] buttons)
    {
        return Run(buttons.SelectMany(b => new[] { "click Canvas/GamePanel/ControlPanel/" + b, "wait 0.5" }).ToArray());
    }

    protected static Transform Find(string path)
    {
        return UnityHost.Find(path);
    }

    protected static bool Shows(string path)
    {
        return Find(path).gameObject.activeInHierarchy;
    }

    protected static string TextOf(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    protected static AudioSource Audio(int index)
    {
        return Find("Canvas").gameObject.GetComponents<AudioSource>()[index];
    }

    /// <summary>
    /// The grid cubes of the path (white), as "x,y,z".
    /// </summary>
    protected static string[] White()
    {
        Transform cubes = Find("Game/OtherCube");
        return Enumerable.Range(0, cubes.childCount).Select(i => cubes.GetChild(i).GetComponent<CubeData>())
            .Where(c => c.myColor == Color.white).Select(c => c.x + "," + c.y + "," + c.z).ToArray();
    }

    protected static void At(float x, float y, float z, Vector3 position)
    {
        Assert.Equal(x, position.x, 2);
        Assert.Equal(y, position.y, 2);
        Assert.Equal(z, position.z, 2);
    }
}
