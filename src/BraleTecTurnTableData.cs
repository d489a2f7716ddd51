/*
 * Holds the prize wheel table loaded from "Json/tuanTable" and two spin counters, one free and one
 * ad, which persist as JSON in PlayerPrefs. Setting either counter through its property saves at
 * once. loading_UserData reads the table, then either restores the saved counters or fills both to
 * their maxima and saves. DataUpdate refills both counters to 3 and 7 and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class BraleTecTurnTableData : MonoBehaviour
{
    /// <summary>
    /// 玩家数据路径
    /// </summary>
    private static string dataUrl = "braleTec_PPCQ_TurnTable_Data";

    static string localData_Url = "Json/tuanTable";
    static List<turnTableData> turnTableList = new List<turnTableData>();

    //免费抽奖数
    static int maxFreeCoin = 3;
    /// <summary>
    /// A save lacking this key leaves the value as it was, which is 3 on a fresh start.
    /// </summary>
    static int turnTable_FreeCoin = 3;

    //广告抽奖数
    static int maxCoin = 7;
    static int turnTable_Coin = 7;
    //转盘数据
    public static List<turnTableData> TurnTableList
    {
        // Returns the live list, so edits by callers change the shared table until the next load
        // replaces it.
        get { return turnTableList; }
    }
    //免费抽奖数据
    public static int TurnTable_FreeCoin
    {
        get { return turnTable_FreeCoin; }

        set
        {
            // Every assignment is written to PlayerPrefs, including one that does not change the
            // value.
            turnTable_FreeCoin = value;
            writeData();
        }
    }
    //广告抽奖数据
    public static int TurnTable_ADCoin
    {
        get { return turnTable_Coin; }

        set
        {
            turnTable_Coin = value;
            writeData();
        }
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    public static void loading_UserData()
    {
        // The table is loaded first and the counters second; the counters do not depend on the
        // table.
        initData();
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            readData();
        }
        else
        {
            turnTable_Coin = maxCoin;
            turnTable_FreeCoin = maxFreeCoin;
            // Saving here means the next load finds data and takes the readData path.
            writeData();
        }
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    public static void DataUpdate()
    {
        turnTable_Coin = maxCoin;
        turnTable_FreeCoin = maxFreeCoin;
        writeData();
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    static void initData()
    {
        JsonArray array = JsonMgr.DataManagerDeserializeArray(localData_Url);
        List<turnTableData> tableList = new List<turnTableData>();
        foreach (JsonObject jsonObject in array)
        {
            turnTableData turnData = new turnTableData();
            // Name, amount and weight come from the "Name", "Num" and "Weight" columns; the table
            // itself is never saved.
            turnData.name = jsonObject.GetString("Name");
            turnData.num = jsonObject.GetInt("Num");
            turnData.weight = jsonObject.GetInt("Weight");
            tableList.Add(turnData);
        }
        turnTableList = tableList;
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    static void readData()
    {
        JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));

        //抽次数
        if (jsonObject.ContainsKey("turnTable_Coin"))
        {
            turnTable_Coin = jsonObject.GetInt("turnTable_Coin");
        }
        if (jsonObject.ContainsKey("turnTable_FreeCoin"))
        {
            turnTable_FreeCoin = jsonObject.GetInt("turnTable_FreeCoin");
        }
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    static void writeData()
    {
        JsonObject jsonObject = new JsonObject();

        //存储次数
        jsonObject.Add("turnTable_Coin", turnTable_Coin);
        jsonObject.Add("turnTable_FreeCoin", turnTable_FreeCoin);

        string json = jsonObject.ToString();

        PlayerPrefs.SetString(dataUrl, json);
        PlayerPrefs.Save();
    }


}

/// <summary>
/// One wheel slot, as read from the table.
/// </summary>
public class turnTableData
{
    public string name;
    public int num;
    public int weight;
}
