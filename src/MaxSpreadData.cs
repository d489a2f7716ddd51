/*
 * Fetches a JSON array from a fixed URL, turns each object into a MaxSpread_BasicData and replaces
 * the static MyMaxSpread list, then runs the stored callback once. The lookup methods scan that
 * list by id. They return the flash or long image URL, or open the content URL either in the image
 * window or in a web view. All state is static, so until a fetch has filled the list every lookup
 * finds nothing.
 */
using UnityEngine;
using SimpleJson;
using System.Collections.Generic;
using System;



/// <summary>
/// One entry, filled field by field from JSON keys with the same names.
/// </summary>
public class MaxSpread_BasicData
{
    public int id;//ID
    public string long_img_url;//长图
    public string flash_img_url;//闪图
    public string content_url;//链接


}



public class MaxSpreadData
{
    public static bool PostEnd = false;
    //顶部 闪动图片 数据
    public static List<MaxSpread_BasicData> MyMaxSpread = new List<MaxSpread_BasicData>();
    /// <summary>
    /// Holds the callback of the latest request; it is cleared after it runs so it fires at most
    /// once.
    /// </summary>
    public static CallBack cb;
    public static void request_MaxSpreadData(CallBack _cb = null)
    {
        string URL = "https://res.sample-cdn.example/jsons/spread_list.json";
        cb = _cb;
        UrlNetMgr.post(URL, "", new CallBack<string>((res) =>
        {
            Debug.Log("@????__data__" + res);
            // A body of "null" or empty returns here, so the callback is not run for it.
            if (res == "null" || res == "")
            {
                return;
            }

            if (res != null && res != "")
            {
                //解析数据

                JsonArray jsonArray = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(res);

                Debug.Log("@???__readJson_" + jsonArray);
                List<MaxSpread_BasicData> spreadList = new List<MaxSpread_BasicData>();
                // 示例：遍历JSON中的所有对象  
                foreach (object node in jsonArray)
                {

                    JsonObject obj = node as JsonObject;
                    var data = new MaxSpread_BasicData();
                    data.id = obj.GetInt("id");
                    data.long_img_url = obj.GetString("long_img_url");
                    data.flash_img_url = obj.GetString("flash_img_url");
                    data.content_url = obj.GetString("content_url");
                    spreadList.Add(data);



                }

                // The list is replaced whole, so entries from an earlier fetch are dropped.
                MaxSpreadData.MyMaxSpread = spreadList;
            }

            if (cb != null)
            {
                cb();
                cb = null;
            }


        }));
    }
    public static string OpenflashURL(int id)
    {
        int Index = -1;
        Debug.Log("@???_iOpenflashURLx__" + id);
        // The loop does not stop at a match, so with duplicate ids the last wins: ids [3,5,3] and
        // id 3 give index 2.
        for (int i = 0; i < MyMaxSpread.Count; i++)
        {
            if (id == MyMaxSpread[i].id)
            {
                Index = i;
            }
        }



        // An unknown id gives "", which GetImage callers treat as nothing to load.
        if (Index == -1)
        {
            return "";
        }
        Debug.Log("@???_index__" + Index);
        return MyMaxSpread[Index].flash_img_url;

    }


    public static string OpenlongURL(int id)
    {
        int Index = -1;
        for (int i = 0; i < MyMaxSpread.Count; i++)
        {
            if (id == MyMaxSpread[i].id)
            {
                Index = i;
            }
        }


        if (Index == -1)
        {

            return "";
        }

        return MyMaxSpread[Index].long_img_url;
    }
    public static void OpenURL(int id)
    {
        int Index = -1;
        for (int i = 0; i < MyMaxSpread.Count; i++)
        {
            if (id == MyMaxSpread[i].id)
            {
                Index = i;
            }
        }


        if (Index == -1)
        {

            return;
        }
        string url = MyMaxSpread[Index].content_url;
        Debug.Log("@@@__id" + Index + "  |" + url);

        
        // Substring checks are case-sensitive and need a position above 0, so ".Jpg" or a URL
        // beginning with "jpg" goes to the web view.
        if (url.IndexOf("jpg") > 0 || url.IndexOf("png") > 0 || url.IndexOf("JPG") > 0 || url.IndexOf("PNG") > 0)
        {
            Debug.Log("@@@__id" + 2 + "  |" + url);
            object[] objs = { url };
            // The URL travels as param[0], which MaxSpreadImgWindow.OnShow reads.
            UIMgr.ins.ShowUI(GameUIType.MaxSpreadImg, objs);
        }
        else
        {
            WebViewMgr.ins.OpenURL(url,0);
        }


    }
}
