/*
 * Offline earnings popup that computes a basic reward and a fourfold reward when shown. Either
 * button hands the chosen amount to RewardBoxWindow with CostType.OffLine, which credits it as
 * gold. The fourfold path only continues from the rewarded video's callback, and analytics events
 * are sent on show, on click and on success.
 */
using UnityEngine;
using UnityEngine.UI;

public class offLineWindow : BaseUI
{
    private NumberClass basicGold;
    private NumberClass doubleGold;
    public Text lbBasicReward;
    public Text lbDoubleReward;
    protected override void OnShow(object[] param)
    {
        // The fourfold value comes from a second call to OfflineReward multiplied by 4, e.g. 250
        // becomes 1000.
        basicGold = BraleTecOfflineData.OfflineReward();
        doubleGold = BraleTecOfflineData.OfflineReward() * 4f;
        lbBasicReward.text = "+" + basicGold.ToString();
        lbDoubleReward.text =  doubleGold.ToString();
        AsMgr.ins.statisticalYMEvents("lixian_eject", "1");
    }

    public void GetBasic()
    {
        // This window closes straight away; the gold is credited in RewardBoxWindow.OnShow.
        UIMgr.ins.ShowUI(GameUIType.RewardBox, new object[] { basicGold, CostType.OffLine });
        AsMgr.ins.statisticalYMEvents("lixian_common", "1");
        Hide();
    }

    public void GetDouble()
    {
        AsMgr.ins.statisticalYMEvents("lixian_video_click", "1");
        // The video callback, not this method, shows the reward and hides the window; if the video
        // never completes, nothing is granted and the window stays open.
        if (AsMgr.ins)
        {
            AsMgr.ins.showVideoAd("离线翻倍",
                new CallBack(
                    () =>
                    {
                        UIMgr.ins.ShowUI(GameUIType.RewardBox, new object[] { doubleGold, CostType.OffLine });
                        AsMgr.ins.statisticalYMEvents("lixian_video_success", "1");
                        AsMgr.ins.setTrackingEvent(CostType.OffLine);
                        Hide();
                    }),
                null);
        }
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
