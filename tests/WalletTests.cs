/*
 * Tests the cash-out window against the Android replies: tier order, the score and video-coin
 * checks, the success and failure codes for uploadCash, the wallet history, log-off and signing in
 * again, and the running total of video coins. Reply sends a callback to the AsMgr object as the
 * Android side does, and Tier formats a tap on one tier button. AndroidActivity.CashReply sets the
 * answer that uploadCash receives; the test that changes it restores the success answer in a
 * finally block.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The cash-out wallet (J11): tiers, video coins, the server's answers, history, rules, log-off.</summary>
    public class WalletTests : GameTest
    {
        static void Reply(string callback, string content) => EngineHost.Send(Find("AsMgr"), callback, content);
        /// <summary>
        /// Index 0 of GetCashOutLevel is how many times the tier can still be withdrawn; tier 1
        /// goes from 1 to 0 after a cash-out.
        /// </summary>
        static int Left(int tier) => (int)BraleTecCashDictiorData.GetCashOutLevel(tier)[0];
        const string Tier = "tap UIMgr/CashOutWindow/CashOutButton{0}:WalletWindow_VideoCashOutButton.OnChangeValue";

        [Fact]
        public void J11_CashOutThenHistoryRulesAndLogOff()
        {
            Start();
            Run("tap GetCostWindow.ShowCost", "tap RewardBoxWindow.GetReward");
            // 5000 score and 5 coins from the server meet tier 1, and 5000 shows as ≈0.50元.
            BraleTecBasicData.NowScore = 5000;
            Reply("uploadVideoCoinCallBack", "{\"code\":0,\"data\":{\"total_coin\":5}}");
            Run("tap TopBoxMgr.OpenCastOutWindow");
            Assert.Equal(("5000", "≈0.50元"), (TextOf("UIMgr/CashOutWindow/lbCash"), TextOf("UIMgr/CashOutWindow/lbCash2")));
            Assert.Equal(new[] { "0.3元", "1元", "5元" }, new[] { 1, 2, 3 }.Select(i => TextOf($"UIMgr/CashOutWindow/CashOutButton{i}/LbCash")));
            // Choosing tier 2 while tier 1 is still open is refused.
            Run(string.Format(Tier, 2));
            Assert.True(Saw("[toast] 先提现上一个档位"));

            // Tier 1 sends amount 30 with goods_id 1, leaves 0 withdrawals, takes 3000 score (5000
            // to 2000) and all 5 coins.
            Run("tap CashOutWindow.btnTixianEvent");
            Assert.True(Saw("uploadCash({\"amount\":\"30\",\"openid\":\"test-openid\",\"goods_id\":\"1\"})"));
            Assert.Equal((0, 2000, 0), (Left(1), BraleTecBasicData.NowScore, BraleTecCashDictiorData.nowVideoCount));
            Assert.True(UIMgr.ins.ActiveSelfUI(GameUIType.CashOutSuccess));

            Run("tap CashOutWindow.OpenWalletDataWindow");
            Assert.Equal(("新人红包", "+2000"), (TextOf("UIMgr/walletDataWindow/Contect/walletDataItem/lbType"), TextOf("UIMgr/walletDataWindow/Contect/walletDataItem/lbCash")));
            // Log-off returns to Loading and clears the openid.
            Run("tap walletDataWindow.Hide", "tap CashOutWindow.OpenwalletExplainWindow", "tap walletExplainWindow.OpenLogOff", "tap LogOffWindow.logOff", "wait 1");
            Assert.Equal(("Loading", ""), (EngineHost.ActiveScene, BraleTecUseInfo.myData.openid));

            // Signing in again: a new Game scene with nothing of the last one's progress.
            Run("tap loading.onAuthorization", "wait 2", "tap GetCostWindow.ShowCost", "tap RewardBoxWindow.GetReward", "wait 3");
            Assert.Equal("Game", EngineHost.ActiveScene);
            // The new progress has 2000 score, 0 coins, sign-in type 0, tier 1 open again and the
            // sign red point shown.
            Assert.Equal((2000, 0, 0, 1), (BraleTecBasicData.NowScore, BraleTecCashDictiorData.nowVideoCount, BraleTecSigninData.GetSigninType(), Left(1)));
            Assert.True(Find("CanvasBottomBox/RedPoint_Sign").activeSelf);
            // Leaving the app closes the web view through the one web view manager kept from the first start.
            Forget();
            Run("pause", "resume");
            // Pause and resume hide the web view exactly once and log no error.
            Assert.Equal(1, Count("@___HideWebView_"));
            Assert.False(Saw("[error]"));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void J11_CashOutChecksAndTheServersAnswers()
        {
            Start();
            // 2000 score is below the tier and gets the balance toast; 5000 with no coins gets the
            // coin toast.
            BraleTecBasicData.NowScore = 2000;
            Run("tap TopBoxMgr.OpenCastOutWindow", "tap CashOutWindow.btnTixianEvent");
            Assert.True(Saw("[toast] 当前余额不足，无法提现"));
            BraleTecBasicData.NowScore = 5000;
            Run(string.Format(Tier, 1), "tap CashOutWindow.btnTixianEvent");
            Assert.True(Saw("[toast] 视频币不足， 看视频提升进度"));
            Reply("uploadVideoCoinCallBack", "{\"code\":0,\"data\":{\"total_coin\":5}}");
            Assert.True(Saw("[toast] 成功获取一个视频币"));

            try
            {
                // A failed answer with no body still runs the window's failure handling, which shows the coins now held.
                AndroidActivity.CashReply = "null";
                Run("tap CashOutWindow.btnTixianEvent");
                Assert.True(Saw("[toast] 提现失败"));
                Assert.Equal("5", TextOf("UIMgr/CashOutWindow/MyVideoCoin"));
                // Each attempt below waits 3 s first, because a tap right after a failure gets the
                // too-frequent toast.
                Run("wait 3");
                // Code -15 fails without spending anything: 1 withdrawal left, 5000 score and 5
                // coins kept.
                AndroidActivity.CashReply = "{\"code\":-15,\"msg\":\"提现失败-15\"}";
                Run("tap CashOutWindow.btnTixianEvent");
                Assert.True(Saw("[toast] 提现失败-15"));
                Assert.Equal((1, 5000, 5), (Left(1), BraleTecBasicData.NowScore, BraleTecCashDictiorData.nowVideoCount));
                Run("tap CashOutWindow.btnTixianEvent");
                Assert.True(Saw("[toast] 提现过于频繁，请稍后再试"));

                // Code -14 uses up the tier (0 left) yet keeps score and coins, and opens no
                // success window.
                AndroidActivity.CashReply = "{\"code\":-14,\"msg\":\"今日已提现-14\"}";
                Run("wait 3", "tap CashOutWindow.btnTixianEvent");
                Assert.True(Saw("[toast] 今日已提现-14"));
                Assert.Equal((0, 5000, 5), (Left(1), BraleTecBasicData.NowScore, BraleTecCashDictiorData.nowVideoCount));
                Assert.False(UIMgr.ins.ActiveSelfUI(GameUIType.CashOutSuccess));
            }
            finally { AndroidActivity.CashReply = "{\"code\":0,\"msg\":\"ok\"}"; }

            // Code -25 sets the static isMax, which is cleared afterwards.
            Reply("uploadVideoCoinCallBack", "{\"code\":-25,\"msg\":\"limit\"}");
            Assert.True(Saw("[toast] 今日视频币已达上限") && BraleTecCashDictiorData.isMax);
            BraleTecCashDictiorData.isMax = false;
        }

        [Fact]
        public void J11_WithEveryTierWithdrawnTheWalletOpensWithNoneSelected()
        {
            Start();
            for (int tier = 1; tier <= 3; tier++)
                for (var t = BraleTecCashDictiorData.GetCashOutLevel(tier); (int)t[0] > 0; t = BraleTecCashDictiorData.GetCashOutLevel(tier))
                    BraleTecCashDictiorData.SuccessTixian((int)t[2], (int)t[1]);
            Run("tap TopBoxMgr.OpenCastOutWindow");
            Assert.True(UIMgr.ins.ActiveSelfUI(GameUIType.CashOut));
            Assert.DoesNotContain(new[] { 1, 2, 3 }, i => Find($"UIMgr/CashOutWindow/CashOutButton{i}/isChoose").activeSelf);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void J11_VideoCoinsAreTheServersRunningTotal_AcrossRestartsAndDays_LessWhatACashOutTook()
        {
            // Each videoCallBack 0 adds one coin from the server's total; 0.1 s lets it arrive.
            void Videos(int n) { for (int i = 0; i < n; i++) { Reply("videoCallBack", "0"); Run("wait 0.1"); } }
            Start();
            Videos(6);
            Restart();
            Videos(1);
            // 6 before and 1 after the restart give 7, so the total survives a restart.
            Assert.Equal(7, BraleTecCashDictiorData.nowVideoCount);

            BraleTecBasicData.NowScore = 5000;
            Run("tap TopBoxMgr.OpenCastOutWindow", "tap CashOutWindow.btnTixianEvent", "wait 0.1");
            Assert.True(UIMgr.ins.ActiveSelfUI(GameUIType.CashOutSuccess));
            // 7 minus what the cash-out took, plus 13, gives 15, so the cash-out took 5.
            Videos(13);
            Assert.Equal(15, BraleTecCashDictiorData.nowVideoCount);
            Assert.False(Saw("今日视频币已达上限"));
            Videos(1);
            // The next video, the 21st of the day, gets the daily-limit toast and sets isMax.
            Assert.True(Saw("今日视频币已达上限") && BraleTecCashDictiorData.isMax);
            try
            {
                AndroidActivity.Clock = () => System.DateTimeOffset.Now.AddDays(1);
                Restart();
                Videos(1);
                // On the next day one more video is counted again, taking the total from 15 to 16.
                Assert.Equal(16, BraleTecCashDictiorData.nowVideoCount);
            }
            finally { AndroidActivity.Clock = () => System.DateTimeOffset.Now; }
        }
    }
}
