/*
 * Saves the enemies on the map as a JSON list in PlayerPrefs, each keyed by boxID with its health
 * split into numBase and cifang. Every change, whether an add, a removal, a health update or a
 * clear, rewrites the whole list at once. Loading also sets BraleTecLevelData.MaxEnemy to the
 * number of enemies still alive.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class BraleTecMapData : MonoBehaviour
{
    static string dataUrl = "braleTec_PPCQ_MapData";

    public static List<MapEnemyData> MapEnemyList = new List<MapEnemyData>();

    public static void loading_UserData()
    {
        if (PlayerPrefs.HasKey(BraleTecMapData.dataUrl) && PlayerPrefs.GetString(BraleTecMapData.dataUrl) != "")
        {
            readData();
        }
        else
        {
            initData();
        }
    }

    public static void DataUpdate()
    {
        BraleTecMapData.writeData();
    }

    private static void readData()
    {
        JsonObject mapjson = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(BraleTecMapData.dataUrl));
        List<MapEnemyData> list = new List<MapEnemyData>();
        int aliveNum = 0;
        if (mapjson.ContainsKey("MapEnemyList"))
        {
            foreach (object i in mapjson.GetJsonArray("MapEnemyList"))
            {
                JsonObject data = i as JsonObject;
                MapEnemyData d = new MapEnemyData();
                d.boxID = data.GetInt("boxID");
                d.HP.numBase = data.GetFloat("HP_numBase");
                d.HP.cifang = data.GetInt("HP_cifang");

                // An entry counts as alive when its numBase is above 0; dead entries stay in the
                // list.
                if (d.HP.numBase > 0)
                {
                    aliveNum++;
                }
                list.Add(d);
            }
        }

        BraleTecMapData.MapEnemyList = list;
        // Replaces any MaxEnemy set by LevelBuild with the saved alive count; whichever of the two
        // runs last decides the value.
        BraleTecLevelData.MaxEnemy = aliveNum;
    }
    private static void writeData()
    {
        JsonObject mapjson = new JsonObject();
        JsonArray list = new JsonArray();
        foreach (MapEnemyData i in BraleTecMapData.MapEnemyList)
        {
            JsonObject d = new JsonObject();
            d.Add("boxID", i.boxID);
            d.Add("HP_numBase", i.HP.numBase);
            d.Add("HP_cifang", i.HP.cifang);
            list.Add(d);
        }
        mapjson.Add("MapEnemyList", list);

        string json = mapjson.ToString();

        PlayerPrefs.SetString(BraleTecMapData.dataUrl, json);
        PlayerPrefs.Save();
    }

    private static void initData()
    {
        BraleTecMapData.MapEnemyList = new List<MapEnemyData>();
        BraleTecMapData.writeData();
    }

    /// <summary>
    /// There is no check for an existing boxID, so adding the same id twice stores two entries.
    /// </summary>
    public static void AddEnemy(int id, NumberClass hp)
    {
        MapEnemyData mapData = new MapEnemyData();
        mapData.boxID = id;
        mapData.HP = hp;
        BraleTecMapData.MapEnemyList.Add(mapData);
        BraleTecMapData.writeData();
    }

    public static void delEnemy(int id)
    {
        // Removes only the first entry with this boxID, and saves even when none matched.
        for (int i = 0; i < BraleTecMapData.MapEnemyList.Count; i++)
        {
            if (BraleTecMapData.MapEnemyList[i].boxID == id)
            {
                BraleTecMapData.MapEnemyList.Remove(BraleTecMapData.MapEnemyList[i]);
                break;
            }
        }
        BraleTecMapData.writeData();
    }


    public static void CleanupAll()
    {
        BraleTecMapData.MapEnemyList.Clear();
        BraleTecMapData.writeData();
    }


    public static void UpdateMapData(int id, NumberClass hp)
    {
        // Replaces the HP of the first matching entry only; an unknown id leaves the list
        // unchanged but still saves.
        for (int i = 0; i < BraleTecMapData.MapEnemyList.Count; i++)
        {
            if (BraleTecMapData.MapEnemyList[i].boxID == id)
            {
                BraleTecMapData.MapEnemyList[i].HP = hp;
                break;
            }
        }
        BraleTecMapData.writeData();
    }

    public static int EnemyNum()
    {
        int num = 0;

        for (int i = 0; i < BraleTecMapData.MapEnemyList.Count; i++)
        {
            // Counts entries whose HP text has no minus sign, which leaves out negative values.
            // This text test differs from the numBase > 0 test in readData.
            if (BraleTecMapData.MapEnemyList[i].HP.ToString().IndexOf("-") < 0)
            {
                num++;
            }
        }

        return num;
    }
}

public class MapEnemyData
{
    public int boxID;
    public NumberClass HP = new NumberClass();
}
