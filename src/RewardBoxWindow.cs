/*
 * Shows a reward result and credits the reward as soon as the window opens, then on confirmation
 * moves on to a follow-up window or event that depends on the reward kind. OnShow expects param[0]
 * to be the amount and param[1] to be a CostType. It counts down a shared interstitial counter,
 * adds gold or score, and records in RewardTypeID which branch ran. GetReward reads RewardTypeID
 * and rewardType as OnShow left them, so it must come after an OnShow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardBoxWindow : BaseUI
{
    public Text lbTips;
    public Text lbTips2;
    public Image imgRewardIcon;
    public List<Sprite> iconSprite = new List<Sprite>();
    public Transform btnTixian;

    /// <summary>
    /// Set to 1 after a gold-type reward and to 0 after any other kind; GetReward plays the coin
    /// fly animation only for 0.
    /// </summary>
    private int RewardTypeID;
    private CostType rewardType;

    protected override void OnShow(object[] param)
    {
        SoundMgr.ins.PlaySound("getReward");
        // This is a shared countdown: once it drops below zero it is reset and an interstitial is
        // requested with a 0.7 second wait.
        BraleTecGetCostData.InterNum--;
        if (BraleTecGetCostData.InterNum < 0)
        {
            BraleTecGetCostData.SetMaxinterNum();
            AsMgr.ins.showInterstitialAdWaitTime("获奖界面",0.7f);
        }
        rewardType = (CostType)param[1];

        // Only these six kinds count as gold; every other CostType, including NewPlayer, MiniLevel
        // and BigLevel, falls into the else branch.
        if (rewardType == CostType.miniGoldZone || rewardType == CostType.middleGoldZone || rewardType == CostType.bigGoldZone || rewardType == CostType.TurnTable_Gold || rewardType == CostType.OffLine || rewardType == CostType.LevelUp)//金币
        {
            // The amount is parsed from param[0]'s text, so any object whose ToString output
            // NumberClass.Parse accepts can be passed.
            NumberClass count = NumberClass.Parse(param[0].ToString());
            lbTips.text = "获得<color=#00FF05><size=65>" + count.ToString() + "</size></color>金币";
            lbTips2.text = "";
            BraleTecBasicData.PlayerGold += count;
            imgRewardIcon.sprite = iconSprite[0];
            imgRewardIcon.SetNativeSize();
            RewardTypeID = 1;
        }
        else //红包币
        {
            // int.Parse throws if param[0]'s text is not an integer.
            int count = int.Parse(param[0].ToString());
            lbTips.text = "获得<color=#00FF05><size=65>" + count + "</size></color>红包币";
            BraleTecBasicData.NowScore += count;
            // RateCash is read after the score is added and shown with two decimals, e.g. 1.5
            // shows as 1.50.
            lbTips2.text = "领取后余额≈<color=#00FF05>" + BraleTecBasicData.RateCash.ToString("0.00") + "元</color>";
            imgRewardIcon.sprite = iconSprite[1];
            imgRewardIcon.SetNativeSize();
            RewardTypeID = 0;
        }

        // PlayerGuide is raised on show; GetReward later advances the guide only when it equals 2.
        if (rewardType == CostType.NewPlayer)
        {
            BraleTecBasicData.PlayerGuide++;
        }
    }

    public void GetReward()
    {
        if (RewardTypeID == 0)
        {
            SoundMgr.ins.PlaySound("GetCash");
            //飞币动画
            CanvasNewsMgr.ins.showRedPack(10, btnTixian.position, GameObject.Find("Top_TixianIcon").transform.position);
        }

        // The follow-up depends on the reward kind; any other kind just closes the window.
        if (rewardType == CostType.MiniLevel)
        {
            GameEventConter.Instance.ExecuteEvent(GMEventType.ShowRedPack);
        }
        else if (rewardType == CostType.BigLevel)
        {
            UIMgr.ins.ShowUI(GameUIType.IllustratedTips);
        }
        else if (rewardType == CostType.NewPlayer && BraleTecBasicData.PlayerGuide == 2)
        {
            NewplayerMaskMgr._Ins.nextNewPlayerGuider(true);
        }

        Hide();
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
