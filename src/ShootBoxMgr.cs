/*
 * Animates the ball launcher box in response to events registered in Awake. WaitBall opens the
 * door, StuffBall closes it, and ShootBall fires the shoot trigger and a DragonBones animation
 * that is reverted after 0.5 s through Invoke. Start snaps the box animator to the first frame of
 * compress_ShootBox. While the door is open, Update closes it once more than OpenMaxTime seconds
 * pass without a StuffBall event.
 */
using UnityEngine;
using DragonBones;
public class ShootBoxMgr : MonoBehaviour
{
    public Animator ShootBoxAni;
    public Animator doorAni;
    public Transform ballBox;

    public UnityArmatureComponent dragonBones;

    float maxIdleTime = 3.0f;
    float idleTime = 0.0f;

    float OpenMaxTime = 3.0f;
    bool IsOpenTheDoor = false;
    float OpenTime = 0.0f;
    private void Awake()
    {
        GameEventConter.Instance.AddEvent(GMEventType.WaitBall, Wait);
        GameEventConter.Instance.AddEvent(GMEventType.StuffBall, stuffBall);
        GameEventConter.Instance.AddEvent(GMEventType.ShootBall, Shoot);
    }
    // Start is called before the first frame update
    void Start()
    {
        ShootBoxAni.StopPlayback();
        ShootBoxAni.Play("compress_ShootBox",0, 0);
        // Update(0f) applies the pose immediately instead of waiting for the next frame.
        ShootBoxAni.Update(0f);
        if (dragonBones != null)
        {
            dragonBones.animation.Play("shousuo",1);
        }
    }

    // Update is called once per frame
    void Update()
    {
       
        if (IsOpenTheDoor == true)
        {
            OpenTime += Time.deltaTime;
            if (OpenTime > OpenMaxTime)
            {
                stuffBall();
            }
        }
    }

    public void StartCountDownTime()
    {
        idleTime = maxIdleTime;
    }


    void Wait(object[] args= null)
    {
        // The door animation runs only after guide step 2, but the open flag and timeout are set
        // at any step.
        if(BraleTecBasicData.PlayerGuide>2)
        {
             doorAni.SetBool("OpenTheDoor", true);
        }
        IsOpenTheDoor = true;
        OpenTime = 0.0f;
    }
    void stuffBall(object[] args = null)
    {
        doorAni.SetBool("OpenTheDoor", false);
        IsOpenTheDoor = false;
    }

    void Shoot(object[] args)
    {
        ShootBoxAni.SetTrigger("Shoot");


        if (dragonBones != null)
        {
            dragonBones.animation.Play("fashe",1);
            this.Invoke("InVokeShouSuo", 0.5f);
        }
    }
    void InVokeShouSuo()
    {
        if (dragonBones != null)
        {
            dragonBones.animation.Play("shousuo",1);
        }
    }
}
