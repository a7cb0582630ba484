/*
 * Counts elapsed whole seconds and writes them to the attached Text once per second; InitData
 * resets the count.
 */
using UnityEngine;
using UnityEngine.UI;
public class Timer : MonoBehaviour
{
    public static Timer nInstace;
    private Text timeTxt;

    public int timeValue = 0;

    private float time = 0 ;

    private void Awake()
    {
        nInstace = this;
        timeTxt =  GetComponent<Text>();
    }

    public void InitData()
    {
        this.timeValue = 0;
        this.time = 0;
    }



    private void Update()
    {	
		time += Time.deltaTime;
		if(time > 1){
		    // Subtracting one keeps the remainder, so 1.02 s leaves 0.02.
		    time--;
		    this.timeValue++;
		
		    this.timeTxt.text = " 时间: "+this.timeValue + "s";
		}	
    }

}
