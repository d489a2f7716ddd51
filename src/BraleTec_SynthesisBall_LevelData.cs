/*
 * Holds the current level and the enemy health figures in a LevelData object, and saves it,
 * together with the list of passed levels, as JSON in PlayerPrefs. LevelBuild sets up a level from
 * nowLevel by choosing the enemy count and health, and LevelUp or LevelUp_Fail then move nowLevel.
 * Every fifth level is a boss level. Assigning the health and countdown properties changes memory
 * only; the values reach PlayerPrefs when LevelBuild, a level change, DataUpdate or writeData
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;
public class BraleTecLevelData : MonoBehaviour
{
    static string dataUrl = "braleTec_PPCQ_LevelData";

    static LevelData myData = new LevelData();

    public static int NowLevel
    {
        get { return BraleTecLevelData.myData.nowLevel; }
    }
    public static void LevelUp()
    {
        // A level is logged as passed and reported only once; later passes of the same level only
        // advance nowLevel.
        if (!PassLevelList.Contains(myData.nowLevel))
        {
            AsMgr.ins.statisticalYMEvents("level", myData.nowLevel + "");
            PassLevelList.Add(myData.nowLevel);
        }

        BraleTecLevelData.myData.nowLevel += 1;
        BraleTecLevelData.writeData();
    }

    public static void LevelUp_Fail()
    {
        // Falls back by BossZone minus one, for example from level 10 to 6.
        BraleTecLevelData.myData.nowLevel -= BraleTecLevelData.BossZone;
        BraleTecLevelData.myData.nowLevel += 1;
        BraleTecLevelData.writeData();
    }


    public static List<int> PassLevelList = new List<int>();

    public static NumberClass MaxEnemyHP
    {
        get { return BraleTecLevelData.myData.MaxEnemyHP; }
        set { BraleTecLevelData.myData.MaxEnemyHP = value; }
    }
    public static NumberClass EnemyHP
    {
        get { return BraleTecLevelData.myData.EnemyHP; }
        set { BraleTecLevelData.myData.EnemyHP = value; }
    }

    public static NumberClass nowLevelHP
    {
        get { return BraleTecLevelData.myData.nowLevelHP; }
        set { BraleTecLevelData.myData.nowLevelHP = value; }
    }

    public static float LevelProgress
    {
        // nowLevelHP divided by MaxEnemyHP; every LevelBuild resets nowLevelHP.
        get { return BraleTecLevelData.nowLevelHP / BraleTecLevelData.MaxEnemyHP; }
    }

    public static float CountDownTime
    {
        get { return BraleTecLevelData.myData.countDownTime; }
        set { BraleTecLevelData.myData.countDownTime = value; }
    }


    static int HPCoefficient = 20;

    static int minEnemyNum = 8;
    static int MaxEnemyNum = 16;
    /// <summary>
    /// MaxEnemy, MaxObstacle and DelEnemy are not saved. LevelBuild sets them, and
    /// BraleTecMapData.readData overwrites MaxEnemy with the count of saved living enemies.
    /// </summary>
    public static int MaxEnemy = 1;
    public static int MaxObstacle = 1;
    public static int DelEnemy = 0;

    public static bool IsTipsTime = true;

    static float MaxPower = 12;

    public static int BossZone
    {
        get { return 5; }
    }

    public static void LevelBuild()
    {
        // Levels not divisible by BossZone are normal, for example 1 to 4 and 6 to 9.
        if (BraleTecLevelData.myData.nowLevel % BraleTecLevelData.BossZone != 0)
        {
            // Random.Range with ints excludes its upper bound, which gives 8 to 15 enemies.
            BraleTecLevelData.MaxEnemy = Random.Range(BraleTecLevelData.minEnemyNum, BraleTecLevelData.MaxEnemyNum);
            BraleTecLevelData.MaxEnemyHP = NumberClass.Pow(2, BraleTecLevelData.myData.nowLevel - 1) * BraleTecLevelData.MaxPower;

            // Splits the total among the enemies and raises each share to at least 1. It then
            // rebuilds the total from the share, so the total equals share times count.
            BraleTecLevelData.EnemyHP = BraleTecLevelData.MaxEnemyHP / BraleTecLevelData.MaxEnemy;
            NumberClass miniHP = new NumberClass(1);
            BraleTecLevelData.EnemyHP = BraleTecLevelData.EnemyHP > miniHP ? BraleTecLevelData.EnemyHP : miniHP;
            BraleTecLevelData.MaxEnemyHP = BraleTecLevelData.EnemyHP * BraleTecLevelData.MaxEnemy;

            BraleTecLevelData.MaxObstacle = 3;

            // -1 marks no countdown on normal levels, matching the LevelData default.
            BraleTecLevelData.CountDownTime = -1;
        }
        else
        {
            BraleTecLevelData.MaxObstacle = 0;

            BraleTecLevelData.MaxEnemy = 1;
            // A boss level has one enemy holding 1.2 times the normal total, no obstacles and a
            // countdown of 180.
            BraleTecLevelData.MaxEnemyHP = NumberClass.Pow(2f, BraleTecLevelData.myData.nowLevel - 1) * BraleTecLevelData.MaxPower * 1.2f;
            BraleTecLevelData.EnemyHP = BraleTecLevelData.MaxEnemyHP;
            BraleTecLevelData.CountDownTime = 180;
        }

        // Progress and the kill count restart with every level built.
        BraleTecLevelData.nowLevelHP = new NumberClass();
        BraleTecLevelData.DelEnemy = 0;

        BraleTecLevelData.writeData();
    }

    public static bool isPurgeEnemy
    {
        get
        {
            return BraleTecLevelData.DelEnemy >= BraleTecLevelData.MaxEnemy;
        }
    }


    public static void loading_UserData()
    {
        // An empty saved string counts as no save; a fresh LevelData then starts at level 1 and is
        // saved at once.
        if (PlayerPrefs.HasKey(BraleTecLevelData.dataUrl) && PlayerPrefs.GetString(BraleTecLevelData.dataUrl) != "")
        {
            BraleTecLevelData.myData = BraleTecLevelData.readData();
        }
        else
        {
            BraleTecLevelData.myData = new LevelData();
            BraleTecLevelData.writeData();
        }
    }

    public static void DataUpdate()
    {
        BraleTecLevelData.writeData();
    }

    /// <summary>
    /// Returns the data rather than assigning it, but it also replaces PassLevelList directly. Its
    /// keys are read without ContainsKey and match those written by writeData.
    /// </summary>
    static LevelData readData()
    {
        LevelData levelData = new LevelData();
        JsonObject mapjson = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(BraleTecLevelData.dataUrl));
        levelData.nowLevel = mapjson.GetInt("nowLevel");
        levelData.MaxEnemyHP.numBase = mapjson.GetFloat("MaxEnemyHP_numBase");
        levelData.MaxEnemyHP.cifang = mapjson.GetInt("MaxEnemyHP_cifang");
        levelData.EnemyHP.numBase = mapjson.GetFloat("EnemyHP_numBase");
        levelData.EnemyHP.cifang = mapjson.GetInt("EnemyHP_cifang");
        levelData.nowLevelHP.numBase = mapjson.GetFloat("nowLevelHP_numBase");
        levelData.nowLevelHP.cifang = mapjson.GetInt("nowLevelHP_cifang");

        levelData.countDownTime = mapjson.GetFloat("countDownTime");

        // Each passed level is stored as an object with a PassLevel field, matching writeData.
        JsonArray jsonarray = mapjson.GetJsonArray("PassLevelList");
        List<int> array = new List<int>();
        foreach (object i in jsonarray)
        {
            JsonObject data = i as JsonObject;
            int level = data.GetInt("PassLevel");
            array.Add(level);
        }
        BraleTecLevelData.PassLevelList = array;

        return levelData;
    }
    /// <summary>
    /// Each health value is split into its numBase and cifang fields under separate keys, which
    /// readData puts back together.
    /// </summary>
    public static void writeData()
    {
        JsonObject mapjson = new JsonObject();
        mapjson.Add("nowLevel", BraleTecLevelData.myData.nowLevel);
        mapjson.Add("MaxEnemyHP_numBase", BraleTecLevelData.myData.MaxEnemyHP.numBase);
        mapjson.Add("MaxEnemyHP_cifang", BraleTecLevelData.myData.MaxEnemyHP.cifang);
        mapjson.Add("EnemyHP_numBase", BraleTecLevelData.myData.EnemyHP.numBase);
        mapjson.Add("EnemyHP_cifang", BraleTecLevelData.myData.EnemyHP.cifang);
        mapjson.Add("nowLevelHP_numBase", BraleTecLevelData.myData.nowLevelHP.numBase);
        mapjson.Add("nowLevelHP_cifang", BraleTecLevelData.myData.nowLevelHP.cifang);

        mapjson.Add("countDownTime", BraleTecLevelData.myData.countDownTime);

        JsonArray list = new JsonArray();
        foreach (int i in BraleTecLevelData.PassLevelList)
        {
            JsonObject d = new JsonObject();
            d.Add("PassLevel", i);
            list.Add(d);
        }
        mapjson.Add("PassLevelList", list);

        string json = mapjson.ToString();
        PlayerPrefs.SetString(BraleTecLevelData.dataUrl, json);
        PlayerPrefs.Save();
    }
}

/// <summary>
/// State of a new player: level 1, empty health values and no countdown.
/// </summary>
class LevelData
{
    public int nowLevel = 1;

    public NumberClass MaxEnemyHP = new NumberClass();
    public NumberClass EnemyHP = new NumberClass();
    public NumberClass nowLevelHP = new NumberClass();

    public float countDownTime = -1;

}
