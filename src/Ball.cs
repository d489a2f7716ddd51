/*
 * Moves a shot ball through the board: it damages the enemies it hits, pays gold when it enters a
 * coin zone and returns to the start point when it touches the finish. Init sets the level, hit
 * value, id and sprite. Shoot switches the ball to Battle, and from then on every collision
 * applies damage, turns the sprite to face its velocity and breaks up exact back-and-forth
 * bounces. RecoveryBall puts the ball back in Ready at BallMgr's start point. The file also
 * declares the CallBack delegates and the BallState enum.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour
{
    public int level = 1;
    /// <summary>
    /// Starts at 1 and is replaced in Init. This value is what each hit subtracts through delNum.
    /// </summary>
    public NumberClass num = new NumberClass(1);
    public Image imgItem;
    /// <summary>
    /// 等待回收时间
    /// </summary>
    public float idleTime = 3;
    float idleMaxTime = 1;
    //碰撞间隔
    float timer = 0;
    /// <summary>
    /// Seconds of continuous contact before OnCollisionStay2D starts pushing the ball.
    /// </summary>
    float WaitTime = 0.5f;

    string uuid;

    /// <summary>
    /// Set only in Init. BallMgr matches balls by this id in ShootBall and checks it in
    /// checkedUUID.
    /// </summary>
    public string UUID { get { return uuid; } }
    //状态
    public BallState state = BallState.Ready;

    // Start is called before the first frame update
    private void Awake()
    {
        // Runs in Awake, so imgItem is set during Instantiate, before BallMgr.AddBall calls Init
        // on the new ball.
        BuildUI();
    }
    void Start()
    {

    }

    /// <summary>
    /// 对UI进行赋值
    /// </summary>
    void BuildUI()
    {
        // A child named "ImgItem" with an Image must exist. Otherwise GetComponent is called on
        // null and throws.
        imgItem = transform.Find("ImgItem").GetComponent<Image>();
    }
    public void Init(int _level, string uid)
    {        
        level = _level;
        // Hit value from NumberClass.Pow(2, level - 1). Level 1 passes exponent 0 and level 4
        // passes exponent 3.
        num = NumberClass.Pow(2, _level-1);
        uuid = uid;
        //设置ID和对应的贴图
        imgItem.sprite = Resources.Load("Texture/" + level, typeof(Sprite)) as Sprite;
        // Ready is the state that BallMgr.GetBall looks for when it picks a ball to shoot.
        state = BallState.Ready;
        // The trail stays off while the ball waits at the start, so it draws no streak there.
        imgItem.transform.GetComponent<TrailRenderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    //射击
    public void Shoot()
    {
        // OnCollisionEnter2D handles hits only in Battle.
        state = BallState.Battle;
        imgItem.transform.GetComponent<TrailRenderer>().enabled = true;
        //上一帧速度
        oldVelocity = GetComponent<Rigidbody2D>().velocity;
        // oldVelocity is read right away, so the launch velocity must already be set before Shoot
        // is called. The turn to face that velocity is delayed by one frame's deltaTime.
        Invoke("SwitchAngle", Time.deltaTime);
    }

    /// <summary>
    /// Triggers are handled in every state, not only Battle.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Coin zones pay only while no window is shown; hitting one stops the ball where it is.
        if (!UIMgr.ins.IsAnyUIShown())
        {
            if (collision.gameObject.tag == "RewardScore")
            {
                // The video reward is wrapped in a new NumberClass here. The other zones add the
                // GetAddGold result directly.
                BraleTecBasicData.PlayerGold += new NumberClass(BraleTecBasicData.GetAddCoin(adType.Video));
                // Every coin zone collider must carry a RedBox component, or this call throws.
                collision.GetComponent<RedBox>().ShowEffect();
                GetComponent<Rigidbody2D>().velocity *= 0;
            }
            else if (collision.gameObject.tag == "MiniGold")
            {
                BraleTecBasicData.PlayerGold += BraleTecBasicData.GetAddGold(CostType.miniGoldZone);
                collision.GetComponent<RedBox>().ShowEffect();
                GetComponent<Rigidbody2D>().velocity *= 0;
            }
            else if (collision.gameObject.tag == "MiddleGold")
            {
                BraleTecBasicData.PlayerGold += BraleTecBasicData.GetAddGold(CostType.middleGoldZone);
                collision.GetComponent<RedBox>().ShowEffect();
                GetComponent<Rigidbody2D>().velocity *= 0;
            }
            else if (collision.gameObject.tag == "BigGold")
            {
                BraleTecBasicData.PlayerGold += BraleTecBasicData.GetAddGold(CostType.bigGoldZone);
                collision.GetComponent<RedBox>().ShowEffect();
                GetComponent<Rigidbody2D>().velocity *= 0;
            }
        }

        // The ball is reparented and its trail turned on both when it enters and when it exits a
        // Zone, so either event puts it back under BallMgr's parent.
        if (collision.gameObject.tag == "Zone")
        {
            transform.SetParent(BallMgr.ins.BallMgr_Parent);
            imgItem.transform.GetComponent<TrailRenderer>().enabled = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Zone")
        {
            transform.SetParent(BallMgr.ins.BallMgr_Parent);
            imgItem.transform.GetComponent<TrailRenderer>().enabled = true;
        }
    }
    /// <summary>
    /// Velocity from the previous collision. The Vector2 velocity is stored with z = 0, so it
    /// compares directly with newVelocity.
    /// </summary>
    Vector3 oldVelocity;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Damage, recovery and the bounce correction apply only to balls in Battle.
        if (state == BallState.Battle)
        {
            // Damage, sounds and numbers are skipped while a UI is open or the guide step is 4 or
            // less. The finish check and the re-aim below still run.
            if (!BraleTecDataMgr.isShowUI && BraleTecBasicData.PlayerGuide > 4)
            {
                if (collision.gameObject.tag == "Enemy")
                {
                    // A plain Enemy shows its damage number at its own position. An EnemyItem
                    // shows it at the first contact point.
                    if (collision.transform.TryGetComponent<Enemy>(out Enemy enemy))
                    {
                        enemy.delNum(num);
                        CanvasUnderNewsMgr.ins.showRedBoxNew("-" + num.ToString(), collision.transform.position, false);
                        SoundMgr.ins.PlaySound("hit");
                    }
                    else if (collision.transform.TryGetComponent<EnemyItem>(out EnemyItem enemyItem))
                    {
                        enemyItem.delNum(num);
                        Vector3 p = collision.contacts[0].point;
                        CanvasUnderNewsMgr.ins.showRedBoxNew("-" + num.ToString(), p, true);
                        SoundMgr.ins.PlaySound("hit");
                    }
                }
                else if (collision.gameObject.tag == "Tanghuang")
                {
                    SoundMgr.ins.PlaySound("hit_tanghuang");
                }
            }
            //碰撞到触底区域的时候
            if (collision.gameObject.tag == "Finish")
            {
                // RecoveryBall zeroes the velocity and moves the ball, and the steps below still
                // run on that zero velocity.
                RecoveryBall();
            }
            //转向
            SwitchAngle();
            Vector3 newVelocity = GetComponent<Rigidbody2D>().velocity;
            // An exact reversal would send the ball back along the same line forever. With new
            // velocity (0, 5), old (0, -5) and a = 0.3, the result is (0.3, 4.7). Unity's Vector3
            // == compares with a small tolerance.
            if (newVelocity == -oldVelocity)
            {
                float a = UnityEngine.Random.Range(-1f, 1f);
                newVelocity.x += a;
                newVelocity.y -= a;
                GetComponent<Rigidbody2D>().velocity = newVelocity;
            }
            // Saved for the reversal check on the next collision.
            oldVelocity = newVelocity;
        }
    }
    /// <summary>
    /// 回收Ball
    /// </summary>
    public void RecoveryBall()
    {
        // Resets everything Shoot changed: speed, state, trail and position.
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        state = BallState.Ready;
        imgItem.transform.GetComponent<TrailRenderer>().enabled = false;
        transform.position = BallMgr.ins.startPoint.position;
    }

    //碰撞后转换
    void SwitchAngle()
    {
        // A zero velocity stays zero after normalizing. Atan2(0, 0) is 0, so the rotation resets
        // to upright.
        Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
        //归一化
        velocity = velocity.normalized;

        // Measures the angle from the up axis, so the sprite's top points along travel. Velocity
        // (0, 1) gives 0°, and (1, 0) gives Atan2(-1, 0) = -90°, a clockwise turn to the right.
        float angle = Mathf.Atan2(-velocity.x, velocity.y) * Mathf.Rad2Deg;

        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }

    /// <summary>
    /// Nudges a ball stuck against an enemy or obstacle.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Obstacle")
        {
            // The timer is not reset after a push. Once 0.5 s is passed, every later stay callback
            // pushes again until contact ends.
            timer += Time.deltaTime;
            // The force acts along the ball's own up and right axes, which SwitchAngle keeps
            // aligned with its travel.
            float force = 0.5f;
            //大于间隔执行一次
            if (timer > WaitTime)
            {
                //上下左右
                int direction = Random.Range(0, 4);
                // The integer Random.Range(0, 4) returns 0 to 3, so each of the four directions is
                // equally likely.
                switch(direction)
                {
                    case 0: GetComponent<Rigidbody2D>().AddForce(transform.up * force); break;
                    case 1: GetComponent<Rigidbody2D>().AddForce(-transform.up * force); break;
                    case 2: GetComponent<Rigidbody2D>().AddForce(transform.right * force); break;
                    case 3: GetComponent<Rigidbody2D>().AddForce(-transform.right * force); break;
                }                
            }
        }
    }

    /// <summary>
    /// Any exit resets the timer, even an exit from an object that did not start it.
    /// </summary>
    private void OnCollisionExit2D(Collision2D collision)
    {
        //时间重置
        timer = 0;
    }
}

/// <summary>
/// Callback signatures that take zero to five arguments.
/// </summary>
public delegate void CallBack();
public delegate void CallBack<T>(T arg1);
public delegate void CallBack<T, W>(T arg1, W arg2);
public delegate void CallBack<T, W, E>(T arg1, W arg2, E arg3);
public delegate void CallBack<T, W, E, R>(T arg1, W arg2, E arg3, R arg4);
public delegate void CallBack<T, W, E, R, Y>(T arg1, W arg2, E arg3, R arg4, Y arg5);
/// <summary>
/// Ball lifecycle. Ball itself sets only Ready and Battle.
/// </summary>
public enum BallState
{
    idle, //初始状态
    Ready,//竖起的
    Battle,//沉到战斗元素层的
    Bore,//占格子或本身为位置无法选择
}
