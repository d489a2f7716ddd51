/*
 * Fetches one served entry (image, activity link, report links, title, description, id) into
 * TuiAData's static fields, and TuiAMgr shows it on a button. TuiAMgr.Init must run after a
 * successful request, because it hides the button while imageUrl is empty. After that, the entry
 * reloads every 300 s or on the UpdateImgUrl event, and the exposure and click report links are
 * posted.
 */
using System;
using System.Text;
using UnityEngine;
using SimpleJson;
using UnityEngine.Networking;
using UnityEngine.UI;

public class TuiAData : MonoBehaviour
{
    public static long sckId;
    public static string imageUrl = "";
    public static string activityUrl = "";
    public static string reportExposureUrl = "";
    public static string reportClickUrl = "";
    public static string extTitle = "";
    public static string extDesc = "";

    public static CallBack cb;
    //请求可展示的数据 tuiA
    public static void request_TuiAServing(CallBack _cb = null)
    {
        cb = _cb;

        UrlNetMgr.post("https://engine.tuiaaag.com/index/serving?appKey=YOUR_APP_KEY&adslotId=YOUR_ADSLOT_ID", "", str => 
        {
            if (str == "null" || str == "")
            {
                return;
            }
            if (str != null && str != "")
            {
                JsonObject obj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(str);
                if (obj.GetInt("code") == 0)
                {
                    JsonObject data = obj.GetJsonObject("data");
                    if(data.ContainsKey("imageUrl")) 
                    {
                        imageUrl = data.GetString("imageUrl");
                        // Cuts off the query string, so "a.gif?v=2" becomes "a.gif".
                        int endIndex = imageUrl.IndexOf("?");
                        if (endIndex >= 0)
                        {
                            imageUrl = imageUrl.Substring(0, endIndex);
                        }
                    }
                    if (data.ContainsKey("activityUrl"))
                    {
                        activityUrl = data.GetString("activityUrl");
                    }
                    if (data.ContainsKey("reportExposureUrl"))
                    {
                        reportExposureUrl = data.GetString("reportExposureUrl");
                    }
                    if (data.ContainsKey("reportClickUrl"))
                    {
                        reportClickUrl = data.GetString("reportClickUrl");
                    }
                    if (data.ContainsKey("extTitle"))
                    {
                        extTitle = data.GetString("extTitle");
                    }
                    if (data.ContainsKey("extDesc"))
                    {
                        extDesc = data.GetString("extDesc");
                    }
                    if (data.ContainsKey("sckId"))
                    {
                        sckId = data.GetLong("sckId");
                    }
                    if(cb != null)
                    {
                        cb();
                        cb = null;
                    }
                }
            }
        },null);
    }
}

public class TuiAMgr : MonoBehaviour
{
    public Text Title;
    public MyGifMgr gifmgr;

    private float MaxWaitTime = 300;
    private float waitTime = 300;
    private bool isInit = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Init()
    {
        if(TuiAData.imageUrl == "" || TuiAData.imageUrl == null)
        {
            //没有网络 或者tuiA没返回内容可以，直接不显示次此按钮
            gameObject.SetActive(false);
            return;
        }
        UrlEventConter.Instance.AddEvent(URLEventType.UpdateImgUrl, UpdateImgUrl);
        updateBtnData(); 
        isInit = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down only after Init. When the count crosses below 0, UpdateImgUrl refetches and
        // resets it to 300 s, so the refresh repeats.
        if (isInit)
        {
            if (waitTime > 0)
            {
                waitTime -= Time.deltaTime;
                if (waitTime < 0)
                {
                    UpdateImgUrl();
                }
            }
        }
    }

    /// <summary>
    /// Only this first display sets Title and posts the exposure report. Refreshes through
    /// UpdateImgUrl reload just the image.
    /// </summary>
    void updateBtnData()
    {
        waitTime = MaxWaitTime;

        DownUrlGif();
        Title.text = TuiAData.extTitle;
        //exposurelog
        UrlNetMgr.post(TuiAData.reportExposureUrl, "", null, null);
    }

    /// <summary>
    /// Opens the activity link in the web view and posts the click report, using whatever the last
    /// successful request stored.
    /// </summary>
    public void OpenActivityUrl()
    {
        string url = TuiAData.activityUrl;
        Debug.Log("@test_tuiA_url_" + WebViewMgr.ins); 
        WebViewMgr.ins.OpenURL(url, 1);
        //clicklog
        UrlNetMgr.post(TuiAData.reportClickUrl, "", null, null); 
    }
    private void UpdateImgUrl(object[] arg = null)
    {
        waitTime = MaxWaitTime;
        Debug.Log("@??___UpdateImgUrl_");  
        TuiAData.request_TuiAServing(DownUrlGif);
    }

    private void DownUrlGif()
    {
        gifmgr.textField = TuiAData.imageUrl;
        gifmgr.DownGif();
    }
}
