/*
 * Keeps a list of users (head image URL, nickname, amount) fetched by a server request and cached
 * as JSON in PlayerPrefs. A load that finds a save uses the cache and sends no request. With no
 * save, or on DataUpdate, NetPost asks the server; a reply with code 0 replaces the list and saves
 * it. When nothing is cached, the list stays empty until the first such reply.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;
using UniRx;
using System;

public class BraleTecWufuUserData : MonoBehaviour
{
    /// <summary>
    /// 玩家数据路径
    /// </summary>
    private static string dataUrl = "braleTec_PPCQ_WUFUUSER_Data";


    //wufu领取用户列表
    public static List<wufuUser> wufuUserList = new List<wufuUser>();

    /// <summary>
    /// Bonuses added to 10 to form each user's amount.
    /// </summary>
    static float[] CashLists = new float[] { 0.5f, 1f, 2f, 5f, 10f };

    private static void NetPost()
    {
        JsonObject jsonVar = new JsonObject();
        jsonVar.Add("game", "mhbp");
        jsonVar.Add("os", 0);
        // The reply arrives in this callback. An empty or null reply, or a code other than 0,
        // leaves both the list and the save unchanged.
        NetMgr.post("redData", jsonVar.ToString(), (string res) =>
        {
            if (res != null && res != "")
            {
                JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(res);
                if (jsonObject.GetInt("code") == 0)
                {
                    // The list is cleared before parsing, so a code-0 reply without
                    // "blessing_list" leaves an empty list, and that empty list is saved.
                    wufuUserList.Clear();
                    JsonObject dataJson = jsonObject.GetJsonObject("data");
                    if (dataJson.ContainsKey("blessing_list"))
                    {
                        foreach (JsonObject userJson in dataJson.GetJsonArray("blessing_list"))
                        {
                            wufuUser wufuUserData = new wufuUser();
                            wufuUserData.Url = userJson.GetString("headurl");
                            wufuUserData.name = userJson.GetString("nickname");
                            // The amount does not come from the server: it is 10 plus one value
                            // picked at random. For example, picking 2 gives 12, so amounts run
                            // from 10.5 to 20.
                            wufuUserData.num = 10f + CashLists[UnityEngine.Random.Range(0, CashLists.Length)];
                            // Entries go into the list cleared above for this reply.
                            wufuUserList.Add(wufuUserData);
                        }
                    }
                    writeData();
                }
            }
        }
            , null);
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    public static void loading_UserData()
    {
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            // With a cache present, no request is sent here; only DataUpdate refreshes the list.
            readData();
        }
        else 
        {
            NetPost();
        }
    }

    /// <summary>
    /// 存数据
    /// </summary>
    public static void DataUpdate() 
    {
        // The list is replaced only by a reply with code 0; if the request fails, the saved list
        // stays in memory.
        NetPost();
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    public static void writeData()
    {
        JsonObject jsonObject = new JsonObject();

        JsonArray wufuUserJson = new JsonArray();
        for (int i = 0; i < wufuUserList.Count; i++)
        {
            JsonObject userJson = new JsonObject();
            userJson.Add("Url", wufuUserList[i].Url);
            userJson.Add("name", wufuUserList[i].name);
            userJson.Add("num", wufuUserList[i].num);
            wufuUserJson.Add(userJson);
        }
        jsonObject.Add("wufuUserList", wufuUserJson);

        string json = jsonObject.ToString();

        PlayerPrefs.SetString(dataUrl, json);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    static void readData()
    {
        JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));
        // Without this key, the in-memory list is left as it is.
        if (jsonObject.ContainsKey("wufuUserList"))
        {
            JsonArray wufuUserJson = jsonObject.GetJsonArray("wufuUserList");
            List<wufuUser> userList = new List<wufuUser>();
            foreach (JsonObject userJson in wufuUserJson)
            {
                wufuUser wufuUserData = new wufuUser();
                // These are the keys writeData uses, not the server's "headurl" and "nickname".
                wufuUserData.Url = userJson.GetString("Url");
                wufuUserData.name = userJson.GetString("name");
                wufuUserData.num = userJson.GetFloat("num");
                userList.Add(wufuUserData);
            }
            wufuUserList = userList;
        }

    }
}


/// <summary>
/// One user entry; num holds the amount computed in NetPost.
/// </summary>
public class wufuUser
{
    public string Url;
    public string name;
    public float num;
}
