/*
 * Drives the bottom button bar: it shows badge dots and counts for sign-in, wallet, turntable,
 * missions and illustrated items, and routes each button to a UI window or a synthesis action.
 * Badge state is read from static data classes each time UpDataRedPoint runs. That method runs
 * once in Start and again whenever the UpdateBottomBox event fires. Update only counts down the
 * wallet wait timer and does not refresh the badges itself, so the wallet dot changes only on the
 * next event-driven refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasBottomBox : MonoBehaviour
{
    public GameObject RedPoint_Sign;
    public GameObject RedPoint_Wallet;
    public GameObject RedPoint_TurnTable;
    public GameObject RedPoint_Misson;
    public GameObject RedPoint_Illustrated;

    public Text RedPointNum_Sign;
    public Text RedPointNum_Wallet;
    public Text RedPointNum_TurnTable;
    public Text RedPointNum_Misson;
    public Text RedPointNum_Illustrated;

    private BuyItem buy;

    // Use this for initialization
    void Start()
    {
        // Turning off multi-touch here applies to the whole app, not just this bar, so several
        // bottom buttons can't be pressed at once.
        Input.multiTouchEnabled = false;
        UpDataRedPoint();
        // Registering for UpdateBottomBox lets any other code refresh these badges by firing the
        // event.
        GameEventConter.Instance.AddEvent(GMEventType.UpdateBottomBox, UpDataRedPoint);
        buy = transform.Find("BtnBuy").GetComponent<BuyItem>();
    }

    // Update is called once per frame
    void Update()
    {
        // The wallet wait counts down in real seconds and is clamped at 0, so the `<= 0` checks in
        // UpDataRedPoint and OpenWallet treat it as elapsed.
        if (BraleTecOfflineData.waitHongbaoTime > 0)
        {
            BraleTecOfflineData.waitHongbaoTime -= Time.deltaTime;
            if (BraleTecOfflineData.waitHongbaoTime < 0)
                BraleTecOfflineData.waitHongbaoTime = 0;
        }
    }

    /// <summary>
    /// Recomputes every badge from current static data. The args parameter exists only so the
    /// method matches the event callback signature.
    /// </summary>
    public void UpDataRedPoint(object[] args = null)
    {
        RedPoint_Sign.SetActive(BraleTecSigninData.GetSigninType() == 0);
        RedPointNum_Sign.text = 1 + "";
        // The wallet dot needs both a remaining count and an elapsed wait, the same two conditions
        // OpenWallet checks before it opens the reward window.
        RedPoint_Wallet.SetActive(BraleTecGetCostData.HongbaoNum > 0 && BraleTecOfflineData.waitHongbaoTime <= 0);
        RedPointNum_Wallet.text = 1 + "";
        RedPoint_TurnTable.SetActive(BraleTecTurnTableData.TurnTable_ADCoin > 0);
        // Numeric addition happens before the string concatenation, so ADCoin 2 and FreeCoin 1
        // show "3". The dot itself depends on ADCoin alone.
        RedPointNum_TurnTable.text = BraleTecTurnTableData.TurnTable_ADCoin + BraleTecTurnTableData.TurnTable_FreeCoin + "";
        RedPoint_Misson.SetActive(BraleTecMissonData.haveComplete() > 0);
        RedPointNum_Misson.text = BraleTecMissonData.haveComplete() + "";
        RedPoint_Illustrated.SetActive(BraleTecIllustratedData.ReadyItemNum() > 0);
        RedPointNum_Illustrated.text = BraleTecIllustratedData.ReadyItemNum() + "";
    }

    public void OpenLevelCastOut()
    {
        UIMgr.ins.ShowUI(GameUIType.Dividents);
    }
    public void OpenWallet()
    {
        if (BraleTecGetCostData.HongbaoNum > 0)
        {
            if (BraleTecOfflineData.waitHongbaoTime > 0)
            {
                // The remaining wait is rounded up for display, so 2.3 seconds shows as 3.
                CanvasNewsMgr.ins.showNews(Mathf.CeilToInt(BraleTecOfflineData.waitHongbaoTime)+"秒之后可领取");
            }
            else
            {
                // The window receives the video-ad coin amount and the reward type as a
                // two-element parameter array.
                UIMgr.ins.ShowUI(GameUIType.GetCost, new object[2] { BraleTecBasicData.GetAddCoin(adType.Video), CostType.lihongBao });
            }
        }
        else
        {
            CanvasNewsMgr.ins.showNews("请明日再来!");
        }
        // The click is logged whichever branch ran.
        AsMgr.ins.statisticalYMEvents("mian_click", "领红包");
    }
    public void OpenEveryDay()
    {

    }
    public void OpenMission()
    {
        AsMgr.ins.statisticalYMEvents("renwu_click", "1");
        UIMgr.ins.ShowUI(GameUIType.Misson);
        AsMgr.ins.statisticalYMEvents("mian_click", "任务");
    }
    public void OpenTurnTableWindow()
    {
        AsMgr.ins.statisticalYMEvents("zhuanpan_click", "1");
        UIMgr.ins.ShowUI(GameUIType.turnTable);
        AsMgr.ins.statisticalYMEvents("mian_click", "转盘");
    }
    public void OpenIllustratedWindow()
    {
        AsMgr.ins.statisticalYMEvents("tujian_click", "1");
        // This handler opens the signin window and logs the click under the sign-in label.
        UIMgr.ins.ShowUI(GameUIType.signin);
        AsMgr.ins.statisticalYMEvents("mian_click", "签到");
    }

    public void OpenAuto()
    {
        SynthesisMgr.ins.OpenAutoSynthesis();
    }
    public void OpenQuick()
    {
        SynthesisMgr.ins.AutoSynthesis();
    }

    public void OpenBonus()
    {
        UIMgr.ins.ShowUI(GameUIType.Illustrated, new object[1] { 0 });
    }
}
