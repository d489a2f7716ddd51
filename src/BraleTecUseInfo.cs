/*
 * Caches one user record in memory and mirrors it to PlayerPrefs as JSON with four string fields.
 * Loading replaces the cache only when a save exists. saveUserInfo and ClearUserInfo both save at
 * once, and checkHaveLogin treats an empty openid as not logged in.
 */
using UnityEngine;
using SimpleJson;

public class BraleTecUseInfo : MonoBehaviour
{
    //用户数据路径
    private static string dataUrl = "braleTec_PPCQ_UseInfo_Data";
    //中间数据
    public static UserInfo myData = new UserInfo();

    /// <summary>
    /// 读取数据
    /// </summary>
    public static void loading_UserData()
    {
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            // With no save, myData keeps whatever it already held, which is the fresh UserInfo at
            // startup.
            myData = readData();
        }
    }

    /// <summary>
    /// 返回用户信息
    /// </summary>
    /// <returns></returns>
    public static UserInfo myUserInfo()
    {
        return myData;
    }

    /// <summary>
    /// 保存用户信息
    /// </summary>
    /// <param name="data"></param>
    public static void saveUserInfo(UserInfo data)
    {
        myData = data;
        writeData();
    }

    public static void ClearUserInfo()
    {
        // Saving the fresh object means a later load reads its default fields instead of the old
        // user's.
        myData = new UserInfo();
        writeData();
    }

    /// <summary>
    /// 检查是否已登录
    /// </summary>
    /// <returns></returns>
    public static bool checkHaveLogin()
    {
        // Only openid is checked; the other fields do not affect the result.
        if (myData.openid == "")
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    static UserInfo readData()
    {
        JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));
        // Each field is read by the same key that writeData uses.
        UserInfo userInfo = new UserInfo();
        userInfo.openid = jsonObject.GetString("openid");
        userInfo.inviteCode = jsonObject.GetString("inviteCode");
        userInfo.headImgUrl = jsonObject.GetString("headImgUrl");
        userInfo.nickName = jsonObject.GetString("nickName");

        return userInfo;
    }


    /// <summary>
    /// 存储数据
    /// </summary>
    static void writeData()
    {
        JsonObject jsonObject = new JsonObject();
        jsonObject.Add("openid", myData.openid);
        jsonObject.Add("inviteCode", myData.inviteCode);
        jsonObject.Add("headImgUrl", myData.headImgUrl);
        jsonObject.Add("nickName", myData.nickName);

        PlayerPrefs.SetString(dataUrl, jsonObject.ToString());
        PlayerPrefs.Save();
    }

}
