/*
 * Runs the loading screen. Start shows a splash ad, loads user data and calls GoToMap. GoToMap
 * asks AsMgr for game settings and starts loading the "Game" scene with activation held back. When
 * loading reaches 0.9, a logged-in player enters right away. Otherwise the authorization panel
 * stays up until AuthorizationSuccess releases the scene. gameSettingBack reads the server
 * settings and a cash table and records the player's first-play date. It uses the server timestamp
 * when one is given and falls back to the device clock through System_gameSetting. ShowCommonNews
 * shows a tip, reusing a hidden child when it can.
 */
using SimpleJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loading : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake for other code to reach this loader.
    /// </summary>
    public static loading _Ins;

    /// <summary>
    /// Shared by loadScene and AuthorizationSuccess. AuthorizationSuccess needs loadScene to have
    /// started first.
    /// </summary>
    AsyncOperation asyncOperation;

    public GameObject progressBackground;
    public Image progress;

    public GameObject Authorization;
    public GameObject btnAgreement;
    public GameObject agreementWindow;
    public Transform agreementContent;
    private void Awake()
    {
        _Ins = this;
    }

    void Start()
    {
        // AsMgr.ins can be missing. Ads and analytics are then skipped.
        if (AsMgr.ins)
        {
            AsMgr.ins.showSplashAd();
        }
        //数据初始化
        BraleTecDataMgr.loading_UserData();
        GoToMap();
    }
    void Update()
    {
    }

    public void GoToMap()
    {
        // Only the progress bar shows while loading. The agreement and authorization UI stay
        // hidden.
        progressBackground.SetActive(true);
        agreementWindow.SetActive(false);
        Authorization.SetActive(false);
        btnAgreement.SetActive(false);
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("all_loading_start", "1");
            if (BraleTecBasicData.PlayerGuide == 0)
            {
                AsMgr.ins.statisticalYMEvents("new_loading_start", "1");
            }
            // The settings reply arrives later in gameSettingBack. In local mode the date is also
            // recorded from the device clock right away.
            AsMgr.ins.gameSetting(gameSettingBack);
            if (BraleTecDataMgr.isLocal)
            {
                System_gameSetting();
            }

        }
        progress.fillAmount = 0;
        StartCoroutine(loadScene());
    }
    IEnumerator loadScene()
    {
        asyncOperation = SceneManager.LoadSceneAsync("Game");
        // With activation held, Unity stops progress at 0.9 and isDone stays false. That is why
        // the loop breaks at 0.9 instead of waiting for isDone.
        asyncOperation.allowSceneActivation = false;
        while (!asyncOperation.isDone)
        {
            if (asyncOperation.progress >= 0.90f)
            {
                break;
            }

            // Adds 0.1 so the bar reaches full at 0.9. A progress of 0.45 shows 0.55.
            progress.fillAmount = asyncOperation.progress + 0.1f;
            yield return null;
        }
        progress.fillAmount = 1;
        // Gives the full bar a moment on screen before the panel hides.
        yield return new WaitForSeconds(0.1f);
        if (AsMgr.ins)
        {
            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("all_loading_end", "1");
            }
            if (BraleTecBasicData.PlayerGuide == 0)
            {
                AsMgr.ins.statisticalYMEvents("new_loading_end", "1");
            }
        }

        progressBackground.SetActive(false);
        // Without a login the scene stays loaded but inactive until AuthorizationSuccess.
        if (!BraleTecUseInfo.checkHaveLogin())
        {
            Authorization.SetActive(true);
            btnAgreement.SetActive(true);
        }
        else
        {
            AsMgr.ins.UserInfo();
            asyncOperation.allowSceneActivation = true;
        }
    }

    void System_gameSetting()
    {
        // Counts the seconds from the 1970 date in local time to now and adds them back, which
        // gives today's date as a short date string in the current culture.
        DateTime dt_1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long curTimeSpan = (long)(DateTime.Now - dt_1970).TotalSeconds;
        DateTime d_1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        string newTimeShow = d_1970.AddSeconds(curTimeSpan).ToShortDateString();
        // The date is stored only for a brand-new player, at guide step 0.
        if (BraleTecBasicData.PlayerGuide == 0)
        {
            BraleTecDataMgr.WriteSetData(newTimeShow);
        }
        if (BraleTecDataMgr.isNewplayerUpload(newTimeShow))
        {
            AsMgr.ins.UploadforNewplay();
        }
    }

    public void onAuthorization()
    {
        // The login result is expected to come back through AuthorizationSuccess.
        AsMgr.ins.OnWX_login();
    }

    public void ShowCommonNews(string news)
    {
        // Reuses the first inactive child as the tip. Every child must have a commonTips
        // component.
        int childCount = transform.childCount;
        bool isSuccess = false;
        for (int i = 0; i < childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeSelf)
            {
                transform.GetChild(i).gameObject.SetActive(true);
                transform.GetChild(i).GetComponent<commonTips>().showNews(news);
                isSuccess = true;
                break;
            }
        }
        if (isSuccess)
        {
            return;
        }
        // When every child is active, a new tip is created under this object at the local origin.
        GameObject item = Instantiate(Resources.Load("Prefab/ItemPrefab/NewsTipsItem"), Vector3.zero, Quaternion.identity) as GameObject;
        item.transform.SetParent(this.transform);
        //的坐标归0
        item.transform.localPosition = Vector3.zero;
        //转换的大小
        item.transform.localScale = Vector3.one;
        item.GetComponent<commonTips>().showNews(news);
    }
    /// <summary>
    /// /////////////授权成功/////////////
    /// </summary>
    public void AuthorizationSuccess()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.UploadforNewplay();
            AsMgr.ins.setTrackingRegisterWithAccountID();
            AsMgr.ins.UserInfo();
        }

        // Raising the guide step moves the player past step 0, so the new-player branches no
        // longer apply.
        BraleTecBasicData.PlayerGuide++;
        asyncOperation.allowSceneActivation = true;
    }

    void gameSettingBack(string res)
    {
        // The literal text "null" is the cue to fall back to the device clock.
        if (res == "null")
        {
            System_gameSetting();
            return;
        }
        // An actual null or an empty reply changes no settings and records no date.
        if (res != null && res != "")
        {
            JsonObject objs = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(res);
            // Code 0 means success. Any other code falls back to the device clock.
            if (objs.GetInt("code") == 0)
            {
                //下发游戏设定
                JsonObject datasObj = objs.GetJsonObject("data");
                if (datasObj.ContainsKey("game_setting"))
                {
                    JsonObject setObj = datasObj.GetJsonObject("game_setting");
                    BraleTecHttpSettingData.Build_HttpData(setObj);

                    // Each cash_condition_3 entry is copied field by field into a
                    // VideoCashOutData, and the list replaces the cash table.
                    if (setObj.ContainsKey("cash_condition_3"))
                    {
                        List<VideoCashOutData> list = new List<VideoCashOutData>();
                        foreach (var node in setObj.GetJsonArray("cash_condition_3"))
                        {
                            JsonObject nod = node as JsonObject;
                            VideoCashOutData data = new VideoCashOutData();
                            data.index = nod.GetInt("index");
                            data.money = nod.GetInt("money");
                            data.video = nod.GetInt("video");
                            data.pass = nod.GetInt("pass");
                            data.goods_id = nod.GetInt("goods_id");
                            list.Add(data);
                        }
                        BraleTecCashDictiorData.initForNet(list);
                    }

                    // Outside local mode, the server timestamp sets the date. In local mode the
                    // device clock does.
                    if (!BraleTecDataMgr.isLocal)
                    {
                        if (datasObj.ContainsKey("timestemp"))
                        {
                            // The timestamp is in milliseconds; 1700000000000 / 1000 gives
                            // 1700000000 seconds.
                            long m_curtimer = datasObj.GetLong("timestemp") / 1000;
                            DateTime m_1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                            string newTimeShow = m_1970.AddSeconds(m_curtimer).ToShortDateString();
                            // As with the device-clock path, the date is written only while the
                            // guide step is 0.
                            if (BraleTecDataMgr.getNewPlayerGuide() == 0)
                            {
                                BraleTecDataMgr.WriteSetData(newTimeShow);
                            }
                            //判断是否上传
                            if (BraleTecDataMgr.isNewplayerUpload(newTimeShow))
                            {
                                AsMgr.ins.UploadforNewplay();
                                return;
                            }
                        }
                    }
                    else
                    {
                        System_gameSetting();
                    }
                }
            }
            else
            {
                System_gameSetting();
            }
        }
    }

    /// <summary>
    /// Posts the settings request through NetMgr directly instead of AsMgr. It reads
    /// cash_condition_2 and does not fill the index field.
    /// </summary>
    void Post_gameSetting()
    {
        JsonObject m_jsonObj = new JsonObject();
        m_jsonObj.Add("game", "kxpplhr");
        m_jsonObj.Add("os", 0);
        m_jsonObj.Add("channel", "tt");
        m_jsonObj.Add("option", "2");
        NetMgr.post("gameSetting", m_jsonObj.ToString(), delegate (string res) {
            if (res != null && res != "")
            {
                JsonObject objs = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(res);
                if (objs.GetInt("code") == 0)
                {
                    //下发游戏设定
                    JsonObject datasObj = objs.GetJsonObject("data");
                    Debug.Log("@__kxpplhr__" + datasObj);

                    if (datasObj.ContainsKey("game_setting"))
                    {
                        JsonObject setObj = datasObj.GetJsonObject("game_setting");
                        if (setObj.ContainsKey("cash_condition_2"))
                        {
                            List<VideoCashOutData> list = new List<VideoCashOutData>();
                            foreach (var node in setObj.GetJsonArray("cash_condition_2"))
                            {
                                JsonObject nod = node as JsonObject;
                                VideoCashOutData data = new VideoCashOutData();
                                data.money = nod.GetInt("money");
                                data.video = nod.GetInt("video");
                                data.pass = nod.GetInt("pass");
                                data.goods_id = nod.GetInt("goods_id");
                                list.Add(data);
                            }
                            BraleTecCashDictiorData.initForNet(list);
                        }
                        if (!BraleTecDataMgr.isLocal)
                        {
                            if (datasObj.ContainsKey("timestemp"))
                            {
                                // Integer division runs before the float cast and floor, so
                                // 1700000000123 becomes 1700000000 seconds.
                                long m_curtimer = Mathf.FloorToInt((float)(datasObj.GetLong("timestemp") / 1000));
                                DateTime m_1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                                string newTimeShow = m_1970.AddSeconds(m_curtimer).ToShortDateString();
                                if (BraleTecDataMgr.getNewPlayerGuide() == 0)
                                {
                                    BraleTecDataMgr.WriteSetData(newTimeShow);
                                }
                                //判断是否上传
                                if (BraleTecDataMgr.isNewplayerUpload(newTimeShow))
                                {
                                    AsMgr.ins.UploadforNewplay();
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    System_gameSetting();
                }
            }
        }, delegate () {
            // A failed request falls back to the device clock.
            System_gameSetting();
        });
    }

    public void OpenAgreementWindow()
    {
        // Resetting the content's local position shows the agreement text from its start.
        agreementWindow.SetActive(true);
        agreementContent.transform.localPosition = Vector3.zero;
    }

    public void CloseAgreementWindow()
    {
        agreementWindow.SetActive(false);
    }
}
