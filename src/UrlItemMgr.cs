/*
 * Drives the buttons on the game-start screen: on Awake it requests the MaxSpread and TuiA data
 * and initialises each button from that request's callback, and shows the story button only when a
 * story URL is set. Click handlers log analytics events and open either the web view or a UI
 * window. Pausing or quitting the app fires CloseWeb so an open web view is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UrlItemMgr : MonoBehaviour
{
    public GameObject BtnFiction;
    public TuiAMgr BtnTuiA;
    public MaxSpreadMgr BtnMaxSpreadMgr;
    private void Awake() {
        MaxSpreadData.request_MaxSpreadData(new CallBack(InitMaxSpread));
        TuiAData.request_TuiAServing(new CallBack(InitTuiA));
        // The story button shows only when the settings give a story_url.
        if (BraleTecHttpSettingData.story_url != "") {
            BtnFiction.SetActive(true);
        } else {
            BtnFiction.SetActive(false);
        }
    }
    public void InitMaxSpread() {
        BtnMaxSpreadMgr.Init();
    }
    public void InitTuiA() {
        BtnTuiA.Init();
    }
    public void OpenFictionWindow() {
        AsMgr.ins.statisticalYMEvents("xiaoshuo_click","1");
        string url = BraleTecHttpSettingData.story_url;
        Debug.Log("@test_story_url_"+url);
        WebViewMgr.ins.OpenURL(url);
        AsMgr.ins.statisticalYMEvents("mian_click","小说");
    }
    public void OpenFLHD() {
        AsMgr.ins.statisticalYMEvents("fanli_click","1");
        UIMgr.ins.ShowUI(GameUIType.FLHDImg);
    }
    #region 游戏开始界面相关
    /// <summary>
    /// Runs on each enable, scheduling GotoMaxSpread half a second later rather than checking at
    /// once.
    /// </summary>
    private void OnEnable() {
        Invoke("GotoMaxSpread",0.5f);
    }
    #endregion
    void Start() {
    }
    
    void Update() {
    }
    void GotoMaxSpread () {
        // Only opens the MaxSpread UI when its button is active, no window is shown and PlayerGuide
        // is above 1.
        if (BtnMaxSpreadMgr.gameObject.activeSelf && !UIMgr.ins.IsAnyUIShown() && BraleTecBasicData.PlayerGuide > 1) {
            UIMgr.ins.ShowUI(GameUIType.MaxSpread);
        }
    }

    /// <summary>
    /// Only the pause fires CloseWeb; resuming does nothing here.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            UrlEventConter.Instance.ExecuteEvent(URLEventType.CloseWeb);
        }
    }

    void OnApplicationQuit() {
        UrlEventConter.Instance.ExecuteEvent(URLEventType.CloseWeb);
    }
}
