/*
 * Tracks ad and reward counters for the game and keeps them all in one JSON string in PlayerPrefs.
 * Most counters start at the sentinel -99, and their getter fills them on first read: first from a
 * server setting through GetSetting_Num, and when that returns -1, from a random range or a fixed
 * default. Every setter and every Set* method rewrites the whole JSON through writeData, so the
 * state survives restarts. loading_UserData must run before the counters are used, since it
 * restores saved values or seeds fresh ones, and DataUpdate refills the capped budgets to their
 * maxima.
 */
using SimpleJson;
using UnityEngine;

public class PlatformData
{
    public int os;//0未知，1ios,2native,3android
    public string game = "tlgq";
    public string channel = "tt";
}
public class UserInfo
{
    public string openid = "";
    public string inviteCode = "";
    public string headImgUrl = "";//头像的地址 url
    public string nickName = "游客";//昵称
}

public class BraleTecGetCostData : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key under which writeData stores, and readData reads, the whole JSON state.
    /// </summary>
    static string dataUrl = "braleTec_SynthesisBall_GetCost_Data";

    static int maxHongbaoNum = 10;
    static int hongbaoNum = 10;
    public static int HongbaoNum
    {
        get { return BraleTecGetCostData.hongbaoNum; }
        set
        {
            BraleTecGetCostData.hongbaoNum = value;
            BraleTecGetCostData.writeData();
        }
    }

    static float hongBaoMaxTime = 300;
    static float hongbaoTime = 300;

    //合成红包图
    static int minHeChengNum = 5; //随机合成红包次数[随机次数区间]
    static int maxHeChengNum = 9; //随机合成红包次数[随机次数区间]
    /// <summary>
    /// -99 marks a value not yet chosen, and it is also what gets saved until then, so after a
    /// reload the getter still picks a fresh one.
    /// </summary>
    static int heChengNum = -99;//当前合成次数

    public static int HeChengNum
    {
        get 
        {
            if (BraleTecGetCostData.heChengNum == -99)
            {
                SetMaxHeCheng();
            }
            return heChengNum; 
        }
        set
        {
            BraleTecGetCostData.heChengNum = value;
            BraleTecGetCostData.writeData();
        }
    }

    /// <summary>
    /// Picks the next target from the server's compose_red value if present; otherwise it takes a
    /// random int from minHeChengNum up to but not including maxHeChengNum, so 5 to 8, and then
    /// saves.
    /// </summary>
    public static void SetMaxHeCheng()
    {
        int num = BraleTecHttpSettingData.GetSetting_Num("compose_red");
        BraleTecGetCostData.heChengNum = num != -1 ? num : UnityEngine.Random.Range(BraleTecGetCostData.minHeChengNum, BraleTecGetCostData.maxHeChengNum);
        BraleTecGetCostData.writeData();
    }


    //合成成功,调用视频

    static int minHeChengNumToVideo = 15; //合成成功,调用视频[随机次数区间]
    static int maxHeChengNumToVideo = 21; //合成成功,调用视频[随机次数区间]
    /// <summary>
    /// Uses the same -99 scheme as heChengNum. The fallback range is 15 to 20, because Random.Range
    /// with ints excludes its upper bound.
    /// </summary>
    static int heChengNumToVideo = -99;//当前合成成功次数

    public static int HeChengNumtoVideo
    {
        get
        {
            if (BraleTecGetCostData.heChengNumToVideo == -99)
            {
                SetMaxHeChengtoVideo();
            }
            return heChengNumToVideo;
        }
        set
        {
            BraleTecGetCostData.heChengNumToVideo = value;
            BraleTecGetCostData.writeData();
        }
    }

    public static void SetMaxHeChengtoVideo()
    {
        int num = BraleTecHttpSettingData.GetSetting_Num("new_fullscreen_times");
        BraleTecGetCostData.heChengNumToVideo = num != -1 ? num : UnityEngine.Random.Range(BraleTecGetCostData.minHeChengNumToVideo, BraleTecGetCostData.maxHeChengNumToVideo);
        BraleTecGetCostData.writeData();
    }


    static int minBuyNum = 20; //购买随机次数
    static int maxBuyNum = 26; //购买随机次数
    /// <summary>
    /// Set on first read like the other -99 counters; SetMaxBuyNum uses the server's build_jump
    /// value or else a random 20 to 25.
    /// </summary>
    static int buyNum = -99;//当前购买次数

    public static int BuyNum
    {
        get
        {
            if (BraleTecGetCostData.buyNum == -99)
            {
                SetMaxBuyNum();
            }
            return buyNum;
        }
        set
        {
            BraleTecGetCostData.buyNum = value;
            BraleTecGetCostData.writeData();
        }
    }
    public static void SetMaxBuyNum()
    {
        int num = BraleTecHttpSettingData.GetSetting_Num("build_jump");
        BraleTecGetCostData.buyNum = num != -1 ? num : UnityEngine.Random.Range(BraleTecGetCostData.minBuyNum, BraleTecGetCostData.maxBuyNum);
        BraleTecGetCostData.writeData();
    }



    static int minCloseNum = 5; //关闭随机次数区间
    static int maxCloseNum = 10; //关闭随机次数区间
    /// <summary>
    /// Filled from new_close_red_fullscreen, or else a random 5 to 9 when the server sends nothing.
    /// </summary>
    static int closeNum = -99; //当前随机次数

    public static int CloseNum
    {
        get
        {
            if (BraleTecGetCostData.closeNum == -99)
            {
                SetMaxCloseNum();
            }
            return closeNum;
        }
        set
        {
            BraleTecGetCostData.closeNum = value;
            BraleTecGetCostData.writeData();
        }
    }

    public static void SetMaxCloseNum()
    {
        int num = BraleTecHttpSettingData.GetSetting_Num("new_close_red_fullscreen");
        BraleTecGetCostData.closeNum = num != -1 ? num : UnityEngine.Random.Range(BraleTecGetCostData.minCloseNum, BraleTecGetCostData.maxCloseNum);
        BraleTecGetCostData.writeData();
    }



    static int min_in_RedBoxNum = 2; //奖励红包的区间 min
    static int max_in_RedBoxNum = 5; //奖励红包的区间 max

    /// <summary>
    /// Starts at 3 and is only re-rolled by SetMaxRedBoxNum; unlike the other counters it has no
    /// -99 state.
    /// </summary>
    static int redBoxNum = 3; //每次奖励红包数量 剩余次数

    public static int RedBoxNum
    {
        get { return BraleTecGetCostData.redBoxNum; }
        set
        {
            BraleTecGetCostData.redBoxNum = value;
            BraleTecGetCostData.writeData();
        }
    }

    public static void SetMaxRedBoxNum()
    {
        // Gives a random int from 2 to 4, since the upper bound of 5 is exclusive. The new value
        // reaches PlayerPrefs with the next writeData call made by any setter.
        BraleTecGetCostData.redBoxNum = UnityEngine.Random.Range(BraleTecGetCostData.min_in_RedBoxNum, BraleTecGetCostData.max_in_RedBoxNum);
    }



    //解锁当前关红包次数

    static int maxBlockHongbaoNum = 20;
    /// <summary>
    /// Plain budget with no -99 state: it starts at maxBlockHongbaoNum, and DataUpdate and initData
    /// refill it to 20.
    /// </summary>
    static int blockHongbaoNum = 20;
    public static int BlockHongbaoNum
    {
        get { return BraleTecGetCostData.blockHongbaoNum; }
        set
        {
            BraleTecGetCostData.blockHongbaoNum = value;
            BraleTecGetCostData.writeData();
        }
    }


    //游戏中奖励红包次数

    static int maxRewardNum = 30;
    /// <summary>
    /// Refilled to maxRewardNum (30) by DataUpdate and initData; each assignment through the setter
    /// saves.
    /// </summary>
    static int rewardNum = 30;
    public static int RewardNum
    {
        get { return BraleTecGetCostData.rewardNum; }
        set
        {
            BraleTecGetCostData.rewardNum = value;
            BraleTecGetCostData.writeData();
        }
    }


    //插屏广告数(间隔次数)

    static int min_InterNum = 1;
    static int max_InterNum = 1;
    /// <summary>
    /// SetMaxinterNum sets this on first read from interstitial_times, with a fixed fallback of 1
    /// rather than a random pick.
    /// </summary>
    static int interNum = -99;

    public static int InterNum
    {
        get
        {
            if (interNum == -99)
            {
                SetMaxinterNum();
            }
            return interNum;
        }
        set
        {
            BraleTecGetCostData.interNum = value;
            BraleTecGetCostData.writeData();
        }
    }

    public static void SetMaxinterNum()
    {
        int num = BraleTecHttpSettingData.GetSetting_Num("interstitial_times");
        BraleTecGetCostData.interNum = num != -1 ? num : 1;
        BraleTecGetCostData.writeData();
    }

    //棋盘展示视频

    static int minQiPan_VideoNum = 3;
    static int maxQiPan_VideoNum = 5;

    /// <summary>
    /// Counts the board shows left before a video is offered. It stays -99 until OpenQiPanType
    /// first needs it, and it is reset from chess_video_time, or a random 3 to 4, each time a video
    /// is chosen.
    /// </summary>
    public static int qiPan_VideoNum = -99;

    /// <summary>
    /// Overall budgets for board videos and interstitials. OpenQiPanType counts them down, and
    /// DataUpdate and initData restore them to 15 and 75.
    /// </summary>
    static int max_QiPan_PlayVideoNum = 15;
    static int QiPan_PlayVideoNum = 15;
    static int max_QiPan_PlayInterNum = 75;
    static int QiPan_PlayInterNum = 75;

    public static int GetQiPanType = 1;

    static void SetMaxQiPan_VideoNum()
    {
        int num = BraleTecHttpSettingData.GetSetting_Num("chess_video_time");
        qiPan_VideoNum = num != -1 ? num : UnityEngine.Random.Range(minQiPan_VideoNum, maxQiPan_VideoNum);
        writeData();
    }

    //0展示插屏,1展示视频
    public static int OpenQiPanType(bool isMaxAD)
    {
        // Seeds the board countdown on first use, then returns 1 when the countdown has hit 0 and
        // video budget remains, 2 while interstitial budget remains, and 0 once that budget is
        // spent. Example with a countdown of 3, full budgets and isMaxAD false: calls one to three
        // return 2 and take the countdown to 0 and QiPan_PlayInterNum to 72; the fourth returns 1,
        // leaves 14 videos and rolls a new countdown.
        if (qiPan_VideoNum == -99)
        {
            SetMaxQiPan_VideoNum();
        }
        int type = 0;
        if (QiPan_PlayVideoNum > 0 && !isMaxAD)
        {
            if (qiPan_VideoNum > 0)
            {
                if (QiPan_PlayInterNum > 0)
                {
                    type = 2;
                    QiPan_PlayInterNum--;
                    qiPan_VideoNum--;
                }
                else
                {
                    // With no interstitial budget left the countdown is not decremented, so this
                    // path keeps returning 0 and a video is no longer reached.
                    type = 0;
                }
            }
            else
            {
                type = 1;
                QiPan_PlayVideoNum--;

                SetMaxQiPan_VideoNum();
            }
        }
        else
        {
            // Reached when isMaxAD is true or the video budget is spent. Only the interstitial
            // budget is checked here, and the board countdown is left alone.
            if (QiPan_PlayInterNum > 0)
            {
                type = 2;
                QiPan_PlayInterNum--;
            }
            else
            {
                type = 0;
            }
        }

        // Saved on every call so the decremented budgets and any new countdown persist.
        writeData();
        return type;
    }

    /// <summary>
    /// Read on first use from everyday_incr_power, with a fallback of 99. DataUpdate re-reads the
    /// same setting, so server changes apply after the next refill.
    /// </summary>
    static int addHP_Video = -99; //每天领取体力次数
    public static int ADDHP_VideoTime
    {
        set
        {
            BraleTecGetCostData.addHP_Video = value;
            BraleTecGetCostData.writeData();
        }
        get
        {
            if (BraleTecGetCostData.addHP_Video == -99)
            {
                int num = BraleTecHttpSettingData.GetSetting_Num("everyday_incr_power");
                BraleTecGetCostData.addHP_Video = num != -1 ? num : 99;
                BraleTecGetCostData.writeData();
            }
            return BraleTecGetCostData.addHP_Video;
        }
    }

    /// <summary>
    /// Same scheme as addHP_Video, keyed by max_compose_fullvideo.
    /// </summary>
    static int max_Hecheng_fullvideo = -99; //全屏视频次数
    public static int Max_Hecheng_fullvideo
    {
        set
        {
            BraleTecGetCostData.max_Hecheng_fullvideo = value;
            BraleTecGetCostData.writeData();
        }
        get
        {
            if (BraleTecGetCostData.max_Hecheng_fullvideo == -99)
            {
                int num = BraleTecHttpSettingData.GetSetting_Num("max_compose_fullvideo");
                BraleTecGetCostData.max_Hecheng_fullvideo = num != -1 ? num : 99;
                BraleTecGetCostData.writeData();
            }
            return BraleTecGetCostData.max_Hecheng_fullvideo;
        }
    }

    /// <summary>
    /// Same scheme again, keyed by max_close_red_fullscreen.
    /// </summary>
    static int max_close_red_fullscreen = -99;//通过关闭红包打开体力广告
    public static int Max_close_red_fullscreen
    {
        set
        {
            BraleTecGetCostData.max_close_red_fullscreen = value;
            BraleTecGetCostData.writeData();
        }
        get
        {
            if (BraleTecGetCostData.max_close_red_fullscreen == -99)
            {
                int num = BraleTecHttpSettingData.GetSetting_Num("max_close_red_fullscreen");
                BraleTecGetCostData.max_close_red_fullscreen = num != -1 ? num : 99;
                BraleTecGetCostData.writeData();
            }
            return BraleTecGetCostData.max_close_red_fullscreen;
        }
    }

    public static void loading_UserData()
    {
        // An empty saved string counts as no save, so initData seeds fresh values.
        if (PlayerPrefs.HasKey(BraleTecGetCostData.dataUrl) && PlayerPrefs.GetString(BraleTecGetCostData.dataUrl) != "")
        {
            readData();
        }
        else
        {
            initData();
        }
    }
    /// <summary>
    /// Refills the capped budgets and re-reads three server limits; the -99 counters and the board
    /// countdown are left as they are.
    /// </summary>
    public static void DataUpdate()
    {
        BraleTecGetCostData.hongbaoNum = BraleTecGetCostData.maxHongbaoNum;

        BraleTecGetCostData.blockHongbaoNum = BraleTecGetCostData.maxBlockHongbaoNum;

        BraleTecGetCostData.rewardNum = BraleTecGetCostData.maxRewardNum;

        BraleTecGetCostData.QiPan_PlayVideoNum = BraleTecGetCostData.max_QiPan_PlayVideoNum;
        BraleTecGetCostData.QiPan_PlayInterNum = BraleTecGetCostData.max_QiPan_PlayInterNum;
        int everyday_incr_power = BraleTecHttpSettingData.GetSetting_Num("everyday_incr_power");
        BraleTecGetCostData.addHP_Video = everyday_incr_power != -1 ? everyday_incr_power : 99;
        int max_compose_fullvideo = BraleTecHttpSettingData.GetSetting_Num("max_compose_fullvideo");
        BraleTecGetCostData.max_Hecheng_fullvideo = max_compose_fullvideo != -1 ? max_compose_fullvideo : 99;
        int max_close_redfull = BraleTecHttpSettingData.GetSetting_Num("max_close_red_fullscreen");
        BraleTecGetCostData.max_close_red_fullscreen = max_close_redfull != -1 ? max_close_redfull : 99;

        Debug.Log("@@@_test_"+ BraleTecGetCostData.addHP_Video+"_"+ BraleTecGetCostData.max_Hecheng_fullvideo+"_"+ BraleTecGetCostData.max_close_red_fullscreen);
        BraleTecGetCostData.writeData();
    }

    /// <summary>
    /// Seeds a first run: it rolls the compose and board countdowns now. closeNum, buyNum,
    /// heChengNumToVideo, interNum and the three server limits stay -99 until their getters run.
    /// </summary>
    private static void initData()
    {
        BraleTecGetCostData.hongbaoNum = BraleTecGetCostData.maxHongbaoNum;
        SetMaxHeCheng();
        SetMaxQiPan_VideoNum();
        BraleTecGetCostData.QiPan_PlayVideoNum = BraleTecGetCostData.max_QiPan_PlayVideoNum;
        BraleTecGetCostData.QiPan_PlayInterNum = BraleTecGetCostData.max_QiPan_PlayInterNum;

        BraleTecGetCostData.blockHongbaoNum = BraleTecGetCostData.maxBlockHongbaoNum;
        BraleTecGetCostData.rewardNum = BraleTecGetCostData.maxRewardNum;


        BraleTecGetCostData.writeData();
    }

    /// <summary>
    /// Overwrites only the fields whose key is present, so a save lacking a key keeps that field's
    /// default; for the -99 counters this triggers a fresh pick. Saved values win over server
    /// settings until a Set* method or DataUpdate runs.
    /// </summary>
    private static void readData()
    {
        JsonObject mapjson = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(BraleTecGetCostData.dataUrl));
        if (mapjson.ContainsKey("hongbaoNum"))
        {
            BraleTecGetCostData.hongbaoNum = mapjson.GetInt("hongbaoNum");
        }
        if (mapjson.ContainsKey("heChengNum"))
        {
            BraleTecGetCostData.heChengNum = mapjson.GetInt("heChengNum");
        }
        if (mapjson.ContainsKey("heChengNumToVideo"))
        {
            BraleTecGetCostData.heChengNumToVideo = mapjson.GetInt("heChengNumToVideo");
        }
        if (mapjson.ContainsKey("buyNum"))
        {
            BraleTecGetCostData.buyNum = mapjson.GetInt("buyNum");
        }

        if (mapjson.ContainsKey("blockHongbaoNum"))
        {
            BraleTecGetCostData.blockHongbaoNum = mapjson.GetInt("blockHongbaoNum");
        }
        if (mapjson.ContainsKey("closeNum"))
        {
            BraleTecGetCostData.closeNum = mapjson.GetInt("closeNum");
        }
        if (mapjson.ContainsKey("rewardNum"))
        {
            BraleTecGetCostData.rewardNum = mapjson.GetInt("rewardNum");
        }
        if (mapjson.ContainsKey("redBoxNum"))
        {
            BraleTecGetCostData.redBoxNum = mapjson.GetInt("redBoxNum");
        }

        if (mapjson.ContainsKey("qiPan_VideoNum"))
        {
            BraleTecGetCostData.qiPan_VideoNum = mapjson.GetInt("qiPan_VideoNum");
        }
        if (mapjson.ContainsKey("QiPan_PlayInterNum"))
        {
            BraleTecGetCostData.QiPan_PlayInterNum = mapjson.GetInt("QiPan_PlayInterNum");
        }
        if (mapjson.ContainsKey("QiPan_PlayVideoNum"))
        {
            BraleTecGetCostData.QiPan_PlayVideoNum = mapjson.GetInt("QiPan_PlayVideoNum");
        }

        if (mapjson.ContainsKey("addHP_Video"))
        {
            BraleTecGetCostData.addHP_Video = mapjson.GetInt("addHP_Video");
        }
        if (mapjson.ContainsKey("max_Hecheng_fullvideo"))
        {
            BraleTecGetCostData.max_Hecheng_fullvideo = mapjson.GetInt("max_Hecheng_fullvideo");
        }
        if (mapjson.ContainsKey("max_close_red_fullscreen"))
        {
            BraleTecGetCostData.max_close_red_fullscreen = mapjson.GetInt("max_close_red_fullscreen");
        }
        if (mapjson.ContainsKey("interNum"))
        {
            BraleTecGetCostData.interNum = mapjson.GetInt("interNum");
        }
    }
    /// <summary>
    /// Serialises every persisted counter into one JSON object and replaces the whole PlayerPrefs
    /// entry. Adding a field means adding it here and in readData under the same key.
    /// </summary>
    private static void writeData()
    {
        JsonObject mapjson = new JsonObject();
        mapjson.Add("hongbaoNum", BraleTecGetCostData.hongbaoNum);
        mapjson.Add("heChengNum", BraleTecGetCostData.heChengNum);
        mapjson.Add("heChengNumToVideo", BraleTecGetCostData.heChengNumToVideo);
        mapjson.Add("closeNum", BraleTecGetCostData.closeNum);
        mapjson.Add("buyNum", BraleTecGetCostData.buyNum);
        mapjson.Add("qiPan_VideoNum", BraleTecGetCostData.qiPan_VideoNum);
        mapjson.Add("QiPan_PlayInterNum", BraleTecGetCostData.QiPan_PlayInterNum);
        mapjson.Add("QiPan_PlayVideoNum", BraleTecGetCostData.QiPan_PlayVideoNum);
        mapjson.Add("rewardNum", BraleTecGetCostData.rewardNum);
        mapjson.Add("blockHongbaoNum", BraleTecGetCostData.blockHongbaoNum);
        mapjson.Add("redBoxNum", BraleTecGetCostData.redBoxNum);

        mapjson.Add("addHP_Video", BraleTecGetCostData.addHP_Video);
        mapjson.Add("max_Hecheng_fullvideo", BraleTecGetCostData.max_Hecheng_fullvideo);
        mapjson.Add("max_close_red_fullscreen", BraleTecGetCostData.max_close_red_fullscreen);
        mapjson.Add("interNum", BraleTecGetCostData.interNum);

        string json = mapjson.ToString();
        PlayerPrefs.SetString(BraleTecGetCostData.dataUrl, json);
        // Save writes PlayerPrefs to disk right away instead of waiting for the application to
        // quit.
        PlayerPrefs.Save();
    }
}
