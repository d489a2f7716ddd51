/*
 * Tracks a card collection: fragment counts per key, the keys whose set is finished, a running
 * draw counter and a daily draw count, all saved as one JSON object in PlayerPrefs.
 * loading_UserData loads the card keys from "Json/WUFU" and then restores the saved state.
 * GetRewardKey picks the key for the current RewardID and AddWufuka advances it, so calling them
 * in that order walks the table in sequence. AddAllWufu moves a key to the finished list once it
 * holds 10 fragments, and DataUpdate resets only the daily count.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class BraleTecWufuData : MonoBehaviour
{
    //wufu奖励计数
    static int RewardID = 0;

    //显示的wufuID
    static int ShowWufuNum = 0;
    static int maxShowWufuNum = 20;

    /// <summary>
    /// The WufuCash setter saves on every assignment.
    /// </summary>
    static float wufuCash = 0;

    public static float MaxAddHPTime
    {
        get { return 30f; }
    }

    public static float WufuCash
    {
        get { return wufuCash; }
        set
        {
            wufuCash = value;
            writeData();
        }
    }

    //wufuKa碎片最大数量
    public static int MaxFragmentNum
    {
        get { return 10; }
    }
    /// <summary>
    /// 玩家数据路径
    /// </summary>
    private static string dataUrl = "braleTec_PPCQ_WUFU_Data";

    /// <summary>
    /// wufuka奖励列表
    /// </summary>
    static List<string> wufuList = new List<string>();

    /// <summary>
    /// Holds each table key once, in first-seen order; it supplies the random picks after the table
    /// order is used up.
    /// </summary>
    static List<string> basicWufuList = new List<string>();

    /// <summary>
    /// 读取配表
    /// </summary>
    static string localData_Url = "Json/WUFU";
    
    //wufu碎片列表
    static Dictionary<string, int> wufu_FragmentDic = new Dictionary<string, int>();

    //wufu完成列表
    static List<string> finishWufu = new List<string>();

    /// <summary>
    /// 读取数据
    /// </summary>
    public static void loading_UserData()
    {
        // The table is loaded first, then the saved state; the two are independent, since readData
        // does not look at the table.
        initData();
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            readData();
        }
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    public static void DataUpdate()
    {
        // Clears only the daily count; fragments, finished keys and RewardID carry over.
        ShowWufuNum = 0;
        writeData();
    }


    /// <summary>
    /// 读取数据
    /// </summary>
    static void readData()
    {
        JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));

        Dictionary<string, int> fragmentDic = new Dictionary<string, int>();

        // The dictionary is saved as an array of Key/Value objects. writeData emits each key once,
        // so Add sees no repeats in data it wrote. If the key is missing, the in-memory dictionary
        // is kept.
        if (jsonObject.ContainsKey("wufu_FragmentDic"))
        {
            foreach (JsonObject itemJson in jsonObject.GetJsonArray("wufu_FragmentDic"))
            {
                string wufuKey = itemJson.GetString("Key");
                int wufuNum = itemJson.GetInt("Value");
                fragmentDic.Add(wufuKey, wufuNum);
            }
            wufu_FragmentDic = fragmentDic;
        }
        if (jsonObject.ContainsKey("finishList"))
        {
            List<string> finishList = new List<string>();
            foreach (JsonObject itemJson in jsonObject.GetJsonArray("finishList"))
            {
                string wufuKey = itemJson.GetString("Key");
                finishList.Add(wufuKey);
            }
            finishWufu = finishList;
        }
        //wufu物品计数
        if (jsonObject.ContainsKey("RewardID"))
        {
            RewardID = jsonObject.GetInt("RewardID");
        }
        //wufu物品计数
        if (jsonObject.ContainsKey("ShowWufuNum"))
        {
            ShowWufuNum = jsonObject.GetInt("ShowWufuNum");
        }
        if (jsonObject.ContainsKey("wufuCash"))
        {
            wufuCash = jsonObject.GetFloat("wufuCash");
        }

    }

    /// <summary>
    /// 存储数据
    /// </summary>
    public static void writeData()
    {
        JsonObject jsonObject = new JsonObject();

        JsonArray fragmentListJson = new JsonArray();
        foreach (KeyValuePair<string, int> kvp in wufu_FragmentDic)
        {
            JsonObject fragmentJson = new JsonObject();
            fragmentJson.Add("Key", kvp.Key);
            fragmentJson.Add("Value", kvp.Value);
            fragmentListJson.Add(fragmentJson);
        }
        jsonObject.Add("wufu_FragmentDic", fragmentListJson);

        JsonArray finishListJson = new JsonArray();
        foreach (string finishKey in finishWufu)
        {
            JsonObject finishJson = new JsonObject();
            finishJson.Add("Key", finishKey);
            finishListJson.Add(finishJson);
        }


        jsonObject.Add("finishList", finishListJson);
        jsonObject.Add("RewardID", RewardID);
        jsonObject.Add("ShowWufuNum", ShowWufuNum);
        jsonObject.Add("wufuCash", wufuCash);

        string json = jsonObject.ToString();

        PlayerPrefs.SetString(dataUrl, json);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// 初始化数据
    /// </summary>
    static void initData()
    {
        JsonArray array = JsonMgr.DataManagerDeserializeArray(localData_Url);
        foreach (JsonObject jsonObject in array)
        {
            string wufuKeyName = jsonObject.GetString("Key");

            // wufuList keeps duplicates, so a key listed twice in the table is handed out twice in
            // order.
            wufuList.Add(wufuKeyName);
            if (!basicWufuList.Contains(wufuKeyName))
            {
                basicWufuList.Add(wufuKeyName);
            }

        }


    }

    /// <summary>
    /// 获取手剩余数量
    /// </summary>
    /// <param name="Key"></param>
    /// <returns></returns>
    public static int GetWufuNowNum(string Key)
    {
        int haveNum = 0;
        if (wufu_FragmentDic.ContainsKey(Key))
        {
            haveNum = wufu_FragmentDic[Key];
        }
        else
        {
            haveNum = 0;
        }
        return haveNum;
    }

    /// <summary>
    /// 添加wufuka
    /// </summary>
    /// <param name="Key"></param>
    public static void AddWufuka(string Key)
    {
        // There is no upper limit here. Counts can pass MaxFragmentNum, which IsMaxFragment and
        // AddAllWufu test with >=.
        if (wufu_FragmentDic.ContainsKey(Key))
        {
            wufu_FragmentDic[Key]++;
        }
        else
        {
            wufu_FragmentDic.Add(Key, 1);
        }
        RewardID++;
        ShowWufuNum++;

        // Sends the new daily count as a string with the statistics event.
        AsMgr.ins.statisticalYMEvents("wufu_tiimes", ShowWufuNum + "");
        writeData();

    }

    /// <summary>
    /// 生成已完成手数据
    /// </summary>
    /// <param name="Key"></param>
    public static void AddAllWufu(string Key)
    {
        if (wufu_FragmentDic.ContainsKey(Key))
        {
            int wufuAllNums = wufu_FragmentDic[Key];
            // The key needs at least 10 fragments and is added only once. The save happens even
            // when nothing changed.
            if (wufuAllNums >= BraleTecWufuData.MaxFragmentNum) 
            {
                if (!finishWufu.Contains(Key))
                {
                    finishWufu.Add(Key);
                }
            }
        }
        writeData();
    }

    public static void finishAllWufu(string key)
    {
        // Adds the key with no fragment check and no duplicate check, unlike AddAllWufu.
        finishWufu.Add(key);
        writeData();
    }

    /// <summary>
    /// 判定剩余手数量
    /// </summary>
    /// <returns></returns>
    public static bool CanGetWufu()
    {
        // ShowWufuNum draws are done today; another is allowed below maxShowWufuNum (20 a day).
        if (ShowWufuNum < maxShowWufuNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 抽奖随机奖励
    /// </summary>
    /// <returns></returns>
    public static string GetRewardKey()
    {
        string rewardKey = "";
        // Example: table keys A, B, A, C give A, B, A, C for RewardID 0 to 3. From 4 onward the
        // key is picked uniformly from A, B, C, since Random.Range with int bounds excludes the
        // upper one.
        if (RewardID < wufuList.Count)
        {
            rewardKey = wufuList[RewardID];
        }
        else
        {
            rewardKey = basicWufuList[Random.Range(0, basicWufuList.Count)];
        }
        return rewardKey;
    }
    /// <summary>
    /// 判定手是否满
    /// </summary>
    /// <param name="Key"></param>
    /// <returns></returns>
    public static bool IsMaxFragment(string Key)
    {
        // Keys never seen count as not full.
        if (wufu_FragmentDic.ContainsKey(Key))
        {
            if (wufu_FragmentDic[Key] >= BraleTecWufuData.MaxFragmentNum)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 判断wufu是否已经成型
    /// </summary>
    /// <returns></returns>
    public static bool IsMaxWufu()
    {
        // Counts entries, so five finished keys make this true.
        if (finishWufu.Count >= 5)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取手是否解锁
    /// </summary>
    /// <param name="Key"></param>
    /// <returns></returns>
    public static bool islock(string Key)
    {
        // True when Key is in the finished list.
        return finishWufu.Contains(Key);
    }


    //获取完成列表数量
    public static int finishCount()
    {
        return finishWufu.Count;
    }


}
