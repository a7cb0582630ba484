/*
 * Registers itself as the static RedPanel instance in Start and caches four child button objects,
 * found by name under its own transform.
 */
using UnityEngine;

public class RedPanel : MonoBehaviour
{
    public static RedPanel nInstace;

    private GameObject leftUpBtn;
    private GameObject rightUpBtn;
    private GameObject leftDwonBtn;
    private GameObject rightDwonBtn;

    private void Start()
    {
        // Because this is assigned in Start rather than Awake, another script reading nInstace in
        // its own Awake can still see null.
        nInstace = this;
        this.leftUpBtn = transform.Find("LeftUpBtn").gameObject;

        this.rightUpBtn = transform.Find("RightUpBtn").gameObject;

        this.leftDwonBtn  = transform.Find("LeftDwonBtn").gameObject;

        // transform.Find returns null if no child has this name, and the .gameObject access then
        // throws.
        this.rightDwonBtn = transform.Find("RightDownBtn").gameObject;
    }


    public void LeftUpBtn()
    {

    }

    public void RightUpBtn()
    {

        
    }

    public void LeftDwonBtn()
    {
        
    }

    public void RightDownBtn()
    {
        
    }


    public void judRedCube()
    {
        
    }

    


    // Update is called once per frame
    void Update()
    {
        
    }
}
