// Stand-in for the analytics plug-in's script (UmengGameExample): there is no analytics service
// here, so each event is printed.
using UnityEngine;

public class UmengGameExample : MonoBehaviour
{
    public static UmengGameExample nInstace;

    void Awake()
    {
        nInstace = this;
    }

    public void SetTGLeve(int nLeve)
    {
        Debug.Log("analytics: SetTGLeve " + nLeve);
    }

    public void SetLeve(int nLeve)
    {
        Debug.Log("analytics: SetLeve " + nLeve);
    }
}
