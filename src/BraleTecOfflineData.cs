/*
 * Persists the time of the last save and a wait timer to PlayerPrefs, and on load turns the gap
 * since that save into whole minutes. isShowWindow and OfflineReward read that minute count, so
 * loading_UserData must run before either. writeData stamps the current time on every save.
 */
using UnityEngine;
using SimpleJson;
using System;
using System.Text;

public class BraleTecOfflineData : MonoBehaviour
{
    /// <summary>
    /// 玩家数据路径
    /// </summary>
    private static string dataUrl = "braleTec_PPCQ_OffLine_Data";

    /// <summary>
    /// 玩家数据
    /// </summary>
    public static OfflineData myData = new OfflineData();

    /// <summary>
    /// Gap between now and the last saved time, in 100-nanosecond file-time ticks.
    /// </summary>
    static long intervalTime;
    /// <summary>
    /// Gap in whole minutes. It stays 0 when no save exists, so no offline window is shown in that
    /// case.
    /// </summary>
    static int intervalMinute;

    public static float waitHongbaoTime = 0;//红包等待时间
    /// <summary>
    /// 60 × 5 gives 300.
    /// </summary>
    public static float waitMaxHongbaoTime = 60f * 5f;//红包等待总时间

    /// <summary>
    /// 读取数据
    /// </summary>
    public static void loading_UserData()
    {
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            readData();
        }
        else
        {
            myData = new OfflineData();
            waitHongbaoTime = 0;
        }
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    static void readData()
    {
        JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));
       
        //上次离开游戏时间
        if (jsonObject.ContainsKey("GameOverTime"))
        {
            myData.GameOverTime = jsonObject.GetLong("GameOverTime");
        }

        // ToFileTime and TimeSpan ticks use the same 100-nanosecond unit, so the difference
        // converts straight to minutes; for example, a gap of 600,000,000 ticks is 1 minute.
        intervalTime = DateTime.Now.ToFileTime() - myData.GameOverTime;
        // Math.Min keeps the value inside int range before the cast. The cast truncates, so 4.9
        // minutes counts as 4.
        intervalMinute = (int)Math.Min(TimeSpan.FromTicks(intervalTime).TotalMinutes, int.MaxValue);

        if (jsonObject.ContainsKey("waitHongbaoTime"))
        {
            waitHongbaoTime = jsonObject.GetFloat("waitHongbaoTime");
        }
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    public static void writeData()
    {
        JsonObject jsonObject = new JsonObject();

        myData.GameOverTime = DateTime.Now.ToFileTime();
        //存储离开游戏时间
        jsonObject.Add("GameOverTime", myData.GameOverTime);
        jsonObject.Add("waitHongbaoTime", waitHongbaoTime);
        
        string json = jsonObject.ToString();

        PlayerPrefs.SetString(dataUrl, json);
        PlayerPrefs.Save();
    }
    //是否显示离线outdoor挂机奖励UI
    public static bool isShowWindow()
    {
        bool showwindow = false;
        //离上次游戏超过5分钟触发离线挂机奖励
        if (intervalMinute >= 5)
        {
            showwindow = true;
        }
        return showwindow;
    }
    //离线outdoor挂机奖励数值
    public static NumberClass OfflineReward()
    {
        // Caps the paid time at 20 minutes: a 45-minute gap pays for 20, and a 7-minute gap pays
        // for 7.
        int limitMinute = intervalMinute > 20 ? 20 : intervalMinute;
        NumberClass offGold = BraleTecBasicData.getOfflineGold(limitMinute);

        return offGold;
    }
}

public class OfflineData
{
    /// <summary>
    /// -1 marks that no leave time has been stored yet.
    /// </summary>
    public long GameOverTime = -1;
}
