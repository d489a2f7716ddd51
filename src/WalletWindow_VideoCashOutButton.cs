/*
 * One cash-out tier button. Init must run first: it stores the selection callback, sets the tier
 * to id + 1 and finds its child objects by fixed paths, and until then UpdateBtn does nothing.
 * UpdateBtn reads the tier's remaining count, goods id, money and required video coins from
 * BraleTecCashDictiorData and updates the lock, the labels and the interactable state.
 * OnChangeValue passes the tier and its data to the callback unless the tier is blocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class WalletWindow_VideoCashOutButton : MonoBehaviour
{
    public GameObject isLockBG;
    /// <summary>
    /// This value is shown until UpdateBtn sets it from a limited tier; an unlimited tier keeps the
    /// current value.
    /// </summary>
    public float Cash = 999;
    private int btnID;
    /// <summary>
    /// Stays -1 until UpdateBtn reads it, so OnChangeValue skips its limit check before the first
    /// refresh.
    /// </summary>
    private int time = -1; //领取次数，小于0表示不限次数

    private VideoCashOutData thisData = new VideoCashOutData();

    private CallBack<int, VideoCashOutData> _btncb;
    private GameObject isChooseBG;
    private Transform cashBox;

    private Text lbCash;
    private Text CashOutTimeTips;


    private Button myButton;

    private bool isInit = false;

    private bool isOn = false;

    public bool IsOn
    {
        get => isOn;
        // Setting IsOn refreshes the whole button, because both branches of ViewUpdateBtn call
        // UpdateBtn.
        set
        {
            isOn = value;
            ViewUpdateBtn();
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init(int id, CallBack<int, VideoCashOutData> cb)
    {
        _btncb = cb;
        btnID = id + 1; //档位=物品id+1

        myButton = transform.GetComponent<Button>();
        // Transform.Find returns null for a missing child path, so a missing child makes these
        // lines throw.
        isLockBG = transform.Find("isLock").gameObject;
        isChooseBG = transform.Find("isChoose").gameObject;
        cashBox = transform.Find("textBox");
        lbCash = transform.Find("LbCash").GetComponent<Text>();
        CashOutTimeTips = transform.Find("TipBG/CashOutTimeTips").GetComponent<Text>();

        isInit = true;
    }

    public void OnChangeValue()
    {
        // Selection is blocked only when this tier still has uses left (time > 0) and the previous
        // tier has not been cleared; unlimited (negative) and used-up tiers pass through.
        if (!BraleTecCashDictiorData.isPass_PrevLevel(btnID) && time > 0)
        {
            CanvasNewsMgr.ins.showNews("先提现上一个档位");
            return;
        }

        if (_btncb != null) _btncb(btnID, thisData);
    }

    private void ViewUpdateBtn()
    {
        if (isOn)
        {
            UpdateBtn();
        }
        else
        {
            UpdateBtn();
        }
    }


    //获取本地数据
    public object[] UpdateLocalData()
    {
        // The result is expected to be [count, goods_id, money, video], each of which UpdateBtn
        // parses from text.
        return BraleTecCashDictiorData.GetCashOutLevel(btnID);
    }

    //刷新按钮Lab里的内容
    public void UpdateBtn()
    {
        if (!isInit)
        {
            return;
        }

        isChooseBG.SetActive(isOn);

        //更新提现档位=现金+提现次数
        object[] _levelInfo = UpdateLocalData();

        time = int.Parse(_levelInfo[0].ToString());

        if (time < 0)//不限段提现
        {
            CashOutTimeTips.text = "不限次数";
            // For an unlimited tier the data is reset to a fresh VideoCashOutData, while
            // interactable and Cash keep their previous values.
            thisData = new VideoCashOutData();
            isLockBG.SetActive(false);
        }
        else
        {
            CashOutTimeTips.text = "剩余" + time + "次";
            // At 0 remaining the lock shows and the button is disabled.
            isLockBG.SetActive(time == 0);

            myButton.interactable = time > 0;

            thisData.goods_id = int.Parse(_levelInfo[1].ToString());
            thisData.money = int.Parse(_levelInfo[2].ToString()); //期望现金
            thisData.video = int.Parse(_levelInfo[3].ToString()); //需要的视频币

            // money is divided by 100 and rounded to two places, e.g. 150 gives 1.5, shown as
            // "1.5元".
            Cash = (float)System.Math.Round((thisData.money / 100.0f), 2);
        }

        lbCash.text = Cash + "元";
    }
}
