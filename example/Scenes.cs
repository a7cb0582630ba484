/*
 * Builds the game, level editor and level generator scenes in code, object by object, for the
 * player to load. Add makes each object a scene root and then moves it under its parent, so paths
 * such as Canvas/GamePanel/TouchArea come from the nesting order. Btn and Wire give an object a
 * Button whose click calls a named method on a target, with an optional argument. In the game
 * scene every child of the Canvas except StarPanel is switched off once the whole tree is built.
 * The editor and generator scenes share the grid that Grid builds.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The three scenes, built in code with the objects, names, components and inspector values that
/// the scripts look up.
/// </summary>
public static class Scenes
{
    public static void Game()
    {
        // Materials are registered by these paths so that Resources.Load with the same path
        // returns them, one white and one red.
        UnityHost.RegisterAsset("Material/CubePrefab", new Material { name = "CubePrefab", color = Color.white });
        UnityHost.RegisterAsset("Material/RedCubePrefab", new Material { name = "RedCubePrefab", color = Color.red });

        Add(null, "Main Camera");
        // The inner Game is the view: the marker, the move target and the arrow hang under
        // Game/Game, the path that Player.Show reads.
        GameObject view = Add(Add(null, "Game", typeof(GameControy)), "Game");
        GameObject passParticle = Add(null, "PassParticle", typeof(ParticleSystem));
        passParticle.SetActive(false);
        Add(view, "SelfCube", typeof(SelfCubeControl)).GetComponent<SelfCubeControl>().dlAnima = passParticle.transform;
        Add(view, "MoveTargetCube");
        Add(view, "MapArrow");

        GameObject ui = Add(null, "Canvas", typeof(GameUI), typeof(GoldControy), typeof(HelpContol), typeof(SoundControl), typeof(UmengGameExample));
        GameUI gameUI = ui.GetComponent<GameUI>();
        HelpContol help = ui.GetComponent<HelpContol>();

        GameObject starPanel = Add(ui, "StarPanel");
        Btn(starPanel, "StarBtn", gameUI, "StarBtnClick");
        Btn(starPanel, "PlayAD", gameUI, "PayBuy");
        Btn(starPanel, "RecoveryAD", gameUI, "RestoreBuy");
        // LeveList is a RectTransform, and its one LeveBtn child, with a Text child of its own, is
        // built and then switched off, which also keeps it out of Player.Show.
        GameObject leveBtn = Add(Add(starPanel, "LeveList", typeof(RectTransform), typeof(LeveUIControl)), "LeveBtn", typeof(LeveBtn));
        // Wire is used instead of Btn, since the object already exists and its own LeveBtn
        // component is the click target.
        Wire(leveBtn, leveBtn.GetComponent<LeveBtn>(), "BtnClick");
        Add(leveBtn, "Text", typeof(Text));
        leveBtn.SetActive(false);
        GameObject testBtn = Add(starPanel, "TestBtn", typeof(TestBtn));
        Wire(testBtn, testBtn.GetComponent<TestBtn>(), "ClickBtn");

        GameObject gamePanel = Add(ui, "GamePanel");
        Add(gamePanel, "LeveTxt", typeof(Text));
        Add(gamePanel, "TimeTxt", typeof(Text), typeof(Timer));
        Add(Add(gamePanel, "Gold"), "Text", typeof(Text));
        GameObject controlPanel = Add(gamePanel, "ControlPanel");
        Btn(controlPanel, "LeftUpBtn", gameUI, "LeftUpBtn");
        Btn(controlPanel, "RightUpBtn", gameUI, "RightUpBtn");
        // The object is spelt LeftDwonBtn while the method is LeftDownBtn; clicks go by the
        // object's path.
        Btn(controlPanel, "LeftDwonBtn", gameUI, "LeftDownBtn");
        Btn(controlPanel, "RightDownBtn", gameUI, "RightDownBtn");
        Add(controlPanel, "ArrowPanel");
        GameObject helpPanel = Add(gamePanel, "HelpPanel");
        Add(helpPanel, "FXImg");
        GameObject xqPanel = Add(helpPanel, "XQPanel");
        Btn(xqPanel, "CloseBtn", help, "HidHelpPanel");
        xqPanel.SetActive(false);
        Btn(gamePanel, "ArrowBtn", gameUI, "ShowArrow");
        Btn(gamePanel, "PositionBtn", gameUI, "PositionBtn");
        Btn(gamePanel, "ReleaseBtn", gameUI, "GameRelease");
        Btn(gamePanel, "MainBtn", gameUI, "MainBtn");
        // SoundPanle gets true here and false from the sound panel's CloseBtn.
        Btn(gamePanel, "SoundBtn", gameUI, "SoundPanle", true);
        Btn(gamePanel, "HelpBtn", help, "ShowHelpPanel");
        GameObject touchArea = Add(gamePanel, "TouchArea", typeof(RotationControy), typeof(EventTrigger));
        RotationControy rotation = touchArea.GetComponent<RotationControy>();
        // Each pointer event gets one entry, which calls OnPointerDown or OnPointerExit on
        // RotationControy, the method name being built from the enum name; Player.Drag runs these
        // entries.
        foreach (EventTriggerType type in new[] { EventTriggerType.PointerDown, EventTriggerType.PointerExit })
        {
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddPersistentListener(rotation, "On" + type);
            touchArea.GetComponent<EventTrigger>().triggers.Add(entry);
        }

        GameObject overPanel = Add(ui, "OverPanel");
        Add(overPanel, "LeveTxt", typeof(Text));
        Btn(overPanel, "ReleaseBtn", gameUI, "ReleaseGame");
        Btn(overPanel, "NextLeveBtn", gameUI, "OverGameNextLeve");
        Btn(overPanel, "MainBtn", gameUI, "MainBtn");

        GameObject passPanel = Add(ui, "PassPanel");
        Add(passPanel, "TimeTxt", typeof(Text));
        Add(passPanel, "LeveTxt", typeof(Text));
        Btn(passPanel, "NextBtn", gameUI, "NextPass");
        Btn(passPanel, "MainBtn", gameUI, "MainBtn");

        SoundControl sound = ui.GetComponent<SoundControl>();
        GameObject soundPanel = Add(ui, "SoundControlPanel");
        // Btn returns the new object, so each button's transform goes straight into its matching
        // SoundControl field.
        sound.PlayerMusicBtnObj = Btn(soundPanel, "PlayerMusicBtn", sound, "PlayerMusicBtn").transform;
        sound.CleanMusicBtnObj = Btn(soundPanel, "CleanMusicBtn", sound, "CleanMusicBtn").transform;
        sound.PlayerSoundBtnObj = Btn(soundPanel, "PlayerSoundBtn", sound, "PlayerSoundBtn").transform;
        sound.CleanSoundBtnObj = Btn(soundPanel, "CleanSoundBtn", sound, "CleanSoundBtn").transform;
        Btn(soundPanel, "CloseBtn", gameUI, "SoundPanle", false);
        // The clips carry names only, in this order: bg, win, lose, SqrMoveSound.
        sound.sounds = Array.ConvertAll(new[] { "bg", "win", "lose", "SqrMoveSound" }, n => new AudioClip { name = n });

        GameObject tgPanel = Add(ui, "TGPanel");
        Btn(tgPanel, "MainBtn", gameUI, "MainBtn");
        GameObject goldAnima = Add(ui, "GoldAnima");
        Add(goldAnima, "Text", typeof(Text));

        foreach (GameObject panel in new[] { gamePanel, overPanel, passPanel, soundPanel, tgPanel, goldAnima })
        {
            panel.SetActive(false);
        }
    }

    public static void Editor()
    {
        GameObject game = Grid(typeof(CreateCube_SD));
        // The editor's OtherCube gets a GameData component, switched off at once.
        game.transform.Find("OtherCube").gameObject.AddComponent<GameData>().enabled = false;
        Add(game, "Game");

        GameObject ui = Add(null, "Canvas", typeof(UIControy));
        UIControy controy = ui.GetComponent<UIControy>();
        Btn(ui, "Up", controy, "UPClick");
        Btn(ui, "Down", controy, "DownClick");
        Btn(ui, "LeftUpBtn", controy, "LeftUpClick");
        Btn(ui, "RightUpBtn", controy, "RightUpClick");
        Btn(ui, "LeftDwonBtn", controy, "LeftDownClick");
        Btn(ui, "RightDownBtn", controy, "RightDownClick");
        Btn(ui, "UpdateCube", controy, "UpdateCube");
        Btn(ui, "RedBtn", controy, "RedBtnClick");
        GameObject redPanel = Add(ui, "RedPanel", typeof(RedPanel));
        // RedPanel's four buttons are named after the RedPanel methods they call, the LeftDwonBtn
        // spelling included.
        foreach (string name in new[] { "LeftUpBtn", "RightUpBtn", "LeftDwonBtn", "RightDownBtn" })
        {
            Btn(redPanel, name, redPanel.GetComponent<RedPanel>(), name);
        }
    }

    public static void Generator()
    {
        Grid(typeof(CreateCube));
    }

    /// <summary>
    /// "Game" with the grid's script, Game/OtherCube, the cube template Game/CubePrefab and Game/SelfCube.
    /// </summary>
    private static GameObject Grid(Type script)
    {
        GameObject game = Add(null, "Game", script);
        Add(game, "OtherCube");
        // The cube template sits right under Game and gets a fresh Material, white by default, so
        // Player.Show leaves it out of the cube count.
        Add(game, "CubePrefab", typeof(CubeData), typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = new Material();
        Add(game, "SelfCube");
        return game;
    }

    private static GameObject Add(GameObject parent, string name, params Type[] components)
    {
        // A new object starts as a scene root; SetParent moves it into the parent's children and
        // keeps its world position, here the origin.
        GameObject go = new GameObject(name, components);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    private static GameObject Btn(GameObject parent, string name, UnityEngine.Object target, string method, object argument = null)
    {
        return Wire(Add(parent, name), target, method, argument);
    }

    /// <summary>
    /// A Button whose onClick calls the method, as wired in the inspector.
    /// </summary>
    private static GameObject Wire(GameObject go, UnityEngine.Object target, string method, object argument = null)
    {
        // The listener holds the target and the method name, plus at most one argument; null means
        // none.
        go.AddComponent<Button>().onClick.AddPersistentListener(target, method, argument);
        return go;
    }
}
