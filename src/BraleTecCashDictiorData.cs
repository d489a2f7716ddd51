/*
 * Keeps the cash-out tiers as a dictionary from money amount to a list of VideoCashOutData
 * entries, while cashDictiorKey holds the same amounts sorted ascending so a tier can be addressed
 * by its 1-based position. The state is built from the saved JSON in PlayerPrefs or, when no save
 * exists, from a bundled JSON resource. initForNet can then merge server-supplied entries into it.
 * A running videoCount counts watched videos and drops by an entry's video cost when a cash-out
 * succeeds. Each mutator rewrites the whole save, and a pass flag of 0 marks an entry not yet
 * cashed out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using SimpleJson;

public class BraleTecCashDictiorData : MonoBehaviour {

    /// <summary>
    /// Read-only view of the counter, which changes only through AddVideoCount, netUpdataVideo and
    /// SuccessTixian.
    /// </summary>
    public static int nowVideoCount
    {
        get
        {
            return videoCount;
        }
    }

    //是否是兑换最大金额（拼图对话框特殊处理确认按钮）
    public static bool isMax = false;

    private static string dataUrl = "braleTec_PPCQ_CashDictiorData";
    private static string localData_Url = "Json/VideoCashOutMisson";
    /// <summary>
    /// Keyed by money amount, with each list holding that tier's entries. Its key set must stay in
    /// step with cashDictiorKey.
    /// </summary>
    private static Dictionary<int, List<VideoCashOutData>> CashDictior = new Dictionary<int, List<VideoCashOutData>>();
    /// <summary>
    /// Re-sorted ascending after every load or merge. Index i here is the tier at position i + 1
    /// used by GetCashOutLevel.
    /// </summary>
    private static List<int> cashDictiorKey = new List<int>();
    private static int videoCount = 0;
    /// <summary>
    /// Counted up inside isPass_PrevLevel and saved together with videoCount.
    /// </summary>
    private static int CashOut_HistoryNum = 0; //提现次数
    public static void loading_UserData()
    {
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            readData();
        }
        else
        {
            initData();
        }

    }
    public static void DataUpdate()
    {
        writeData();
    }

    private static void readData()
    {
        JsonObject obj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));
        Dictionary<int, List<VideoCashOutData>> PlayerData = new Dictionary<int, List<VideoCashOutData>>();
		// CashOut_HistoryNum is read only when videoCount is present. Otherwise both keep their
		// current static values.
		if (obj.ContainsKey("videoCount"))
        {
            videoCount = obj.GetInt("videoCount");
            if (obj.ContainsKey("CashOut_HistoryNum"))
            {
                CashOut_HistoryNum = obj.GetInt("CashOut_HistoryNum");
            }
        }
        if (obj.ContainsKey("cashDictor"))
        {
            foreach (object data in obj.GetJsonArray("cashDictor"))
            {
                // Entries are grouped by money, so entries with the same amount land in one list
                // in the order they were saved.
                var Json = data as JsonObject;
                var cashData = new VideoCashOutData();
                cashData.index = Json.GetInt("index");
                cashData.money = Json.GetInt("money");
                cashData.video = Json.GetInt("video");
                cashData.goods_id = Json.GetInt("goods_id");
                cashData.pass = Json.GetInt("pass");
                if (PlayerData.ContainsKey(cashData.money))
                {
                    PlayerData[cashData.money].Add(cashData);
                }
                else
                {
                    List<VideoCashOutData> tierList = new List<VideoCashOutData>();
                    tierList.Add(cashData);
                    PlayerData.Add(cashData.money, tierList);
                }
                // The key list is not cleared first, so an amount already present from an earlier
                // load is kept once, not added twice.
                if (!cashDictiorKey.Contains(cashData.money))
                {
                    cashDictiorKey.Add(cashData.money);
                }
            }
        }
        CashDictior = PlayerData;
        cashDictiorKey.Sort((int x, int y) => { return x.CompareTo(y); });
        for (int i = 0; i < CashDictior[30].Count; i++)
        {
        }
    }
    public static void writeData()
    {
        JsonObject obj = new JsonObject();
        JsonArray jsonObjectData = new JsonArray();
        // All tiers are flattened back into one array. readData rebuilds the grouping from each
        // entry's money field.
        foreach (var nCashDictiorData in CashDictior.Values)
        {
            foreach (var nData in nCashDictiorData)
            {
                JsonObject info = new JsonObject();
                info.Add("index", nData.index);
                info.Add("money", nData.money);
                info.Add("video", nData.video);
                info.Add("goods_id", nData.goods_id);
                info.Add("pass", nData.pass);
                jsonObjectData.Add(info);
            }
        }
        obj.Add("cashDictor", jsonObjectData);
        obj.Add("videoCount", videoCount);
        obj.Add("CashOut_HistoryNum", CashOut_HistoryNum);
        string data = obj.ToString();
        PlayerPrefs.SetString(dataUrl, data);
        PlayerPrefs.Save();
    }
    private static void initData()
    {
        // No save (a new player, or after log-off): no video coins and no cash-out yet.
        videoCount = 0;
        CashOut_HistoryNum = 0;
        // Template entries come from the bundled resource, and pass is forced to 0 so every tier
        // starts uncashed.
        JsonArray ja = JsonMgr.DataManagerDeserializeArray(localData_Url);
        Dictionary<int, List<VideoCashOutData>> PlayerData = new Dictionary<int, List<VideoCashOutData>>();
        foreach (object data in ja)
        {
            var Json = data as JsonObject;
            var cashData = new VideoCashOutData();
            cashData.index = Json.GetInt("index");
            cashData.money = Json.GetInt("money");
            cashData.video = Json.GetInt("video");
            cashData.pass = 0;
            cashData.goods_id = Json.GetInt("goods_id");
            if (PlayerData.ContainsKey(cashData.money))
            {
                PlayerData[cashData.money].Add(cashData);
            }
            else
            {
                List<VideoCashOutData> tierList = new List<VideoCashOutData>();
                tierList.Add(cashData);
                PlayerData.Add(cashData.money, tierList);
            }
            if (!cashDictiorKey.Contains(cashData.money))
            {
                cashDictiorKey.Add(cashData.money);
            }
        }
        CashDictior = PlayerData;
        cashDictiorKey.Sort((int x, int y) => { return x.CompareTo(y); });

        // Saving immediately means the next start takes the readData path instead.
        writeData();
    }

    /// <summary>
    /// An incoming entry that matches an existing one by money tier and goods_id updates index,
    /// video, money and goods_id but keeps its pass flag. Unmatched entries are appended. An empty
    /// list returns without saving.
    /// </summary>
    public static void initForNet(List<VideoCashOutData> netData)
    {
        if (netData.Count == 0)
        {
            return;
        }
        foreach (var data in netData)
        {
            if (CashDictior.ContainsKey(data.money))
            {
                List<VideoCashOutData> tierList = CashDictior[data.money];
                VideoCashOutData tmpData = tierList.Find((VideoCashOutData dicValueData) => { return dicValueData.goods_id == data.goods_id; });
                if (tmpData != null)
                {
                    tmpData.index = data.index;
                    tmpData.video = data.video;
                    tmpData.money = data.money;
                    tmpData.goods_id = data.goods_id;
                }
                else
                {
                    tierList.Add(data);
                }
                // Keeps the tier ordered by index after each merged entry.
                tierList.Sort((VideoCashOutData x, VideoCashOutData y) => { return x.index.CompareTo(y.index); });
            }
            else
            {
                // A new money amount opens a new tier. Its key is added below and the key list is
                // re-sorted.
                List<VideoCashOutData> tierList = new List<VideoCashOutData>();
                tierList.Add(data);
                CashDictior.Add(data.money, tierList);
            }
            if (!cashDictiorKey.Contains(data.money))
            {
                cashDictiorKey.Add(data.money);
            }
        }
        CashDictior.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
        cashDictiorKey.Sort((int x, int y) => { return x.CompareTo(y); });
        writeData();
    }


    //****************************************************获取提现


    public static object[] GetCashOutLevel(int id)
    {
        // Returns [unpassed count, goods_id, money, video] for the tier at 1-based position id. If
        // id exceeds the tier count, it returns [-1] with the other slots null. Example: a tier
        // with pass flags 1, 0, 0 gives a count of 2 plus the second entry's data.
        object[] returnData = new object[4];
        int nowLevelNum = 0;
        VideoCashOutData tempData = null;
        VideoCashOutData tempMaxData = null;
        // id is 1-based, so id 1 maps to the smallest money amount.
        int nowKeyId = id - 1;
        if (id <= CashDictior.Count)
        {
            int nowKey = cashDictiorKey[nowKeyId];
            List<VideoCashOutData> nowData = CashDictior[nowKey];
            for (int i = 0; i < nowData.Count; i++)
            {
                if (nowData[i].pass == 0)
                {
                    nowLevelNum += 1;
                    if (tempData == null)
                    {
                        tempData = nowData[i];
                    }
                }
                else
                {
                    tempMaxData = nowData[i];
                }
            }
            returnData[0] = nowLevelNum;
            // When every entry is passed, the last passed entry is reported instead, with a count
            // of 0.
            if (nowLevelNum == 0)
            {
                tempData = tempMaxData;
            }
            returnData[1] = tempData.goods_id;
            returnData[2] = tempData.money;
            returnData[3] = tempData.video;
            return returnData;
        }
        returnData[0] = -1;
        return returnData;
    }


    /// <summary>
    /// Reports whether the tier just before position id has no unpassed entries. An id of 1 or
    /// less, or a position past the tier count, returns true. Example: id 3 checks
    /// cashDictiorKey[1], the second tier.
    /// </summary>
    public static bool isPass_PrevLevel(int id)
    {
        bool returnData = true;
        int nowId = id - 1;
        if (nowId <= 0)
        {
            return returnData;
        }
        int nowKeyId = nowId - 1;
        if (nowKeyId < CashDictior.Count)
        {
            int nowKey = cashDictiorKey[nowKeyId];
            List<VideoCashOutData> nowData = CashDictior[nowKey];
            int nowLevelNum = 0;
            for (int i = 0; i < nowData.Count; i++)
            {
                if (nowData[i].pass == 0)
                {
                    nowLevelNum += 1;
                    // On the first unpassed entry seen while the history count is 0,
                    // customActionUpload is called once. After that the counter rises by one for
                    // every unpassed entry visited, and it is not saved here.
                    if(CashOut_HistoryNum == 0)
                    {
                        AsMgr.ins.customActionUpload();
                    }
                    CashOut_HistoryNum++;
                    
                }
            }
            if (nowLevelNum <= 0)
            {
                return returnData;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return returnData;
        }
    }

    /// <summary>
    /// 提现完成
    /// </summary>
    public static void SuccessTixian(int money,int goods_id,bool isPass = true)
    {
        // Marks the entry matching money and goods_id as passed. With isPass true, its video cost
        // is also subtracted: 5 videos watched minus a cost of 3 leaves 2. An unknown money amount
        // changes and saves nothing, while a known amount saves even when no entry matches.
        if (CashDictior.ContainsKey(money))
        {
            VideoCashOutData videoData = CashDictior[money].Find((VideoCashOutData cashData) => { return cashData.goods_id == goods_id; });
            if (videoData != null)
            {
                videoData.pass = 1;
                if(isPass)
                videoCount -= videoData.video;
            }
            writeData();
        }
    }
    /// <summary>
    /// 记录起看的视频数量
    /// </summary>
    public static void AddVideoCount()
    {
        // Each watched video adds one and saves at once.
        videoCount++;
        writeData();
    }

    public static void netUpdataVideo(int count)
    {
        // Replaces the local count with the given value rather than adding to it.
        videoCount = count;
        writeData();
    }
}
/// <summary>
/// These field defaults apply to entries whose fields are never assigned, such as those built
/// elsewhere and passed into initForNet: goods_id -1, money 10000, video 99.
/// </summary>
public class VideoCashOutData
{
    public int index;
    public int pass;
    public int goods_id = -1;
    public int money = 10000;
    public int video = 99;
}
