/*
 * Keeps server settings in a static table: Build_HttpData walks a parsed JSON reply and stores
 * each integer-typed value under its key, and GetSetting_Num reads one back. GetSetting_Num gives
 * -1 for any key never stored, and callers such as the cost data take -1 as the cue to use their
 * own defaults.
 */
using SimpleJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class BraleTecHttpSettingData : MonoBehaviour
{

    static Dictionary<string, int> httpGetSettingData = new Dictionary<string, int>();

    public static string story_url = "";

    /// <summary>
    /// Only whole-number values are stored, and the one string "story_url" is kept. A later reply
    /// overwrites the values of an earlier one.
    /// </summary>
    public static void Build_HttpData(JsonObject data)
    {
        foreach (string key in data.Keys)
        {
            if (data[key].GetType() == typeof(long) ||
                data[key].GetType() == typeof(int) ||
                data[key].GetType() == typeof(short) ||
                data[key].GetType() == typeof(int)
                )
            {
                BraleTecHttpSettingData.httpGetSettingData[key] = data.GetInt(key);
            }
            else if (key == "story_url")
            {
                BraleTecHttpSettingData.story_url = UnityWebRequest.UnEscapeURL(data.GetString(key), System.Text.Encoding.GetEncoding("utf-8"));
            }
        }
    }

    public static int GetSetting_Num(string key)
    {
        if (BraleTecHttpSettingData.httpGetSettingData.ContainsKey(key))
        {
            return BraleTecHttpSettingData.httpGetSettingData[key];
        }
        // A key actually stored as -1 reads the same as a missing one.
        return -1;
    }
}
