/*
 * Aims and fires balls from a launcher. Each frame the arrow turns by rotationSpeed degrees and
 * reverses whenever it tilts more than 60° from straight up, unless SwitchHoldArrow has locked it.
 * After an initial 2 s delay and then every waitMax seconds, Shoot takes a ball from BallMgr,
 * places it at the arrow and pushes it along the arrow's up direction while the cat animation
 * plays at double speed. Shots are skipped while BraleTecLevelData.IsTipsTime is set or when no
 * ball is available.
 */
using DragonBones;
using UnityEngine;
public class NewShootMgr : MonoBehaviour
{
    bool IsHoldArrow = false;
    public Transform Arrow;
    public UnityArmatureComponent Cat_DragonBones;
    public GameObject testImg;
    public GameObject unLockTips;
    public GameObject lockTips;
    float rotationSpeed = -1.0f;
    float shootPower = 0.4f;
    float waitTime = 2.0f;
    float waitMax = 0.3f;

    float idleTime = 1.0f;
    float idleMaxTime = 1.0f; 
    // Start is called before the first frame update
    void Start()
    {
        if (Cat_DragonBones != null)
        {
            Cat_DragonBones.animation.Play("daiji");
        }

        unLockTips.SetActive(!IsHoldArrow);
        lockTips.SetActive(IsHoldArrow);
    }

    // Update is called once per frame
    void Update()
    {
        rotateArrow();

        waitTime -= Time.deltaTime;
        if (waitTime <= 0)
        {
            waitTime = waitMax;
            Shoot();
        }
        if (idleTime > 0)
        {
            idleTime-=Time.deltaTime;
            if(idleTime<=0 && Cat_DragonBones!=null)
            {
                Cat_DragonBones.animation.timeScale = 1.0f;
                Cat_DragonBones.animation.Play("daiji");
            }
        }
    }
    float dot = 0;
    void rotateArrow()
    {
        if(IsHoldArrow)
        {
            return;
        }
        dot = Vector3.Dot(Arrow.up, Vector3.up);
        if (dot < 0.5)
        {
            // Flipping the sign at 60° from vertical (dot 0.5) makes the sweep bounce between the
            // two sides.
            rotationSpeed = -rotationSpeed;
        }

        Arrow.Rotate(0.0f, 0.0f, rotationSpeed);
    }
    public void SwitchHoldArrow()
    {
        Vector3 hoverPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        // The pointer is converted to pixels relative to the screen centre, shifted by this
        // object's local y and a fixed offset, then made relative to the arrow.
        Vector3 directionPos = new Vector3(hoverPos.x * Screen.width - Screen.width / 2, hoverPos.y * Screen.height + this.transform.localPosition.y-248) - Arrow.transform.localPosition;
        directionPos = directionPos.normalized;

        // Clicks aimed more than 60° from up are ignored, so the lock toggles only for directions
        // inside the sweep range.
        if (Vector3.Dot(directionPos.normalized, Vector3.up) < 0.5)
        {
            return;
        }
        IsHoldArrow = !IsHoldArrow;
        if (IsHoldArrow)
        {
            Arrow.up = directionPos;
        }

        unLockTips.SetActive(!IsHoldArrow);
        lockTips.SetActive(IsHoldArrow);
    }

    void Shoot()
    {
        if(BraleTecLevelData.IsTipsTime)
        {
            return;
        }
        Ball curBall = BallMgr.ins.GetBall();
        if (curBall == null)
        {
            return;
        }
              
        curBall.transform.position = Arrow.transform.position;
        float angle = Arrow.transform.localEulerAngles.z* Mathf.Deg2Rad;
        // For a z angle θ the force is (-sinθ, cosθ)·0.4, the arrow's up vector; e.g. θ=30° gives
        // about (-0.2, 0.35).
        curBall.GetComponent<Rigidbody2D>().AddForce(new Vector3(-Mathf.Sin(angle)* shootPower, Mathf.Cos(angle) * shootPower,0.0f));
        if (Cat_DragonBones != null)
        {
            Cat_DragonBones.animation.timeScale = 2.0f;
            Cat_DragonBones.animation.Play("fashe",1);
        }
        // "daiji" replays at normal speed 1 s after the last shot.
        idleTime = idleMaxTime;
        curBall.Shoot();
    }



    
}
