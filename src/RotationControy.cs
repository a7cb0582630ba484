/*
 * Rotates Game/Game while the mouse is dragged, as long as a press has been registered through the
 * public pointer methods or through OnMouseDown on this object's collider. OnGUI keeps the last
 * mouse position in upVector and turns each drag delta into changes to the Euler angles.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class RotationControy : MonoBehaviour 
{
    //旋转画面用的
    public Transform gameParent;

    private bool isTouch;//按下时说明已经触碰


    private Vector2 first =Vector2.zero;
    private Vector2 second =Vector2.zero;
    private float nSpeek = 0.1f;

    /// <summary>
    /// A zero vector means no anchor has been set yet. The first drag event after a reset only
    /// records the position, so the view does not jump.
    /// </summary>
    private Vector2 upVector = new Vector2(0,0);



    private void Awake() {

        // Replaces any value assigned to gameParent in the inspector.
        gameParent = GameObject.Find("Game/Game").transform;
    }



    public void OnPointerDown()
    {
        isTouch = true;

    }
       
    public void OnPointerExit()
    {
        if(isTouch)
        {
            isTouch = false;
        }
    }


    private void OnMouseDown() {
        isTouch = true;
    }       
    

    private void OnMouseUp() {
        
        Debug.Log("OnMouseup response");
        isTouch = false;
    }

    private void OnGUI() {
        if(this.isTouch)
        {

            if(Event.current.type == EventType.MouseDown)
            {
                this.upVector = Event.current.mousePosition;
            }
            


            if(Event.current.type == EventType.MouseDrag)
            {

                if(this.upVector.x == 0 && this.upVector.y == 0)
                {
                    this.upVector = Event.current.mousePosition;
                    return ;
                }
                
                var nV = Event.current.mousePosition;
                
                // Horizontal movement turns the view around Y and vertical movement around X, at
                // 0.1 degree per pixel; dragging 50 pixels left adds 5 degrees to Y.
                float y = this.gameParent.localEulerAngles.y + (this.upVector.x-nV.x) * nSpeek;

                float x = gameParent.localEulerAngles.x + (this.upVector.y-nV.y) * nSpeek;
                
                this.gameParent.localEulerAngles = new Vector3(x,y, gameParent.localEulerAngles.z);

                this.upVector = nV;

                
            }

            if(Event.current.type == EventType.MouseUp)
            {
                this.upVector = new Vector2(0,0);
            }

        }
    }


}
