/*
 * Drives the reward flows through the GameTest script commands and checks the results in the
 * BraleTec data classes, the UIMgr windows and the lines recorded by Saw and Count. Each test
 * starts a game, issues taps and waits, then asserts on gold, score, wallet rows, mission
 * counters, toasts, ad calls and which windows are shown. The GetCost window is the common entry
 * point: every listed CostType passes through it into the RewardBox window. The tests check
 * whether that route needed a video and whether it paid gold or score. Offline pay is tested by
 * writing a past last-seen time into PlayerPrefs before a restart or a resume.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Reward windows (J7), sign-in (J8), missions (J9), the wheel (J10), offline pay (J12).</summary>
    public class RewardTests : GameTest
    {
        /// <summary>
        /// Used to tell which of GetCost and RewardBox is on screen after a tap.
        /// </summary>
        static bool Shown(GameUIType type) => UIMgr.ins.ActiveSelfUI(type);

        /// <summary>
        /// Each row gives a CostType, the GetQiPanType to set first, and whether tapping ShowCost
        /// should play a video ad. For qiPang only type 1 needs a video; types 0 and 2 pay without
        /// one.
        /// </summary>
        [Theory]
        [InlineData(CostType.NewPlayer, 0, false)]
        [InlineData(CostType.miniGoldZone, 0, false)]
        [InlineData(CostType.middleGoldZone, 0, false)]
        [InlineData(CostType.LevelUp, 0, false)]
        [InlineData(CostType.TurnTable_Gold, 0, false)]
        [InlineData(CostType.TurnTable_Coin, 0, false)]
        [InlineData(CostType.rewardZone_Min, 0, false)]
        [InlineData(CostType.qiPang, 0, false)]
        [InlineData(CostType.qiPang, 2, false)]
        [InlineData(CostType.qiPang, 1, true)]
        [InlineData(CostType.bigGoldZone, 0, true)]
        [InlineData(CostType.lihongBao, 0, true)]
        [InlineData(CostType.heCheng, 0, true)]
        [InlineData(CostType.misson, 0, true)]
        [InlineData(CostType.signin, 0, true)]
        [InlineData(CostType.blockhongBao, 0, true)]
        [InlineData(CostType.rewardZone_Big, 0, true)]
        [InlineData(CostType.MiniLevel, 0, true)]
        [InlineData(CostType.BigLevel, 0, true)]
        [InlineData(CostType.OffLine, 0, true)]
        public void J7_EveryGetCostRoutePaysThroughRewardBox(CostType type, int qiPanType, bool video)
        {
            Start();
            // Set before the window opens, because the qiPang rows expect a different video result
            // for each value.
            BraleTecGetCostData.GetQiPanType = qiPanType;
            var gold = BraleTecBasicData.PlayerGold;
            int score = BraleTecBasicData.NowScore;
            // The misson route passes the mission name 领红包 as its extra argument; every other
            // route passes "0".
            UIMgr.ins.ShowUI(GameUIType.GetCost, 100, type, type == CostType.misson ? "领红包" : "0");
            // Called before the tap so that the video check below reflects only what the tap
            // caused.
            Forget();
            Run("tap GetCostWindow.ShowCost", "wait 0.2");

            Assert.Equal(video, Saw("[android] showVideoAd"));
            Assert.True(Shown(GameUIType.RewardBox) && !Shown(GameUIType.GetCost));
            // Whether the route paid gold is read from the RewardBox tip ending in 金币. A gold
            // payout adds 100 gold and leaves NowScore as it was; a score payout adds 100 to
            // NowScore and leaves the gold unchanged.
            bool isGold = TextOf("UIMgr/RewardBoxWindow/lbTips").EndsWith("金币");
            Assert.Equal((isGold ? gold + new NumberClass(100) : gold).ToString(), BraleTecBasicData.PlayerGold.ToString());
            Assert.Equal(isGold ? score : score + 100, BraleTecBasicData.NowScore);
            // For a score payout, the second tip shows the resulting RateCash with two decimals.
            if (!isGold) Assert.Contains("领取后余额≈<color=#00FF05>" + BraleTecBasicData.RateCash.ToString("0.00") + "元", TextOf("UIMgr/RewardBoxWindow/lbTips2"));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void J7_ClosingAdRewardsCountsTowardTheFullScreenAd()
        {
            Start();
            int score = BraleTecBasicData.NowScore;
            // new_close_red_fullscreen is 2 in the settings: the third close plays the full-screen ad.
            for (int i = 0; i < 2; i++) Run("tap CanvasBottomBox.OpenWallet", "tap GetCostWindow.btnHide");
            // After two closes, neither GetCost is open nor has a full-screen ad been asked for.
            Assert.False(Shown(GameUIType.GetCost) || Saw("showWindowAD"));
            Run("tap CanvasBottomBox.OpenWallet", "tap GetCostWindow.btnHide", "wait 0.2");
            // The third close asks for exactly one full-screen ad and still opens RewardBox with a
            // higher score.
            Assert.Equal(1, Count("[android] showWindowAD"));
            Assert.True(Shown(GameUIType.RewardBox) && BraleTecBasicData.NowScore > score);
            Assert.Equal(9, BraleTecGetCostData.HongbaoNum);
        }

        [Fact]
        public void J8_SigninPaysOncePerDayUntilTheLastDay()
        {
            Start();
            int score = BraleTecBasicData.NowScore;
            // The first sign-in of the day goes through GetCost, pays 500 score, writes a 每日签到
            // wallet row of 500 and hides the sign red point.
            Run("tap CanvasBottomBox.OpenIllustratedWindow", "tap SigninWindow.btnSignin", "tap GetCostWindow.ShowCost", "wait 0.2");
            Assert.Equal(score + 500, BraleTecBasicData.NowScore);
            var row = braleTecWalletData.myWalletList()[0];
            Assert.Equal(("每日签到", 500f), (row.type, row.cashNum));
            Assert.False(Find("CanvasBottomBox/RedPoint_Sign").activeSelf);
            // A second sign-in on the same day pays nothing and only shows the already-signed
            // toast.
            Run("tap CanvasBottomBox.OpenIllustratedWindow", "tap SigninWindow.btnSignin");
            Assert.True(Saw("[toast] 今日已签到"));

            // With day 1 signed, this first DataUpdate moves SigninToday on to 2.
            BraleTecSigninData.DataUpdate();
            BraleTecSigninData.DataUpdate(); // a day without signing keeps the day
            Assert.Equal(2, BraleTecSigninData.SigninToday);
            // Signs and advances days 2 through 7, so all seven days are claimed and the next tap
            // shows the all-rewards-claimed toast.
            for (int day = 2; day <= 7; day++) { BraleTecSigninData.CompleteSignin(); BraleTecSigninData.DataUpdate(); }
            Run("tap SigninWindow.btnSignin");
            Assert.True(Saw("[toast] 已经获得所有签到奖励"));
        }

        [Fact]
        public void J9_MissionsAdvanceFromTheirEventsAndPayWhenDone()
        {
            Start();
            // Collects the starting reward, buys a ball and drags slot 0 onto slot 1, which counts
            // one 合成猫猫.
            Run("tap GetCostWindow.ShowCost", "tap RewardBoxWindow.GetReward", "tap BuyItem.BuyItemBall", "drag 0 1", "wait 3");
            // The wallet payout counts as a second 领红包 and needs the one video counted by 累计视频.
            Run("tap CanvasBottomBox.OpenWallet", "tap GetCostWindow.ShowCost", "wait 0.2");
            var list = BraleTecMissonData.MissonList;
            int Now(string name) => list.First(m => m.name == name).nowTime;
            Assert.Equal((1, 2, 1), (Now("合成猫猫"), Now("领红包"), Now("累计视频")));
            // Five more calls would take 领红包 from 2 to 7, but it stops at 5, so the counter is
            // capped at its target.
            for (int i = 0; i < 5; i++) BraleTecMissonData.AddMissonNum("领红包");
            Assert.Equal(5, Now("领红包"));

            Run("tap RewardBoxWindow.GetReward", "wait 5", "tap CanvasBottomBox.OpenMission");
            Assert.True(Find("CanvasBottomBox/RedPoint_Misson").activeSelf);
            // Passing the finished 领红包 mission sets its pass to 1, adds a 任务 wallet row of 600 and
            // clears the mission red point.
            Run("tap UIMgr/missonWindow/Contect/missonItem#3:missonItem.PassMisson", "tap GetCostWindow.ShowCost", "wait 0.2");
            Assert.Equal(1, list.First(m => m.name == "领红包").pass);
            Assert.Equal(("任务", 600f), (braleTecWalletData.myWalletList()[0].type, braleTecWalletData.myWalletList()[0].cashNum));
            Assert.False(Find("CanvasBottomBox/RedPoint_Misson").activeSelf);
        }

        [Fact]
        public void J10_WheelSpendsFreeSpinsForGoldThenVideosForPoints()
        {
            Start();
            // Collects the starting reward before opening the wheel.
            Run("tap GetCostWindow.ShowCost", "tap RewardBoxWindow.GetReward", "tap CanvasBottomBox.OpenTurnTableWindow");
            // Only the 300 row has weight: the pick follows the weights.
            BraleTecTurnTableData.TurnTableList.ForEach(r => r.weight = r.num == 300 ? 1 : 0);
            var gold = BraleTecBasicData.PlayerGold;
            // Each of the three free spins lands on 300 and pays gold without a video, so gold
            // rises by 3 × 300 = 900.
            for (int i = 0; i < 3; i++) Run("tap turnTableWindow.btnTurnTable", "tap GetCostWindow.ShowCost", "tap RewardBoxWindow.GetReward");
            Assert.Equal((gold + new NumberClass(900)).ToString(), BraleTecBasicData.PlayerGold.ToString());
            Assert.False(Saw("showVideoAd"));
            // After the free spins the wheel red point shows 7 spins left.
            Assert.Equal("7", TextOf("CanvasBottomBox/RedPoint_TurnTable/RedPointNum_TurnTable"));

            int score = BraleTecBasicData.NowScore;
            // The next spin is a video spin: it tracks event_8, pays 300 as score rather than
            // gold, and drops TurnTable_ADCoin from 7 to 6.
            Run("tap turnTableWindow.btnTurnTable", "wait 0.2", "tap GetCostWindow.ShowCost");
            Assert.True(Saw("[android] showVideoAd") && Saw("setTrackingEvent(event_8)"));
            Assert.Equal((score + 300, 6), (BraleTecBasicData.NowScore, BraleTecTurnTableData.TurnTable_ADCoin));

            // With one video spin forced, that spin is spent; the red point then hides and a
            // further tap shows the spins-used-up toast.
            BraleTecTurnTableData.TurnTable_ADCoin = 1;
            Run("tap RewardBoxWindow.GetReward", "wait 5", "tap turnTableWindow.btnTurnTable", "wait 0.2", "tap GetCostWindow.ShowCost");
            Assert.False(Find("CanvasBottomBox/RedPoint_TurnTable").activeSelf);
            Run("tap turnTableWindow.btnTurnTable");
            Assert.True(Saw("[toast] 今日抽奖次数已用完"));
        }

        /// <summary>
        /// PlayerPrefs key holding the offline data that Away overwrites.
        /// </summary>
        const string OffLineKey = "braleTec_PPCQ_OffLine_Data";

        /// <summary>The saved "last seen" time, as if the player left that many minutes ago.</summary>
        static void Away(int minutes)
        {
            // GameOverTime is stored as a Windows file time, minutes before now, with
            // waitHongbaoTime at 0. Save flushes it so the following restart or resume reads it.
            PlayerPrefs.SetString(OffLineKey, "{\"GameOverTime\":" + System.DateTime.Now.AddMinutes(-minutes).ToFileTime() + ",\"waitHongbaoTime\":0}");
            PlayerPrefs.Save();
        }

        [Fact]
        public void J12_OfflineRewardAfterFiveMinutesAwayPastGuideStep3()
        {
            Start();
            // At guide step 3, ten minutes away opens no offline window; at step 4 the same
            // absence does.
            BraleTecBasicData.PlayerGuide = 3;
            Restart(() => Away(10));
            Run("wait 0.5");
            Assert.False(Shown(GameUIType.OffLine));

            BraleTecBasicData.PlayerGuide = 4;
            Restart(() => Away(10));
            Run("wait 0.5");
            // Ten minutes away shows +1.5K as the basic reward and 6K as the double offer. Taking
            // the double plays a video, tracks event_9 and adds exactly 6000 gold.
            Assert.Equal("+1.5K", TextOf("UIMgr/offLineWindow/lbBasicReward"));
            Assert.Equal("6K", TextOf("UIMgr/offLineWindow/lbDoubleReward"));
            var gold = BraleTecBasicData.PlayerGold;
            Run("tap offLineWindow.GetDouble", "wait 0.2");
            Assert.True(Saw("[android] showVideoAd") && Saw("setTrackingEvent(event_9)"));
            Assert.Equal((gold + new NumberClass(6000)).ToString(), BraleTecBasicData.PlayerGold.ToString());

            // Pause and resume reread the saved time. Four minutes away opens no window, while six
            // minutes opens one with +900.
            Run("tap RewardBoxWindow.GetReward", "pause");
            Away(4);
            Run("resume", "wait 1");
            Assert.False(Shown(GameUIType.OffLine));
            Run("pause");
            Away(6);
            Run("resume", "wait 1");
            Assert.True(Shown(GameUIType.OffLine));
            Assert.Equal("+900", TextOf("UIMgr/offLineWindow/lbBasicReward"));
        }
    }
}
