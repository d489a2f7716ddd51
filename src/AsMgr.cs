/*
 * Bridges the Unity game and the Android activity. Each request goes out through callAs as a Java
 * method, named by a string, with a single string argument. The public methods named with
 * CallBack, _cb or Close take the reply strings and parse them as JSON with SimpleJson. Pending C#
 * callbacks for video ads, the window ad, cash requests and game settings are held in fields until
 * their reply is handled, so a newer request of the same kind replaces an older one still waiting.
 * Update counts down two cooldowns, one set when a video finishes and one when a cash reply is
 * handled, and showVideoAd and uploadCash check them before sending. GetImage adds a disk cache
 * for remote pictures, keyed by the MD5 of the URL.
 */
using SimpleJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AsMgr : MonoBehaviour
{
    /// <summary>
    /// The single kept instance, set in Awake; code elsewhere reaches the bridge through it, and
    /// windowVideoClose uses it too.
    /// </summary>
    public static AsMgr ins;
    /// <summary>
    /// The current Android activity; callAs sends every request through it, so Awake must set it
    /// before the first native call.
    /// </summary>
    private AndroidJavaObject _ajc;
    /// <summary>
    /// Pending callbacks, one slot each: showVideoAd and showWindowAD store them, and
    /// videoCallBack, videoFailCallBack and windowVideoClose run each one at most once and then
    /// clear it.
    /// </summary>
    private CallBack _videoCB;
    private CallBack _videoCB_Fail;
    private CallBack _windowVideoCB_close;
    /// <summary>
    /// Seconds left before another video may be requested: videoCallBack sets it to 5,
    /// videoFailCallBack resets it to 0, and Update counts it down.
    /// </summary>
    private float waitTime_ad = 0;
    /// <summary>
    /// Seconds left before another cash request is allowed; uploadCash_CallBack sets it to 3
    /// whenever it handles a reply.
    /// </summary>
    private float waitTime_Cash = 0;
    // Use this for initialization

    private void Awake()
    {
        // The first instance wins; a later duplicate destroys its own GameObject and stops here.
        if (ins == null)
            ins = this;
        else
        {
            Destroy(this.gameObject);
            return;
        }

        // Kept across scene loads, so stored callbacks and running cooldowns survive a scene
        // change.
        DontDestroyOnLoad(this.gameObject);

        // The activity is fetched before the three init calls below, because each of them goes
        // through callAs and needs _ajc.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");

        initPlatformSDK();
        isEnabledNotice();
        initVersion();

    }

    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down by frame time and clamps at 0, so the > 0 checks in showVideoAd and
        // uploadCash turn false. For example, 5 seconds at 60 frames per second runs out after
        // about 300 frames.
        if (waitTime_ad > 0)
        {
            waitTime_ad -= Time.deltaTime;
            if (waitTime_ad <= 0)
            {
                waitTime_ad = 0;
            }
        }

        if (waitTime_Cash > 0)
        {
            waitTime_Cash -= Time.deltaTime;
            if (waitTime_Cash <= 0)
            {
                waitTime_Cash = 0;
            }
        }
    }

    /// <summary>
    /// Calls the Java method named asCall on the activity with res as its only argument; requests
    /// that carry no data pass "" or "0".
    /// </summary>
    private void callAs(string asCall, string res)
    {
        _ajc.Call(asCall, res);
    }

    /*
     * 初始化 platform sdk  
     * 获取游戏通用数据
     */
    public void initPlatformSDK()
    {
        callAs("initPlatformSDK", "");
    }

    public void PlatformSDK_CallBack(string result)
    {
        // An empty reply leaves BraleTecDataMgr.myPlatformData unchanged. Otherwise a new
        // PlatformData made from game, channel and os replaces it, and NetMgr.uploadInfo later
        // reads it.
        if (result != "")
        {

            PlatformData inputData = new PlatformData();
            JsonObject json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(result);

            inputData.game = json.GetString("game");
            inputData.channel = json.GetString("channel");
            inputData.os = json.GetInt("os");
            BraleTecDataMgr.myPlatformData = inputData;

        }
    }

    public void OnWX_login()
    {
        // With BraleTecDataMgr.isLocal set, a fixed test user is saved and authorization is
        // reported as successful without any native call; otherwise the native wxLogin is asked to
        // start.
        if (BraleTecDataMgr.isLocal)
        {

            UserInfo userInfo = new UserInfo
            {
                openid = "local-test-openid",
                inviteCode = "local-test-invite-code",
                headImgUrl = "http://avatar.example/test/head.png",
                nickName = "安卓测试机"
            };

            BraleTecUseInfo.saveUserInfo(userInfo);

            loading._Ins.ShowCommonNews("授权成功");
            loading._Ins.AuthorizationSuccess();
            return;
        }
        callAs("wxLogin", "");
    }


    /*
    1. 如果code = 0 则表示请求成功
    2. 如果code = -1 则表示请求失败

    */
    /// <summary>
    /// 回调  微信登陆
    /// </summary>
    /// <param name="result"></param>
    public void LoginCallBack(string result)
    {
        Debug.Log("##>>>>>>>[LoginCallBack]:" + result);
        if (result == "")
        {
            loading._Ins.ShowCommonNews("登陆失败，请重新登陆");
            return;
        }
        JsonObject json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(result);
        // Only code 0 with a user_info object saves the user and reports success. Code 0 without
        // user_info returns with no toast, and any other code, or an unparsable reply, shows the
        // failure toast.
        if (json != null && json.GetInt("code") == 0)
        {
            JsonObject data = json.GetJsonObject("data");
            if (data.ContainsKey("user_info"))
            {
                JsonObject user_info = data.GetJsonObject("user_info");
                UserInfo userInfo = new UserInfo();
                userInfo.openid = user_info.GetString("openid");
                userInfo.inviteCode = user_info.GetString("invite_code");
                userInfo.headImgUrl = user_info.GetString("headurl");
                userInfo.nickName = user_info.GetString("nickname");
                BraleTecUseInfo.saveUserInfo(userInfo);

                Debug.Log("##>>>>>>>[LoginCallBack]:  openid= " + userInfo.openid + " invite_code= " + userInfo.inviteCode + " nickName= " + userInfo.nickName + " headurl= " + userInfo.headImgUrl);
                loading._Ins.ShowCommonNews("授权成功");
                loading._Ins.AuthorizationSuccess();
                return;
            }
        }
        else
        {
            loading._Ins.ShowCommonNews("登陆失败，请重新登陆");
        }




    }

    public void shareToWx()
    {

    }
    public void gamePush(string data)
    {
        // The data string is forwarded to the native side unchanged.
        callAs("gamePush", data);
    }

    #region 友盟事件打点

    /// <summary>
    /// Names remembered from the show calls, so the finish events logged in the callbacks carry the
    /// same name as the click events.
    /// </summary>
    private string InterstitialName = "";
    private string windowName = "";
    private string VideoName = "";

    /// <summary>
    /// Packs the event id and value into JSON with JsonUtility and sends it natively; value
    /// defaults to "1" for plain counters.
    /// </summary>
    public void statisticalYMEvents(string evenid, string value = "1")
    {
        string data = JsonUtility.ToJson(new UmData()
        {
            evenid = evenid,
            value = value
        });
        callAs("statisticalYMEvents", data);
    }
    #endregion

    /*
     *
     *   A. 1 展示弹框广告
     *   A. 2 隐藏广告 通过回调监听
     *   B. 1 展示banner广告
     *   B. 2 隐藏banner广告
     *   C. 1 展示开屏广告 无隐藏接口  会自动展示>>隐藏  无回调！ 只有点击回调在广告出现前提升体验
     *   D. 1 展示视频广告
     *   D. 2 隐藏视频广告  通过回调监听
     *
    */
    // 展示与隐藏弹框广告 
    private bool isShowInterstitial = false;
    public void showInterstitialAd()
    {
        // When ads are skipped, the interstitial is not shown and isShowInterstitial stays as it
        // was.
        if (BraleTecDataMgr.isJumpAD)
        {
            return;
        }

        isShowInterstitial = true;

        callAs("showInterstitialAd", "demo");
    }

    /// <summary>
    /// 插屏广告播放结束时回调
    /// </summary>
    public void showInterstitialAd_cb()
    {
        // The finish event reuses the name that showInterstitialAdWaitTime stored.
        isShowInterstitial = false;
        statisticalYMEvents("chapin_finish", InterstitialName);
    }

    /// <summary>
    /// 插屏广告延时显示
    /// </summary>
    public void showInterstitialAdWaitTime(string name, float time = 1f / 1000)
    {
        // The name is stored first so the finish event can use it. Both Invoke calls use the same
        // delay, by default 1 ms, so the banner is hidden as the interstitial is asked for. The
        // click event is logged at once, even when isJumpAD later skips the ad.
        InterstitialName = name;
        Invoke("showInterstitialAd", time);
        Invoke("hideBannerAd", time);

        statisticalYMEvents("chapin_click", InterstitialName);
    }


    public void showWindowAD(string name, CallBack cb = null)
    {
        // The callback is stored before the skip check so the skip path can run it through
        // windowVideoClose("0"). When there is no network it stays stored without running, until a
        // later close or the next showWindowAD.
        _windowVideoCB_close = cb;
        if (BraleTecDataMgr.isJumpAD)
        {
            windowVideoClose("0");
            return;
        }
        windowName = name;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("当前没有网络！");
            CanvasNewsMgr.ins.showNews("网络连接失败，请检测网络设置");
            return;
        }
        statisticalYMEvents("quanpin_click", windowName);
        statisticalYMEvents("video_quanpin", "1");
        callAs("showWindowAD", "");
    }
    public void windowVideoClose(string content)
    {
        // Runs the close callback at most once, then logs the finish events and adds one to the
        // video task counter. The content string is not read.
        if (_windowVideoCB_close != null)
        {
            _windowVideoCB_close.Invoke();
            _windowVideoCB_close = null;
        }
        statisticalYMEvents("quanpin_finish", windowName);
        ins.statisticalYMEvents("video_quanpin_success", "1");
        BraleTecMissonData.AddMissonNum("累计视频");

    }



    // 展示与隐藏BANNER广告
    public void showBannerAd()
    {
        // Skipped ads also skip the banner, but hideBannerAd is always sent.
        if (BraleTecDataMgr.isJumpAD)
            return;
        callAs("showNativeAd", "demo");
    }

    public void hideBannerAd()
    {
        callAs("hideNativeAd", "demo");
    }

    // 展示开屏广告
    public void showSplashAd()
    {
        callAs("showSplashAd", "demo");
    }

    /// <summary>
    /// When set to false, the next finished video adds no coin. Both video callbacks set it back to
    /// true, so false lasts for one video only.
    /// </summary>
    public  bool isAddVideoCoin = true;
    // 展示与隐藏视频广告
    public void showVideoAd(string name, CallBack cb, CallBack fcb = null)
    {
        // The name and callbacks are stored before any check. When there is no network or the
        // cooldown is running, the method returns without running either callback; the next call
        // replaces them.
        VideoName = name;
        _videoCB = cb;
        _videoCB_Fail = fcb;
        if (BraleTecDataMgr.isJumpAD)
        {
            videoCallBack("0");
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("当前没有网络！");
            CanvasNewsMgr.ins.showNews("网络连接失败，请检测网络设置");
            return;
        }
        if (waitTime_ad > 0)
        {
            // The wait shown is rounded up: with 3.2 seconds left, the toast shows 4.
            CanvasNewsMgr.ins.showNews("视频准备中，请等待 " + Mathf.CeilToInt(waitTime_ad) + "s");
            return;
        }
        statisticalYMEvents("video_all_click", VideoName);
        callAs("showVideoAd", "0");
    }

    // 视频回调
    public void videoCallBack(string content)
    {
        // The 5-second cooldown starts on every finished video, including the skip path from
        // showVideoAd.
        waitTime_ad = 5;
        statisticalYMEvents("video_all_success", VideoName);

        //完成播放视频
        if (isAddVideoCoin)
        {
            // isMax is set by uploadVideoCoinCallBack on code -25; once it is true, finished
            // videos stop sending uploadVideoCoin.
            if (BraleTecCashDictiorData.isMax)
            {
                CanvasNewsMgr.ins.showNews("今日视频币已达上限");
            }
            else
            {
                BraleTecCashDictiorData.AddVideoCount();
                uploadVideoCoin(1);
            }
        }

        // The success callback runs before isAddVideoCoin is reset, so it still sees the value
        // that was used for this video.
        if (_videoCB != null)
        {
            _videoCB.Invoke();
            _videoCB = null;
        }
        isAddVideoCoin = true;
        BraleTecMissonData.AddMissonNum("累计视频");


    }
    // 视频回调错误
    public void videoFailCallBack(string content)
    {
        isAddVideoCoin = true;
        // Clearing the cooldown lets the user retry at once. The content string only chooses the
        // toast: "failed", "noFinish" or anything else.
        waitTime_ad = 0;
        if (content.Equals("failed"))
        {
            CanvasNewsMgr.ins.showNews("广告获取失败，请稍后再试");
        }
        else if (content.Equals("noFinish"))
        {
            CanvasNewsMgr.ins.showNews("播放失败");
        }
        else
        {
            CanvasNewsMgr.ins.showNews("播放广告失败");
        }

        if (_videoCB_Fail != null)
        {
            _videoCB_Fail.Invoke();
            _videoCB_Fail = null;
        }
    }


    /// <summary>
    /// 以下为数据操作的方法
    /// </summary>
    public void openNotice()
    {
        callAs("openNotice", "0");
    }

    public void isEnabledNotice()
    {
        // Asked once from Awake; isEnabledNoticeCallBack ignores its reply.
        callAs("isEnabledNotice", "0");
    }

    public void isEnabledNoticeCallBack(string content)
    {
    }

    public void customActionUpload()
    {
        callAs("customActionUpload", "");
    }
    private void initVersion()
    {
        // The reply comes back as a plain string that initVersionCallBack stores as
        // BraleTecDataMgr.gameVersion.
        callAs("initVersion", "0");
    }
    public void initVersionCallBack(string content)
    {
        BraleTecDataMgr.gameVersion = content;
    }
    public void UploadforNewplay()
    {
        callAs("UploadforNewplay", "0");
    }


    public void UserInfo()
    {
        // Sends only the openid of the saved user.
        JsonObject json = new JsonObject();
        json.Add("openid", BraleTecUseInfo.myData.openid);

        string data = json.ToString();
        callAs("UserInfo", data);
    }

    private void uploadVideoCoin(int ADType)
    {
        JsonObject json = new JsonObject();
        json.Add("openid", BraleTecUseInfo.myData.openid);
        // The ad type is sent as the string field "types"; videoCallBack always passes 1.
        json.Add("types", ADType.ToString());
       
        string data = json.ToString();
        callAs("uploadVideoCoin", data);
    }

    public void uploadVideoCoinCallBack(string content)
    {
        // The literal text "null" is treated as no reply and dropped without a toast. Parsed codes
        // other than 0 and -25 are ignored as well.
        if (content == "null")
        {
            return;
        }
        if (content != null && content != "")
        {
            JsonObject json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(content);

            // Code 0 passes total_coin from data to netUpdataVideo as the new total.
            if (json.GetInt("code") == 0)
            {
                //使用数据
                BraleTecCashDictiorData.netUpdataVideo(json.GetJsonObject("data").GetInt("total_coin"));

                CanvasNewsMgr.ins.showNews("成功获取一个视频币");

            }
            else if (json.GetInt("code") == -25)
            {
                BraleTecCashDictiorData.isMax = true;
                CanvasNewsMgr.ins.showNews("今日视频币已达上限");
            }

        }
    }


    // 提币申请
    int Asmgr_TmpAmount = 0;//临时数据
    /// <summary>
    /// These hold the amount and goods id of the latest uploadCash, and the -14 branch of the reply
    /// reads them. A reply is therefore matched to the most recent request, not to the one that
    /// caused it.
    /// </summary>
    int Asmgr_TmpGoods_id = 0;
    CallBack TixianCB;
    CallBack TixianFCB;
    public void uploadCash(int amount, int goods_id, CallBack cb, CallBack fcb = null)
    {
        // Refused while the 3-second cooldown from the previous reply runs; nothing is stored in
        // that case.
        if (waitTime_Cash > 0)
        {
            CanvasNewsMgr.ins.showNews("提现过于频繁，请稍后再试");
            return;
        }
        TixianCB = cb;
        TixianFCB = fcb;
        Asmgr_TmpAmount = amount;
        Asmgr_TmpGoods_id = goods_id;

        JsonObject json = new JsonObject();
        json.Add("amount", amount.ToString());
        json.Add("openid", BraleTecUseInfo.myData.openid);
        json.Add("goods_id", goods_id.ToString());
        string data = json.ToString();
        callAs("uploadCash", data);
    }

    private void uploadCash_CallBack(string content)
    {
        // The cooldown starts on every reply handled here, success or not.
        waitTime_Cash = 3;

        if (content == "null")
        {
            CanvasNewsMgr.ins.showNews("提现失败");
        }
        else if (content != null && content != "")
        {
            JsonObject json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(content);

            // Success returns before the failure callback, so TixianFCB stays stored until the
            // next uploadCash replaces it. Code -14 calls SuccessTixian with the stored amount,
            // the stored goods id and false, then shows the server's msg.
            if (json.GetInt("code") == 0)
            {// 提现成功
                if (TixianCB != null)
                {
                    TixianCB.Invoke();
                    TixianCB = null;
                }
                UIMgr.ins.ShowUI(GameUIType.CashOutSuccess, null);
                return;
            }
            else if (json.GetInt("code") == -14)
            {
                //单日该类型金额升级
                BraleTecCashDictiorData.SuccessTixian(Asmgr_TmpAmount, Asmgr_TmpGoods_id, false);
                CanvasNewsMgr.ins.showNews(json.GetString("msg"));
            }
            else if (json.GetInt("code") == -15)
            {
                //提现失败
                CanvasNewsMgr.ins.showNews(json.GetString("msg"));

            }
            else if (json.GetInt("code") == -19)
            {
                // Code -19 shows no message but, like every other non-success code, still reaches
                // the failure callback below.
                json.GetJsonObject("data");
            }
            else
            {
                // 其他错误
                CanvasNewsMgr.ins.showNews(json.GetString("msg"));
            }
        }
        else
        {
            CanvasNewsMgr.ins.showNews("提现失败！");
        }

        // Every answer but success runs the failure callback.
        if (TixianFCB != null)
        {
            TixianFCB.Invoke();
            TixianFCB = null;
        }
    }

    /// <summary>
    /// 获取游戏配置
    /// </summary>
    public void gameSetting(CallBack<string> _cb)
    {
        // There is one slot: a second call before the reply replaces the first callback, which
        // then never runs.
        _GameSettingCb = _cb;
        callAs("gameSetting", "0");
    }
    CallBack<string> _GameSettingCb;
    private void gameSettingCallBack(string content)
    {
        // The raw reply string is handed over unparsed, and the slot is cleared so each callback
        // runs once.
        if (_GameSettingCb != null)
        {
            _GameSettingCb.Invoke(content);
            _GameSettingCb = null;
        }

    }


    /// <summary>
    /// 广点子渠道埋点
    /// </summary>
    public void setTrackingRegisterWithAccountID()
    {
        callAs("setTrackingRegisterWithAccountID", "0");
    }

    public void setTrackingEvent(CostType type)
    {
        // A type with no case below sends the literal text "null" as the event.
        string data = "null";
        switch (type)
        {
            case CostType.lihongBao:
                //抢红包
                data = "event_1";
                break;
            case CostType.heCheng:
                //合成
                data = "event_2";
                break;
            case CostType.qiPang:
                //棋盘
                data = "event_3";
                break;
            case CostType.misson:
                //宝箱
                data = "event_4";
                break;
            case CostType.blockhongBao:
                //气泡红包
                data = "event_5";
                break;
            case CostType.rewardZone:
                //激励视频完成
                data = "event_6";
                break;
            case CostType.signin:
                data = "event_7";
                break;
            case CostType.TurnTable_Coin:
                //大转盘视频完成金币
                data = "event_8";
                break;
            case CostType.OffLine:
                //离线视频领取
                data = "event_9";
                break;
        }

        callAs("setTrackingEvent", data);
    }

    public void GetImage(Image ImageSprite, string url)
    {
        // The cache file name is the 32-character MD5 of the URL plus .png, so the same URL always
        // maps to the same file.
        string md5url = NetMgr.GetMD5(url);
        string fileurl = NetMgr.DownloadPngPath + md5url + ".png";
        if (File.Exists(fileurl))
        {
            ImageSprite.sprite = NetMgr.LoadCachedSprite(fileurl);

        }
        else
        {
            // On a cache miss the sprite is set only when the download finishes, some frames
            // later.
            StartCoroutine(DownloadImage(ImageSprite, url));
        }

    }
    private IEnumerator DownloadImage(Image image, string url)
    {

        UnityWebRequest www = UnityWebRequest.Get(url);
        // The texture is made readable, so its pixels stay available for EncodeToPNG when it is
        // saved.
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        www.downloadHandler = downloadTexture;
        yield return www.SendWebRequest();
        Texture2D tempTexture = null;
        // On a network or HTTP error the image keeps its current sprite and nothing is cached.
        if (!(www.isNetworkError || www.isHttpError))
        {
            tempTexture = downloadTexture.texture;
            // The pivot is the bottom-left corner, the same as the sprites made by
            // NetMgr.LoadCachedSprite.
            image.sprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0, 0));

            SaveTextureToFile(tempTexture, NetMgr.GetMD5(url) + ".png");
        }
        www.Dispose();
    }

    /// <summary>
    /// Writes the PNG into the app's writable data folder, creating the folder when it is missing.
    /// </summary>
    private void SaveTextureToFile(Texture2D texture, string fileName)
    {
        // FileMode.Create below replaces any file already cached under the same name.
        byte[] content = texture.EncodeToPNG();
        string path = NetMgr.DownloadPngPath;
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);          //不存在文件夹则创建
        }
        //在指定的文件夹中创建一张图片
        FileStream file = File.Open(path + fileName, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(content);
        file.Close();
    }
}

/// <summary>
/// A plain holder that statisticalYMEvents serializes; both fields default to empty strings.
/// </summary>
internal class UmData
{
    public string evenid = "";
    public string value = "";
}
