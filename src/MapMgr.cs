/*
 * Manages a 6-by-4 grid of enemy boxes plus a central boss box, fills them with enemies, obstacles
 * or a boss, and drives the level pass and fail cycle. Awake loads each prefab set and sorts it by
 * number, and Start builds the grid and listens for the tips-start event that triggers StartShoot.
 * MapBoxIDs tracks free and occupied boxes as a permutation of box IDs. Its front part holds free
 * boxes and its tail, of length EnemyNum + obstacleNum, holds occupied ones, and filling and
 * removal keep this split by swapping entries. After each removal a 0.5-second countdown in Update
 * checks for a pass, and the pass and fail paths clear the board and register the handler that
 * rebuilds it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class MapMgr : MonoBehaviour {
    /// <summary>
    /// Set in Awake; other classes reach the single instance through it.
    /// </summary>
    public static MapMgr ins;

    /// <summary>
    /// Prefab sets filled in Awake and sorted by the number in their names, so an index picks
    /// prefabs in that numeric order.
    /// </summary>
    private Transform[] enemys;
    private Transform[] obstacles;
    private Transform[] bosses;
    List<GameObject> EnemyList = new List<GameObject>();
    Dictionary<int, Dictionary<int, EnemyBox>> EnemyMap = new Dictionary<int, Dictionary<int, EnemyBox>>();
    /// <summary>
    /// Permutation of box IDs 0..23: indices below Count - EnemyNum - obstacleNum are free boxes,
    /// the rest occupied. With 3 enemies and 2 obstacles, indices 0..18 are free.
    /// </summary>
    public List<int> MapBoxIDs = new List<int>();
    /// <summary>
    /// Box edge in UI units; it also sets the grid spacing and the 216-attempt search limit in
    /// findFreeBox.
    /// </summary>
    float mapBoxSize = 108;
    public EnemyBox[] EnemyBoxList;//所有的方块
    EnemyBox BossBox;//boss方块
    int FindBoxTime = 0;//残局BOSS 查找BOX状态
    public int EnemyNum;//残局币宝石数量
    public int obstacleNum;//残局障碍数量

    /// <summary>
    /// Seconds until Update runs the pass check; starts at 5, and reBuildEnemy sets it to 0.5 after
    /// each removal.
    /// </summary>
    private float waitTime = 5;
    private void Awake () {
        ins = this;
        // Loaded in Awake, before Start, so buildMap and later creation calls find the arrays
        // filled.
        enemys = LoadPrefab("Prefab/EnemyPrefab");
        obstacles = LoadPrefab("Prefab/ObstacleItem");
        bosses = LoadPrefab("Prefab/BossPrefab");
    }
    // Use this for initialization
    void Start () {
        buildMap();
        // StartShoot receives the scene flag; ShowRedPacketEnd reopens the start tips after the
        // red packet.
        GameEventConter.Instance.AddEvent(GMEventType.LevelTips_Start, StartShoot);
        GameEventConter.Instance.AddEvent(GMEventType.ShowRedPack, ShowRedPacketEnd);
    }
    int maxLineNum = 4;
    int maxRankNum = 6;
    //创建初始化地图
    void buildMap()
    {
        Dictionary<int, Dictionary<int, EnemyBox>> enemyMap = new Dictionary<int, Dictionary<int, EnemyBox>>();
        // Rank i is a column and line j a row, so IDs run down each column before moving to the
        // next.
        for (int i = 0; i < maxRankNum; i++)
        {
            Dictionary<int, EnemyBox> MapRank = new Dictionary<int, EnemyBox>();
            for (int j = 0; j < maxLineNum; j++)
            {
                GameObject MapPrefab = new GameObject();
                MapPrefab.AddComponent<RectTransform>();
                MapPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(mapBoxSize, mapBoxSize);
                MapPrefab.AddComponent<EnemyBox>();
                MapPrefab.name = "MapBox" + (i + 1) + "_" + (j + 1);
                MapPrefab.transform.SetParent(this.transform);
                MapPrefab.transform.localPosition = new Vector3(-450 + mapBoxSize * i * 1.65f,  340-mapBoxSize*j*1.65f, 0);
                MapPrefab.transform.localScale = Vector3.one * 1.45f;
                MapRank.Add(j, MapPrefab.GetComponent<EnemyBox>());
                // Each box's ID equals its position in MapBoxIDs at creation, so the list starts
                // as 0..23 in order.
                MapPrefab.GetComponent<EnemyBox>().init(MapBoxIDs.Count);
                MapBoxIDs.Add(MapBoxIDs.Count);
            }
            enemyMap.Add(i, MapRank);
        }
        EnemyMap = enemyMap;
        //boss模块
        GameObject BossPrefab = new GameObject();
        BossPrefab.AddComponent<RectTransform>();
        BossPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(mapBoxSize, mapBoxSize);
        BossPrefab.AddComponent<EnemyBox>();
        BossPrefab.transform.SetParent(this.transform);
        BossPrefab.transform.localPosition = Vector3.zero;
        BossPrefab.transform.localScale = Vector3.one;
        // ID -1 marks the boss box; buildFirst routes negative saved IDs to it.
        BossPrefab.GetComponent<EnemyBox>().init(-1);
        BossBox = BossPrefab.GetComponent<EnemyBox>();

        //开始创建给玩家看的补给
        object[] viewList = new object[1];
        // This value goes to the LevelStartTips UI; ShowRedPacketEnd passes 1 instead.
        viewList[0] = 0;
        UIMgr.ins.ShowUI(GameUIType.LevelStartTips, viewList);
    }
    //开始创建初始化宝石
    void buildFirst()
    {
        // Restores the saved board; each entry's boxID is an index into MapBoxIDs, or negative for
        // the boss.
        List<MapEnemyData> MapList = BraleTecMapData.MapEnemyList;
        for (int i = 0; i < MapList.Count; i++)
        {
            if(MapList[i].boxID < 0)
            {
                // Existing children are destroyed first so only one boss remains.
                for (int j = 0; j < BossBox.transform.childCount; j++)
                {
                    Destroy(BossBox.transform.GetChild(j).gameObject);
                }
                BossBox.CreateBoss(MapList[i].HP);
            }
            else
            {
                // The saved index is mapped through MapBoxIDs, then split into rank and line as
                // elsewhere.
                int mapBoxID = MapBoxIDs[MapList[i].boxID];
                int rank = mapBoxID / maxLineNum;
                int line = mapBoxID % maxLineNum;
                // An occupied box is skipped, but EnemyNum still counts the entry.
                if (EnemyMap[rank][line].transform.childCount == 0)
                {
                    // A negative numBase encodes an obstacle: numBase -3 creates obstacle 3.
                    if (MapList[i].HP.numBase < 0)
                    {
                        int _index = (int)(-MapList[i].HP.numBase);
                        EnemyMap[rank][line].CreateObstacle(_index, true);
                    }
                    else
                    {
                        EnemyMap[rank][line].CreateEnemy(MapList[i].HP);
                    }
                }
                // Every non-boss entry increments EnemyNum, obstacles included; MapBoxIDs order is
                // not changed here.
                EnemyNum++;
            }
        }
    }
    //初始化残局宝石
    void InitEnemy()
    {
        // Both guards stop a reset before buildMap has filled EnemyMap.
        if (EnemyMap.Count == 0)
        {
            Debug.LogError("地图未初始化！！！");
            return;
        }
        if (EnemyMap[0].Count == 0)
        {
            Debug.LogError("地图未初始化！！！");
            return;
        }

        StartCoroutine(ResetAllMap());
    }
    //重新初始化地图
    IEnumerator ResetAllMap()
    {
        FindBoxTime = 0;
        EnemyNum = 0;
        obstacleNum = 0;
        // Counters are zeroed before LevelBuild so the next fill starts from an empty board.
        BraleTecLevelData.LevelBuild();

        // The short waits put the clear and the cost window on later frames.
        yield return new WaitForSeconds(0.01f);
        DestroyAllChild();

        yield return new WaitForSeconds(0.1f);

        //开始创建给玩家看的补给
        object[] viewList = new object[2];
        viewList[0] = BraleTecBasicData.GetAddCoin(adType.Video);
        // Large-level cost applies on the first level of each zone. With BossZone = 5, that means
        // levels 1, 6, 11 and so on.
        if ((BraleTecLevelData.NowLevel - 1) % BraleTecLevelData.BossZone == 0)
        {
            viewList[1] = CostType.BigLevel;
        }
        else
        {
            viewList[1] = CostType.MiniLevel;
        }
        UIMgr.ins.ShowUI(GameUIType.passCost, viewList);
    }
    //重新初始化地图外接口
    public void ResetMap()
    {
        StartCoroutine(ResetAllMap());
    } 
    //开始创建BOSSBOX
    void buildBoss()
    {
        for (int j = 0; j < BossBox.transform.childCount; j++)
        {
            Destroy(BossBox.transform.GetChild(j).gameObject);
        }
        BossBox.CreateBoss(new NumberClass());
    }
    //通过关卡
    public void LevelUp()
    {
        // ShowPass runs one second later through Invoke.
        if (BraleTecLevelData.isPurgeEnemy || BraleTecMapData.EnemyNum() <= 0)
        {
            Invoke("ShowPass", 1);
        }
    }
    private void ShowPass()
    {
        //1.显示通过界面，并计算奖励
        object[] lvUpData = new object[1];
        // This is read before BraleTecLevelData.LevelUp, so it reflects the level just passed.
        lvUpData[0] = BraleTecLevelData.NowLevel % BraleTecLevelData.BossZone;
        UIMgr.ins.ShowUI(GameUIType.passLevelTips, lvUpData);
       // The level advances only after the pass window has read the level.
       BraleTecLevelData.LevelUp();
        BraleTecLevelData.IsTipsTime = true;
        BallMgr.ins.LevelUp_ClearAll();
        BraleTecMapData.CleanupAll();
        DestroyAllChild();

        // Removing all handlers first leaves exactly one LevelTips_Over handler, so only the pass
        // rebuild runs.
        GameEventConter.Instance.RemoveEventAll(GMEventType.LevelTips_Over);
        GameEventConter.Instance.AddEvent(GMEventType.LevelTips_Over, LevelStart_Over);
    }
    //失败关卡
    public void LevelUp_Fail()
    {
        BraleTecLevelData.LevelUp_Fail();
        UIMgr.ins.ShowUI(GameUIType.lostLevelTips, null);

        BraleTecLevelData.IsTipsTime = true;
        BallMgr.ins.LevelUp_ClearAll();
        BraleTecMapData.CleanupAll();
        DestroyAllChild();
        GameEventConter.Instance.RemoveEventAll(GMEventType.LevelTips_Over);
        // Same clear as the pass path, but the handler is LevelFail_Over.
        GameEventConter.Instance.AddEvent(GMEventType.LevelTips_Over, LevelFail_Over);
    }
    //通关关卡动画结束之后
    public void LevelStart_Over(object[] args)
    {
        // Leads through ResetAllMap to the cost window.
        InitEnemy();
    }
    //失败关卡动画结束之后
    public void LevelFail_Over(object[] args)
    {
        // The fail path resets counters and level data itself, then reopens the start tips
        // directly without the cost window.
        FindBoxTime = 0;
        EnemyNum = 0;
        obstacleNum = 0;
        BraleTecLevelData.LevelBuild();
        ShowRedPacketEnd(null);
    }
    //展示红包结束后
    public void ShowRedPacketEnd(object[] args)
    {
        object[] viewList = new object[1];
        viewList[0] = 1;
        UIMgr.ins.ShowUI(GameUIType.LevelStartTips, viewList);
    }
    //初始化完成补给消失后 开始宝石掉落 数组参数 0 = currentScene
    public void StartShoot(object[] args)
    {
        // args[0] is compared through its string form, so a boxed int or a numeric string both
        // work; 0 marks the first scene.
        if(int.Parse(args[0].ToString()) == 0)
        {
            // Saved entries are restored; with none, a fresh level is built and filled.
            if (BraleTecMapData.MapEnemyList.Count > 0)
            {
                buildFirst();
            }
            else
            {
                FindBoxTime = 0;
                EnemyNum = 0;
                obstacleNum = 0;
                BraleTecLevelData.LevelBuild();
                // MaxEnemy of 1 or less means a boss level with the grid left empty.
                if (BraleTecLevelData.MaxEnemy > 1)
                {
                    findFreeBox();
                }
                else
                {
                    buildBoss();
                }
            }
        }
        else
        {
            if (BraleTecLevelData.MaxEnemy > 1)
            {
                findFreeBox();
            }
            else
            {
                buildBoss();
            }
        }

        // IsTipsTime stays true for 0.1 seconds after filling starts.
        Invoke("IsTipsTime_False", 0.1f);
    }

    private void IsTipsTime_False()
    {
        BraleTecLevelData.IsTipsTime = false;
    }
    //重新初始化宝石方块  根据被清除的宝石位置传入宝石，根据宝石的位置ID 查到该清除MapBoxIDs的hashcode值 该值与最后的那个值对换
    public void reBuildEnemy(int id)
    {
        // An id of -1 skips the bookkeeping but still restarts the countdown.
        if (id > -1)
        {
            FindBoxTime = 0;
            int index = MapBoxIDs.IndexOf(id);//宝石自身的ID
            // swapIndex is the first occupied index; swapping the removed box there and then
            // decrementing EnemyNum moves it into the free part. With 24 boxes, 5 enemies and 2
            // obstacles, swapIndex is 17, and after EnemyNum drops to 4 the free part ends at 17.
            int swapIndex = MapBoxIDs.Count - EnemyNum - obstacleNum;//宝石区块替换的ID
            // With no occupied boxes swapIndex equals Count and nothing is swapped.
            if (swapIndex < MapBoxIDs.Count)
            {
                int tmp = MapBoxIDs[swapIndex];
                MapBoxIDs[swapIndex] = MapBoxIDs[index];
                MapBoxIDs[index] = tmp;
            }
            BraleTecMapData.delEnemy(id);
            // The remaining board is saved after the enemy's data is deleted.
            UpdateBallData();
            EnemyNum--;
        }
        // Each call restarts the countdown, so the pass check runs 0.5 seconds after removals
        // stop.
        waitTime = 0.5f;
    }

    //回收剩余的簧金和道具时使用
    private void IsLevelUp()
    {
        LevelUp();
    }
    //删除所有的子物体Ball
    void DestroyAllChild()
    {
        // i and j are used as dictionary keys, which holds because ranks and lines are keyed from
        // 0.
        for (int i = 0; i < EnemyMap.Count; i++)
        {
            for (int j = 0; j < EnemyMap[i].Count; j++)
            {
                if (EnemyMap[i][j].transform.childCount > 0)
                {
                    EnemyMap[i][j].delChild();
                }
            }
        }
        if (BossBox.transform.childCount > 0)
        {
            // Only the boss box's first child is destroyed.
            Destroy(BossBox.transform.GetChild(0).gameObject);
        }
        
    }
    //将地图列表的宝石血值转换成存档数据
    void UpdateBallData()
    {
        // A present boss means a boss level, so only its data is saved; otherwise each occupied
        // grid box is.
        if (BossBox.transform.childCount > 0)
        {
            BossBox.UpdateEnemyData();
        }
        else
        {
            for (int i = 0; i < EnemyMap.Count; i++)
            {
                for (int j = 0; j < EnemyMap[i].Count; j++)
                {
                    if (EnemyMap[i][j].transform.childCount > 0)
                    {
                        EnemyMap[i][j].UpdateEnemyData();
                    }
                }
            }
        }
        // Written once, after all boxes have updated their data.
        BraleTecLevelData.writeData();
    }
    //寻找有用的方块
    void findFreeBox()
    {
        // Stops when both quotas are met; each successful build calls back here, so one call fills
        // the board recursively.
        if (EnemyNum >= BraleTecLevelData.MaxEnemy && obstacleNum >= BraleTecLevelData.MaxObstacle)
        {
            return;
        }
        int activeBox = EnemyNum + obstacleNum;
        int boxCount = MapBoxIDs.Count - activeBox;//得到空的方块
        FindBoxTime++;
        // FindBoxTime counts attempts since the last build; past 216 attempts the fill gives up.
        // Rejected obstacle picks in edge ranks are what add attempts.
        if(FindBoxTime > mapBoxSize * 2)
        {
            Debug.LogError("@当前存在宝石" + EnemyNum + "/" + BraleTecBasicData.MaxEnemy);
            return;
        }
        // Integer Random.Range excludes the upper bound, so only free indices 0..boxCount-1 are
        // picked.
        int AimMapBoxIDs_indexOfMapBoxIDs = Random.Range(0, boxCount);
        int AimMapBoxIDs_id = MapBoxIDs[AimMapBoxIDs_indexOfMapBoxIDs];
        // A shown box found in the free part ends filling with an error log.
        if (deconstruction_BoxID(AimMapBoxIDs_id))
        {
            Debug.LogError("ID_" + AimMapBoxIDs_indexOfMapBoxIDs + "/" + AimMapBoxIDs_id + "出现这种情况，应该是思路在哪里错， 理论上不会出现在一个非空BOX里面");
            return;
        }
        // Enemies are placed until their quota is met, and only then obstacles.
        if (EnemyNum < BraleTecLevelData.MaxEnemy)
        {
            buildNewEnemy(AimMapBoxIDs_indexOfMapBoxIDs);
        }
        else
        {
            findObstacleBox(AimMapBoxIDs_indexOfMapBoxIDs);
        }
    }
    //寻找有用的宝石方块
    void findEnemyBox()
    {
        // Same random pick as findFreeBox but without quota checks, and it always builds an enemy.
        int activeBox = EnemyNum + obstacleNum;
        int boxCount = MapBoxIDs.Count - activeBox;//得到空的方块
        FindBoxTime++;
        if (FindBoxTime > mapBoxSize * 2)
        {
            Debug.LogError("@当前存在宝石" + EnemyNum + "/" + BraleTecBasicData.MaxEnemy);
            return;
        }
        int AimMapBoxIDs_indexOfMapBoxIDs = Random.Range(0, boxCount);
        int AimMapBoxIDs_id = MapBoxIDs[AimMapBoxIDs_indexOfMapBoxIDs];
        if (deconstruction_BoxID(AimMapBoxIDs_id))
        {
            Debug.LogError("ID_" + AimMapBoxIDs_indexOfMapBoxIDs + "/" + AimMapBoxIDs_id + "出现这种情况，应该是思路在哪里错， 理论上不会出现在一个非空BOX里面");
            return;
        }
        buildNewEnemy(AimMapBoxIDs_indexOfMapBoxIDs);
    }
    //寻找障碍Box
    void findObstacleBox(int AimBoxID)
    {
        int AimMapBoxIDs_id = MapBoxIDs[AimBoxID];
        int rank = AimMapBoxIDs_id / maxLineNum;
        int line = AimMapBoxIDs_id % maxLineNum;
        // Obstacles stay out of the first and last ranks (IDs 0..3 and 20..23); such a pick
        // retries through findFreeBox.
        if (rank == 0 || rank == maxRankNum - 1)
        {
            findFreeBox();
        }
        else
        {
            buildNewObstacle(AimBoxID);
        }
        
    }
    //检查Box周围的方块，统计有几个存在的方块
    int CheckBox(int id)
    {
        // Counts shown boxes among up to four neighbours: id ± 4 are the adjacent ranks on the
        // same line, id ± 1 the adjacent lines in the same rank. ID 0 checks only 4 and 1.
        int count = 0;
        int nextID = id + maxLineNum;
        if (nextID < MapBoxIDs.Count)
        {
            if (deconstruction_BoxID(nextID))
            {
                count++;
            }
        }
        int prevID = id - maxLineNum;
        if (prevID >= 0)
        {
            if (deconstruction_BoxID(prevID))
            {
                count++;
            }
        }
        // The line bounds keep id ± 1 from wrapping into the next rank.
        int line = id % maxLineNum;

        if (line - 1 >= 0)
        {
            if (deconstruction_BoxID(id - 1))
            {
                count++;
            }
        }
        if (line + 1 < maxLineNum)
        {
            if (deconstruction_BoxID(id + 1))
            {
                count++;
            }
        }
        return count;
    }
    //判断这个BOX是否存在宝石因为初始化完成后可以去搜索MapBoxIDs, 判断map方块的子物体是否为空
    private bool deconstruction_BoxID(int Id)
    {
        int rank = Id / maxLineNum;
        int line = Id % maxLineNum;
        // Occupancy is read from the box's isShow flag, not from its child count.
        return EnemyMap[rank][line].isShow;
    }
    //创建新的Enemy
    void buildNewEnemy(int AimBoxID)
    {
        int AimMapBoxIDs_id = MapBoxIDs[AimBoxID];
        int rank = AimMapBoxIDs_id / maxLineNum;
        int line = AimMapBoxIDs_id % maxLineNum;
        EnemyMap[rank][line].CreateEnemy(new NumberClass());
        int activeBox = EnemyNum + obstacleNum;
        // lastFreeBox is the last free index; swapping the chosen entry there and then
        // incrementing the count moves it into the occupied tail.
        int lastFreeBox = MapBoxIDs.Count - activeBox - 1;
        int tmp = MapBoxIDs[lastFreeBox];
        MapBoxIDs[lastFreeBox] = MapBoxIDs[AimBoxID];
        MapBoxIDs[AimBoxID] = tmp;
        EnemyNum++;
        FindBoxTime = 0;
        // FindBoxTime is reset so the next box gets the full attempt budget before recursing.
        findFreeBox();
    }
    //创建新的障碍
    void buildNewObstacle(int AimBoxID)
    {
        int AimMapBoxIDs_id = MapBoxIDs[AimBoxID];
        int rank = AimMapBoxIDs_id / maxLineNum;
        int line = AimMapBoxIDs_id % maxLineNum;
        int randomIndex = Random.Range(0, obstacles.Length);
        // The index passed is 1..obstacles.Length, one above the array index picked.
        EnemyMap[rank][line].CreateObstacle(randomIndex + 1);
        int activeBox = EnemyNum + obstacleNum;
        int lastFreeBox = MapBoxIDs.Count - activeBox - 1;
        int tmp = MapBoxIDs[lastFreeBox];
        MapBoxIDs[lastFreeBox] = MapBoxIDs[AimBoxID];
        MapBoxIDs[AimBoxID] = tmp;
        obstacleNum ++;
        FindBoxTime = 0;
        findFreeBox();
    }
    /// <summary> 创建怪物 </summary>
    public Transform CreateEnemy(NumberClass HP)
    {
        int randomIndex = Random.Range(0, enemys.Length);
        var go = Instantiate(enemys[randomIndex]);
        var script = go.GetComponent<Enemy>();
        // The number label's rotation is zeroed before Init sets its value.
        script.lbNumber.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        script.Init(HP);
        return go;
    }
    /// <summary> 创建障碍 </summary>
    public Transform CreateObstacle(int index = 0)
    {
        // An out-of-range index returns null instead of instantiating.
        if (index < 0 || index >= obstacles.Length)
            return null;
        var go = Instantiate(obstacles[index]);
        go.rotation = Quaternion.Euler(0f, 0f, 0f);
        return go;
    }
    public Transform CreateBoss(NumberClass HP)
    {
        // Each zone of BossZone levels selects the next boss prefab, clamped to the first one.
        // Example: level 10 with BossZone 5 gives index 1.
        int bossIndex =  BraleTecLevelData.NowLevel / BraleTecLevelData.BossZone - 1;
        // Level 3 with BossZone 5 gives -1, which is raised to 0.
        if(bossIndex < 0)
        {
            bossIndex = 0;
        }
        // An index past the last boss wraps to the first: level 30, BossZone 5 and three bosses
        // give 5, then 0.
        if(bossIndex >= bosses.Length)
        {
            bossIndex = 0;
        }
        var go = Instantiate(bosses[bossIndex]);
        go.rotation = Quaternion.Euler(0f, 0f, 0f);
        var script = go.GetComponent<Enemy>();
        script.Init(HP);
        return go;
    }
    /// <summary> 加载Resources文件中的Prefab，按照数字排列 </summary>
    Transform[] LoadPrefab(string path)
    {
        var array = Resources.LoadAll(path);
        var list = new Transform[array.Length];
        for (int i = 0; i < list.Length; i++)
        {
            list[i] = (array[i] as GameObject).transform;
        }

        var result = list.ToList();
        // Sorts by the first run of digits in each name, numerically, so "Boss10" follows "Boss2";
        // a name with no digits makes int.Parse throw.
        result.Sort((x, y) => int.Parse(Regex.Match(x.name, @"\d+").Value).CompareTo
                              (int.Parse(Regex.Match(y.name, @"\d+").Value)));
        for (int i = 0; i < result.Count; i++)
        {
            list[i] = (array[i] as GameObject).transform;
        }
        // The sorted order is what is returned.
        list = result.ToArray();
        return list;
    }

    // Update is called once per frame
    void Update () {
        // Counts down only while positive, so reaching zero triggers one pass check until
        // reBuildEnemy sets it again.
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            if (waitTime <= 0)
            {
                IsLevelUp();
                return;
            }
        }
	}

    void OnApplicationPause(bool pauseStatus)
    {
        // On pause, offline data, upload state and the board are saved. On resume, user data is
        // reloaded and TopBoxMgr opens the offline window 0.5 seconds later.
        if (pauseStatus == true)
        {
            BraleTecOfflineData.writeData();
            NetMgr.uploadInfo();
            UpdateBallData();
        }
        else
        {
            BraleTecOfflineData.loading_UserData();
            GameObject.Find("TopBoxMgr").GetComponent<TopBoxMgr>().Invoke("gotoOffLineWindow", 0.5f);
        }
    }
    /// <summary>
    /// APP退出
    /// </summary>
    void OnApplicationQuit()
    {
        // Same save sequence as on pause, without the resume reload.
        BraleTecOfflineData.writeData();
        NetMgr.uploadInfo();
        UpdateBallData();
    }

    
}
