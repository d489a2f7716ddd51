/*
 * Keeps progress for a list of missions whose definitions come from the "Json/misson" table and
 * whose progress persists as JSON in PlayerPrefs. loading_UserData rebuilds the list from the
 * table, then overlays saved counts and pass flags, matched by name. AddMissonNum and
 * missonComplete change one entry and save at once. haveComplete reports whether any unpassed
 * mission has reached its maxTime, and DataUpdate wipes all progress. Only id, name, nowTime and
 * pass are saved; num and maxTime are rebuilt from the table on each load.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class BraleTecMissonData : MonoBehaviour
{
  /// <summary>
    /// 玩家数据路径
    /// </summary>
    private static string dataUrl = "braleTec_PPCQ_Misson_Data";

    /// <summary>
    /// 任务数据列表
    /// </summary>
    public static List<MissonData> MissonList = new List<MissonData>();

    /// <summary>
    /// 读取配表
    /// </summary>
    static string localData_Url = "Json/misson";
    /// <summary>
    /// 读取数据
    /// </summary>
    public static void loading_UserData()
    {
        // The table must be loaded first, because readData only copies progress onto entries
        // already in MissonList.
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
        // Clears every mission's count and pass flag but keeps the table fields, then saves the
        // zeroed state.
        for (int i = 0; i < MissonList.Count; i++)
        {
            MissonList[i].nowTime = 0;
            MissonList[i].pass = 0;
        }
        writeData();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    static void initData()
    {
        JsonArray array = JsonMgr.DataManagerDeserializeArray(localData_Url);
        List<MissonData> tableList = new List<MissonData>();
        foreach (JsonObject jsonObject in array)
        {
            MissonData missonData = new MissonData();
            // The id is the entry's position in the table, so the first row gets 0 and the third
            // row gets 2.
            missonData.id = tableList.Count;
            missonData.name = jsonObject.GetString("Name");
            missonData.num = jsonObject.GetInt("Num");
            // The table's "time" column becomes maxTime, the count at which a mission counts as
            // reached.
            missonData.maxTime = jsonObject.GetInt("time");
            tableList.Add(missonData);
        }
        // Replaces the list in one step, so entries from any earlier load are dropped.
        MissonList = tableList;
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    static void readData()
    {
        JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));
        List<MissonData> savedList = new List<MissonData>();
        if (jsonObject.ContainsKey("MissonList"))
        {
            foreach (JsonObject itemJson in jsonObject.GetJsonArray("MissonList"))
            {
                MissonData missonData = new MissonData();
                missonData.id = itemJson.GetInt("id");
                missonData.name = itemJson.GetString("name");
                missonData.nowTime = itemJson.GetInt("nowTime");
                missonData.pass = itemJson.GetInt("pass");

                savedList.Add(missonData);
            }
        }
            
        // Saved entries are matched by name, not id. A table entry with no saved match keeps
        // nowTime and pass at 0. Saved entries whose name is no longer in the table are ignored.
        foreach (MissonData item in MissonList)
        {
            MissonData findData = savedList.Find((MissonData missonData) =>
            {
                return missonData.name == item.name;
            });

            
            if (findData != null)
            {
                item.nowTime = findData.nowTime;
                item.pass = findData.pass;
            }
        }
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    static void writeData()
    {
        JsonObject jsonObject = new JsonObject();
        JsonArray jsonArray = new JsonArray();

        //存储任务数据值
        foreach (MissonData missonData in MissonList)
        {
            JsonObject itemJson = new JsonObject();
            // num and maxTime are left out because they are rebuilt from the table on load.
            itemJson.Add("id", missonData.id);
            itemJson.Add("name", missonData.name);
            itemJson.Add("nowTime", missonData.nowTime);
            itemJson.Add("pass", missonData.pass);

            jsonArray.Add(itemJson);
        }
        jsonObject.Add("MissonList", jsonArray);

        string json = jsonObject.ToString();

        PlayerPrefs.SetString(dataUrl, json);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 执行每日任务
    /// </summary>
    /// <param name="name"></param>
    public static void AddMissonNum(string name)
    {
        // Only the first entry with a matching name is changed. An unknown name changes nothing,
        // but the event still fires and the data is still saved.
        foreach (MissonData missonData in MissonList)
        {
            if (missonData.name == name)
            {
                missonData.nowTime++;
                // Caps the count at maxTime: with maxTime 3 and nowTime already 3, the increment
                // gives 4 and this sets it back to 3.
                if (missonData.nowTime > missonData.maxTime)
                {
                    missonData.nowTime = missonData.maxTime;
                }
                break;
            }
        }
        GameEventConter.Instance.ExecuteEvent(GMEventType.UpdateBottomBox);
        writeData();
    }

    public static void missonComplete(string name)
    {
        // Marks the first matching entry as passed (1); haveComplete skips passed entries.
        foreach (MissonData missonData in MissonList)
        {
            if (missonData.name == name)
            {
                missonData.pass = 1;
                break;
            }
        }
        writeData();
    }
    /// <summary>
    /// 是否能领取奖励
    /// </summary>
    /// <returns></returns>
    public static int haveComplete()
    {
        // The loop stops at the first mission that is not passed and has nowTime at or above
        // maxTime. The result is therefore 1 when any such mission exists and 0 otherwise.
        int newNum = 0;
        foreach (MissonData missonData in MissonList)
        {
            if (missonData.pass == 0)
            {
                if (missonData.nowTime >= missonData.maxTime)
                {
                    newNum++;
                    break;
                }
            }
        }
        return newNum;
    }


}

/// <summary>
/// Table values and progress for one mission; pass stays 0 until missonComplete sets it to 1.
/// </summary>
public class MissonData
{
    public int id;
    public string name = "";
    public int nowTime;
    public int num = 1;
    public int maxTime = 9999;///通关次数
    public int pass;
}
