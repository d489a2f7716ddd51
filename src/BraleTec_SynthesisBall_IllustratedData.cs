/*
 * Keeps the collection entries, experience, cash total and a video allowance in one JSON string in
 * PlayerPrefs. On first run initData builds the entry list from the Json/Illustrated resource
 * through JsonMgr; after that readData rebuilds it from the saved JSON, so the resource is read
 * only when no save exists. An entry becomes claimable once the level passes its OpenLevel and
 * experience reaches its NeedEvp, and ComplateCashOut marks one passed and adds its cash.
 */
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

public class BraleTecIllustratedData : MonoBehaviour
{
    static string dataUrl = "braleTec_PPCQ_Illustrated_Data";

    public static List<IllustratedData> IllustratedList = new List<IllustratedData>();

    static string localData_Url = "Json/Illustrated";

    /// <summary>
    /// Experience total, which ReadyItemNum compares against each entry's NeedEvp.
    /// </summary>
    static float nowExp = 0;
    public static float NowExp
    {
        get { return BraleTecIllustratedData.nowExp; }
        set
        {
            BraleTecIllustratedData.nowExp = value;
            BraleTecIllustratedData.writeData();
        }
    }
    /// <summary>
    /// AddExpNum and MaxVideoNum are constants, both 10, and neither is stored. MaxVideoNum is the
    /// value initData and DataUpdate restore videoNum to.
    /// </summary>
    public static float AddExpNum
    {
        get
        {
            return 10;
        }
    }

    public static int MaxVideoNum
    {
        get { return 10; }//插屏和视频加经验次数
    }

    static float nowCashNum = 0;
    public static float CashNum
    {
        get
        {
            return BraleTecIllustratedData.nowCashNum;
        }
        set
        {
            BraleTecIllustratedData.nowCashNum = value;
            BraleTecIllustratedData.writeData();
        }
    }

    static int videoNum = 0;
    public static int VideoNum
    {
        get { return BraleTecIllustratedData.videoNum; }
        set
        {
            BraleTecIllustratedData.videoNum = value;
            BraleTecIllustratedData.writeData();
        }
    }

    public static void loading_UserData()
    {
        // An empty saved string counts as no save and triggers the resource load.
        if (PlayerPrefs.HasKey(BraleTecIllustratedData.dataUrl) && PlayerPrefs.GetString(BraleTecIllustratedData.dataUrl) != "")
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
        BraleTecIllustratedData.videoNum = BraleTecIllustratedData.MaxVideoNum;
        BraleTecIllustratedData.writeData();
    }

    private static void initData()
    {
        // Entries keep the resource order, so an entry's id in GetData and ComplateCashOut is its
        // index in this list.
        JsonArray jsonarray = JsonMgr.DataManagerDeserializeArray(BraleTecIllustratedData.localData_Url);

        List<IllustratedData> list = new List<IllustratedData>();
        foreach (object i in jsonarray)
        {
            JsonObject data = i as JsonObject;
            IllustratedData d = new IllustratedData();
            d.cashNum = data.GetFloat("cashNum");
            d.OpenLevel = data.GetInt("OpenLevel");
            d.NeedEvp = data.GetFloat("NeedEvp");
            d.isPass = false;
            list.Add(d);
        }
        BraleTecIllustratedData.IllustratedList = list;

        // nowCashNum is not touched here and keeps its static initial 0.
        BraleTecIllustratedData.videoNum = BraleTecIllustratedData.MaxVideoNum;

        BraleTecIllustratedData.nowExp = 0;
        BraleTecIllustratedData.writeData();
    }

    private static void readData()
    {
        JsonObject mapjson = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(BraleTecIllustratedData.dataUrl));
        List<IllustratedData> list = new List<IllustratedData>();
        if (mapjson.ContainsKey("IllustratedList"))
        {
            foreach (object i in mapjson.GetJsonArray("IllustratedList"))
            {
                JsonObject data = i as JsonObject;
                IllustratedData d = new IllustratedData();
                d.cashNum = data.GetFloat("cashNum");
                d.OpenLevel = data.GetInt("OpenLevel");
                d.NeedEvp = data.GetFloat("NeedEvp");
                // writeData saves isPass as 1 or 0, so any positive number reads back as true.
                d.isPass = data.GetInt("isPass") > 0 ? true : false;
                list.Add(d);
            }
        }

