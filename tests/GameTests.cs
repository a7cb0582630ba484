/*
 * Plays the game scene through Play's command helpers. Most tests first build levels in the editor
 * with MakeLevel, then start the game, click panels and direction buttons, and wait so that
 * delayed panels and tweens can finish. The checks read active objects, texts, audio sources, the
 * saved level and gold through DataSave, and console lines that begin with haptic:, ad: or
 * analytics:. Each test starts on emptied PlayerPrefs and the LinuxPlayer platform.
 * GameData.maxLeve is shared static state, which one test changes and then restores.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void StartScreenShowsThePurchaseButtonsUnlessAdsAreRemovedOrOnAndroid()
    {
        Run("scene game");
        // Play's constructor sets the LinuxPlayer platform, so the purchase buttons show on this
        // first load.
        Assert.True(Shows("Canvas/StarPanel/PlayAD") && Shows("Canvas/StarPanel/RecoveryAD"));
        Assert.False(Shows("Canvas/GamePanel") || Shows("Canvas/OverPanel") || Shows("Canvas/PassPanel"));

        Run("platform android", "scene game");
        Assert.False(Shows("Canvas/StarPanel/PlayAD") || Shows("Canvas/StarPanel/RecoveryAD"));

        // RemoveAD is set only after the Android check, and the platform goes back to LinuxPlayer,
        // so this load tests RemoveAD on its own.
        PlayerPrefs.SetInt("RemoveAD", 1);
        Run("platform linuxplayer", "scene game");
        Assert.False(Shows("Canvas/StarPanel/PlayAD"));
    }

    [Fact]
    public void LevelListOpensTheLevelsUpToTheHighest()
    {
        MakeLevel(3, WinPath);
        DataSave.SetMaxLeve(3);
        string output = Run("scene game", "click Canvas/StarPanel/LeveList/4", "click Canvas/StarPanel/LeveList/3");
        // The list holds one child per level plus one more.
        Assert.Equal(1 + GameData.maxLeve, Find("Canvas/StarPanel/LeveList").childCount);
        Assert.Contains("LeveList/4 is locked", output);
        // The click on the locked level 4 only logs a message, while level 3, the highest opened,
        // loads.
        Assert.Equal("关卡 : 3", TextOf("Canvas/GamePanel/LeveTxt"));

        int maxLeve = GameData.maxLeve;
        // GameData.maxLeve is static and outlives this test, so the finally block puts it back for
        // the other tests.
        GameData.maxLeve = 12;
        try
        {
            Run("scene game");
            // With 12 levels the list expects a height of 3 × 120 = 360.
            Assert.Equal(3 * 120, Find("Canvas/StarPanel/LeveList").GetComponent<RectTransform>().sizeDelta.y);
        }
        finally
        {
            GameData.maxLeve = maxLeve;
        }
    }

    [Fact]
    public void StartButtonLoadsTheHighestLevel()
    {
        MakeLevel(1, WinPath);
        StartGame();
        Assert.True(Shows("Canvas/GamePanel") && !Shows("Canvas/StarPanel"));
        Assert.Equal("关卡 : 1", TextOf("Canvas/GamePanel/LeveTxt"));
        Assert.Equal(0, Timer.nInstace.timeValue);
        // The camera height follows the level: 7 + (5 × 1.03 − 3) × 0.8 = 7 + 2.15 × 0.8 = 8.72,
        // checked to 3 digits.
        Assert.Equal(7 + (5 * 1.03f - 3) * 0.8f, Find("Main Camera").position.y, 3);
        // The marker starts on the path's end cube 4,0,3, one unit above it.
        At(4 * 1.03f, 1, 3 * 1.03f, Find("Game/Game/SelfCube").position);
        // From 4,0,3 the only cube left next to the marker is 4,0,2, so only its button shows.
        Assert.True(Shows("Canvas/GamePanel/ControlPanel/RightDownBtn"));
        Assert.False(Shows("Canvas/GamePanel/ControlPanel/LeftUpBtn") || Shows("Canvas/GamePanel/ControlPanel/RightUpBtn")
            || Shows("Canvas/GamePanel/ControlPanel/LeftDwonBtn"));

        Transform hand = Find("Canvas/GamePanel/HelpPanel/FXImg");
        Assert.True(hand.gameObject.activeSelf);
        Run("wait 1");
        // A second later the hand has shrunk below 0.95, so it is animating.
        Assert.True(hand.localScale.x < 0.95f);
    }

    [Fact]
    public void MovesRollTheMarkerOnUpAndDownAndTheLastCubeWins()
    {
        MakeLevel(1, WinPath);
        StartGame();
        string output = Moves("RightDownBtn");
        Assert.Contains("haptic: Selection", output);
        Assert.Equal("SqrMoveSound", Audio(0).clip.name);
        // Cube 113 (3 × 36 + 4 + 1), the one just left, is hidden.
        Assert.False(Shows("Game/Game/Game1(Clone)/" + (3 * 36 + 4 + 1)));
        At(4 * 1.03f, 1, 2 * 1.03f, Find("Game/Game/SelfCube").position);
        Assert.True(Shows("Canvas/GamePanel/ControlPanel/LeftDwonBtn") && !Shows("Canvas/GamePanel/ControlPanel/RightDownBtn"));

        Moves("LeftDwonBtn");
        // LeftDwonBtn from 4,0,2 climbs onto 3,1,2: y = 1.03 + 1 = 2.03.
        At(3 * 1.03f, 2.03f, 2 * 1.03f, Find("Game/Game/SelfCube").position);

        // Stepping down onto 2,0,2, the last cube left, wins the level.
        output = Moves("LeftDwonBtn");
        At(2 * 1.03f, 1, 2 * 1.03f, Find("Game/Game/SelfCube").position);
        Assert.Equal("win", Audio(0).clip.name);
        Assert.Contains("haptic: Success", output);
        Assert.True(Find("PassParticle").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("+10", TextOf("Canvas/GoldAnima/Text"));
        // The pass panel appears only after a delay, which the wait of 0.6 s covers.
        Assert.False(Shows("Canvas/PassPanel"));

        Run("wait 0.6");
        Assert.True(Shows("Canvas/PassPanel"));
        Assert.Equal("关卡 : 1", TextOf("Canvas/PassPanel/LeveTxt"));
        Assert.StartsWith("耗时 : ", TextOf("Canvas/PassPanel/TimeTxt"));
        // Passing level 1 raises the highest level to 2 and adds 10 gold to the empty save.
        Assert.Equal(2, DataSave.GetMaxLeve());
        Assert.Equal(10, DataSave.GetGoldNumber());
        Assert.Equal("10", TextOf("Canvas/GamePanel/Gold/Text"));
    }

    [Fact]
    public void NoMoveLeftWithCubesLeftLoses()
    {
        MakeLevel(1, LosePath);
        StartGame();
        // Played from 3,0,3: RightDownBtn to 3,0,2, LeftDwonBtn to 2,0,2. From there no cube is
        // next, yet 4,0,2 and 4,0,3 remain, so the level is lost.
        string output = Moves(LoseMoves);
        Assert.Contains("haptic: Failure", output);
        Assert.Equal("lose", Audio(0).clip.name);
        Assert.True(Shows("Canvas/OverPanel") && !Shows("Canvas/PassPanel"));
        Assert.Equal("关卡 : 1", TextOf("Canvas/OverPanel/LeveTxt"));
        Assert.Equal(1, DataSave.GetMaxLeve());
        // No ad follows a loss on level 1.
        Assert.DoesNotContain("ad:", output);
    }

    [Fact]
    public void AfterALevelComeTheNextOneAReplayAndTheRefresh()
    {
        MakeLevel(1, WinPath);
        MakeLevel(2, LosePath);
        StartGame();
        Moves(WinMoves);
        Run("wait 0.6", "click Canvas/PassPanel/NextBtn", "wait 0.6");
        Assert.Equal("关卡 : 2", TextOf("Canvas/GamePanel/LeveTxt"));
        // The help hand shows on level 1 but not on level 2.
        Assert.False(Shows("Canvas/PassPanel") || Shows("Canvas/GamePanel/HelpPanel/FXImg"));

        Moves(LoseMoves);
        // ReleaseBtn replays level 2, so the show command lists all five of its cubes again.
        Run("click Canvas/OverPanel/ReleaseBtn", "wait 0.6");
        Assert.False(Shows("Canvas/OverPanel"));
        Assert.Contains("cubes: 5:", Run("show"));

        // Here the first refresh from the game panel shows no ad and the second one shows an
        // interstitial.
        Assert.DoesNotContain("ad:", Run("click Canvas/GamePanel/ReleaseBtn"));
        Assert.Contains("ad: Admob interstitial", Run("click Canvas/GamePanel/ReleaseBtn"));
    }

    [Fact]
    public void SkippingALevelCostsTwentyGoldAndIsRefusedWithLess()
    {
        MakeLevel(1, LosePath);
        MakeLevel(2, WinPath);
        DataSave.SetGoldNumber(19);
        StartGame();
        Moves(LoseMoves);
        Run("click Canvas/OverPanel/NextLeveBtn");
        // With 19 gold the skip is refused, and the level stays 1.
        Assert.Equal(1, GameControy.nInstace.dicLeve);

        DataSave.SetGoldNumber(20);
        string output = Run("click Canvas/OverPanel/NextLeveBtn", "wait 0.6");
        Assert.Contains("analytics: SetTGLeve 1", output);
        Assert.Equal("关卡 : 2", TextOf("Canvas/GamePanel/LeveTxt"));
        Assert.False(Shows("Canvas/OverPanel"));
        // 20 − 20 leaves 0 gold.
        Assert.Equal(0, DataSave.GetGoldNumber());
        Assert.Equal("0", TextOf("Canvas/GamePanel/Gold/Text"));
    }

    [Fact]
    public void PassingAnEarlierLevelKeepsTheHighestLevel()
    {
        MakeLevel(1, WinPath);
        DataSave.SetMaxLeve(5);
        Run("scene game", "click Canvas/StarPanel/LeveList/1");
        Moves(WinMoves);
        Run("wait 0.6");
        Assert.True(Shows("Canvas/PassPanel"));
        // Passing level 1 with a saved maximum of 5 keeps 5.
        Assert.Equal(5, DataSave.GetMaxLeve());
    }

    [Fact]
    public void LoadingALevelPastTheLastShowsTheTGPanel()
    {
        DataSave.SetMaxLeve(GameData.maxLeve + 1);
        StartGame();
        // A highest level one past GameData.maxLeve has no level to load, so the game shows the
        // TGPanel.
        Assert.True(Shows("Canvas/TGPanel"));
    }

    [Fact]
    public void MovesAreRefusedOntoRedUnderRedAgainstAWallAndWhereNoCubeIs()
    {
        MakeLevel(1, WinPath);
        StartGame();
        Moves("RightDownBtn");
        GameControy game = GameControy.nInstace;
        // cubeArray is indexed [z][y][x]. After RightDownBtn the marker is on 4,0,2, the move x −
        // 1 aims at 3,1,2, and [2][2][3] is the cube above that target.
        CubeData onTop = game.cubeArray[2][2][3].GetComponent<CubeData>();
        Assert.True(game.CubeExistenceX(-1));

        // A red cube above the target blocks the move.
        onTop.isRead = true;
        Assert.False(game.CubeExistenceX(-1));
        onTop.isRead = false;
        // A cube above the target that is not removed blocks the move too.
        onTop.isRemove = false;
        Assert.False(game.CubeExistenceX(-1));
        onTop.isRemove = true;
        // A red target blocks the move as well.
        game.cubeArray[2][1][3].GetComponent<CubeData>().isRead = true;
        Assert.False(game.CubeExistenceX(-1));

        // From 4,0,2 the move z + 1 aims at 4,0,3, which was removed when the marker left it, so
        // SetZ only logs.
        Assert.Contains("没有找到目标!", Capture(() => game.SetZ(1)));
        // Once 4,0,3's entry is gone from the grid, CubeExistenceZ is false and SetZ logs another
        // message.
        game.cubeArray[3][0].Remove(4);
        Assert.False(game.CubeExistenceZ(1));
        Assert.Contains("没有这个目标", Capture(() => game.SetZ(1)));
        Assert.Contains("没有这个目标", Capture(() => game.SetX(2)));
        // After the refused moves, the move target stays at the marker's cube 4,0,2.
        At(4 * 1.03f, 1, 2 * 1.03f, Find("Game/Game/MoveTargetCube").position);
    }

    [Fact]
    public void SoundSettingsSwitchAtOnceAndComeBackAtTheNextStart()
    {
        MakeLevel(1, WinPath);
        StartGame();
        Assert.True(Audio(1).isPlaying && Audio(1).clip.name == "bg" && Audio(1).volume == 1);
        Run("click Canvas/GamePanel/SoundBtn", "click Canvas/SoundControlPanel/CleanSoundBtn", "click Canvas/SoundControlPanel/CleanMusicBtn");
        // Audio(0) is the sound effects source and Audio(1) the music, and both mute at once.
        Assert.Equal(0, Audio(0).volume);
        Assert.Equal(0, Audio(1).volume);
        Run("click Canvas/SoundControlPanel/CloseBtn", "wait 0.6");
        Assert.False(Shows("Canvas/SoundControlPanel"));

        Run("scene game");
        // On the next scene load the muted volumes come back from the saved settings.
        Assert.Equal(0, Audio(0).volume);
        Assert.Equal(0, Audio(1).volume);
        Assert.True(Find("Canvas/SoundControlPanel/PlayerSoundBtn").gameObject.activeSelf);
        // The buttons shown match the muted state: play shown, clean music hidden.
        Assert.False(Find("Canvas/SoundControlPanel/CleanMusicBtn").gameObject.activeSelf);
    }

    [Fact]
    public void HelpPanelOpensAndCloses()
    {
        MakeLevel(1, WinPath);
        StartGame();
        Run("click Canvas/GamePanel/HelpBtn");
        Assert.True(Shows("Canvas/GamePanel/HelpPanel/XQPanel"));
        Run("click Canvas/GamePanel/HelpPanel/XQPanel/CloseBtn", "wait 0.6");
        Assert.False(Shows("Canvas/GamePanel/HelpPanel/XQPanel"));
    }

    [Fact]
    public void ArrowsToggleTogetherAndDraggingRotatesTheView()
    {
        MakeLevel(1, WinPath);
        StartGame();
        Run("click Canvas/GamePanel/ArrowBtn");
        Assert.False(Shows("Canvas/GamePanel/ControlPanel/ArrowPanel") || Shows("Game/Game/MapArrow"));
        Run("click Canvas/GamePanel/ArrowBtn");
        Assert.True(Shows("Canvas/GamePanel/ControlPanel/ArrowPanel") && Shows("Game/Game/MapArrow"));

        Run("drag 100 100 50 80");
        // This drag turns Game/Game to 2, 5, 0 degrees, and PositionBtn turns it back to zero.
        At(2, 5, 0, Find("Game/Game").localEulerAngles);
        Run("click Canvas/GamePanel/PositionBtn");
        At(0, 0, 0, Find("Game/Game").localEulerAngles);
    }

    [Fact]
    public void TimerCountsWholeSecondsAndRestartsWithTheLevel()
    {
        MakeLevel(1, WinPath);
        StartGame();
        Run("wait 2.5");
        // After 2.5 s the text shows whole seconds, here 2.
        Assert.Equal(" 时间: 2s", TextOf("Canvas/GamePanel/TimeTxt"));
        Run("click Canvas/GamePanel/ReleaseBtn");
        Assert.Equal(0, Timer.nInstace.timeValue);
    }

    [Fact]
    public void MainMenuShowsTheStartPanelWithTheNewLevelOpen()
    {
        MakeLevel(1, WinPath);
        StartGame();
        Moves(WinMoves);
        Run("wait 0.6", "click Canvas/PassPanel/MainBtn");
        Assert.True(Shows("Canvas/StarPanel"));
        Assert.False(Shows("Canvas/GamePanel") || Shows("Canvas/PassPanel"));
        // After passing level 1, the level 2 button is open on the start panel.
        Assert.True(Find("Canvas/StarPanel/LeveList/2").GetComponent<Button>().interactable);
    }

    [Fact]
    public void TestButtonWipesTheSaveAndLoadsItsLevel()
    {
        MakeLevel(1, WinPath);
        DataSave.SetMaxLeve(4);
        DataSave.SetGoldNumber(30);
        Run("scene game", "click Canvas/StarPanel/TestBtn", "wait 0.1");
        // TestButton resets the highest level to 1 and the gold to 0, then loads level 1.
        Assert.Equal(1, DataSave.GetMaxLeve());
        Assert.Equal(0, DataSave.GetGoldNumber());
        Assert.True(Shows("Canvas/GamePanel") && !Shows("Canvas/StarPanel"));
        Assert.Equal("关卡 : 1", TextOf("Canvas/GamePanel/LeveTxt"));
    }

    [Fact]
    public void FromLevelTwoPassingAndLosingShowAnAdOfThePlatformsService()
    {
        MakeLevel(2, WinPath);
        MakeLevel(3, LosePath);
        DataSave.SetMaxLeve(2);
        StartGame();
        // Passing level 2 shows an Admob interstitial on LinuxPlayer and raises the highest level
        // to 3.
        Assert.Contains("ad: Admob interstitial", Moves(WinMoves) + Run("wait 0.6"));

        Run("platform android");
        // The next start loads level 3, the LosePath level, and on Android the loss shows a GDT
        // interstitial.
        StartGame();
        Assert.Contains("ad: GDT interstitial", Moves(LoseMoves));
    }
}
