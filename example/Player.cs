/*
 * Reads commands from standard input one line at a time until the input ends, echoes each one, and
 * lets Do pick the action from the first word. Actions that change the scene then run frames of
 * one sixtieth of a second through UnityHost, so the scripts react before the next line is read.
 * These actions are loading a scene, a click that goes through, a drag and a wait. Show only
 * reads: it walks the active objects and prints what they hold. A command that throws is reported
 * and reading goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does what the Unity player and editor do for the scripts of src/, driven by commands
/// read from standard input, one a line (see README).
/// </summary>
public static class Player
{
    /// <summary>
    /// The length of one frame in seconds; wait turns its seconds into frames of this length, so
    /// wait 1 runs 60 frames.
    /// </summary>
    private const float frame = 1f / 60;

    public static void Main()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Do(line);
            }
            catch (Exception e)
            {
                // Any failure is printed and the next line is still read. Examples are a missing
                // argument (a[1] past the end of the array), a number that does not parse, or an
                // enum name that does not exist.
                Console.WriteLine("cannot: " + e.Message);
            }
        }
        UnityHost.Quit();
    }

    public static void Do(string line)
    {
        // Runs of spaces give no empty words; a blank or all-space line has no words and returns
        // before the echo.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
        {
            return;
        }
        Console.WriteLine("> " + line.Trim());
        switch (a[0])
        {
            case "scene":
                Action build = a[1] == "game" ? Scenes.Game : a[1] == "editor" ? Scenes.Editor : a[1] == "generator" ? Scenes.Generator : null;
                if (build == null)
                {
                    Console.WriteLine("unknown scene: " + a[1]);
                    break;
                }
                UnityHost.LoadScene(build);
                // The new scene gets one frame before the next command.
                UnityHost.Frame(frame);
                break;
            case "click":
                Click(a[1]);
                break;
            case "wait":
                // Seconds become frames rounded to the nearest whole number: wait 0.5 runs 30
                // frames, wait 1 runs 60, and zero or a negative number runs none.
                for (int i = 0; i < Math.Round(Number(a[1]) * 60); i++)
                {
                    UnityHost.Frame(frame);
                }
                break;
            case "drag":
                Drag(new Vector2(Number(a[1]), Number(a[2])), new Vector2(Number(a[3]), Number(a[4])));
                break;
            case "red":
                // The words are x, y, z but the grid is indexed z first: red 1 2 3 flags
                // cubeArray[3][2][1] as red, and no frame is run.
                CreateCube_SD.nInstace.cubeArray[int.Parse(a[3])][int.Parse(a[2])][int.Parse(a[1])].GetComponent<CubeData>().isRead = true;
                break;
            case "save":
                UnityHost.SavePrefab(GameObject.Find("Game/OtherCube"), "Prefab/Game" + int.Parse(a[1]));
                break;
            case "seed":
                UnityEngine.Random.InitState(int.Parse(a[1]));
                break;
            case "platform":
                UnityHost.SetPlatform(Enum.Parse<RuntimePlatform>(a[1], true));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + a[0]);
                break;
        }
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// As on a real screen: a hidden or not interactable button takes no click.
    /// </summary>
    private static void Click(string path)
    {
        // The checks run in order, so an object without a Button is reported as such even when
        // hidden, and hidden wins over locked.
        Transform t = UnityHost.Find(path);
        Button button = t == null ? null : t.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("no button " + path);
        }
        else if (!t.gameObject.activeInHierarchy)
        {
            Console.WriteLine("refused: " + path + " is hidden");
        }
        else if (!button.interactable)
        {
            Console.WriteLine("refused: " + path + " is locked");
        }
        else
        {
            // Only a click that passes all three checks runs its listeners and a frame; a refused
            // click runs no frame.
            button.onClick.Invoke();
            UnityHost.Frame(frame);
        }
    }

    /// <summary>
    /// A press on the touch area, a drag to the second point, and letting go.
    /// </summary>
    private static void Drag(Vector2 from, Vector2 to)
    {
        Transform touchArea = UnityHost.Find("Canvas/GamePanel/TouchArea");
        if (touchArea == null || !touchArea.gameObject.activeInHierarchy)
        {
            Console.WriteLine("refused: no touch area shows");
            return;
        }
        List<EventTrigger.Entry> triggers = touchArea.GetComponent<EventTrigger>().triggers;
        // The scene's PointerDown handlers run first, then the mouse down, drag and up events,
        // then the PointerExit handlers, and one frame after it all.
        triggers.Where(e => e.eventID == EventTriggerType.PointerDown).ToList().ForEach(e => e.callback.Invoke());
        UnityHost.SendMouse(EventType.MouseDown, from);
        UnityHost.SendMouse(EventType.MouseDrag, to);
        UnityHost.SendMouse(EventType.MouseUp, to);
        triggers.Where(e => e.eventID == EventTriggerType.PointerExit).ToList().ForEach(e => e.callback.Invoke());
        UnityHost.Frame(frame);
    }

    /// <summary>
    /// What the screen shows.
    /// </summary>
    private static void Show()
    {
        List<Transform> shown = new List<Transform>();
        foreach (Transform root in UnityHost.Roots)
        {
            Collect(root, shown);
        }
        // The level list's buttons are summed up below; a panel in the middle of a tween shows its scale.
        List<Transform> ui = shown.Where(t => Path(t).StartsWith("Canvas/") && t.GetComponent<LeveBtn>() == null && t.parent.GetComponent<LeveBtn>() == null).ToList();
        Console.WriteLine("panels: " + string.Join(", ", ui.Where(t => t.GetComponent<Button>() == null && t.GetComponent<Text>() == null)
            .Select(t => UiPath(t) + Scale(t))));
        List<LeveBtn> leves = shown.Select(t => t.GetComponent<LeveBtn>()).Where(b => b != null).ToList();
        foreach (Transform t in ui.Where(t => t.GetComponent<Text>() != null))
        {
            Console.WriteLine("text " + UiPath(t) + ": " + t.GetComponent<Text>().text);
        }
        Console.WriteLine("buttons: " + string.Join(", ", ui.Where(t => t.GetComponent<Button>() != null).Select(UiPath)));
        if (leves.Count > 0)
        {
            // Level numbers are grouped by whether their button can be clicked, and Span prints
            // only the lowest and highest of each group, so open levels 1, 2 and 5 would print as
            // 1-5.
            ILookup<bool, int> open = leves.ToLookup(b => b.GetComponent<Button>().interactable, b => b.nLeve);
            Console.WriteLine("level buttons: " + leves.Count + ", open " + Span(open[true]) + ", locked " + Span(open[false]));
        }
        // A cube right under a scene root is a template; the level's cubes lie one step deeper.
        List<CubeData> cubes = shown.Where(t => t.parent != null && t.parent.parent != null).Select(t => t.GetComponent<CubeData>()).Where(c => c != null).ToList();
        // Each cube prints as x,y,z and its colour, read from the shared material, which is the
        // cube's own copy once its script has read material.
        Console.WriteLine("cubes: " + cubes.Count + (cubes.Count > 0 ? ": " : "")
            + string.Join("; ", cubes.Select(c => c.x + "," + c.y + "," + c.z + " " + ColourName(c.GetComponent<MeshRenderer>().sharedMaterial.color))));
        foreach (string path in new[] { "Game/Game/SelfCube", "Game/SelfCube", "Main Camera" })
        {
            Transform t = UnityHost.Find(path);
            if (t != null)
            {
                Console.WriteLine((t.name == "SelfCube" ? "marker: " : "camera: ") + t.position);
            }
        }
        Transform view = UnityHost.Find("Game/Game");
        if (view != null)
        {
            Console.WriteLine("view rotation: " + view.localEulerAngles);
        }
        Transform arrow = UnityHost.Find("Game/Game/MapArrow");
        if (arrow != null)
        {
            Console.WriteLine("3D arrow: " + (arrow.gameObject.activeSelf ? "shows" : "hidden"));
        }
        foreach (Transform t in shown)
        {
            ParticleSystem particle = t.GetComponent<ParticleSystem>();
            if (particle != null && particle.isPlaying)
            {
                Console.WriteLine("particle plays at " + t.position);
            }
            foreach (AudioSource audio in t.gameObject.GetComponents<AudioSource>())
            {
                Console.WriteLine((audio.loop ? "music: " : "sound: ") + (audio.isPlaying ? audio.clip.name : "none") + " at volume " + audio.volume);
            }
        }
    }

    private static void Collect(Transform t, List<Transform> shown)
    {
        // An inactive object is skipped with its whole subtree, even where a child is itself
        // switched on.
        if (t.gameObject.activeSelf)
        {
            shown.Add(t);
            Enumerable.Range(0, t.childCount).Select(t.GetChild).ToList().ForEach(c => Collect(c, shown));
        }
    }

    private static string Span(IEnumerable<int> leves)
    {
        return leves.Any() ? leves.Min() + "-" + leves.Max() : "none";
    }

    private static string Scale(Transform t)
    {
        // Only x is read, rounded to two decimals: 0.5 gives (scale 0.5), while 0.996 rounds to 1
        // and prints nothing.
        string scale = t.localScale.x.ToString("0.##", CultureInfo.InvariantCulture);
        return scale == "1" ? "" : " (scale " + scale + ")";
    }

    /// <summary>
    /// The path under the Canvas.
    /// </summary>
    private static string UiPath(Transform t)
    {
        return Path(t).Substring("Canvas/".Length);
    }

    private static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    private static string ColourName(Color c)
    {
        // Colours must match exactly, alpha included, so a half-transparent white falls through to
        // rgb(1,1,1).
        return c == Color.white ? "white" : c == Color.red ? "red" : c == Color.gray ? "gray" : "rgb(" + c.r + "," + c.g + "," + c.b + ")";
    }
}
