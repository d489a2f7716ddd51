/*
 * Keeps a list of withdrawal records in memory, newest first, and saves the whole list as a JSON
 * array in PlayerPrefs after each change. loading_UserData restores the list or, when no save
 * exists, writes an empty one. addWalletData creates a record, puts it at the front and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class braleTecWalletData : MonoBehaviour
{
    //提现数据路径
    private static string dataUrl_WDL = "braleTec_PPCQ__WalletDataList";
    //中间数据
    private static List<walletData> myWalletData = new List<walletData>();

    /// <summary>
    /// 读取数据
    /// </summary>
    public static void loading_UserData()
    {
        if (PlayerPrefs.HasKey(dataUrl_WDL) && PlayerPrefs.GetString(dataUrl_WDL) != "")
        {
            myWalletData = readWalletData();
        }
        else
        {
            myWalletData = new List<walletData>();
            // Writing the empty list means later loads take the read path.
            writeWalletData();
        }
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    static List<walletData> readWalletData()
    {
        // The save is a bare array, not an object, to match what writeWalletData writes.
        JsonArray jsonArray = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(PlayerPrefs.GetString(dataUrl_WDL));

        List<walletData> walletList = new List<walletData>();

        foreach (JsonObject jsonObject in jsonArray)
        {
            walletData itemData = new walletData();
            itemData.id = jsonObject.GetInt("id");
            itemData.cashNum = jsonObject.GetFloat("cashNum");
            itemData.type = jsonObject.GetString("type");
            itemData.DataTime = jsonObject.GetString("DataTime");

            walletList.Add(itemData);
        }

        return walletList;
    }


    /// <summary>
    /// 存储数据
    /// </summary>
    static void writeWalletData()
    {
        JsonArray jsonArray = new JsonArray();
        foreach (walletData item in myWalletData)
        {
            JsonObject jsonObject = new JsonObject();
            jsonObject.Add("id", item.id);
            jsonObject.Add("cashNum", item.cashNum);
            jsonObject.Add("type", item.type);
            jsonObject.Add("DataTime", item.DataTime);
            jsonArray.Add(jsonObject);
        }

        string json = jsonArray.ToString();

        PlayerPrefs.SetString(dataUrl_WDL, json);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 添加钱包数据
    /// </summary>
    /// <param name="cashNum"></param>
    public static void addWalletData(string name, float cashNum)
    {
        walletData itemData = new walletData();
        // The id is the count before insertion: the first record gets 0 and the second gets 1.
        // Because new records go to index 0, the list then reads ids 1, 0.
        itemData.id = myWalletData.Count;
        itemData.cashNum = cashNum;
        itemData.type = name;

        // Stores the local time as text in the current culture's default format, not as a number.
        itemData.DataTime = System.DateTime.Now.ToLocalTime().ToString();

        myWalletData.Insert(0, itemData);

        writeWalletData();
    }

    /// <summary>  
    /// 提现列表数据
    /// </summary>
    /// <returns></returns>
    public static List<walletData> myWalletList()
    {
        // Returns the live list; changes made through it are saved only when the next record is
        // added.
        return myWalletData;
    }


}

/// <summary>
/// 提现数据
/// </summary>
public class walletData
{
    public int id;
    public float cashNum;
    public string type = "";
    public string DataTime = "";

}
