/*
 * A board cell item that, when clicked, opens the GetCost UI offering a coin payout tied to its
 * box. Init stores the box and the type, and fixes the coin amount at the video rate for type 1 or
 * at the interstitial rate for any other type.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ChessPieceCashItem : BasicItem, IPointerClickHandler
{
    int CashOutType;
    int cash = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Init(int _id,int _Type)
    {
        boxID = _id;
        CashOutType = _Type;
        // The level is stored as the negated type; e.g. type 1 gives level -1.
        level = -CashOutType;
        if (CashOutType==1)
        {
            cash = BraleTecBasicData.GetAddCoin(adType.Video); 
        }
        else
        {
            cash = BraleTecBasicData.GetAddCoin(adType.Interstitial);
        }

        uuid = System.Guid.NewGuid().ToString();
    }
    public void OpenChessPieceCash()
    {
        object[] args = new object[3];
        args[0] = cash;
        args[1] = CostType.qiPang;
        args[2] = boxID;
        // The type is written to shared data before the UI opens, so GetCost can read which payout
        // kind applies.
        BraleTecGetCostData.GetQiPanType = CashOutType;
            UIMgr.ins.ShowUI(GameUIType.GetCost, args);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OpenChessPieceCash();
    }
    
}
