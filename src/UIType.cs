/*
 * Maps each GameUIType to the prefab name that UIMgr loads from Resources and also uses as its
 * cache key. Each name must match its prefab file exactly, including case, e.g. "turnTableWindow",
 * "missonWindow" and "offLineWindow" start in lowercase. Any type without a case returns
 * "default".
 */
using UnityEngine;


public class UIType : MonoBehaviour
{
    //获取UI路径
    public static string UIName(GameUIType type)
    {
        // Returned for any GameUIType not listed, e.g. a newly added enum value; UIMgr then tries
        // to load "Prefab/UIPrefab/default" and logs if that prefab is absent.
        string uiName = "default";
        switch (type)
        {
            case GameUIType.levelUp:
                uiName = "LevelUpWindow";
                break;
            case GameUIType.cashWindow:
                uiName = "CashWindow";
                break;
            case GameUIType.turnTable:
                uiName = "turnTableWindow";
                break;
            case GameUIType.levelCashOut:
                uiName = "Level_CashOutWindow";
                break;
            case GameUIType.Dividents:
                uiName = "DividentsWindow";
                break;
            // offLineWindow shows this window with an amount and CostType.OffLine, and
            // RewardBoxWindow credits the amount when it opens.
            case GameUIType.RewardBox:
                uiName = "RewardBoxWindow";
                break;
            case GameUIType.AddLife:
                uiName = "AddLifeWindow";
                break;
            // This string must stay equal to the prefab's file name; changing it on its own would
            // make Resources.Load fail.
            case GameUIType.Misson:
                uiName = "missonWindow";
                break;
            // SigninWindow opens this window with today's reward amount and CostType.signin.
            case GameUIType.GetCost:
                uiName = "GetCostWindow";
                break;
            case GameUIType.CashOut:
                uiName = "CashOutWindow";
                break;
            case GameUIType.walletData:
                uiName = "walletDataWindow";
                break;
            case GameUIType.walletExplain:
                uiName = "walletExplainWindow";
                break;
            case GameUIType.Setting:
                uiName = "SettingWindow";
                break;
            case GameUIType.Illustrated:
                uiName = "IllustratedWindow";
                break;
            case GameUIType.OffLine:
                uiName = "offLineWindow";
                break;
            case GameUIType.commonReward:
                uiName = "commonRewardWindow";
                break;
            case GameUIType.signin:
                uiName = "SigninWindow";
                break;
            case GameUIType.LogOff:
                uiName = "LogOffWindow";
                break;
            case GameUIType.passLevelTips:
                uiName = "passLevelTipsWindow";
                break;
            case GameUIType.lostLevelTips:
                uiName = "lostLevelTipsWindow";
                break;
            case GameUIType.CashOutSuccess:
                uiName = "CashOutSuccessWindow";
                break;
            case GameUIType.LevelStartTips:
                uiName = "LevelStartTipsWindow";
                break;
            // RewardBoxWindow.GetReward opens this window after a BigLevel reward.
            case GameUIType.IllustratedTips:
                uiName = "IllustratedTipsWindow";
                break;
            case GameUIType.ShowWufuReward:
                uiName = "ShowWufuRewardWindow";
                break;
            case GameUIType.GetWufuReward:
                uiName = "GetWufuRewardWindow";
                break;
            case GameUIType.WufuTixian:
                uiName = "WufuTixianWindow";
                break;
            case GameUIType.commonTips:
                uiName = "commonTipsWindow";
                break;
            case GameUIType.passCost:
                uiName = "PassCostWindow";
                break;
            case GameUIType.MaxSpread:
                uiName = "MaxSpreadWindow";
                break;
            case GameUIType.MaxSpreadImg:
                uiName = "MaxSpreadImgWindow";
                break;
            case GameUIType.FLHDImg:
                uiName = "FLHDImgWindow";
                break;

        }
        return uiName;
    }
}
