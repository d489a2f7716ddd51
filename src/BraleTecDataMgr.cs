/*
 * Acts as the central entry point for save data. loading_UserData calls each data holder's loader
 * in a fixed order, and DataUpdate asks a subset of them to write. A separate PlayerPrefs record
 * stores one setting_Time string. isNewplayerUpload compares the passed value against that string,
 * stores the new one, and reports whether it changed, running a full DataUpdate when it did.
 * Shared flags such as isLocal and isShowUI are read by UI components every frame.
 */
using UnityEngine;
using SimpleJson;

public class BraleTecDataMgr : MonoBehaviour
{
    //平台包名
    public static string gameVersion;
    public static int getNewPlayerGuide()
    {
        return newPlayerGuide;
    }
    
    /// <summary>
    /// 切换服务器后更新剩余的数据
    /// </summary>
    /// <param name="setting_Time"></param>
    public static void WriteSetData(string setting_Time)
    {
        // Writes only when no record exists, so this method never overwrites an existing
        // setting_Time.
        if (!PlayerPrefs.HasKey(BasicSetting_dataUrl))
        {
            JsonObject obj = new JsonObject();
            obj.Add("setting_Time", setting_Time);
            string data = obj.ToString();
            PlayerPrefs.SetString(BasicSetting_dataUrl, data);
        }
    }

    /// <summary>
    /// On the first run it stores the value and returns false. A stored null is replaced and
    /// returns true. A different stored value is replaced, all data is saved through DataUpdate,
    /// and true is returned. An equal value, or a record without the key, returns false.
    /// </summary>
    public static bool isNewplayerUpload(string setting_Time)
    {
        string data;
        if (!PlayerPrefs.HasKey(BasicSetting_dataUrl))
        {
            JsonObject obj = new JsonObject();
            obj.Add("setting_Time", setting_Time);
            data = obj.ToString();
            PlayerPrefs.SetString(BasicSetting_dataUrl, data);
            return false;
        }
        else
        {
            JsonObject Json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(BasicSetting_dataUrl));
            if (Json.ContainsKey("setting_Time"))
            {
                string value = Json.GetString("setting_Time");
                if (value == null)
                {
                    // Deleting the key first lets WriteSetData's HasKey check pass, so the new
                    // value actually gets written.
                    PlayerPrefs.DeleteKey(BasicSetting_dataUrl);
                    WriteSetData(setting_Time);
                    return true;
                }
                else if(!value.Equals(setting_Time))
                {
                    JsonObject obj = new JsonObject();
                    obj.Add("setting_Time", setting_Time);
                    data = obj.ToString();
                    PlayerPrefs.SetString(BasicSetting_dataUrl, data);
                    DataUpdate();
                    return true;
                }
                return false;
            }
            return false;
        }
    }

    public static bool isLocal = false;//是否是本地调试
    public static bool isJumpAD = false; //是否跳过广告
    public static int newPlayerGuide = 0; //是否是新手引导
    public static string BasicSetting_dataUrl = "braleTec_QMPPL_BaiscSettingData"; //基本设置数据


    public static void loading_UserData()
	{
        BraleTecBasicData.loading_UserData();           //玩家基本数据
        BraleTecCashDictiorData.loading_UserData();           //玩家拼图数据
        BraleTecUseInfo.loading_UserData();                   //玩家信息数据
        BraleTecMissonData.loading_UserData();                  //任务数据
        BraleTecTurnTableData.loading_UserData();             //转转盘数据
        BraleTecGetCostData.loading_UserData();            //金币转换弹框数据(逻辑使用，非数据)
        braleTecWalletData.loading_UserData();				//玩家钱包
        BraleTecSigninData.loading_UserData();				//玩家签到数据
        BraleTecLevelData.loading_UserData();             //等级数据记录与更新
        BraleTecMapData.loading_UserData(); //地图数据记录与更新
        BraleTecIllustratedData.loading_UserData();
        BraleTecWufuData.loading_UserData();    //五福数据
        BraleTecWufuUserData.loading_UserData();
    }

    /// <summary>
    /// While this is true, TopBoxMgr stops counting down the boss timer.
    /// </summary>
    public static bool isShowUI; //是否显示UI(时间等逻辑讲住)

    public static PlatformData myPlatformData = new PlatformData();  //平台数据

    /// <summary>
    /// 数据存储
    /// </summary>
    public static void DataUpdate()
	{
        // BraleTecCashDictiorData is not listed because it saves itself on every change. Holders
        // missing from this list are not rewritten by this call.
        BraleTecBasicData.DataUpdate();        //玩家基本数据
        BraleTecMissonData.DataUpdate();       //任务信息
        BraleTecTurnTableData.DataUpdate();    //转盘数据
        BraleTecGetCostData.DataUpdate();      //领取金币
        BraleTecSigninData.DataUpdate();		//签到
        BraleTecIllustratedData.DataUpdate();
        BraleTecWufuData.DataUpdate();    //五福数据
        BraleTecWufuUserData.DataUpdate();   //五福用户数据
    }
}