        // Unlike IllustratedList, these three keys are read without ContainsKey; writeData always
        // writes all three.
        BraleTecIllustratedData.nowExp = mapjson.GetFloat("nowExp");
        BraleTecIllustratedData.videoNum = mapjson.GetInt("videoNum");
        BraleTecIllustratedData.nowCashNum = mapjson.GetFloat("nowCashNum");

        BraleTecIllustratedData.IllustratedList = list;
    }
    private static void writeData()
    {
        JsonObject mapjson = new JsonObject();
        JsonArray list = new JsonArray();
        foreach (IllustratedData i in BraleTecIllustratedData.IllustratedList)
        {
            JsonObject d = new JsonObject();
            d.Add("cashNum", i.cashNum);
            d.Add("OpenLevel", i.OpenLevel);
            d.Add("NeedEvp", i.NeedEvp);
            d.Add("isPass", i.isPass ? 1 : 0);
            list.Add(d);
        }
        mapjson.Add("IllustratedList", list);
        mapjson.Add("nowExp", BraleTecIllustratedData.nowExp);
        mapjson.Add("videoNum", BraleTecIllustratedData.videoNum);
        mapjson.Add("nowCashNum", BraleTecIllustratedData.nowCashNum);

        string json = mapjson.ToString();

        PlayerPrefs.SetString(BraleTecIllustratedData.dataUrl, json);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// An out-of-range id gets a fresh default entry with OpenLevel 999 and NeedEvp 999999. That
    /// entry is not in the list, so edits to it are not saved.
    /// </summary>
    public static IllustratedData GetData(int id)
    {
        if (id < 0 || id >= BraleTecIllustratedData.IllustratedList.Count)
        {
            return new IllustratedData();
        }

        return BraleTecIllustratedData.IllustratedList[id];
    }

    //完成兑换
    public static void ComplateCashOut(int id)
    {
        // An invalid id does nothing; otherwise the entry is marked passed, its cashNum is added
        // to the running total and the state is saved.
        if (id < 0 || id >= BraleTecIllustratedData.IllustratedList.Count)
        {
            return;
        }

        BraleTecIllustratedData.IllustratedList[id].isPass = true;
        BraleTecIllustratedData.nowCashNum += BraleTecIllustratedData.IllustratedList[id].cashNum;
        BraleTecIllustratedData.writeData();
    }

    public static bool unLockAllBoss()
    {
        // An empty list yields true, since no entry is unpassed.
        for (int i = 0; i < BraleTecIllustratedData.IllustratedList.Count; i++)
        {
            if (BraleTecIllustratedData.IllustratedList[i].isPass == false)
            {
                return false;
            }
        }
        return true;
    }

    public static float allLock_CashNum()
    {
        float getCash = 0;
        for (int i = 0; i < BraleTecIllustratedData.IllustratedList.Count; i++)
        {
            // The comparison is strict: an entry with OpenLevel 3 counts only from level 4 on.
            if (BraleTecLevelData.NowLevel > BraleTecIllustratedData.IllustratedList[i].OpenLevel
                && BraleTecIllustratedData.IllustratedList[i].isPass == false)
            {
                getCash += BraleTecIllustratedData.IllustratedList[i].cashNum;
            }
        }
        return getCash;
    }

    public static int ReadyItemNum()
    {
        int ReadyItemNum = 0;
        for (int i = 0; i < BraleTecIllustratedData.IllustratedList.Count; i++)
        {
            // Adds the experience test to the allLock_CashNum conditions. With NowLevel 5 and
            // nowExp 100, an unpassed entry with OpenLevel 4 and NeedEvp 80 counts, but one with
            // NeedEvp 120 does not.
            if (BraleTecLevelData.NowLevel > BraleTecIllustratedData.IllustratedList[i].OpenLevel
                && BraleTecIllustratedData.IllustratedList[i].isPass == false
                && BraleTecIllustratedData.nowExp >= BraleTecIllustratedData.IllustratedList[i].NeedEvp)
            {
                ReadyItemNum++;
            }
        }
        return ReadyItemNum;
    }
}

public class IllustratedData
{
    /// <summary>
    /// Defaults of a blank entry, as returned by GetData for a bad id.
    /// </summary>
    public bool isPass = false;
    public float cashNum = 0.2f;
    public int OpenLevel = 999;
    public float NeedEvp = 999999;
}
