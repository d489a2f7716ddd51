/*
 * Holds the player's core save record in one static BasicData instance and stores it as a single
 * JSON string under a fixed PlayerPrefs key. Setters write through at once by calling writeData,
 * so each change re-serializes the whole record. loading_UserData must run before the properties
 * are read; until then they return the defaults from the BasicData constructor. Gold amounts are
 * NumberClass values built from HighestLevel by buildCoefficient * basicCoefficient^(level - 1),
 * and the reward, offline and level-up payouts are multiples of that base.
 */
using SimpleJson;
using System.Collections.Generic;
using UnityEngine;

public class BraleTecBasicData : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key under which the whole BasicData record is kept as one JSON string.
	/// </summary>
	private static string dataUrl = "braleTec_PPCQ_Basic_Data";

	/// <summary>
	/// Shared in-memory record that loading_UserData replaces as a whole. Anything read before
	/// loading comes from these constructor defaults.
	/// </summary>
	private static BasicData myData = new BasicData();//玩家的数据类

	public static int MaxLevel = 88;	//固定属性

	/// <summary>
	/// Divisor that turns NowScore into RateCash: a score of 25000 gives 2.5.
	/// </summary>
	public static float fixedrate = 10000;//兑换比例

    //购买体力值和出视频时间

    public static int AddVideoHP
    {
        get
        {
            // The settings lookup is read again on every get. A result of -1 is taken as "no
            // value" and falls back to 20.
            int item = BraleTecHttpSettingData.GetSetting_Num("recover_power_number");
            if (item == -1)
                return 20;
            return item;
        }
    }
    public static float MaxAddHPTime
    {
        get
        {
            // Uses the same -1 fallback, giving 30 here. The int setting is widened to float on
            // return.
            int item = BraleTecHttpSettingData.GetSetting_Num("power_back_time");
            if(item == -1)
                return 30;
            return item;
        }
    }
    public static int MaxHP = 20;	//血量最大值

    //掉落红包概率
    public static  float HB_DropRate = 0.05f;

    //五福数值修正值
    public static float CorrectionValue = 1;


    public static int MaxEnemy = 9;

    public static int MaxQiPanCashBox = 5;


    //基础数值建造 : buildCoefficient * basicCoefficient ^ (currLevel - 1)  
	private static int buildCoefficient = 150;//建造系数

	private static int basicCoefficient = 2;//基础系数

    private static int addGold_Coefficient = 10;//赠送金币系数

    /// <summary>
    /// The setters below write the full record to PlayerPrefs, so assigning several properties in a
    /// row saves several times.
    /// </summary>
    public static int PlayerGuide
    {
        get { return myData.PlayerGuide; }
        set { myData.PlayerGuide = value; writeData(); }
    }

	public static int NowScore
	{
		get { return myData.AllSocre; }
		set { myData.AllSocre = value; writeData(); }
	}
	public static int PlayerHP        //玩家的体力
	{
		get { return myData.GameHP; }
		set { myData.GameHP = value; writeData(); }
	}
	/// <summary>
	/// Filled only by calculationNeedGold, so it stays unset until that method is called.
	/// </summary>
	private static NumberClass needGold;//升级需要的金币
	public static NumberClass PlayerGold //玩家的金币
	{
		get { return myData.Gold; }
		set { myData.Gold = value; writeData(); }
	}
	public static int HighestLevel
	{
		get { return myData.HighestLevel; }
		set
		{
			// The value only ever rises. A lower or equal value is ignored and nothing is saved.
			if (value > myData.HighestLevel)
			{
				myData.HighestLevel = value;
                // Raising the highest level while it stays below 3 (from 1 to 2, for example) also
                // calls NetMgr.uploadInfo before the save.
                if (myData.HighestLevel < 3)
                {
                    NetMgr.uploadInfo();
                }
				writeData();
			}
		}
	}

    public static List<int> SynthesisBox
    {
        get { return myData.SynthesisBoxData; }
        set { myData.SynthesisBoxData = value;writeData();}
    }

	/// <summary>
	/// Multiplying by 1f forces float division: a score of 12345 gives 1.2345.
	/// </summary>
	public static float RateCash { get { return NowScore * 1f / fixedrate; } } //同步现金的换算比例

	public static NumberClass NeedGold { get { return needGold; } }


	#region 共用方法
	public static void loading_UserData()
	{
		// A key that exists but holds an empty string counts as no save. In that case a fresh
		// default record is created and written at once.
		if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
		{
			myData = readData();
		}
		else
		{
			myData = new BasicData();
			writeData();
		}
	}
	public static void DataUpdate()
	{
		writeData();
	}


	/// <summary>
	/// 计算花费的金币
	/// </summary>
	/// <param name="level"></param>
	public static void calculationNeedGold(int level)
	{
		// Level 3 gives 2^2 * 150 = 600, and level 1 gives 150.
		needGold = NumberClass.Pow(basicCoefficient, level - 1) * (float)buildCoefficient;
	}

    /// <summary>
    ///球旋转红包出现时间
    /// </summary>
    /// <returns></returns>
    public static int qiBaoTime()
    {
        // Same -1 fallback pattern, defaulting to 30.
        int item = BraleTecHttpSettingData.GetSetting_Num("chess_red_time");
        if (item == -1)
            return 30;
        return item;
    }

    /// <summary>
    ///奖励金币获取
    /// </summary>
    /// <returns></returns>
    public static int GetAddCoin(adType type)
    {
        int addCoin = 0;
        // Any ad type not listed yields 0 coins.
        switch (type)
        {
            case adType.Video:
                // Random.Range with int arguments excludes the upper bound, so 501 makes the range
                // 300 to 500 inclusive.
                addCoin = UnityEngine.Random.Range(300, 501);
                break;
            case adType.Window:
                addCoin = UnityEngine.Random.Range(200, 401);
                break;
            case adType.Interstitial:
				addCoin = UnityEngine.Random.Range(50, 101);
                break;
            default:
                addCoin = 0;
                break;
        }
        return addCoin;
    }
    /// <summary>
    /// 各小奖励点爆出的金砖数量
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static NumberClass GetAddGold(CostType type)
    {
        // CostType values without a case return this freshly constructed NumberClass unchanged.
        NumberClass addGold = new NumberClass();
        switch (type)
        {
            case CostType.bigGoldZone:      //对应类型分红
                addGold = BasicGoldSize() * 2;
                break;
            case CostType.middleGoldZone:       //对应类型分红
                addGold = BasicGoldSize() * 1;
                break;
            case CostType.miniGoldZone:         //对应类型分红
                // At HighestLevel 1 the base is 150, so this gives 30. When cifang is 0, the clamp
                // below keeps numBase at 1 or more.
                addGold = BasicGoldSize() * 0.2f;
                if (addGold.cifang == 0)
                {
                    addGold.numBase = (addGold.numBase < 1) ? 1 : addGold.numBase;
                }
                break;
            case CostType.LevelUp:
                addGold = BasicGoldSize() * 5f;
                break;
        }
        return addGold;
    }

    /// <summary>
    ///离线金币
    /// </summary>
    /// <returns></returns>
    public static NumberClass getOfflineGold(int time)
    {
        // The time argument multiplies the level base directly: at HighestLevel 2 (base 300), a
        // time of 60 gives 18000.
        return BasicGoldSize() * time;
    }

    /// <summary>
    /// 基础金币值
    /// </summary>
    /// <returns></returns>
    public static NumberClass BasicGoldSize()
    {
        // Uses HighestLevel rather than a passed-in level, so every payout scales with the best
        // level reached.
        return NumberClass.Pow(basicCoefficient, HighestLevel - 1) * (float)buildCoefficient;
    }


	#endregion

	#region 存储方法(方法不同用不同的变量来存储，新增加的数据用新的变量进行存储)
	private static BasicData readData()
	{
		BasicData item = new BasicData();
		JsonObject obj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));

        item.PlayerGuide = obj.GetInt("PlayerGuide");
        item.AllSocre = obj.GetInt("AllSocre");
		item.GameHP = obj.GetInt("GameHP");
		// Gold is stored as two separate keys and written into the NumberClass that the BasicData
		// constructor created.
		item.Gold.numBase = obj.GetFloat("GameGold_numBase");
		item.Gold.cifang = obj.GetInt("GameGold_cifang");
		item.HighestLevel = obj.GetInt("HighestLevel");

        List<int> synthesisBoxData = new List<int>();
        // A save without the SynthesisBoxData key loads an empty list, not the twelve-slot default
        // from the constructor.
        if (obj.ContainsKey("SynthesisBoxData"))
        {
            
            foreach (JsonObject data in obj.GetJsonArray("SynthesisBoxData"))
            {
                synthesisBoxData.Add(data.GetInt("num"));
            }
        }
        item.SynthesisBoxData = synthesisBoxData;


		return item;
	}
	private static void writeData()
	{
        // Key names here must stay identical to the ones read in readData, because those strings
        // are the only link between saving and loading.
        JsonObject obj = new JsonObject();
        obj.Add("PlayerGuide",myData.PlayerGuide);
        obj.Add("AllSocre",myData.AllSocre);
        obj.Add("GameHP", myData.GameHP);
        obj.Add("GameGold_numBase", myData.Gold.numBase);
        obj.Add("GameGold_cifang", myData.Gold.cifang);
        obj.Add("HighestLevel", myData.HighestLevel);
        JsonArray syDataArray = new JsonArray();
        // Each slot is wrapped in an object with a single num key, matching the GetInt("num") done
        // per element in readData.
        foreach (var synthesisId in myData.SynthesisBoxData)
        {
            JsonObject info = new JsonObject();
            info.Add("num", synthesisId);
            syDataArray.Add(info);
        }
        obj.Add("SynthesisBoxData", syDataArray);
        string data = obj.ToString();
		PlayerPrefs.SetString(dataUrl, data);
		// Save flushes PlayerPrefs to storage right away instead of waiting for the application to
		// quit.
		PlayerPrefs.Save();
    }




    #endregion

    #region 数据记录
    /// <summary>
    /// The counters live only in static fields, so they start from zero on each run. Every call
    /// rewrites the whole text file under a relative tmpData folder with the running totals.
    /// </summary>
    public static void addTime(int mini,int middle,int big,int block,int reward)
    {
        _mini += mini;
        _middle += middle;
        _big += big;
        _block += block;
        _reward += reward;
        string value = "小奖励：" + _mini + "_中奖励_" + _middle + "_大奖励_" + _big + "_粉碎_" + _block + "_红包_" + _reward;
        // WriteAllText replaces the file's content entirely. It throws if the tmpData directory
        // does not exist.
        System.IO.File.WriteAllText("tmpData\\Account.txt" , value, System.Text.Encoding.UTF8);
    }
    private static int _mini = 0;
    private static int _middle = 0;
    private static int _big = 0;
    private static int _block = 0;
    private static int _reward = 0;
    #endregion
}

/// <summary>
/// Plain field container that writeData serializes. The constructor sets the new-player defaults:
/// 20 HP, 3000 gold, highest level 1, and twelve synthesis slots with only the first set to 1.
/// PlayerGuide and AllSocre start at 0.
/// </summary>
internal class BasicData
{
    public int PlayerGuide;
	public int AllSocre;
	public int GameHP;
	public NumberClass Gold;
    public int HighestLevel;
    public List<int> SynthesisBoxData;

    public BasicData()
    {
        GameHP = 20;
        Gold = new NumberClass(3000);
        HighestLevel = 1;
        List<int> synthesis = new List<int>();
        synthesis.Add(1);
        synthesis.Add(0);
        synthesis.Add(0);
        synthesis.Add(0);
        synthesis.Add(0);
        synthesis.Add(0);
        synthesis.Add(0);
        synthesis.Add(0);
        synthesis.Add(0);
        synthesis.Add(0);
        synthesis.Add(0);
        synthesis.Add(0);
        SynthesisBoxData = synthesis;
    }
}
