using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the launchable balls in waitBall and creates the ball objects under AllBallParent.
/// </summary>
public class BallMgr : MonoBehaviour
{
    public static BallMgr ins;
    //所有的球
    public List<Ball> waitBall = new List<Ball>();

    //开始点
    public Transform startPoint;
    public Transform AllBallParent;

    public Transform BallMgr_Parent { get { return AllBallParent; } }

    private void Awake()
    {
        ins = this;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 添加球
    /// </summary>
    /// <param name="level"></param>
    public void AddBall(int level, string uid)
    {
        //克隆新对象并放入父对象内
        GameObject item = Instantiate(Resources.Load("Prefab/BallPrefab/Ball"), Vector3.zero, Quaternion.identity) as GameObject;
        item.transform.SetParent(AllBallParent);
        //随机一个X出生
        Vector3 pos = startPoint.transform.position;
        // A random x offset of up to ±0.5 keeps new balls from spawning on top of each other.
        pos.x += Random.Range(-0.5f, 0.5f);
        item.transform.position = pos;
        item.transform.localScale = Vector3.one;
        //初始化参数
        Ball ball = item.GetComponent<Ball>();
        //初始化球
        ball.Init(level, uid);
        //判断UUID
        checkedUUID();
        //添加到池子内
        waitBall.Add(ball);
        // Delayed so that balls destroyed this frame have become null and are then pruned from the
        // list.
        Invoke("SwitchBallList", 0.05f);
    }

    /// <summary>
    /// 集中回收球
    /// </summary>
    /// <param name="oldBall"></param>
    public void RecoveryBall(Ball oldBall)
    {
        //添加到池子内
        waitBall.Add(oldBall);
        Invoke("SwitchBallList", 0.05f);
    }
    /// <summary>
    /// 对列表进行排序
    /// </summary>
    void SwitchBallList()
    {
        //移除为null的
        waitBall.RemoveAll((Ball n) => { return n == null; });
        //根据时间进行排序，只射击最前面一个
        waitBall.Sort((Ball x, Ball y) => x.idleTime.CompareTo(y.idleTime));
    }

    /// <summary>
    /// Ball开始射击（合成用）
    /// </summary>
    public void ShootBall(string uid)
    {
        //找到uid对应的 Ball
        for (int i = 0; i < waitBall.Count; i++)
        {
            if (waitBall[i].UUID == uid)
            {
                waitBall.RemoveAt(i);
                break;
            }
        }
        SwitchBallList();
    }

    /// <summary>
    /// 判断UUID是否正确
    /// </summary>
    void checkedUUID()
    {
        //领取的UUID只限领取使用，并不限制拖拽到回收区
        List<Transform> list = new List<Transform>();
        foreach (Transform tr in AllBallParent)
        {
            list.Add(tr);
        }
        for (int i = 0; i < list.Count;i++)
        {
            if (!SynthesisMgr.ins.CheckUUID(list[i].GetComponent<Ball>().UUID))
            {
                Destroy(list[i].gameObject);
            }
        }
    }

    /// <summary>
    /// 获取Ball  
    /// 1.射击中的Ball不允许被获取
    /// </summary>
    /// <returns></returns>
    public Ball GetBall()
    {
        Ball ball = null;
        // The first Ready ball is taken and moved to the end. It returns null when none are Ready.
        for (int i = 0; i < waitBall.Count; i++)
        {
            if (waitBall[i].state == BallState.Ready)
            {
                ball = waitBall[i];
                waitBall.RemoveAt(i);
                waitBall.Add(ball);
                break;
            }
        }
        return ball;
    }

    //菁华币获取倍增事件领取时关闭所有球，重新增加时进行添加
    public void LevelUp_ClearAll()
    {
        for(int i = 0; i < AllBallParent.transform.childCount; i++)
        {
            AllBallParent.GetChild(i).GetComponent<Ball>().RecoveryBall();
        }
    }
}
