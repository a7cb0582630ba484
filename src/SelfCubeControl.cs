/*
 * Moves the player cube toward a target transform each frame with MoveTowards while tilting it,
 * and snaps it onto the target on arrival. MoveTarget starts a move; if the previous move is still
 * running, it first snaps to the old target, so moves never overlap. The tilt rate is tied to
 * travel speed. With nSpeed 5 and xzAngle (1,0,0), the cube turns 450 degrees per second while
 * covering 5 units, so one unit of travel is about 90 degrees, and SetTarget then sets the exact
 * angle. When GameControy reports gamePause on arrival, the landing effect, the haptic and the end
 * animation play.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;
using DG.Tweening;
public class SelfCubeControl : MonoBehaviour
{
    public static SelfCubeControl nInstace;
    private bool isMove;
    private Transform target; //设置目标跟踪正方体

    private Vector3 nAngle ;
    private Vector3 angleSpeed ;


    public Transform dlAnima;

    
    // Start is called before the first frame update
    void Awake()
    {
        nInstace = this;    
    }


    public void PassAnima()
    {
        // The effect is placed at ground level y = 0, directly under the cube.
        this.dlAnima.position = new Vector3(transform.position.x , 0,transform.position.z );
        this.dlAnima.gameObject.SetActive(true);
        dlAnima.GetComponent<ParticleSystem>().Play();
    }


    public void MoveTarget(Transform nTarget,Vector3 xzAngle)
    {
        if(isMove) //如果已经触碰过了
        {
            SetTarget();
        }
        else
        {
            isMove = true;
        }




        MMVibrationManager.Haptic(HapticTypes.Selection);
        SoundControl.nInstace.PlaySoundEffect("SqrMoveSound");

        target = nTarget;

        // Each move starts from zero rotation, so nAngle holds only this move's 90-degree tilt.
        nAngle = Vector3.zero;
        transform.localEulerAngles = nAngle;

        this.angleSpeed = xzAngle*90;
        nAngle += xzAngle*90;
        this.xzNumber = 0;

    }  


    private void SetTarget()
    {
        transform.position = new Vector3(target.position.x,target.position.y,target.position.z);

        transform.localEulerAngles = nAngle;

        this.xzNumber = 0;

        //让物体停止
        if(GameControy.nInstace.gamePause)
        {
            PassAnima();

            MMVibrationManager.Haptic(HapticTypes.Success);
            
            GameControy.nInstace.OverObjAnima();
        }

    }

    private float xzNumber = 0;
    [SerializeField]
    private float nSpeed = 5;
    void Update()
    {
        if(isMove)
        {

            transform.position = Vector3.MoveTowards(transform.position,target.position, nSpeed * Time.deltaTime );
            
            if(Vector3.Distance(transform.position,target.position) < 0.1f) //目标到达，x轴和z轴变回0度
            {
                this.SetTarget();
                isMove = false;
            }
            else 
            {

                xzNumber +=  Time.deltaTime*nSpeed;

                if(xzNumber < 90)
                {
                    transform.localEulerAngles += angleSpeed * Time.deltaTime * nSpeed;
                }
                
            }
        }
    }
}
