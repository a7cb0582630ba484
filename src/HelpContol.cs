/*
 * Controls the help layer: a pulsing gesture hint on level 1 and a tutorial panel opened and
 * closed through GameUI.PanelShow.
 */
using DG.Tweening;
using UnityEngine;

public class HelpContol : MonoBehaviour
{

    public static HelpContol nInstace;

    /// <summary>
    /// 提示面板
    /// </summary>
    Transform helpPanel;

    /// <summary>
    /// 手势提示
    /// </summary>
    Transform szTry;

    /// <summary>
    /// 教学面板
    /// </summary>
    Transform xqTry;


    void Awake()
    {
        nInstace = this;
        helpPanel = transform.Find("GamePanel/HelpPanel");

        szTry = helpPanel.Find("FXImg");
        xqTry = helpPanel.Find("XQPanel");
    }

    /// <summary>
    /// 展示手势提示
    /// </summary>
    /// <param name="isTrue"></param>
    public void SetSZ(bool isTrue)
    {
        szTry.gameObject.SetActive(isTrue);
        if (isTrue)
        {
            StarSZAnima();
        }
    }

    /// <summary>
    /// 播放手势动画
    /// </summary>
    public void StarSZAnima()
    {
        // Loops by restarting itself when the second tween ends: 2 s down to 0.8 scale, then 2 s
        // up to 1.3. The active check runs only at each restart, so after SetSZ(false) the current
        // cycle finishes before the loop stops.
        if (!szTry.gameObject.activeSelf)
            return;
        float AnimaTime = 2f;

        Vector3 minV3 = new Vector3(0.8f, 0.8f, 0.8f);
       
        Tweener t1 = szTry.transform.DOScale(minV3, AnimaTime);
        t1.SetEase(Ease.Linear);
        t1.onComplete = delegate ()
        {
            Vector3 V3= new Vector3(1.3f, 1.3f, 1.3f);
            Tweener t2 = szTry.transform.DOScale(V3, AnimaTime);
            t2.SetEase(Ease.Linear);
            t2.onComplete = delegate ()
            {
                StarSZAnima();
            };
        };
    }

    /// <summary>
    /// 展示教学面板
    /// </summary>
    public void ShowHelpPanel()
    {
        GameUI.nInstace.PanelShow(true, xqTry.gameObject,true);
    }

    /// <summary>
    /// 影藏教学面板
    /// </summary>
    public void HidHelpPanel()
    {
        GameUI.nInstace.PanelShow(false, xqTry.gameObject,true);
    }

    void Update()
    {

    }
}
