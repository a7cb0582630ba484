using UnityEngine;

public class TestBtn : MonoBehaviour
{
    public int leveNumber = 1;


    // Start is called before the first frame update
    void Start()
    {

    }

    public void ClickBtn()
    {
        // Wipes all saved preferences, including the sound and music settings, before loading the
        // level.
        PlayerPrefs.DeleteAll();
        GameControy.nInstace.LoadLeve(leveNumber);

        GameUI.nInstace.ShowStar(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
