/*
 * Runs one block's health, from spawn through death. Init sets the current and maximum HP and pops
 * the block in. delNum applies ball hits and adds the damage to the level total. On the killing
 * hit it pays MaxHP as gold, counts the kill and asks the parent EnemyBox to rebuild. Each frame
 * Update refreshes the HP text and plays the spawn animation once. When HP reaches zero it runs
 * the death sequence a single time and destroys the object a second later.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    private bool isMouseDown;
    //怪物的血量
    NumberClass MaxHP = new NumberClass();
    public NumberClass EnemyHP = new NumberClass();
    public Text lbNumber;
    public GameObject BG;
    public Animator myAni;
    public Animator myDeadAni;
    public DragonBones.UnityArmatureComponent dragonBones;
    public DragonBones.UnityArmatureComponent GoldDragonBones;
    public DragonBones.UnityArmatureComponent startDragonBones;
    public DragonBones.UnityArmatureComponent deadDragonBones;
    public RedBoxNews lbAddGold;
    bool IsPlayDragonBonesAni = false;
    //受击间隔
    private float WaitTime = 0.5f;
    private float MaxWaitTime = 0.2f;
    public Image progressBar;
    bool isAlive = true;

    int boxID = -111;
    // Start is called before the first frame update
    void Start()
    {
        // All effect objects start hidden. lbAddGold is hidden only when deadDragonBones is
        // assigned.
        if (dragonBones != null) dragonBones.gameObject.SetActive(false);
        if (GoldDragonBones != null) GoldDragonBones.gameObject.SetActive(false);
        if (startDragonBones != null) startDragonBones.gameObject.SetActive(false);
        if (deadDragonBones != null)
        {
            deadDragonBones.gameObject.SetActive(false);
            lbAddGold.gameObject.SetActive(false);
        }
        lbNumber.gameObject.SetActive(false);
    }

    private void OnEnable()
    {       
        // Reset on every enable, so the spawn animation plays again if the object is re-enabled.
        IsPlayDragonBonesAni = false;
        if (myDeadAni != null) myDeadAni.gameObject.SetActive(false);
    }

    public void Init(NumberClass HP)
    {
        // A positive HP is a restored value and becomes the current HP. Otherwise the block starts
        // full. MaxHP is the level's EnemyHP in both cases.
        if (HP.numBase > 0)
        {
            MaxHP = BraleTecLevelData.EnemyHP;
            EnemyHP = HP;
        }
        else
        {
            MaxHP = EnemyHP =  BraleTecLevelData.EnemyHP;
        }
        // The block grows from scale 0 to 1 over 0.1 s.
        BG.transform.localScale = Vector3.zero;
        iTween.ScaleTo(BG.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.1f, "easetype", iTween.EaseType.linear));
        // The current-to-max ratio gives the fill. 30 of 60 fills half the bar.
        progressBar.fillAmount = EnemyHP / MaxHP;
        isAlive = true;
    }

    //扣除数值
    public void delNum(NumberClass num)
    {
        // A hit on an enemy already killed (two balls in one frame) counts for nothing.
        if (EnemyHP.numBase <= 0 && EnemyHP.cifang == 0) return;
        myAni.SetTrigger("hit");
        // On the killing hit only the remaining HP is added to nowLevelHP, so each block adds at
        // most its full HP. With HP 3 and a hit of 8, the total gains 3 and HP becomes 0.
        if (EnemyHP > num)
        {
            EnemyHP -= num;
            //加上方块面积
            BraleTecLevelData.nowLevelHP += num;
        }
        else
        {
            //加上菁华币
            BraleTecBasicData.PlayerGold += MaxHP;
            BraleTecLevelData.nowLevelHP += EnemyHP;
            // HP is set exactly to zero, which Update detects as the death condition.
            EnemyHP -= EnemyHP;
            BraleTecLevelData.DelEnemy++;
            // The parent must be an EnemyBox. It starts rebuilding while this object lives on
            // until destroyMySelf runs.
            transform.parent.GetComponent<EnemyBox>().StartIdle();
        }
        //设置血条
        progressBar.fillAmount = EnemyHP/MaxHP;
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame, so the text stays current even when no hit lands.
        lbNumber.text = EnemyHP.ToString() + '/' + MaxHP.ToString();
        if (startDragonBones != null && !IsPlayDragonBonesAni)
        {
            IsPlayDragonBonesAni = true;
            startDragonBones.gameObject.SetActive(true);
            startDragonBones.animation.Play("newAnimation", 1);
        }

        //击碎
        if (EnemyHP.numBase <= 0 && EnemyHP.cifang == 0)
        {
            // isAlive makes the death sequence run once, even though HP stays zero for the second
            // before destruction.
            if (!isAlive) return;
            isAlive = false;
            if (myDeadAni != null)
            {
                // Turning the object off and back on restarts its death animation.
                myDeadAni.gameObject.SetActive(false);
                myDeadAni.gameObject.SetActive(true);
            }
            SoundMgr.ins.PlaySound("die");
            bool isBoss = false;
            // Every BossZone-th level counts as a boss. With BossZone 5, levels 5, 10 and so on.
            if ((BraleTecLevelData.NowLevel % BraleTecLevelData.BossZone) == 0)
                isBoss = true;
            CanvasUnderNewsMgr.ins.showDeadBoxNew(MaxHP.ToString(), transform.position, isBoss);
            if (GoldDragonBones != null)
            {
                GoldDragonBones.gameObject.SetActive(false);
            }
            lbNumber.gameObject.SetActive(false);
            BG.gameObject.SetActive(false);
            progressBar.transform.parent.gameObject.SetActive(false);
            Collider2D myBC;
            // Making the collider a trigger lets balls pass through the dying block during its
            // last second.
            if (transform.TryGetComponent<Collider2D>(out myBC)) myBC.isTrigger = true;
            Invoke("destroyMySelf", 1);
        }
    }

    void destroyMySelf()
    {
        // The mission counter is updated just before the object is destroyed.
        BraleTecMissonData.AddMissonNum("消除方块");
        Destroy(gameObject);
    }
}
