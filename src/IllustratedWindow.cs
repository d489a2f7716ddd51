/*
 * Boss collection screen with a cash balance. Watching a limited number of video ads adds
 * experience. When an entry completes, the Illustarted_Complete event (subscribed in OnInit) calls
 * ShowRedPack with a box id and amount, and ComplateCashOut then claims that box, plays a
 * coin-flight effect and refreshes. UpdateAllData redraws the balance, the remaining video count
 * and every entry under Contect after each change, and the value passed to OnShow decides whether
 * closing raises ShowRedPack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IllustratedWindow : BaseUI
{

    // 展示布局
    public Text lbCashNum;
    public Text lbVideoTips;
    public Transform Contect;
    public GameObject RedPack;
    public Text lbRedPack_CashOut;
    int CompleteBoxID;

    int type;

    /// <summary>
    /// VideoNum is the remaining daily allowance; only a completed ad adds AddExpNum experience and
    /// spends one.
    /// </summary>
    public void PlayVideo()
    {
        if (BraleTecIllustratedData.VideoNum > 0)
        {
            AsMgr.ins.showVideoAd("boss分红", () =>
            {
                BraleTecIllustratedData.NowExp += BraleTecIllustratedData.AddExpNum;
                BraleTecIllustratedData.VideoNum--;
                UpdateAllData();
                GameEventConter.Instance.ExecuteEvent(GMEventType.UpdateBottomBox);
            });
        }
        else
        {
            CanvasNewsMgr.ins.showNews("今日次数已用完，请明日再来！");
        }

    }

    /// <summary>
    /// Checks run in order: an empty balance is reported first, then a balance below 10, then
    /// locked bosses. Passing all three only shows a message and changes no data here.
    /// </summary>
    public void CashOut()
    {
        if (BraleTecIllustratedData.CashNum <= 0)
            CanvasNewsMgr.ins.showNews("余额不足，观看广告增加余额");
        else if (BraleTecIllustratedData.CashNum < 10f)
            CanvasNewsMgr.ins.showNews("需达10元可提现");
        else if (!BraleTecIllustratedData.unLockAllBoss())
            CanvasNewsMgr.ins.showNews("解锁所有首领后可提现");
        else
            CanvasNewsMgr.ins.showNews("提示申请已提交，请留意微信到账信息");
    }


    /// <summary>
    /// Event handler for Illustarted_Complete. param[0] is the completed box id, kept for
    /// ComplateCashOut, and param[1] is the amount shown with two decimals, so 1.5 becomes 1.50元.
    /// </summary>
    public void ShowRedPack(object[] param = null)
    {
        AsMgr.ins.showInterstitialAdWaitTime("Boss分红", 0.7f);

        CompleteBoxID = int.Parse(param[0].ToString());
        float num = float.Parse(param[1].ToString());
        RedPack.SetActive(true);
        lbRedPack_CashOut.text = num.ToString("0.00") + "元";
        // ScaleFrom grows the popup from zero to its set scale in 0.1 s.
        iTween.ScaleFrom(RedPack, iTween.Hash("scale", Vector3.zero, "time", 0.1f, "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Hides the popup before claiming CompleteBoxID, then starts the effect and redraws the
    /// balance.
    /// </summary>
    public void ComplateCashOut()
    {
        RedPack.SetActive(false);
        BraleTecIllustratedData.ComplateCashOut(CompleteBoxID);
        SoundMgr.ins.PlaySound("GetCash");
        StartCoroutine(ShowRedPack(10, lbRedPack_CashOut.transform.position, lbCashNum.transform.position));
        UpdateAllData();
    }

    /// <summary>
    /// Spawns num effect items, one per 0.01 s wait, each moving from StartPos to endPos; called
    /// with 10, it takes at least a tenth of a second.
    /// </summary>
    IEnumerator ShowRedPack(int num, Vector3 StartPos, Vector3 endPos)
    {
        for (int i = 0; i < num; i++)
        {
            GameObject obj = Instantiate(Resources.Load("Prefab/ItemPrefab/" + "RedPackeffItem")) as GameObject;
            obj.transform.SetParent(transform);
            obj.transform.localPosition = StartPos;
            obj.transform.localScale = Vector3.one;

            obj.GetComponent<RedPackeffItem>().Mover(StartPos, endPos);
            yield return new WaitForSeconds(0.01f);
        }
    }

    void UpdateAllData(params object[] param)
    {
        lbCashNum.text = BraleTecIllustratedData.CashNum.ToString("0.00") + "元";
        lbVideoTips.text = "今日剩余:(" + BraleTecIllustratedData.VideoNum + "/" + BraleTecIllustratedData.MaxVideoNum + ")";
        // 刷新图鉴数据
        int num = Contect.childCount;
        for (int i = 0; i < num; i++)
        {
            // GetChild also returns inactive children, so entries hidden in OnInit are refreshed
            // too.
            Contect.GetChild(i).GetComponent<bossIllustrateItem>().UpdateData(false);
        }
        GameEventConter.Instance.ExecuteEvent(GMEventType.UpdateBottomBox);
    }

    protected override void OnShow(params object[] param)
    {
        RedPack.SetActive(false);
        // param[0] is required; 1 marks an opening from IllustratedTipsWindow and makes btnHide
        // raise ShowRedPack.
        type = int.Parse(param[0].ToString());
        UpdateAllData();
    }

    public void btnHide()
    {
        if (type == 1)
        {
            GameEventConter.Instance.ExecuteEvent(GMEventType.ShowRedPack);
        }
        Hide();
    }

    protected override void OnHide()
    {

    }

    /// <summary>
    /// Matches the children under Contect to IllustratedList. Existing children are reused for the
    /// first entries, new bossIllustrateItem prefabs are created for the rest, and extra children
    /// are hidden. With 3 children and 5 entries, two are created; with 7 children and 5 entries,
    /// the last two are hidden.
    /// </summary>
    protected override void OnInit()
    {
        int childCount = Contect.childCount;
        int illustratedNum = BraleTecIllustratedData.IllustratedList.Count;
        for (int i = 0; i < illustratedNum; i++)
        {
            if (i < childCount)
            {
                Contect.GetChild(i).GetComponent<bossIllustrateItem>().Init(i);
                Contect.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                GameObject obj = Instantiate(Resources.Load("Prefab/ItemPrefab/" + "bossIllustrateItem"), Vector3.zero, Quaternion.identity) as GameObject;
                obj.transform.SetParent(Contect);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.GetComponent<bossIllustrateItem>().Init(i);
            }
        }

        for (int i = illustratedNum; i < childCount; i++)
        {
            Contect.GetChild(i).gameObject.SetActive(false);
        }

        // The handler is added once here; LogOffWindow removes all handlers before the Loading
        // scene activates.
        GameEventConter.Instance.AddEvent(GMEventType.Illustarted_Complete, ShowRedPack);
    }

    protected override void OnAwake()
    {

    }
    protected override void OnDestroy()
    {

    }
}
