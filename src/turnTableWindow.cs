using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wheel. Free spins are spent first and pay gold; once they are gone, a spin plays a video
/// first and pays red-packet coins. The prize is drawn from the wheel table by weight and is
/// claimed in the GetCost window.
/// </summary>
public class turnTableWindow : BaseUI
{
    protected override void OnShow(object[] param)
    {
    }

    /// <summary>
    /// 转盘抽奖
    /// </summary>
    public void btnTurnTable()
    {
        if (BraleTecTurnTableData.TurnTable_FreeCoin > 0)
        {
            BraleTecTurnTableData.TurnTable_FreeCoin--;
            ShowReward(CostType.TurnTable_Gold);
        }
        else if (BraleTecTurnTableData.TurnTable_ADCoin > 0)
        {
            // The ad spin is spent only when the video completes.
            AsMgr.ins.showVideoAd("大转盘", () =>
            {
                BraleTecTurnTableData.TurnTable_ADCoin--;
                AsMgr.ins.setTrackingEvent(CostType.TurnTable_Coin);
                ShowReward(CostType.TurnTable_Coin);
            });
        }
        else
        {
            CanvasNewsMgr.ins.showNews("今日抽奖次数已用完");
        }
    }

    void ShowReward(CostType type)
    {
        turnTableData data = RandomData();
        GameEventConter.Instance.ExecuteEvent(GMEventType.UpdateBottomBox);
        UIMgr.ins.ShowUI(GameUIType.GetCost, data.num, type);
    }

    /// <summary>
    /// 按权重随机奖励: each row is drawn with the chance Weight / sum of all weights.
    /// </summary>
    turnTableData RandomData()
    {
        List<turnTableData> list = BraleTecTurnTableData.TurnTableList;
        int allWeight = 0;
        foreach (turnTableData item in list)
        {
            allWeight += item.weight;
        }
        int num = Random.Range(0, allWeight);
        foreach (turnTableData item in list)
        {
            if (num < item.weight)
            {
                return item;
            }
            num -= item.weight;
        }
        return list[list.Count - 1];
    }

    protected override void OnHide()
    {
    }

    protected override void OnInit()
    {

    }

    protected override void OnAwake()
    {

    }

    protected override void OnDestroy()
    {

    }
}
