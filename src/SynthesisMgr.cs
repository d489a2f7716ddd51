/*
 * Runs a merge board of boxes, where the first child of each box is its piece: a level ball, a
 * cash piece or a card piece. Awake builds the box list from the scene, Start recreates pieces
 * from the saved BraleTecBasicData.SynthesisBox levels, and Update drives timers that spawn cash
 * and card pieces, run auto merge and show a hint hand. A drag end or an auto merge moves, swaps
 * or merges pieces, and a merge sets isLock_Hecheng until the UnLock_Hecheng event clears it. Each
 * change schedules SaveSynthesisBoxID 0.05 s later, which writes the board back to SynthesisBox.
 * addNewItem and addWufuItem count pieces from that saved list, not from the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SynthesisMgr : MonoBehaviour
{
    public static SynthesisMgr ins;


    //所有的盒子列表
    public List<Transform> AllLeftBoxList;
    public List<Transform> AllRightBoxList;
    /// <summary>
    /// Left boxes come first, then right boxes. An index into this list is the boxID used
    /// everywhere, including as the position in BraleTecBasicData.SynthesisBox.
    /// </summary>
    public List<Transform> AllBoxList;


    //合成特效
    public SynthesisAni mySynthesisAni;
    //骨骼动画合成特效
    public DragonBones.UnityArmatureComponent SynthesisLight_DragonBones;
    //骨骼动画购买特效
    public DragonBones.UnityArmatureComponent BuildLight_DragonBones;

    public Animator SynthesisLight;


    /// <summary>
    /// Seconds until addNewItem next runs. Start resets it with qiBaoTime() and Update counts it
    /// down.
    /// </summary>
    public float waitTime = BraleTecBasicData.MaxAddHPTime;
    /// <summary>
    /// Seconds until addWufuItem next runs. DelItem restarts it when a card piece is removed.
    /// </summary>
    public float waitWufuTime = BraleTecWufuData.MaxAddHPTime;


    //是否开启自动合成
    bool isAutoSynthesis;
    //最大时间
    private float AutoSynthesisTime;
    //购买最大时间
    private float AutoBuildTime;
    /// <summary>
    /// Start overwrites this with MaxTipsTime, so the first hint appears after 5 s, not 30 s.
    /// </summary>
    float tips_WaitTime = 30f;


    /// <summary>
    /// Idle seconds before the hint hand appears. UpdateHand_MaxTime restores the countdown to this
    /// value.
    /// </summary>
    float MaxTipsTime = 5f;
    /// <summary>
    /// Length of an auto-merge session. 100000 s is about 27.8 hours of Update time.
    /// </summary>
    float AutoSynthesisMaxTime = 100000f;
    /// <summary>
    /// Seconds between AutoSynthesis attempts while auto merge is on.
    /// </summary>
    float AutoBuildMaxTime = 2f;

    /// <summary>
    /// Builds AllBoxList from the children of LeftBoxList and RightBoxList in sibling order.
    /// Reordering those children in the scene therefore changes every boxID and what each saved
    /// SynthesisBox entry refers to. Awake runs before Start, so the boxes are ready when initMgr
    /// runs.
    /// </summary>
    private void Awake()
    {
        ins = this;
        Transform leftbox = transform.Find("LeftBoxList");
        Transform rightbox = transform.Find("RightBoxList");

        for (int i = 0; i < leftbox.childCount; i++)
        {
            AllLeftBoxList.Add(leftbox.GetChild(i));
        }

        for (int i = 0; i < rightbox.childCount; i++)
        {
            AllRightBoxList.Add(rightbox.GetChild(i));
        }

        AllBoxList.AddRange(AllLeftBoxList);
        AllBoxList.AddRange(AllRightBoxList);
        // Drag start and drag end arrive through these events. HideAllBall also records the
        // dragged piece's box in MovelockBoxID.
        GameEventConter.Instance.AddEvent(GMEventType.HideAllBall, HideAllBall);
        GameEventConter.Instance.AddEvent(GMEventType.ShowAllBall, ShowAllBall);

        // The merge effect and the hint hand start hidden. Merges and ShowHand turn them on.
        mySynthesisAni.gameObject.SetActive(false);

        MoveHand.SetActive(false);

        GameEventConter.Instance.AddEvent(GMEventType.SynthesisAni, SynthesisAniEvent);
    }
    // Start is called before the first frame update
    void Start()
    {
        // Needs the AllBoxList that Awake built, and recreates the saved pieces.
        initMgr();

        tips_WaitTime = MaxTipsTime;

        //初始化计时
        waitWufuTime = BraleTecWufuData.MaxAddHPTime;
        waitTime = BraleTecBasicData.qiBaoTime();
        GameEventConter.Instance.AddEvent(GMEventType.UnLock_Hecheng, UnLock_HechengEvent);

        if (SynthesisLight_DragonBones != null)
        {
            // Stays hidden until the first merge, when PlaySynthesisLight activates it.
            SynthesisLight_DragonBones.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each timer below counts down by frame time. On reaching zero it is reloaded before its
        // action runs, so a spawn that places nothing (full board, cap reached) waits a full
        // interval before the next try.
        waitTime -= Time.deltaTime;

        if (waitTime <= 0)
        {
            //添加时间修改
            waitTime = BraleTecBasicData.qiBaoTime();
            addNewItem();
        }

        waitWufuTime -= Time.deltaTime;
        if (waitWufuTime <= 0)
        {
            waitWufuTime = BraleTecWufuData.MaxAddHPTime;
            addWufuItem();
        }
        // While auto merge is on, AutoSynthesis runs every AutoBuildMaxTime seconds until
        // AutoSynthesisTime runs out. OpenAutoSynthesis restarts both timers.
        if (isAutoSynthesis)
        {
            AutoSynthesisTime -= Time.deltaTime;
            AutoBuildTime -= Time.deltaTime;
            if (AutoSynthesisTime <= 0)
            {
                isAutoSynthesis = false;
            }

            if (AutoBuildTime <= 0)
            {
                AutoBuildTime = AutoBuildMaxTime;
                AutoSynthesis();
            }
        }


        // The hint countdown runs only while it is positive, so ShowHand fires once per idle
        // period. UpdateHand_MaxTime rearms it after activity. Example: with MaxTipsTime 5, a
        // board left untouched for 5 s shows the hand.
        if (tips_WaitTime > 0)
        {
            tips_WaitTime -= Time.deltaTime;

            if (tips_WaitTime <= 0)
            {
                ShowHand();
            }
        }
    }

    [SerializeField]
    public GameObject MoveHand;
    /// <summary>
    /// Points the hand at the first pair of boxes i &lt; j whose pieces share a level above 0,
    /// looping a 1 s linear move from box i to box j. It checks only that the level is positive.
    /// With no pair it parks the hand on the object named BtnBuy, with no tween.
    /// </summary>
    void ShowHand()
    {
        MoveHand.SetActive(true);
        // The outer loop stops one box short because every partner j comes after i.
        for (int i = 0; i < AllBoxList.Count - 1; i++)
        {
            if (AllBoxList[i].childCount > 0)
            {
                int thisLevel = AllBoxList[i].GetChild(0).GetComponent<BasicItem>().level;

                if (thisLevel > 0)
                {
                    for (int j = i + 1; j < AllBoxList.Count; j++)
                    {
                        if (AllBoxList[j].childCount > 0)
                        {
                            int otherLevel = AllBoxList[j].GetChild(0).GetComponent<BasicItem>().level;
                            if (thisLevel == otherLevel)
                            {
                                MoveHand.transform.position = AllBoxList[i].transform.position;
                                iTween.MoveTo(MoveHand, iTween.Hash(
                                    "position", AllBoxList[j].transform.position,
                                    "time", 1f,
                                    "easetype", iTween.EaseType.linear,
                                    "looptype", iTween.LoopType.loop));
                                return;
                            }
                        }
                    }
                }
            }
        }

        // GameObject.Find searches the scene by name on each call, and BtnBuy must be active to be
        // found.
        MoveHand.transform.position = GameObject.Find("BtnBuy").transform.position;
    }

    /// <summary>
    /// Restarts the idle countdown and, if the hand is showing, stops its looping tween before
    /// hiding it. Drag end, addNewBall and AutoSynthesis all call this.
    /// </summary>
    public void UpdateHand_MaxTime()
    {
        tips_WaitTime = MaxTipsTime;

        if (MoveHand.activeSelf)
        {
            iTween.Stop(MoveHand);
            MoveHand.SetActive(false);
        }
    }

    /// <summary>
    /// Starts an auto-merge session. The first attempt comes AutoBuildMaxTime (2 s) later, not at
    /// once.
    /// </summary>
    public void OpenAutoSynthesis()
    {
        isAutoSynthesis = true;
        AutoSynthesisTime = AutoSynthesisMaxTime;
        AutoBuildTime = AutoBuildMaxTime;
    }

    /// <summary>
    /// Merges the first equal-level pair found, scanning boxes in boxID order. The later piece j is
    /// destroyed and the earlier box i keeps the merged piece. It does nothing while any UI is
    /// shown or a merge is locked, and it shows a commonTips message on every attempt that finds no
    /// pair.
    /// </summary>
    public void AutoSynthesis()
    {
        if (UIMgr.ins.IsAnyUIShown())
        {
            return;
        }

        // The hint is reset before the lock check, so even a locked attempt postpones the hand.
        UpdateHand_MaxTime();

        if (isLock_Hecheng) return;

        for (int i = 0; i < AllBoxList.Count - 1; i++)
        {
            if (AllBoxList[i].childCount > 0)
            {
                int thisLevel = AllBoxList[i].GetChild(0).GetComponent<BasicItem>().level;

                // Pieces at MaxLevel never merge, as in a drag.
                if (thisLevel > 0 && thisLevel < BraleTecBasicData.MaxLevel)
                {
                    for (int j = i + 1; j < AllBoxList.Count; j++)
                    {
                        if (AllBoxList[j].childCount > 0)
                        {
                            int otherLevel = AllBoxList[j].GetChild(0).GetComponent<BasicItem>().level;
                            if (thisLevel == otherLevel)
                            {
                                // Blocks further merges until the UnLock_Hecheng event arrives.
                                isLock_Hecheng = true;
                                Destroy(AllBoxList[j].GetChild(0).gameObject);
                                int endBoxID = i;
                                int levelup = otherLevel + 1;

                                // A merge that sets a new highest level skips OpenSynthesisWindow,
                                // so the merge counters move only on repeat levels.
                                if (levelup > BraleTecBasicData.HighestLevel)
                                {
                                    BraleTecBasicData.HighestLevel = levelup;

                                    AsMgr.ins.statisticalYMEvents("tujian_click", levelup.ToString());

                                    //省略掉level3-8ai
                                    if (BraleTecBasicData.HighestLevel > 6)
                                    {
                                        UIMgr.ins.ShowUI(GameUIType.levelUp);
                                    }

                                    //修改大于等于13的ai
                                    int ResetLevel = BraleTecBasicData.HighestLevel - 9;
                                    ResetLevel = ResetLevel > 0 ? ResetLevel : 1;
                                    if (ResetLevel > 1)
                                    {
                                        UpdateSynthesisMap_miniLevel_Item(ResetLevel);
                                    }
                                }
                                else
                                {
                                    //激励视频的等级不变等级
                                    OpenSynthesisWindow(levelup, endBoxID);
                                }

                                SoundMgr.ins.PlaySound("fit");
                                // The surviving piece is hidden and shrunk to zero while
                                // SynthesisAni plays at its box. SynthesisAniEvent re-initialises
                                // it when the SynthesisAni event arrives.
                                AllBoxList[endBoxID].GetChild(0).GetComponent<ItemBall>().HideItem();
                                AllBoxList[endBoxID].GetChild(0).transform.localScale = Vector3.zero;
                                mySynthesisAni.transform.position = AllBoxList[endBoxID].transform.position;
                                // Deactivating first makes SetActive(true) enable the effect again
                                // even when it is still active from an earlier merge.
                                mySynthesisAni.gameObject.SetActive(false);
                                mySynthesisAni.gameObject.SetActive(true);
                                // PlayAni receives the level from before the merge, not levelup.
                                mySynthesisAni.PlayAni(endBoxID, otherLevel);
                                // Saved once the destroyed piece is gone, as after a drag merge.
                                Invoke("SaveSynthesisBoxID", 0.05f);

                                return;
                            }
                        }
                    }
                }
            }
        }

        object[] parm = new object[1] { "没有可以合成的猫猫" };
        UIMgr.ins.ShowUI(GameUIType.commonTips, parm);
    }

    void UnLock_HechengEvent(object[] args)
    {
        isLock_Hecheng = false;
    }
    /// <summary>
    /// While this is true, a drop onto a same-level piece swaps the two pieces instead of merging
    /// them, and AutoSynthesis returns early. UnLock_HechengEvent sets it back to false.
    /// </summary>
    public bool isLock_Hecheng = false;
    private void isLock_Hecheng_false()
    {
        isLock_Hecheng = false;
    }


    /// <summary>
    /// Snaps a released piece to the nearest box by x/y distance, with z zeroed on both sides. An
    /// empty target simply receives the piece. An occupied target merges when the lock is off and
    /// both levels are equal, positive and below MaxLevel. Otherwise the two pieces swap, and the
    /// occupant moves to the dragged piece's boxID. The board is saved 0.05 s later in every case.
    /// </summary>
    public void onItemEndDrag(ItemBall dragItem)
    {
        float nearDis = 1e10f;
        Vector3 pos = dragItem.transform.position;
        pos.z = 0;
        int newBoxID = -1;


        UpdateHand_MaxTime();
        for (int i = 0; i < AllBoxList.Count; i++)
        {
            Vector3 tempPos = AllBoxList[i].position;
            tempPos.z = 0;
            float tempnearDis = Vector3.Distance(tempPos, pos);

            // Because of <=, ties go to the later box. newBoxID stays -1 only if there are no
            // boxes or every distance exceeds 1e10.
            if (tempnearDis <= nearDis)
            {
                nearDis = tempnearDis;
                newBoxID = i;
            }
        }


        if (newBoxID >= 0)
        {
            if (AllBoxList[newBoxID].childCount == 0)
            {
                //没东西，用拖动的 直接放过去
                dragItem.boxID = newBoxID;
                dragItem.transform.SetParent(AllBoxList[newBoxID]);
                dragItem.transform.localPosition = Vector3.zero;
            }
            else
            {
                int endLevel = AllBoxList[newBoxID].GetChild(0).GetComponent<BasicItem>().level;

                if (!isLock_Hecheng && endLevel > 0 && endLevel == dragItem.level && dragItem.level < BraleTecBasicData.MaxLevel && endLevel < BraleTecBasicData.MaxLevel)
                {
                    //不是0 就是合并
                    isLock_Hecheng = true;
                    // When PlayerGuide is 999, the first merge moves it to 1000, closes the
                    // new-player mask and logs a statistics event. Later merges skip this block.
                    if (BraleTecBasicData.PlayerGuide == 999)
                    {
                        BraleTecBasicData.PlayerGuide++;
                        NewplayerMaskMgr._Ins.closeMask();
                        AsMgr.ins.statisticalYMEvents("xinshou_hecheng_1st", "1");
                    }
                    // Unlike in AutoSynthesis, the surviving piece is the one already in the
                    // target box.
                    Destroy(dragItem.gameObject);
                    int endBoxID = newBoxID;
                    int levelup = endLevel + 1;

                    if (levelup > BraleTecBasicData.HighestLevel)
                    {
                        BraleTecBasicData.HighestLevel = levelup;

                        AsMgr.ins.statisticalYMEvents("tujian_click", levelup.ToString());

                        if (BraleTecBasicData.HighestLevel > 6)
                        {
                            UIMgr.ins.ShowUI(GameUIType.levelUp);
                        }

                        // Uses the same reset rule as AutoSynthesis: HighestLevel 12 lifts level 1
                        // and 2 balls to 3.
                        int ResetLevel = BraleTecBasicData.HighestLevel - 9;
                        ResetLevel = ResetLevel > 0 ? ResetLevel : 1;
                        if (ResetLevel > 1)
                        {
                            UpdateSynthesisMap_miniLevel_Item(ResetLevel);
                        }
                    }
                    else
                    {
                        OpenSynthesisWindow(levelup, endBoxID);
                    }


                    SoundMgr.ins.PlaySound("fit");
                    AllBoxList[endBoxID].GetChild(0).GetComponent<ItemBall>().HideItem();
                    AllBoxList[endBoxID].GetChild(0).transform.localScale = Vector3.zero;
                    mySynthesisAni.transform.position = AllBoxList[endBoxID].transform.position;
                    mySynthesisAni.gameObject.SetActive(false);
                    mySynthesisAni.gameObject.SetActive(true);
                    mySynthesisAni.PlayAni(endBoxID, endLevel);
                }
                else
                {
                    // The occupant moves to the dragged piece's recorded box. That box is not
                    // filled during the drag, because addNewBall, addNewItem and addWufuItem skip
                    // MovelockBoxID.
                    int newBoxID_dragItem = dragItem.boxID;
                    Transform moveItem = AllBoxList[newBoxID].GetChild(0);

                    //要移动上来的Item
                    moveItem.GetComponent<BasicItem>().boxID = newBoxID_dragItem;
                    moveItem.SetParent(AllBoxList[newBoxID_dragItem]); //alllist list
                    moveItem.localPosition = Vector3.zero;

                    dragItem.boxID = newBoxID;
                    dragItem.transform.SetParent(AllBoxList[newBoxID]);
                    dragItem.transform.localPosition = Vector3.zero;
                }
            }
        }


        // Unity defers Destroy to the end of the frame, so the 0.05 s delay keeps a merged-away
        // piece out of the saved levels.
        Invoke("SaveSynthesisBoxID", 0.05f);
    }

    /// <summary>
    /// Counts repeat-level merges on two counters, and every call decrements both. When HeChengNum
    /// drops below 0, it opens the GetCost window and refills that counter. Otherwise, when
    /// HeChengNumtoVideo drops below 0 and Max_Hecheng_fullvideo is positive, it refills that
    /// counter and shows a window ad whose callback offers a reward. The first branch takes
    /// precedence, so HeChengNumtoVideo is not refilled on a call where HeChengNum underflows.
    /// </summary>
    private void OpenSynthesisWindow(int levelup, int endBoxID)
    {
        BraleTecGetCostData.HeChengNum--;
        BraleTecGetCostData.HeChengNumtoVideo--;
        if (BraleTecGetCostData.HeChengNum < 0)
        {
            //打开金币页面
            object[] parm = new object[2] {
                BraleTecBasicData.GetAddCoin(adType.Video), //激励视频也是这个钱，没办法
                CostType.heCheng
            };
            UIMgr.ins.ShowUI(GameUIType.GetCost, parm);
            AsMgr.ins.statisticalYMEvents("suijihongbao_chuxian", "1");
            BraleTecGetCostData.SetMaxHeCheng();
        }

        else if (BraleTecGetCostData.HeChengNumtoVideo < 0 && BraleTecGetCostData.Max_Hecheng_fullvideo > 0)
        {
            BraleTecGetCostData.SetMaxHeChengtoVideo();
            // Max_Hecheng_fullvideo is decremented only when this callback runs.
            AsMgr.ins.showWindowAD("合成等级加一",
                () =>
                {
                    // Example: merging two level 4 balls passes levelup 5, so the reward targets
                    // level 6 in box endBoxID.
                    object[] args = new object[3] {
                                commonRewardType.SyntherisLevelUp,
                                levelup + 1,
                                endBoxID //借种地参数
                            };
                    UIMgr.ins.ShowUI(GameUIType.commonReward, args);
                    BraleTecGetCostData.Max_Hecheng_fullvideo--;
                });
        }
    }

    /// <summary>
    /// Finishes a merge. args[0] is the box and args[1] the level passed to InitForSynthesis; it
    /// plays the light, counts a merge mission and saves.
    /// </summary>
    void SynthesisAniEvent(object[] args)
    {
        int boxID = int.Parse(args[0].ToString());
        int levelup = int.Parse(args[1].ToString());

        PlaySynthesisLight(boxID);

        BraleTecMissonData.AddMissonNum("合成猫猫");
        AllBoxList[boxID].GetChild(0).GetComponent<ItemBall>().InitForSynthesis(boxID, levelup);
        Invoke("SaveSynthesisBoxID", 0.05f);
    }

    /// <summary>
    /// Recreates pieces from SynthesisBox, where the list index is the boxID. Positive values are
    /// balls of that level, -1 to -998 are cash pieces initialised with the negated value, -999 is
    /// a card piece initialised with 999, and 0 leaves the box empty. The saved list must be no
    /// longer than AllBoxList, or AllBoxList[k] goes out of range.
    /// </summary>
    private void initMgr()
    {
        //初始化
        for (int k = 0; k < BraleTecBasicData.SynthesisBox.Count; k++)
        {
            int level = BraleTecBasicData.SynthesisBox[k];

            if (level > 0) //from cashing
            {
                GameObject itemObj = Instantiate(Resources.Load("Prefab/ItemPrefab/Item"), Vector3.zero, Quaternion.identity) as GameObject;
                itemObj.transform.SetParent(AllBoxList[k]);
                itemObj.transform.localPosition = Vector3.zero;
                itemObj.transform.localScale = Vector3.one;
                itemObj.GetComponent<ItemBall>().Init(k, level);
            }
            else if (level < 0 && level > -999) //棋盘金币，new item
            {
                GameObject itemObj = Instantiate(Resources.Load("Prefab/ItemPrefab/ChessPieceCashItem"), Vector3.zero, Quaternion.identity) as GameObject;
                itemObj.transform.SetParent(AllBoxList[k]);
                itemObj.transform.localPosition = Vector3.zero;
                itemObj.transform.localScale = Vector3.one;
                // Example: a saved -3 becomes a cash piece initialised with 3.
                level = -level;
                itemObj.GetComponent<ChessPieceCashItem>().Init(k, level);
            }
            else if (level == -999)
            {
                GameObject itemObj = Instantiate(Resources.Load("Prefab/ItemPrefab/FukaItem"), Vector3.zero, Quaternion.identity) as GameObject;
                itemObj.transform.SetParent(AllBoxList[k]);
                itemObj.transform.localPosition = Vector3.zero;
                itemObj.transform.localScale = Vector3.one;
                level = -level;
                itemObj.GetComponent<FukaItem>().Init(k, level);
            }
        }

    }


    /// <summary>
    /// Returns true when the top piece of any box has this UUID. uid must be non-null because
    /// Equals is called on it.
    /// </summary>
    public bool CheckUUID(string uid)
    {
        bool isFound = false;
        for (int i = 0; i < AllBoxList.Count; i++)
        {
            if (AllBoxList[i].childCount != 0)
            {
                string str = AllBoxList[i].GetChild(0).GetComponent<BasicItem>().UUID;
                if (uid.Equals(str))
                {
                    isFound = true;
                    break;
                }
            }

        }
        return isFound;
    }
    //增加新的level球
    public bool addNewBall(int level)
    {
        // Places a ball of the given level in the lowest-numbered empty box other than
        // MovelockBoxID, and returns false when there is none. Each placement spends one BuyNum;
        // once it drops below 0, a commonReward window offering level + 1 for that box opens and
        // the counter is refilled. Example: on the purchase that underflows, buying a level 2 ball
        // offers level 3.
        bool isbreak = false;
        UpdateHand_MaxTime();
        //获取最左侧的空的item
        for (int i = 0; i < AllBoxList.Count; i++)
        {
            if (AllBoxList[i].childCount == 0 && i != MovelockBoxID)
            {
                GameObject itemObj = Instantiate(Resources.Load("Prefab/ItemPrefab/Item"), Vector3.zero, Quaternion.identity) as GameObject;
                itemObj.transform.SetParent(AllBoxList[i]);
                itemObj.transform.localPosition = Vector3.zero;
                itemObj.transform.localScale = Vector3.one;
                isbreak = true;
                BraleTecGetCostData.BuyNum--;
                if (BraleTecGetCostData.BuyNum < 0)
                {
                    //打开金币页面
                    object[] parm = new object[3] {
                        commonRewardType.BuildLevelUp,
                        level+1,
                        i
                    };
                    UIMgr.ins.ShowUI(GameUIType.commonReward, parm);
                    BraleTecGetCostData.SetMaxBuyNum();
                }
                PlayBuildLight(i);

                itemObj.GetComponent<ItemBall>().InitForSynthesis(i, level);
                break;
            }
        }
        Invoke("SaveSynthesisBoxID", 0.05f);
        return isbreak;
    }

    /// <summary>
    /// Rebuilds the saved list in boxID order, storing each top piece's BasicItem.level or 0 for an
    /// empty box, and replaces SynthesisBox whole. Its length always equals AllBoxList.Count. It is
    /// called through Invoke by its name string, so renaming it breaks every delayed save.
    /// </summary>
    void SaveSynthesisBoxID()
    {
        //存储本地数据
        List<int> synthesisList = new List<int>();
        for (int i = 0; i < AllBoxList.Count; i++)
        {
            if (AllBoxList[i].childCount == 0)
            {
                synthesisList.Add(0);
            }
            else
            {
                int level = AllBoxList[i].GetChild(0).GetComponent<BasicItem>().level;
                synthesisList.Add(level);
            }
        }

        BraleTecBasicData.SynthesisBox = synthesisList;
    }

    //增加一个cash item
    public bool addNewItem()
    {
        // Spawns one cash piece when HighestLevel is at least 3 and fewer than MaxQiPanCashBox
        // cash pieces exist. It counts from the saved SynthesisBox, which can trail the scene by
        // the 0.05 s save delay. Example: saved [-1, 5, -1, 0] counts two cash pieces, both -1, so
        // OpenQiPanType(true) is called. A returned 0 means no piece is made, and the method
        // returns true only when it places one.
        bool isOpen = false;
        int CurCashNum = 0;
        int num_yuanbao_qipan = 0;
        if (BraleTecBasicData.HighestLevel < 3) return isOpen;
        for (int i = 0; i < BraleTecBasicData.SynthesisBox.Count; i++)
        {
            int level = BraleTecBasicData.SynthesisBox[i];
            // A card piece (-999) is not a cash piece.
            if (level < 0 && level > -999)
            {
                //负数表示金币凹，现在的已有数量
                CurCashNum++;
                if (level == -1)
                {
                    num_yuanbao_qipan++;
                }
            }
        }


        if (CurCashNum >= BraleTecBasicData.MaxQiPanCashBox)
        {
            //达到上限
            return isOpen;
        }

        //拿值
        int levelvalue = 0;
        int levelType = 0;

        if (num_yuanbao_qipan >= 2)
        {
            levelType = 1;
        }
        else
        {
            levelType = 0;
        }

        //主要计算代码
        levelvalue = BraleTecGetCostData.OpenQiPanType(levelType != 0);

        //棋盘数值返回为0 的话不产生了
        if (levelvalue == 0)
        {
            return isOpen;
        }
        //获取最左侧的空的item
        for (int i = 0; i < AllBoxList.Count; i++)
        {
            // Uses the same free-box rule as addNewBall.
            if (AllBoxList[i].childCount == 0 && i != MovelockBoxID)
            {
                int endBoxID = i;
                GameObject itemObj = Instantiate(Resources.Load("Prefab/ItemPrefab/ChessPieceCashItem"), Vector3.zero, Quaternion.identity) as GameObject;
                itemObj.transform.SetParent(AllBoxList[i]);
                itemObj.transform.localPosition = Vector3.zero;
                itemObj.transform.localScale = Vector3.one;
                itemObj.GetComponent<ChessPieceCashItem>().Init(endBoxID, levelvalue);
                isOpen = true;
                break;
            }
        }
        Invoke("SaveSynthesisBoxID", 0.05f);
        return isOpen;
    }
    /// <summary>
    /// Returns when the saved list already holds a -999 card entry. Otherwise it fills the first
    /// free box other than MovelockBoxID. On a full board it instead replaces the occupied box with
    /// the lowest BasicItem.level, taking the earliest such box on ties.
    /// </summary>
    public void addWufuItem()
    {
        int CurFukaNum = 0;
        for (int i = 0; i < BraleTecBasicData.SynthesisBox.Count; i++)
        {
            int level = BraleTecBasicData.SynthesisBox[i];
            if (level < 0)
            {
                if (level == -999)
                {
                    //负数表示咸鱼卡，现在的已有数量
                    CurFukaNum++;
                }
            }
        }

        if (CurFukaNum > 0)
        {
            //一次只能有一张
            return;
        }

        bool addNewFuka = false;
        for (int i = 0; i < AllBoxList.Count; i++)
        {
            if (AllBoxList[i].childCount == 0 && i != MovelockBoxID)
            {
                GameObject itemObj = Instantiate(Resources.Load("Prefab/ItemPrefab/FukaItem"), Vector3.zero, Quaternion.identity) as GameObject;
                itemObj.transform.SetParent(AllBoxList[i]);
                itemObj.transform.localPosition = Vector3.zero;
                itemObj.transform.localScale = Vector3.one;
                itemObj.GetComponent<FukaItem>().Init(i, 999);
                addNewFuka = true;
                break;
            }
        }

        if (!addNewFuka)
        {
            //如果没有空间，移除最小值加入
            int minlevel = 9999;
            int minlevel_id = 0;
            for (int i = 0; i < AllBoxList.Count; i++)
            {
                // The box of a piece being dragged is empty.
                if (AllBoxList[i].childCount == 0) continue;
                int level = AllBoxList[i].GetChild(0).GetComponent<BasicItem>().level;
                if (minlevel > level)
                {
                    minlevel = level;
                    minlevel_id = i;
                }
            }
            Debug.Log(minlevel_id + "=============");
            // DelItem's Destroy is deferred, so the old piece and the new card share the box until
            // the frame ends. The delayed save then sees only the card.
            DelItem(minlevel_id);
            GameObject itemObj = Instantiate(Resources.Load("Prefab/ItemPrefab/FukaItem"), Vector3.zero, Quaternion.identity) as GameObject;
            itemObj.transform.SetParent(AllBoxList[minlevel_id]);
            itemObj.transform.localPosition = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;
            itemObj.GetComponent<FukaItem>().Init(minlevel_id, 999);
        }

        Invoke("SaveSynthesisBoxID", 0.05f);
    }

    /// <summary>
    /// Removing a card piece restarts waitWufuTime, so the next card comes a full
    /// BraleTecWufuData.MaxAddHPTime later. The box must be occupied, because GetChild(0) is read
    /// without a check.
    /// </summary>
    public void DelItem(int boxID)
    {
        FukaItem item;
        if (AllBoxList[boxID].GetChild(0).TryGetComponent<FukaItem>(out item))
        {
            waitWufuTime = BraleTecWufuData.MaxAddHPTime;
        }
        Destroy(AllBoxList[boxID].GetChild(0).gameObject);
        Invoke("SaveSynthesisBoxID", 0.05f);
    }

    /// <summary>
    /// Handles drag start. args[0] is the dragged level passed to every piece's Hide, and args[1]
    /// is the dragged piece's box. MovelockBoxID holds that box so spawns avoid it until
    /// ShowAllBall resets it to -1.
    /// </summary>
    public void HideAllBall(object[] args)
    {
        int dragLevel = int.Parse(args[0].ToString());
        MovelockBoxID = int.Parse(args[1].ToString());
        for (int i = 0; i < AllBoxList.Count; i++)
        {
            if (AllBoxList[i].childCount > 0)
            {
                AllBoxList[i].GetChild(0).GetComponent<BasicItem>().Hide(dragLevel);
            }
        }
    }


    //判断MovelockBoxID
    private int MovelockBoxID = -1;

    /// <summary>
    /// 解锁 
    /// </summary>
    public void ShowAllBall(object[] args)
    {
        MovelockBoxID = -1;
        for (int i = 0; i < AllBoxList.Count; i++)
        {
            if (AllBoxList[i].childCount > 0)
            {
                AllBoxList[i].GetChild(0).GetComponent<BasicItem>().Show();
            }
        }
    }


    /// <summary>
    /// 播放购买等级特效
    /// </summary>
    /// <param name="boxID"></param>
    public void PlayBuildLight(int boxID)
    {
        // The build sound plays even when no armature is assigned. The animation is moved to the
        // box and played with a play count of 1.
        SoundMgr.ins.PlaySound("build");

        if (BuildLight_DragonBones != null)
        {
            BuildLight_DragonBones.transform.position = AllBoxList[boxID].transform.position;
            if (!BuildLight_DragonBones.gameObject.activeSelf)
            {
                BuildLight_DragonBones.gameObject.SetActive(true);
            }
            BuildLight_DragonBones.animation.Play("newAnimation", 1);
        }
    }

    /// <summary>
    /// 播放合成特效 (骨骼动画)
    /// </summary>
    /// <param name="boxID"></param>
    public void PlaySynthesisLight(int boxID)
    {
        // Works like PlayBuildLight but plays no sound.
        if (SynthesisLight_DragonBones != null)
        {
            SynthesisLight_DragonBones.transform.position = AllBoxList[boxID].transform.position;
            if (!SynthesisLight_DragonBones.gameObject.activeSelf)
            {
                SynthesisLight_DragonBones.gameObject.SetActive(true);
            }
            SynthesisLight_DragonBones.animation.Play("newAnimation", 1);
        }
    }

    /// <summary>
    /// 更改当前等级低于xx的猫
    /// </summary>
    void UpdateSynthesisMap_miniLevel_Item(int minLevel)
    {
        // Raises every positive-level ball below minLevel to minLevel. Balls at or above minLevel,
        // and pieces with level 0 or below, are left alone. Example: minLevel 3 turns levels 1 and
        // 2 into 3 and keeps 5.
        for (int i = 0; i < AllBoxList.Count; i++)
        {
            if (AllBoxList[i].childCount > 0)
            {
                int level = AllBoxList[i].GetChild(0).GetComponent<BasicItem>().level;
                if (level > 0 && minLevel > level)
                {
                    AllBoxList[i].GetChild(0).GetComponent<ItemBall>().InitForSynthesis(i, minLevel);
                }
            }
        }
        Invoke("SaveSynthesisBoxID", 0.05f);
    }
    /// <summary>
    /// 更改地图全部猪猫等级
    /// </summary>
    /// <param name="minLevel"></param>
    public void UpdateSynthesisMap_allLevel_Item(int minLevel)
    {
        // Sets every piece that has an ItemBall to minLevel, whether that is higher or lower than
        // its level. Pieces without an ItemBall component are skipped.
        for (int i = 0; i < AllBoxList.Count; i++)
        {
            if (AllBoxList[i].childCount > 0 && AllBoxList[i].GetChild(0).TryGetComponent<ItemBall>(out ItemBall ball))
            {
                ball.InitForSynthesis(i, minLevel);
            }
        }
        Invoke("SaveSynthesisBoxID", 0.05f);
    }

}
