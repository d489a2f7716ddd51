/*
 * Shows the reward popup for one payout. OnShow takes an amount, a CostType and, for some types,
 * an item id or a mission name, then sets the amount, label, icon, tips and which button layout
 * (with or without an ad) is visible. The claim button calls ShowCost, which credits the wallet
 * either at once or inside a video-ad callback, depending on the type. The close button calls
 * btnHide, which for ad-backed types may go through ClosetoWindowReward and a full-screen ad
 * instead of just closing. Every paying path ends in GetRewardBox, which counts the claim, opens
 * the RewardBox window with the same amount and type, and hides this one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetCostWindow : BaseUI
{
    /// <summary>
    /// Amount exactly as passed in param[0]. It is kept as an object and converted on each use
    /// through ToString, then float.Parse or NumberClass.Parse, so any value whose text parses as a
    /// number can be passed.
    /// </summary>
    private object cashNum = 0;

    /// <summary>
    /// Index 0 is used for the gold types and index 1 for every other type, so the list needs at
    /// least two sprites.
    /// </summary>
    public List<Sprite> iconSprite = new List<Sprite>();
    /// <summary>
    /// Indexed 0 for BigLevel, 1 for MiniLevel, 2 for heCheng and 3 for everything else, so four
    /// entries are required.
    /// </summary>
    public List<Sprite> RedPackTipsSprite = new List<Sprite>();

    public GameObject passTopTips;
    public GameObject BasicTopTips;
    public GameObject TopBox2;
    public GameObject openBG;
    public Text lbCashNum;
    public GameObject btnClose;
    public GameObject btnClose1;
    public Image imgRewardIcon;
    public GameObject adImg;
    public GameObject BasicImg;

    public Text lbReward;

    public Image RedPackTips;

    private CostType rewardType;

    /// <summary>
    /// Set only for CostType.misson from param[2]. The claim and full-screen paths pass it to
    /// missonComplete inside the ad callback.
    /// </summary>
    private string missonName = "";


    /// <summary>
    /// Set only for CostType.qiPang from param[2]. It names the board item that
    /// SynthesisMgr.DelItem removes when the reward is claimed.
    /// </summary>
    private int SynthesisBoxID;

    /// <summary>
    /// Resets openBG to local y 260 (x and z 0) and slides it to y 310 after a 0.5 s delay over 0.2
    /// s. Setting the start position first makes the slide replay from the same place each time the
    /// window opens.
    /// </summary>
    public void ShowTopBox2()
    {
        TopBox2.SetActive(true);

        Vector3 pos = Vector3.zero;
        pos.y = 260f;
        openBG.transform.localPosition = pos;
        pos.y = 310f;
        iTween.MoveTo(openBG, iTween.Hash("position", pos, "delay", 0.5f, "time", 0.2f, "easetype", iTween.EaseType.linear, "islocal", true));
    }

    protected override void OnShow(params object[] param)
    {
        // param[0] is the amount, param[1] the CostType, and param[2] an extra value read only for
        // qiPang and misson, so other types may pass just two arguments.
        cashNum = param[0];
        rewardType = (CostType)param[1];
        // All close buttons start hidden; ShowRewardTips decides whether they come back after
        // three seconds.
        TopBox2.SetActive(false);
        btnClose.SetActive(false);
        btnClose1.SetActive(false);
        if (rewardType == CostType.qiPang)
            SynthesisBoxID = int.Parse(param[2].ToString());
        else if (rewardType == CostType.misson)
            missonName = param[2].ToString();
        // ShowRewardTips reads rewardType and, for qiPang, the current GetQiPanType, so it has to
        // run after the fields above are set.
        ShowTopBox2();
        ShowRewardTips();

        SoundMgr.ins.PlaySound("eject_reward");

    }

    void ShowRewardTips()
    {
        // The gold types show the amount through NumberClass.Parse with the first icon. Every
        // other type parses it as a float and uses the second icon, so an amount of 0.3 is shown
        // as 0.3.
        if (rewardType == CostType.miniGoldZone || rewardType == CostType.middleGoldZone
            || rewardType == CostType.bigGoldZone || rewardType == CostType.TurnTable_Gold
            || rewardType == CostType.OffLine || rewardType == CostType.LevelUp)
        {
            lbCashNum.text = NumberClass.Parse(cashNum.ToString()).ToString();
            lbReward.text = "金币";
            imgRewardIcon.sprite = iconSprite[0];
            imgRewardIcon.SetNativeSize();
        }
        else
        {
            lbCashNum.text = float.Parse(cashNum.ToString()).ToString();
            lbReward.text = "红包币";
            imgRewardIcon.sprite = iconSprite[1];
            imgRewardIcon.SetNativeSize();
        }
        // Types in this list get the ad-free layout (BasicImg) and their close buttons stay
        // hidden. qiPang joins only when GetQiPanType is not 1, matching ShowCost, where only type
        // 1 plays a video.
        if (rewardType == CostType.miniGoldZone || rewardType == CostType.middleGoldZone
            || rewardType == CostType.TurnTable_Gold || rewardType == CostType.TurnTable_Coin
            || (rewardType == CostType.qiPang && BraleTecGetCostData.GetQiPanType != 1) // 方块合成奖励 
            || rewardType == CostType.LevelUp || rewardType == CostType.rewardZone_Min || rewardType == CostType.NewPlayer)
        {
            adImg.SetActive(false);
            BasicImg.SetActive(true);
            // Cancels any ShowbtnClose still scheduled on this component, so an earlier Invoke
            // cannot reveal the close buttons over the ad-free layout.
            CancelInvoke("ShowbtnClose");
        }
        else
        {
            adImg.SetActive(true);
            BasicImg.SetActive(false);
            // Invoke finds the method by its name string, so renaming ShowbtnClose silently stops
            // the close buttons from ever appearing.
            Invoke("ShowbtnClose", 3f);
        }

        // Only level-clear rewards swap the top banner to passTopTips.
        if (rewardType == CostType.MiniLevel || rewardType == CostType.BigLevel)
        {
            passTopTips.SetActive(true);
            BasicTopTips.SetActive(false);
        }
        else
        {
            passTopTips.SetActive(false);
            BasicTopTips.SetActive(true);
        }

        if(rewardType == CostType.BigLevel)
            RedPackTips.sprite = RedPackTipsSprite[0];
        else if (rewardType == CostType.MiniLevel)
            RedPackTips.sprite = RedPackTipsSprite[1];
        else if (rewardType == CostType.heCheng)
            RedPackTips.sprite = RedPackTipsSprite[2];
        else
            RedPackTips.sprite = RedPackTipsSprite[3];
    }

    /// <summary>
    /// Reached only through the delayed Invoke in ShowRewardTips.
    /// </summary>
    void ShowbtnClose()
    {
        btnClose.gameObject.SetActive(true);
        btnClose1.gameObject.SetActive(true);
    }


    /// <summary>
    /// Claim button handler. Types without an ad credit and forward at once. Video types do all
    /// crediting, counters and tracking inside the ad callback, so nothing changes unless that
    /// callback runs. The gold, turntable and level-up cases add nothing to the wallet here and
    /// only pass the amount and type on to RewardBox.
    /// </summary>
    public void ShowCost()
    {
        // When AsMgr.ins evaluates false the button does nothing at all, including for the ad-free
        // types.
        if (AsMgr.ins)
        {
            switch (rewardType)
            {
                case CostType.NewPlayer:
                    braleTecWalletData.addWalletData("新人红包", float.Parse(cashNum.ToString()));
                    GetRewardBox();
                    break;
                case CostType.lihongBao:
                    AsMgr.ins.showVideoAd("领红包", () =>
                      {
                          braleTecWalletData.addWalletData("领红包", float.Parse(cashNum.ToString()));
                          // HongbaoNum drops by one per claimed packet, and UpdateBottomBox is
                          // raised so the bottom bar can redraw from the new count.
                          BraleTecGetCostData.HongbaoNum--;
                          GameEventConter.Instance.ExecuteEvent(GMEventType.UpdateBottomBox);
                          AsMgr.ins.setTrackingEvent(rewardType);

                          BraleTecOfflineData.waitHongbaoTime = BraleTecOfflineData.waitMaxHongbaoTime;
                          GetRewardBox();
                      });
                    break;

                case CostType.heCheng:
                    AsMgr.ins.statisticalYMEvents("suijihongbao_click","1");
                    AsMgr.ins.showVideoAd("合成红包", () =>
                     {
                         braleTecWalletData.addWalletData("合成红包", float.Parse(cashNum.ToString()));
                                          AsMgr.ins.statisticalYMEvents ("suijihongbao_success","1");
                         AsMgr.ins.setTrackingEvent(rewardType);
                         GetRewardBox();
                     });
                    break;
                case CostType.qiPang:
                    // GetQiPanType selects the flow: 0 and 2 credit immediately, and 1 credits
                    // only after a video ad.
                    int num = BraleTecGetCostData.GetQiPanType;
                    AsMgr.ins.statisticalYMEvents("qipanhognbao_click","1");
                    if (num == 0)
                    {
                        braleTecWalletData.addWalletData("棋盘红包", float.Parse(cashNum.ToString()));
                        AsMgr.ins.statisticalYMEvents ("qipanhognbao_success","1");
                        GetRewardBox();
                    }
                    else if (num == 1)
                    {
                        AsMgr.ins.showVideoAd("棋盘红包", () =>
                        {
                            braleTecWalletData.addWalletData("棋盘红包", float.Parse(cashNum.ToString()));
                            AsMgr.ins.statisticalYMEvents ("qipanhognbao_success","1");
                            AsMgr.ins.setTrackingEvent(rewardType);
                            GetRewardBox();
                        });
                    }
                    else if (num == 2)
                    {
                        braleTecWalletData.addWalletData("棋盘红包", float.Parse(cashNum.ToString()));
                        AsMgr.ins.statisticalYMEvents ("qipanhognbao_success","1");
                        GetRewardBox();
                    }
                    // Runs right after the branch above, outside any callback, so the board item
                    // is removed as soon as the button is pressed rather than when a type-1 ad
                    // finishes.
                    SynthesisMgr.ins.DelItem(SynthesisBoxID);
                    break;
                case CostType.misson:
                    AsMgr.ins.showVideoAd("任务奖励", () =>
                      {
                          // The mission is recorded as complete only here, after the ad;
                          // missonItem marks its row complete before opening this window.
                          BraleTecMissonData.missonComplete(missonName);
                          braleTecWalletData.addWalletData("任务", float.Parse(cashNum.ToString()));
                                          AsMgr.ins.statisticalYMEvents ("task_finish","" + name);
                                          AsMgr.ins.statisticalYMEvents ("renwu_finish","" + name);
                          AsMgr.ins.setTrackingEvent(rewardType);
                          GetRewardBox();
                      });
                    break;
                case CostType.blockhongBao:
                    AsMgr.ins.showVideoAd("方块红包", () =>
                    {
                        braleTecWalletData.addWalletData("方块红包", float.Parse(cashNum.ToString()));
                        AsMgr.ins.setTrackingEvent(rewardType);
                        GetRewardBox();
                    });
                    break;
                case CostType.miniGoldZone:
                    GetRewardBox();
                    break;
                case CostType.middleGoldZone:
                    // The interstitial is requested with a 0.7 s wait, but GetRewardBox is not in
                    // a callback, so the reward window opens straight away.
                    AsMgr.ins.showInterstitialAdWaitTime("掉落中红包", 0.7f);
                    GetRewardBox();
                    break;
                case CostType.bigGoldZone:
                    AsMgr.ins.showVideoAd("掉落大金币", () =>
                    {
                        AsMgr.ins.setTrackingEvent(rewardType);
                        GetRewardBox();
                    });
                    break;
                case CostType.OffLine:
                    AsMgr.ins.showVideoAd("离线奖励", () =>
                    {
                        AsMgr.ins.setTrackingEvent(rewardType);
                        GetRewardBox();
                    });
                    break;
                // The small reward zone credits without an ad; rewardZone_Big below needs a video
                // for the same wallet entry.
                case CostType.rewardZone_Min:
                    braleTecWalletData.addWalletData("红包奖励", float.Parse(cashNum.ToString()));
                    AsMgr.ins.setTrackingEvent(rewardType);
                    GetRewardBox();
                    break;
                case CostType.rewardZone_Big:
                    AsMgr.ins.showVideoAd("大掉落红包", () =>
                    {
                        braleTecWalletData.addWalletData("红包奖励", float.Parse(cashNum.ToString()));
                        AsMgr.ins.setTrackingEvent(rewardType);
                        GetRewardBox();
                    });
                    break;
                case CostType.signin:
                    AsMgr.ins.showVideoAd("签到", () =>
                    {
                        braleTecWalletData.addWalletData("每日签到", float.Parse(cashNum.ToString()));
                        BraleTecSigninData.CompleteSignin();
                        GameEventConter.Instance.ExecuteEvent(GMEventType.UpdateBottomBox);
                        AsMgr.ins.setTrackingEvent(rewardType);
                        GetRewardBox();
                    });
                    break;
                case CostType.LevelUp:
                    GetRewardBox();
                    break;
                case CostType.TurnTable_Coin:
                    GetRewardBox();
                    break;
                case CostType.TurnTable_Gold:
                    GetRewardBox();
                    break;
                // Level-clear rewards credit nothing here; they only open RewardBox after the ad.
                case CostType.MiniLevel:
                    AsMgr.ins.showVideoAd("关卡通关", () =>
                     {
                         GetRewardBox();
                     });
                    break;
                case CostType.BigLevel:
                    AsMgr.ins.showVideoAd("Boss通关", () =>
                     {
                         GetRewardBox();
                     });
                    break;
            }
        }
    }
    /// <summary>
    /// Close button handler. The listed types go through ClosetoWindowReward, which may turn the
    /// close into a full-screen ad; everything else plays the close sound and hides. OffLine shows
    /// the ad layout but is not listed, so it closes directly.
    /// </summary>
    public void btnHide()
    {
        if (rewardType == CostType.lihongBao || rewardType == CostType.heCheng
            || rewardType == CostType.misson
            || rewardType == CostType.signin || rewardType == CostType.blockhongBao
            || rewardType == CostType.bigGoldZone || rewardType == CostType.rewardZone_Big
            || rewardType == CostType.BigLevel || rewardType == CostType.MiniLevel
            || (rewardType == CostType.qiPang && BraleTecGetCostData.GetQiPanType == 1))

        {
            ClosetoWindowReward();
            return;
        }
        SoundMgr.ins.PlaySound("close");
        Hide();
    }

    /// <summary>
    /// Counts closes in BraleTecGetCostData.CloseNum, subtracting one per call. When the count
    /// drops below zero and Max_close_red_fullscreen is still positive, SetMaxCloseNum refills the
    /// counter and a full-screen ad is shown, whose callback pays the reward as ShowCost would. For
    /// example, CloseNum 0 becomes -1, so this close becomes an ad if the fullscreen budget is
    /// above zero. CloseNum 2 only becomes 1, so the window simply closes.
    /// </summary>
    void ClosetoWindowReward()
    {
        BraleTecGetCostData.CloseNum--;
        if (BraleTecGetCostData.CloseNum < 0 && BraleTecGetCostData.Max_close_red_fullscreen > 0)
        {
            BraleTecGetCostData.SetMaxCloseNum();
            if (AsMgr.ins)
            {
                switch (rewardType)
                {
                    case CostType.lihongBao:
                        AsMgr.ins.showWindowAD("领红包", () =>
                          {
                              braleTecWalletData.addWalletData("领红包", float.Parse(cashNum.ToString()));
                              BraleTecGetCostData.HongbaoNum--;
                              GameEventConter.Instance.ExecuteEvent(GMEventType.UpdateBottomBox);
                              AsMgr.ins.setTrackingEvent(rewardType);
                              BraleTecOfflineData.waitHongbaoTime = BraleTecOfflineData.waitMaxHongbaoTime;
                              // Every paying full-screen callback except the two level types
                              // spends one unit of Max_close_red_fullscreen; once it reaches zero,
                              // the condition above stops this path.
                              BraleTecGetCostData.Max_close_red_fullscreen--;
                              GetRewardBox();
                          });
                        break;

                    case CostType.heCheng:
                        AsMgr.ins.statisticalYMEvents("suijihongbao_click","1");
                        AsMgr.ins.showWindowAD("合成红包", () =>
                         {
                             braleTecWalletData.addWalletData("合成红包", float.Parse(cashNum.ToString()));
                                              AsMgr.ins.statisticalYMEvents ("suijihongbao_success","1");
                             AsMgr.ins.setTrackingEvent(rewardType);
                             BraleTecGetCostData.Max_close_red_fullscreen--;
                             GetRewardBox();
                         });
                        break;
                    case CostType.qiPang:
                        if (BraleTecGetCostData.GetQiPanType == 1)
                        {
                            AsMgr.ins.statisticalYMEvents("qipanhognbao_click","1");
                            AsMgr.ins.showWindowAD("棋盘红包", () =>
                            {
                                braleTecWalletData.addWalletData("棋盘红包", float.Parse(cashNum.ToString()));
                                AsMgr.ins.statisticalYMEvents ("qipanhognbao_success","1");
                                AsMgr.ins.setTrackingEvent(rewardType);
                                BraleTecGetCostData.Max_close_red_fullscreen--;
                                GetRewardBox();
                            });
                            // As in ShowCost, the board item is deleted when the ad is requested
                            // rather than in its callback.
                            SynthesisMgr.ins.DelItem(SynthesisBoxID);
                        }
                        else
                        {
                            // A qiPang window whose type is not 1 at this moment just hides,
                            // without the close sound.
                            Hide();
                        }
                        break;
                    case CostType.misson: // 任务
                        AsMgr.ins.showWindowAD("任务奖励", () =>
                        {
                            BraleTecMissonData.missonComplete(missonName);
                            braleTecWalletData.addWalletData("任务", float.Parse(cashNum.ToString()));
                                              AsMgr.ins.statisticalYMEvents ("task_finish","" + name);
                                              AsMgr.ins.statisticalYMEvents ("renwu_finish","" + name);
                            AsMgr.ins.setTrackingEvent(rewardType);
                            BraleTecGetCostData.Max_close_red_fullscreen--;
                            GetRewardBox();
                        });
                        break;
                    case CostType.signin: // 签到
                        AsMgr.ins.showWindowAD("每日签到", () =>
                        {
                            braleTecWalletData.addWalletData("每日签到", float.Parse(cashNum.ToString()));
                            BraleTecSigninData.CompleteSignin();
                            GameEventConter.Instance.ExecuteEvent(GMEventType.UpdateBottomBox);
                            AsMgr.ins.setTrackingEvent(rewardType);
                            BraleTecGetCostData.Max_close_red_fullscreen--;
                            GetRewardBox();
                        });
                        break;
                    case CostType.blockhongBao: // 方块红包
                        AsMgr.ins.showWindowAD("方块红包", () =>
                        {
                            braleTecWalletData.addWalletData("方块红包", float.Parse(cashNum.ToString()));
                            AsMgr.ins.setTrackingEvent(rewardType);
                            BraleTecGetCostData.Max_close_red_fullscreen--;
                            GetRewardBox();
                        });
                        break;
                    case CostType.bigGoldZone:
                        AsMgr.ins.showWindowAD("掉落大金币", () =>
                        {
                            AsMgr.ins.setTrackingEvent(rewardType);
                            BraleTecGetCostData.Max_close_red_fullscreen--;
                            GetRewardBox();
                        });
                        break;
                    case CostType.rewardZone_Big:
                        AsMgr.ins.showWindowAD("大掉落红包", () =>
                        {
                            braleTecWalletData.addWalletData("红包奖励", float.Parse(cashNum.ToString()));
                            AsMgr.ins.setTrackingEvent(rewardType);
                            BraleTecGetCostData.Max_close_red_fullscreen--;
                            GetRewardBox();
                        });
                        break;
                    case CostType.MiniLevel:
                        AsMgr.ins.showWindowAD("关卡通关", () =>
                         {
                             GetRewardBox();
                         });
                        break;
                    case CostType.BigLevel:
                        AsMgr.ins.showWindowAD("Boss通关", () =>
                         {
                             GetRewardBox();
                         });
                        break;
                }
            }
            // The ad path returns without hiding; each callback closes the window through
            // GetRewardBox.
            return;
        }
        // Closing a level reward outside the ad path still raises ShowRedPack before hiding.
        if (rewardType == CostType.BigLevel || rewardType == CostType.MiniLevel)
            GameEventConter.Instance.ExecuteEvent(GMEventType.ShowRedPack);

        SoundMgr.ins.PlaySound("close");
        Hide();
    }


    /// <summary>
    /// Shared ending for every claim. AddMissonNum counts one claim toward missions, RewardBox is
    /// opened with the same amount and type, and then this window hides.
    /// </summary>
    void GetRewardBox()
    {
        BraleTecMissonData.AddMissonNum("领红包");
        UIMgr.ins.ShowUI(GameUIType.RewardBox, cashNum, rewardType);
        Hide();
    }

    /// <summary>
    /// No work is needed on hide, init, awake or destroy; the window is configured entirely in
    /// OnShow.
    /// </summary>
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
