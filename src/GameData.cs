/*
 * Holds the level count and the cube gap; enabling it shows the game panel.
 */
using UnityEngine;

public class GameData:MonoBehaviour
{

    public static int maxLeve=130;
    public static float offset = 0.03f;

    void Start()
    {        
        GameUI.nInstace.ShowGamePanel();
    }

}
