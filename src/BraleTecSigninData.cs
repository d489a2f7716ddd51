using System.Collections.Generic;
using UnityEngine;
using SimpleJson;
using System;

/// <summary>
/// Daily sign-in state. signinDay is the 1-based day number and is matched against the table ids,
/// and signinPass is 1 once today's sign-in is done.
/// </summary>
public class BraleTecSigninData : MonoBehaviour
{
    /// <summary>
    /// 玩家数据路径
    /// </summary>
    private static string dataUrl = "braleTec_PPCQ_Signin_Data";

    /// <summary>
    /// 签到数据列表
    /// </summary>
    public static List<SigninData> SigninList = new List<SigninData>();

    /// <summary>
    /// 读取配表
    /// </summary>
    static string localData_Url = "Json/signin";

    static int signinDay = 1;
    static int signinPass = 0;

    /// <summary>
    /// 读取数据
    /// </summary>
    public static void loading_UserData()
    {
        // The table must be loaded before the saved data is read, because readData merges saved
        // pass flags into the table entries by name.
        initData();
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            readData();
        }
        else
        {
            // No save (a new player, or after log-off): the first day, not signed yet.
            signinDay = 1;
            signinPass = 0;
        }
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    public static void DataUpdate()
    {
        // The day only advances if the player signed in on the previous day. A day that is skipped
        // stays on the same reward.
        if (signinPass != 0)
        {
            signinDay++;
        }
        signinPass = 0;
        writeData();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    static void initData()
    {
        JsonArray array = JsonMgr.DataManagerDeserializeArray(localData_Url);
        List<SigninData> tableList = new List<SigninData>();
        foreach (JsonObject jsonObject in array)
        {
            SigninData signinData = new SigninData();
            signinData.id = jsonObject.GetInt("id");
            signinData.name = jsonObject.GetString("name");
            signinData.rewardNum = jsonObject.GetInt("num");
            tableList.Add(signinData);
        }
        SigninList = tableList;
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    static void readData()
    {
        JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));
        List<SigninData> savedList = new List<SigninData>();
        if (jsonObject.ContainsKey("SigninList"))
        {
            foreach (JsonObject itemJson in jsonObject.GetJsonArray("SigninList"))
            {
                SigninData signinData = new SigninData();
                signinData.id = itemJson.GetInt("id");
                signinData.name = itemJson.GetString("name");
                signinData.rewardNum = itemJson.GetInt("rewardNum");
                signinData.pass = itemJson.GetInt("pass");

                savedList.Add(signinData);
            }
        }

        if (jsonObject.ContainsKey("siginDay"))
        {
            signinDay = jsonObject.GetInt("siginDay");
        }
        if (jsonObject.ContainsKey("signinPass"))
        {
            signinPass = jsonObject.GetInt("signinPass");
        }


        // Only the pass flags are taken from the save. The names and rewards always come from the
        // current table.
        foreach (SigninData item in SigninList)
        {
            SigninData findData = savedList.Find((SigninData signinData) =>
            {
                return signinData.name == item.name;
            });


            if (findData != null)
            {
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
        //存储签到次数
        jsonObject.Add("siginDay", signinDay);
        jsonObject.Add("signinPass", signinPass);

        //存储签到数据值
        foreach (SigninData Data in SigninList)
        {
            JsonObject itemJson = new JsonObject();
            itemJson.Add("id", Data.id);
            itemJson.Add("name", Data.name);
            itemJson.Add("rewardNum", Data.rewardNum);
            itemJson.Add("pass", Data.pass);

            jsonArray.Add(itemJson);
        }
        jsonObject.Add("SigninList", jsonArray);

        string json = jsonObject.ToString();

        PlayerPrefs.SetString(dataUrl, json);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取当前签到数据
    /// </summary>
    /// <returns></returns>
    public static SigninData GetDataForID(int id)
    {
        SigninData returnData = null;
        // The loop runs the same Find on every pass, so the result is just the first entry with
        // this id, or null if there is none or the list is empty.
        foreach (SigninData item in SigninList)
        {
            returnData = SigninList.Find((SigninData signinData)=> 
            {
                return signinData.id == id;
            });
        }

        return returnData;
    }
    /// <summary>
    /// 获取签到类型
    /// 0:可签到
    /// 1：已签到过
    /// 2：已签到全部完成
    /// </summary>
    /// <returns></returns>
    public static int GetSigninType()
    {
        int num = 0;
        // Once signinDay goes past the number of entries, every reward has been claimed. This
        // assumes the ids run from 1 to Count.
        if (signinDay > SigninList.Count)//2:全部完成签到
        {
            num = 2;
        }
        else//可签到或已签到
        {
            if (signinPass == 0)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }
        }
        return num;
    }


    /// <summary>
    /// 获取签到数据
    /// </summary>
    public static int SigninToday
    {
        get { return signinDay; }
    }
    /// <summary>
    /// 获取今日签到奖励
    /// </summary>
    public static int TodayRewardNum
    {
        get 
        {
            int reward = 0;
            // Returns 0 when no table entry has an id equal to signinDay.
            for (int i = 0; i < SigninList.Count; i++)
            {
                if (SigninList[i].id == signinDay)
                {
                    reward = SigninList[i].rewardNum;
                    break;
                }
            }

            return reward;
        }
        
    }

    /// <summary>
    /// 完成签到
    /// </summary>
    public static void CompleteSignin()
    {
        for (int i = 0; i < SigninList.Count; i++)
        {
            if (SigninList[i].id == signinDay)
            {
                SigninList[i].pass = 1;
                break;
            }
        }
        // signinPass is set even when no entry matched signinDay.
        signinPass = 1;
        writeData();
    }


}

public class SigninData
{
    public int id = -1;
    public string name = "未开放";
    public int rewardNum = 0;
    public int pass = 0;
}
