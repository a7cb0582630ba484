/*
 * Drives the UI: panel switching, level start and restart, direction buttons and the win/lose
 * flow. Button handlers forward moves to GameControy.nInstace, which calls back into UpdateBtnShow
 * after every move. That method shows only the directions with a legal step and, when none is
 * left, schedules PassGame or OverGame through Invoke. PanelShow is where panels are shown or
 * hidden, with or without a scale tween, and the restart, fail and pass paths also trigger ads and
 * analytics.
 */
using MoreMountains.NiceVibrations;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{


    public static GameUI nInstace;

    
    GameObject starPanel;

    /// <summary>
    /// 游戏面板
    /// </summary>
    GameObject gamePanel;
    GameObject overPanel;
    GameObject passPanel;   
    GameObject soundPanel;
    GameObject TGPanel;

    GameObject leftUp;
    GameObject rightUp;
    GameObject leftDown;
    GameObject rightDown;

    GameObject Arrow3D;
    GameObject Arrow2D;

    /// <summary>
    /// Caches panels and buttons by child name; the 3D arrow is found by scene path outside this
    /// canvas. The start panel is shown at launch.
    /// </summary>
    void Awake()
    {
        nInstace = this;
        starPanel = transform.Find("StarPanel").gameObject;
        gamePanel = transform.Find("GamePanel").gameObject;
        overPanel = transform.Find("OverPanel").gameObject;
        passPanel = transform.Find("PassPanel").gameObject;
        soundPanel = transform.Find("SoundControlPanel").gameObject;
        TGPanel= transform.Find("TGPanel").gameObject;

        leftUp = gamePanel.transform.Find("ControlPanel/LeftUpBtn").gameObject;
        rightUp = gamePanel.transform.Find("ControlPanel/RightUpBtn").gameObject;
        leftDown = gamePanel.transform.Find("ControlPanel/LeftDwonBtn").gameObject;
        rightDown = gamePanel.transform.Find("ControlPanel/RightDownBtn").gameObject;
        Arrow3D = GameObject.Find("Game/Game/MapArrow");
        Arrow2D = transform.Find("GamePanel/ControlPanel/ArrowPanel").gameObject;

        ShowStar(true);
    }

    public void InitData()
    {
        if (Timer.nInstace != null)
        {
            Timer.nInstace.InitData();
        }
        // Relies on LoadLeve having set dicLeve before calling this.
        gamePanel.transform.Find("LeveTxt").GetComponent<Text>().text = "关卡 : " + GameControy.nInstace.dicLeve;
    }


    /// <summary>
    /// 展示初始界面
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowStar(bool isShow)
    {
        PanelShow(isShow, starPanel,false);
        HidPlayBuyBtn();
    }

    /// <summary>
    /// 展示箭头指示器
    /// </summary>
    public void ShowArrow()
    {
        // Toggles both arrows together, using the 2D one's state as the switch.
        if (Arrow2D.activeSelf)
        {           
            Arrow2D.SetActive(false);
            Arrow3D.SetActive(false);
        }
        else
        {
            Arrow2D.SetActive(true);
            Arrow3D.SetActive(true);
        }
    }

    public void HidPlayBuyBtn()
    {
        // Hides the ad and restore buttons when ads were removed or on Android.
        if (DataSave.GetIsRemoveAD()||Application.platform== RuntimePlatform.Android)
        {
            starPanel.transform.Find("PlayAD").gameObject.SetActive(false);
            starPanel.transform.Find("RecoveryAD").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 当前最大关卡开始
    /// </summary>
    public void StarBtnClick()
    {
        // Starts at the highest level stored by DataSave.
        StarLeveBtn(DataSave.GetMaxLeve());
    }
    /// <summary>
    /// 初始界面开始按钮
    /// </summary>
    public void StarLeveBtn(int nLeve)
    {
        ShowStar(false);
        GameControy.nInstace.LoadLeve(nLeve);
    }

    public void OverGameNextLeve()
    {
        // Skips to the next level from the fail panel. It does nothing when the stored gold is
        // below -DataSave.overNextLeve; otherwise it loads dicLeve + 1, hides the panel and adds
        // DataSave.overNextLeve to the gold.
        int nGold = DataSave.GetGoldNumber();
        if (nGold < -DataSave.overNextLeve)
        {
            return;
        }

        if (UmengGameExample.nInstace != null)
        {
            UmengGameExample.nInstace.SetTGLeve(GameControy.nInstace.dicLeve);
        }
        GameControy.nInstace.LoadLeve(GameControy.nInstace.dicLeve+1);
        PanelShow(false, overPanel,true);

        GoldControy.nInstace.SetGold(DataSave.overNextLeve);
        GoldControy.nInstace.UpdateGold();
    }
    /// <summary>
    /// 开启声音UI界面
    /// </summary>
    /// <param name="isShow"></param>
    public void SoundPanle(bool isShow)
    {
        PanelShow(isShow, soundPanel,true);
    }

    /// <summary>
    /// 主界面按钮
    /// </summary>
    public void MainBtn()
    {
        // Hides every in-game panel at once without animation and refreshes the level grid so
        // newly unlocked levels become clickable.
        PanelShow(false, soundPanel,false);
        PanelShow(false, passPanel, false);
        PanelShow(false, overPanel, false);
        PanelShow(false, gamePanel, false);

        if (LeveUIControl.nInstace != null)
        {
            LeveUIControl.nInstace.Init();
        }
        PanelShow(true, starPanel,false);
    }


    /// <summary>
    /// 内购买
    /// </summary>
    public void PayBuy()
    {
    }

    /// <summary>
    /// 内恢复购买
    /// </summary>
    public void RestoreBuy()
    {
    }

    /// <summary>
    /// 下一关
    /// </summary>
    public void NextPass()
    {
        // dicLeve still holds the finished level here, so +1 is the next one.
        GameControy.nInstace.LoadLeve(GameControy.nInstace.dicLeve + 1);
        PanelShow(false, passPanel, true);
    }

    /// <summary>
    /// 重玩一次
    /// </summary>
    public void ReleaseGame()
    {
        // Reloads the same level, rebuilding its board from the prefab.
        GameControy.nInstace.LoadLeve(GameControy.nInstace.dicLeve);
        PanelShow(false, overPanel,true);
    }

    /// <summary>
    /// Counts restarts from the in-game button. The first press shows no ad; the second reaches 2,
    /// shows one and drops back to 1, so every later press shows one too.
    /// </summary>
    int releaseClick;
    
    /// <summary>
    /// 主界面外单击刷新按钮
    /// </summary>
    public void GameRelease()
    {
        ReleaseGame();
        releaseClick++;
        if (releaseClick >= 2&&GameControy.nInstace.dicLeve>=1)
        {
            releaseClick = 1;         
            // On Android, CallGDT's ShowCP is used; on other platforms, an AdMob interstitial.
            if (Application.platform == RuntimePlatform.Android)
            {
                CallGDT.Instance.ShowCP();
            }
            else
            {
                CallAdmob.Instance.showInterstitial();
            }
        }
       
       
    }
    
    /// <summary>
    /// 区分主界面外界面界面显示
    /// </summary>
    public void ShowGamePanel()
    {
        PanelShow(true, gamePanel,false);
    }

    /// <summary>
    /// 左上按钮
    /// </summary>
    public void LeftUpBtn()
    {
        // Buttons map to grid steps: left-up is +z, right-up +x, left-down -x and right-down -z.
        // UpdateBtnShow tests the same pairs.
        GameControy.nInstace.SetZ(1);
    }

    /// <summary>
    /// 右上按钮
    /// </summary>
    public void RightUpBtn()
    {
        GameControy.nInstace.SetX(1);
    }

    /// <summary>
    /// 左下按钮
    /// </summary>
    public void LeftDownBtn()
    {
        GameControy.nInstace.SetX(-1);
    }
    /// <summary>
    /// 右下按钮
    /// </summary>
    public void RightDownBtn()
    {
        GameControy.nInstace.SetZ(-1);
    }


    /// <summary>
    /// 用于显示隐藏界面
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="nPanel"></param>
    public void PanelShow(bool isShow,GameObject nPanel,bool isAnima)
    {
        // Without isAnima the panel simply toggles. When showing with animation, it activates
        // first and grows from 0.5 to 1 scale over 0.5 s; when hiding, it shrinks from 1 to 0.5
        // and deactivates only when that tween completes.
        if (!isAnima)
        {
            nPanel.SetActive(isShow);
            return;
        }


        float AnimaTime=0.5f;

        Vector3 V3 = new Vector3(1, 1, 1);
        Vector3 minV3 = new Vector3(0.5f, 0.5f, 0.5f);
        if (isShow)
        {
            nPanel.SetActive(isShow);
            nPanel.transform.localScale = minV3;
            Tweener t1 = nPanel.transform.DOScale(V3, AnimaTime);
            t1.SetEase(Ease.Linear);
            t1.onComplete = delegate ()
            {
              
            };
        }
        else
        {
            nPanel.transform.localScale = V3;
            Tweener t1 = nPanel.transform.DOScale(minV3, AnimaTime);
            t1.SetEase(Ease.Linear);
            t1.onComplete = delegate
            {
                nPanel.SetActive(isShow);
            };
        }

     
    }

    /// <summary>
    /// 初始化游戏旋转角度
    /// </summary>
    public void PositionBtn()
    {
        GameControy.nInstace.InitGameRotation();
    }


    public void ShowTGPanel()
    {
        PanelShow(true, TGPanel,true);
    }
    
    /// <summary>
    /// 刚开始游戏存在的
    /// </summary>
    public void UpdateBtnShow()
    {

        // Each button is shown only when the matching CubeExistence call finds a legal step from
        // the current cube.
        bool isLeftUp = GameControy.nInstace.CubeExistenceZ(1);
        leftUp.SetActive(isLeftUp);
        bool isRightUp = GameControy.nInstace.CubeExistenceX(1);
        rightUp.SetActive(isRightUp);
        bool isLeftDown = GameControy.nInstace.CubeExistenceX(-1);
        leftDown.SetActive(isLeftDown);
        bool isRightDwon = GameControy.nInstace.CubeExistenceZ(-1);
        rightDown.SetActive(isRightDwon);

        // With no step left the level ends: it is won when ISOver says only the stood-on white
        // cube remains, and lost otherwise.
        if (!(isLeftUp || isRightUp || isLeftDown || isRightDwon))
        {
            if (GameControy.nInstace.ISOver())
            {
                if (UmengGameExample.nInstace != null)
                {
                    UmengGameExample.nInstace.SetLeve(GameControy.nInstace.dicLeve);
                }
                // On a win this pauses the game, awards DataSave.goldLeveNumber gold and opens the
                // pass panel after 1 s. Invoke finds PassGame and OverGame by name, so renaming
                // either breaks these calls.
                GameControy.nInstace.gamePause = true;
                SoundControl.nInstace.PlaySoundEffect("win");
                GoldControy.nInstace.StarAnima(DataSave.goldLeveNumber);
                Invoke("PassGame", 1f);
            }
            else
            {
                SoundControl.nInstace.PlaySoundEffect("lose");

                MMVibrationManager.Haptic(HapticTypes.Failure);
                // On a loss, the sound and haptic feedback play, then the fail panel opens after
                // 0.5 s; gamePause is left unchanged here.
                Invoke("OverGame",0.5f);
            }
        }
    }
    

    private void OverGame()
    {
        // From level 2 on, an ad follows the fail panel: CallGDT on Android, and elsewhere a
        // rewarded video when ready, else an interstitial.
        PanelShow(true, overPanel,true);
        overPanel.transform.Find("LeveTxt").GetComponent<Text>().text = "关卡 : " + GameControy.nInstace.dicLeve;
        if (GameControy.nInstace.dicLeve>=2)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                CallGDT.Instance.ShowCP();
            }
            else
            {
                if (CallAdmob.Instance.isRewardedVideoReady())
                {
                    CallAdmob.Instance.showRewardedVideo();
                }
                else
                {
                    CallAdmob.Instance.showInterstitial();
                }
            }
        }
    }


    private void PassGame()
    {
        
        // Unlocks the next level before the pass panel shows Timer's timeValue and the level.
        DataSave.SetMaxLeve(GameControy.nInstace.dicLeve + 1);
        PanelShow(true, passPanel,true);
        passPanel.transform.Find("TimeTxt").GetComponent<Text>().text = "耗时 : " + Timer.nInstace.timeValue + " s";
        passPanel.transform.Find("LeveTxt").GetComponent<Text>().text = "关卡 : " + GameControy.nInstace.dicLeve;

        // Ads start from level 2.
        if (GameControy.nInstace.dicLeve >= 2)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                CallGDT.Instance.ShowCP();
            }
            else
            {
                CallAdmob.Instance.showInterstitial();
            }
        }
    }

    void Update()
    {

    }

}
