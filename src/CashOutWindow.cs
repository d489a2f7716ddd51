/*
 * Withdrawal window with selectable tiers. Each tier button reports its goods id, amount and
 * required video count through btnSwitchData. updateData compares the converted balance with the
 * selected amount and toggles the basic or pass withdraw button. btnTixianEvent checks balance,
 * tier and video count before CashOutToPost sends the request. On success or failure, the local
 * records are refreshed and the first tier with withdrawals left is selected again.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CashOutWindow : BaseUI
{
    public List<WalletWindow_VideoCashOutButton> cashOutButtons = new List<WalletWindow_VideoCashOutButton>();
    public wallet_ItemHr tipsBox = new wallet_ItemHr();
    private int goodsid = 0;
    /// <summary>
    /// Selected amount in hundredths: 30 is compared as 0.30 in updateData.
    /// </summary>
    private int cashMoney;
    private int needVideo = 0;
    
    public Text lbCash;
    public Text lbCash2;
    public Text MyVideoCoin ;
    public Text NeedVideoCoin ;

    public GameObject btnBasicCashOut;
    public GameObject btnPassCashOut;

    private bool isEnoughCash;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        lbCash.text = BraleTecBasicData.NowScore + "";
        lbCash2.text = "≈" + BraleTecBasicData.RateCash.ToString("0.00") + "元";
    }
    /// <summary>
    /// Callback handed to every tier button in OnInit; it copies the tier's values before
    /// refreshing, because updateData reads them.
    /// </summary>
    private void btnSwitchData(int btnID, VideoCashOutData args)
    {
        cashMoney = args.money;
        goodsid = args.goods_id;
        needVideo = args.video;

        updateData();
        switchButton(btnID);
    }

    private void updateData()
    {
        MyVideoCoin.text = BraleTecCashDictiorData.nowVideoCount + "";
        NeedVideoCoin.text = needVideo + "";
        // The amount is converted to two decimals before comparison: cashMoney 150 becomes 1.50,
        // so a RateCash of 1.49 is not enough.
        isEnoughCash = BraleTecBasicData.RateCash >= (float)(System.Math.Round((cashMoney / 100f), 2));
        btnBasicCashOut.SetActive(!isEnoughCash);
        btnPassCashOut.SetActive(isEnoughCash);
        // The tips box appears only when the balance suffices and the tier's goods id is not -1.
        if (goodsid != -1 && isEnoughCash)
        {
            tipsBox.gameObject.SetActive(true);
            tipsBox.UpdataData_Video(needVideo);
        }
        else
        {
            tipsBox.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// btnID is treated as 1-based: the button at index i is turned on only when btnID equals i +
    /// 1.
    /// </summary>
    private void switchButton(int btnID)
    {
        for (int i = 0; i < this.cashOutButtons.Count; i++)
        {
            this.cashOutButtons[i].IsOn = (btnID == i + 1 ? true : false);
        }
    }

    /// <summary>
    /// After a withdrawal, turns on the first tier whose local data still has withdrawals left
    /// (above 0), runs its change handler, and turns the others off.
    /// </summary>
    private void switchButton()
    {
        bool hasSelected = false;
        for (int i = 0; i < this.cashOutButtons.Count; i++)
        {
            // UpdateLocalData is called on every button, not only the chosen one, so all tiers
            // hold fresh local data after a withdrawal.
            object[] levelInfo = this.cashOutButtons[i].UpdateLocalData();
            if (!hasSelected && int.Parse(levelInfo[0].ToString()) > 0)
            {
                hasSelected = true;
                cashOutButtons[i].IsOn = true;
                // OnChangeValue is run only for the newly chosen tier, which is expected to push
                // its values back through btnSwitchData.
                this.cashOutButtons[i].OnChangeValue();
            }
            else
            {
                this.cashOutButtons[i].IsOn = false;
            }
        }
    }
    public void CashOutToPost()
    {
        AsMgr.ins.uploadCash(cashMoney, goodsid, CashOutSuccess, CashOutFail);
    }
    private void CashOutSuccess()
    {
        // The success is recorded before the balance is reduced and the view refreshed, so the
        // tier reselection below sees the updated withdrawal counts.
        BraleTecCashDictiorData.SuccessTixian(cashMoney, goodsid, true);
        // The score drops by 100 per amount unit: withdrawing 30 removes 3000.
        BraleTecBasicData.NowScore -= cashMoney * 100;
        updateData();
        this.switchButton();
    }

    private void CashOutFail()
    {
        updateData();
        this.switchButton();
    }

    public void btnTixianEvent()
    {
        if (isEnoughCash)
        {
            // A goods id of 0 or less is treated as a tier that is not yet available.
            if (goodsid > 0)
            {
                // The request is sent only when the owned video coins reach the tier's
                // requirement.
                if (needVideo > BraleTecCashDictiorData.nowVideoCount)
                {
                    CanvasNewsMgr.ins.showNews("视频币不足， 看视频提升进度");
                }
                else
                {
                    CashOutToPost();
                }
            }
            else
            {
                CanvasNewsMgr.ins.showNews("先提现上一个档位");
            }
        }
        else
        {
            CanvasNewsMgr.ins.showNews("当前余额不足，无法提现");
        }
    }

    public void OpenWalletDataWindow()
    {
        UIMgr.ins.ShowUI(GameUIType.walletData);
    }

    public void OpenwalletExplainWindow()
    {
        UIMgr.ins.ShowUI(GameUIType.walletExplain);
    }

    protected override void OnShow(object[] param)
    {
        updateData();
    }
    protected override void OnHide()
    {
        // The guide advances from step 4 to 5 only once, because later hides no longer see 4.
        // WaitBall is fired for the next guide step.
        if (BraleTecBasicData.PlayerGuide == 4)
        {
            BraleTecBasicData.PlayerGuide++;
            GameEventConter.Instance.ExecuteEvent(GMEventType.WaitBall);
        }
    }
    /// <summary>
    /// Selects the first tier with withdrawals left (above 0). If no tier qualifies, none is
    /// selected and the amounts stay as they were.
    /// </summary>
    protected override void OnInit()
    {

        bool hasSelected = false;
        object[] selectedInfo = null;
        for (int i = 0; i < this.cashOutButtons.Count; i++)
        {
            (cashOutButtons[i].GetComponent<WalletWindow_VideoCashOutButton>()).Init(i, btnSwitchData);
            object[] levelInfo = this.cashOutButtons[i].UpdateLocalData();
            int timesLeft = int.Parse(levelInfo[0].ToString());
            if (!hasSelected && timesLeft > 0)
            {
                hasSelected = true;
                cashOutButtons[i].IsOn = true;
                selectedInfo = levelInfo;
            }
            else
            {
                this.cashOutButtons[i].IsOn = false;
            }
        }


        // Without a qualifying tier, cashMoney, goodsid and needVideo keep their earlier values,
        // and updateData still runs with them.
        if (selectedInfo != null)
        {
            VideoCashOutData args = new VideoCashOutData();

            // Local data is ordered as withdrawals left, goods id, money, video.
            args.goods_id = int.Parse(selectedInfo[1].ToString());
            args.money = int.Parse(selectedInfo[2].ToString());
            args.video = int.Parse(selectedInfo[3].ToString());

            this.cashMoney = args.money;
            this.goodsid = args.goods_id;
            this.needVideo = args.video;
        }

        this.updateData();

    }
    protected override void OnAwake()
    {

    }
    protected override void OnDestroy()
    {

    }


}
