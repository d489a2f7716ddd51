/*
 * Tests the Loading scene's sign-in, the settings reply from the Android side with its daily
 * reset, progress kept across Restart, UIMgr's window stacking, and the video and full-screen ad
 * callbacks. Tests that change a static switch or AndroidActivity's clock restore it in a finally
 * block, because those values outlive the test. Settings replies are sent straight to the AsMgr
 * object through EngineHost.Send, the same way the Android side answers.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The start: sign-in (J1), remote settings and the daily reset (J2), saving across
    /// restarts (J3), the window manager, and the ads bridge (J19).</summary>
    public class StartTests : GameTest
    {
        static bool Active(string path) => Find(path).activeSelf;

        [Fact]
        public void J1_SignInEntersGameAndIsRemembered()
        {
            // Without sign-in the game stays in Loading, with the authorization and agreement
            // buttons shown.
            Start(signIn: false);
            Assert.Equal("Loading", EngineHost.ActiveScene);
            Assert.True(Active("LoadingCanvas/Authorization") && Active("LoadingCanvas/btnAgreement"));
            Run("tap loading.OpenAgreementWindow");
            Assert.True(Active("LoadingCanvas/agreementWindow"));
            // An empty login callback fails with the relogin toast, after the agreement window is
            // closed.
            Run("tap loading.CloseAgreementWindow", "tap AsMgr.LoginCallBack \"\"");
            Assert.False(Active("LoadingCanvas/agreementWindow"));
            Assert.True(Saw("[toast] 登陆失败，请重新登陆"));

            // Authorizing calls wxLogin, sets guide step 1 and loads Game.
            Run("tap loading.onAuthorization", "wait 1");
            Assert.True(Saw("[android] wxLogin()") && Saw("[toast] 授权成功"));
            Assert.Equal(1, BraleTecBasicData.PlayerGuide);
            Assert.Equal("Game", EngineHost.ActiveScene);

            // A restart goes straight to Game with the remembered openid.
            Restart();
            Assert.Equal("Game", EngineHost.ActiveScene);
            Assert.Equal("test-openid", BraleTecUseInfo.myData.openid);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void J1_LocalModeSignsInTheTestUserWithoutTheSdk()
        {
            // Set before Start, local mode skips wxLogin and signs in local-test-openid.
            BraleTecDataMgr.isLocal = true;
            Start();
            Assert.False(Saw("[android] wxLogin"));
            Assert.True(Saw("[toast] 授权成功"));
            Assert.Equal("local-test-openid", BraleTecUseInfo.myData.openid);
            Assert.Equal("Game", EngineHost.ActiveScene);
        }

        /// <summary>
        /// PlayerPrefs key of the basic settings, which include the date the daily reset last ran.
        /// </summary>
        const string DateKey = "braleTec_QMPPL_BaiscSettingData";

        [Fact]
        public void J2_SettingsReplyIsAppliedAndANewDayResets()
        {
            var day = new DateTimeOffset(2024, 5, 1, 12, 0, 0, TimeSpan.Zero);
            // A fixed clock that the test moves forward one day to trigger the reset.
            AndroidActivity.Clock = () => day;
            try
            {
                // Starts without signing in, so the reply can arrive before sign-in.
                Player.Start();
                // The Java side answers before the stand-in does: its own values.
                EngineHost.Send(Find("AsMgr"), "gameSettingCallBack", "{\"code\":0,\"data\":{\"game_setting\":{\"chess_red_time\":12,"
                    + "\"cash_condition_3\":[{\"index\":1,\"money\":30,\"video\":2,\"pass\":0,\"goods_id\":1}]},\"timestemp\":" + day.ToUnixTimeMilliseconds() + "}}");
                // The reply's chess_red_time 12 becomes qiBaoTime, and tier 1's video value 2
                // becomes index 3 of GetCashOutLevel(1).
                Assert.Equal(12, BraleTecBasicData.qiBaoTime());
                Assert.Equal(2, BraleTecCashDictiorData.GetCashOutLevel(1)[3]);
                Run("wait 1", "tap loading.onAuthorization", "wait 1");
                // Zeroed so that a reset becomes visible as a return to 3.
                BraleTecTurnTableData.TurnTable_FreeCoin = 0;

                Restart();
                // A same-day restart keeps FreeCoin at 0, with no reset, and qiBaoTime reads 30
                // instead of 12.
                Assert.Equal(30, BraleTecBasicData.qiBaoTime());
                Assert.Equal(0, BraleTecTurnTableData.TurnTable_FreeCoin);
                day = day.AddDays(1);
                // A restart one day later resets FreeCoin to 3 and stores the new local date under
                // DateKey.
                Restart();
                Assert.Equal(3, BraleTecTurnTableData.TurnTable_FreeCoin);
                Assert.Contains(day.ToLocalTime().Date.ToShortDateString(), PlayerPrefs.GetString(DateKey));
            }
            finally { AndroidActivity.Clock = () => DateTimeOffset.Now; }
        }

        [Fact]
        public void J2_NullOrFailedReplyFallsBackToTheDeviceDate()
        {
            Start(signIn: false);
            // Both a null body and code -1 fall back to DateTime.Now. Against an old setting_Time,
            // that counts as a new day: 3 free spins and today's date are stored.
            foreach (var reply in new[] { "null", "{\"code\":-1}" })
            {
                loading._Ins.GoToMap();
                PlayerPrefs.SetString(DateKey, "{\"setting_Time\":\"2000/1/1\"}");
                BraleTecTurnTableData.TurnTable_FreeCoin = 0;
                EngineHost.Send(Find("AsMgr"), "gameSettingCallBack", reply);
                Assert.Equal(3, BraleTecTurnTableData.TurnTable_FreeCoin);
                Assert.Contains(DateTime.Now.ToShortDateString(), PlayerPrefs.GetString(DateKey));
            }
        }

        [Fact]
        public void J3_ProgressSurvivesQuitAndRestart()
        {
            Start();
            // Two purchases give three filled slots, which are saved together with gold, level,
            // guide step and the sound switches.
            Run("tap BuyItem.BuyItemBall", "tap BuyItem.BuyItemBall", "wait 1");
            BraleTecLevelData.LevelUp();
            SoundMgr.ins.IsOpenSound = false;
            SoundMgr.ins.isOpenMusic = false;
            string gold = BraleTecBasicData.PlayerGold.ToString();
            var board = BraleTecBasicData.SynthesisBox.ToArray();
            int level = BraleTecLevelData.NowLevel, guide = BraleTecBasicData.PlayerGuide;
            Assert.Equal(3, board.Count(b => b > 0));

            // After the restart every saved value is back, and SynthesisMgr rebuilds three filled
            // boxes.
            Restart();
            Assert.Equal("Game", EngineHost.ActiveScene);
            Assert.Equal(gold, BraleTecBasicData.PlayerGold.ToString());
            Assert.Equal(board, BraleTecBasicData.SynthesisBox);
            Assert.Equal(3, SynthesisMgr.ins.AllBoxList.Count(b => b.childCount > 0));
            Assert.Equal(level, BraleTecLevelData.NowLevel);
            Assert.Equal(guide, BraleTecBasicData.PlayerGuide);
            Assert.False(SoundMgr.ins.IsOpenSound || SoundMgr.ins.isOpenMusic);
        }

        [Fact]
        public void Windows_AreMadeOnceAndTheLastShownIsOnTop()
        {
            Start();
            var ui = UIMgr.ins.transform;
            // Hides every window so that isShowUI starts false.
            foreach (Transform w in ui) w.GetComponent<BaseUI>().Hide();
            Assert.False(BraleTecDataMgr.isShowUI);

            UIMgr.ins.ShowUI(GameUIType.commonTips, "a");
            // The shown window becomes the last child of UIMgr.
            var tips = ui.GetChild(ui.childCount - 1);
            UIMgr.ins.ShowUI(GameUIType.walletExplain);
            var explain = ui.GetChild(ui.childCount - 1);
            Assert.NotSame(tips, explain);
            int count = ui.childCount;
            // Showing commonTips again reuses its object, adds no child and moves it back to the
            // last place.
            UIMgr.ins.ShowUI(GameUIType.commonTips, "b");
            Assert.Equal(count, ui.childCount);
            Assert.Same(tips, ui.GetChild(count - 1));
            Assert.True(BraleTecDataMgr.isShowUI);

            // isShowUI stays true while walletExplain is still shown, and turns false only once it
            // is hidden as well.
            UIMgr.ins.HideUI(GameUIType.commonTips);
            Assert.True(BraleTecDataMgr.isShowUI);
            UIMgr.ins.HideUI(GameUIType.walletExplain);
            Assert.False(BraleTecDataMgr.isShowUI);
        }

        [Fact]
        public void J19_VideosPayWaitAndFail()
        {
            Start();
            // Each BuyItemBall below starts from 0 gold, where the first tap takes the video
            // route.
            BraleTecBasicData.PlayerGold = new NumberClass(0);
            int left = BraleTecGetCostData.ADDHP_VideoTime, coins = BraleTecCashDictiorData.nowVideoCount;
            Run("tap BuyItem.BuyItemBall", "wait 0.2");
            // A successful video (callback 0) spends one ADDHP_VideoTime, adds one video coin and
            // opens RewardBox.
            Assert.True(Saw("[android] -> videoCallBack(0)") && Saw("[toast] 成功获取一个视频币"));
            Assert.Equal(left - 1, BraleTecGetCostData.ADDHP_VideoTime);
            Assert.Equal(coins + 1, BraleTecCashDictiorData.nowVideoCount);
            Assert.True(UIMgr.ins.ActiveSelfUI(GameUIType.RewardBox));

            BraleTecBasicData.PlayerGold = new NumberClass(0);
            // A tap during the wait gets the 5 s toast; videoFailCallBack then shows the failure
            // toast.
            Run("tap BuyItem.BuyItemBall");
            Assert.True(Saw("[toast] 视频准备中，请等待 5s"));
            Run("tap AsMgr.videoFailCallBack failed");
            Assert.True(Saw("[toast] 广告获取失败，请稍后再试"));

            int closed = 0;
            // Closing the full-screen ad runs the close action once, while video_quanpin_success
            // is recorded twice.
            AsMgr.ins.showWindowAD("test", () => closed++);
            Run("wait 0.2", "tap AsMgr.windowVideoClose \"0\"");
            Assert.Equal((1, 2), (closed, Count("video_quanpin_success")));

            // isJumpAD skips the video SDK call but still spends one ADDHP_VideoTime: left - 2
            // after two uses.
            BraleTecDataMgr.isJumpAD = true;
            try
            {
                Forget();
                BraleTecBasicData.PlayerGold = new NumberClass(0);
                Run("tap BuyItem.BuyItemBall");
                Assert.False(Saw("[android] showVideoAd"));
                Assert.Equal(left - 2, BraleTecGetCostData.ADDHP_VideoTime);
            }
            finally { BraleTecDataMgr.isJumpAD = false; }
        }
    }
}
