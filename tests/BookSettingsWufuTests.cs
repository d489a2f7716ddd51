/*
 * Drives the running game through the player's commands and checks the illustrated book, the
 * settings window, the wufu cards and sound by reading UI text, sprite names, static game data and
 * printed lines. Each test calls Start to reach the game scene, then alternates Run with asserts.
 * Forget clears the printed lines, so later Saw and Count calls see only what follows it. Restart
 * starts again on the same saved data, so anything asserted after it must have been saved. Some
 * tests set data directly, through LevelUp, CashNum, ComplateCashOut or AddWufuka, to reach a
 * state without playing up to it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The illustrated book (J13), settings (J14), wufu cards (J15) and sound (J16).</summary>
    public class BookSettingsWufuTests : GameTest
    {
        /// <summary>
        /// Window roots under UIMgr; the trailing slash lets a child name be appended directly, as
        /// in Book + "Contect".
        /// </summary>
        const string Book = "UIMgr/IllustratedWindow/", Setting = "UIMgr/SettingWindow/", Wufu = "UIMgr/WufuTixianWindow/";

        /// <summary>
        /// activeInHierarchy is false when the object or any parent is inactive, so a child of a
        /// hidden window counts as hidden.
        /// </summary>
        static bool Shown(string path) => Find(path).activeInHierarchy;

        [Fact]
        public void J13_BookFillsByVideoAndPaysAFullEntry()
        {
            Start();
            Run("tap CanvasBottomBox.OpenBonus");
            Assert.Equal(BraleTecIllustratedData.IllustratedList.Count, Find(Book + "Contect").transform.childCount);
            Assert.Equal("5关卡解禁", TextOf(Book + "Contect/bossIllustrateItem#1/lockMask/LevelLockTips"));
            Assert.True(Shown(Book + "Contect/bossIllustrateItem#1/Progress"));

            // Eleven video taps, each followed by a 5.5 s wait, but only ten add experience:
            // NowExp ends at 10 × AddExpNum, the tips read 0 of 10 left, and the eleventh tap
            // gives the daily-limit toast.
            for (int i = 0; i < 11; i++) Run("tap IllustratedWindow.PlayVideo", "wait 5.5");
            Assert.Equal(10 * BraleTecIllustratedData.AddExpNum, BraleTecIllustratedData.NowExp);
            Assert.Equal("今日剩余:(0/10)", TextOf(Book + "lbVideoTips"));
            Assert.True(Saw("[toast] 今日次数已用完，请明日再来！"));

            // Five LevelUp calls reach the level named in the first item's lock tips; the window
            // is then hidden and reopened so its items are built for the new level.
            for (int i = 0; i < 5; i++) BraleTecLevelData.LevelUp();
            Run("tap IllustratedWindow.btnHide", "tap CanvasBottomBox.OpenBonus", "tap " + Book + "Contect/bossIllustrateItem#1:bossIllustrateItem.addCash");
            Assert.Equal("0.50元", TextOf(Book + "RedPack/lbRedPack_CashOut"));
            Run("tap IllustratedWindow.ComplateCashOut", "wait 1");
            // CashNum holds the same 0.5 that the red pack and lbCashNum show as "0.50元".
            Assert.Equal(0.5f, BraleTecIllustratedData.CashNum);
            Assert.Equal("0.50元", TextOf(Book + "lbCashNum"));
            Assert.True(Saw("[sound] GetCash") && Shown(Book + "Contect/bossIllustrateItem#1/btnFinish"));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void BookCashOutWantsBalanceTenYuanAndEveryBoss()
        {
            Start();
            // Four CashOut taps, each meeting a different check in turn: balance 0, then 5 (under
            // 10), then 12 with bosses still open, then every boss completed by ComplateCashOut.
            Run("tap CanvasBottomBox.OpenBonus", "tap IllustratedWindow.CashOut");
            BraleTecIllustratedData.CashNum = 5;
            Run("tap IllustratedWindow.CashOut");
            BraleTecIllustratedData.CashNum = 12;
            Run("tap IllustratedWindow.CashOut");
            // At 12 yuan the unfinished bosses still block the request, so no submitted toast has
            // appeared yet.
            Assert.False(Saw("提示申请已提交"));
            for (int i = 0; i < BraleTecIllustratedData.IllustratedList.Count; i++) BraleTecIllustratedData.ComplateCashOut(i);
            Run("tap IllustratedWindow.CashOut");
            // Only the last four toasts are compared, in order, so toasts printed earlier in the
            // test do not matter.
            var toasts = Printed.Where(l => l.StartsWith("[toast]")).ToList();
            Assert.Equal(new[] { "[toast] 余额不足，观看广告增加余额", "[toast] 需达10元可提现", "[toast] 解锁所有首领后可提现",
                "[toast] 提示申请已提交，请留意微信到账信息" }, toasts.Skip(toasts.Count - 4));
        }

        [Fact]
        public void BossPassTipsShowTheUnclaimedCashAndOpenTheBook()
        {
            Start();
            for (int i = 0; i < 5; i++) BraleTecLevelData.LevelUp();
            // After five level-ups, the reward box is opened directly with 100 and
            // CostType.BigLevel; claiming it brings up the tips window with the 0.5 yuan not yet
            // claimed.
            UIMgr.ins.ShowUI(GameUIType.RewardBox, 100, CostType.BigLevel);
            Run("tap RewardBoxWindow.GetReward");
            Assert.Equal("有<color=#B7E936>0.5</color>元未领取", TextOf("UIMgr/IllustratedTipsWindow/cashNum"));
            Run("tap IllustratedTipsWindow.OpenIllustratedWindow");
            Assert.True(Shown("UIMgr/IllustratedWindow") && !Find("UIMgr/IllustratedTipsWindow").activeSelf);
        }

        [Fact]
        public void J14_SwitchesAreKeptAcrossARestartAndObeyed()
        {
            Start();
            Run("tap TopBoxMgr.OpenSettingsWindow");
            Assert.Equal("1", TextOf(Setting + "lbLevel"));
            // With isLocal false, which the GameTest constructor sets, the level input and the map
            // reset stay hidden.
            Assert.False(Shown(Setting + "ChooseInput") || Shown(Setting + "resetMap"));
            Forget();
            // Music and sound are both switched off, then a click is played; across these taps
            // exactly one click line is printed.
            Run("tap " + Setting + "MusicBtn:SlideBtn.SwitchState", "tap " + Setting + "SoundBtn:SlideBtn.SwitchState", "wait 0.5", "tap ButtonItem.PlayClickSound");
            Assert.True(Saw("[sound] mute bgm"));
            Assert.Equal(1, Count("[sound] click"));

            Forget();
            // The restart loads the saved switches, so neither music nor any other sound line is
            // printed on the way in.
            Restart();
            Assert.False(Saw("[sound] music") || Saw("[sound] play"));
            Run("tap TopBoxMgr.OpenSettingsWindow");
            // The music button's background sprite and the sound SlideBtn's isOn both show the
            // saved off state.
            Assert.Equal("62", Find(Setting + "MusicBtn/BG").GetComponent<Image>().sprite.name);
            Assert.False(Find(Setting + "SoundBtn").GetComponent<SlideBtn>().isOn);

            // Five taps turn isJumpAD on, with its toast; five more turn it off again.
            for (int i = 0; i < 5; i++) Run("tap SettingWindow.SwitchJumpAD");
            Assert.True(BraleTecDataMgr.isJumpAD && Saw("[toast] 跳过广告已启动"));
            for (int i = 0; i < 5; i++) Run("tap SettingWindow.SwitchJumpAD");
            Assert.False(BraleTecDataMgr.isJumpAD);
        }

        [Fact]
        public void LocalModeShowsTheLevelInputAndMapReset()
        {
            // Set after the constructor, which sets it to false, and before Start, so the settings
            // window opens in local mode.
            BraleTecDataMgr.isLocal = true;
            Start();
            Run("tap TopBoxMgr.OpenSettingsWindow");
            Assert.True(Shown(Setting + "ChooseInput") && Shown(Setting + "resetMap"));
            // A level far above the maximum, passed straight to onEndEdit, leaves HighestLevel
            // equal to MaxLevel.
            Find(Setting + "ChooseInput").GetComponent<InputField>().onEndEdit.Invoke("999");
            Assert.Equal(BraleTecBasicData.MaxLevel, BraleTecBasicData.HighestLevel);
        }

        [Fact]
        public void MusicSwitchedOffStaysOffWhenLevelTipsStartIt()
        {
            Start();
            Run("tap TopBoxMgr.OpenSettingsWindow", "tap " + Setting + "MusicBtn:SlideBtn.SwitchState", "wait 0.5");
            Forget();
            // The level tips and a later PlayBossBGM both try to start music while it is switched
            // off, and neither prints a music line.
            UIMgr.ins.ShowUI(GameUIType.passLevelTips, 1);
            Run("wait 3", "tap SoundMgr.PlayBossBGM");
            Assert.False(Saw("[sound] music"));
            // Switching music back on plays boss_bgm, the last track asked for.
            Run("tap " + Setting + "MusicBtn:SlideBtn.SwitchState");
            Assert.True(Saw("[sound] music boss_bgm"));
        }

        [Fact]
        public void J15_CardPieceDrawsTheScriptedCardsAndKeepsThem()
        {
            Start();
            // Two draws in a row; the card drawn each time follows from the engine seed of 1 set
            // in the GameTest constructor.
            foreach (var (card, sprite) in new[] { ("爱国", "71"), ("富强", "72") })
            {
                // The 31 s wait comes before each FukaItem tap and its draw.
                Run("wait 31", "tap FukaItem.OpenShowWufu", "tap ShowWufuRewardWindow.OpenGetWufu");
                Assert.Equal(sprite, Find("UIMgr/GetWufuRewardWindow/Basic/wufuicon").GetComponent<Image>().sprite.name);
                // 2.3 s into the reward window, the flying card's line shows and the bar reads 1
                // of 10.
                Run("wait 2.3");
                Assert.True(Shown("UIMgr/GetWufuRewardWindow/GetAni/Line"));
                Assert.Equal("1/10", TextOf("UIMgr/GetWufuRewardWindow/GetAni/lbBarNum"));
                Run("wait 1");
                Assert.False(Find("UIMgr/GetWufuRewardWindow").activeSelf);
                // One second later the window has closed and GetAni lies within 1 unit of the
                // BtnWufu button.
                Assert.True(Vector3.Distance(Find("CanvasBottomBox/BtnWufu").transform.position, Find("UIMgr/GetWufuRewardWindow/GetAni").transform.position) < 1);
                Assert.Equal(1, BraleTecWufuData.GetWufuNowNum(card));
            }
            // ShouJiWufu is shown after the two cards are drawn; after the restart the second
            // card's count of 1 is still there.
            Assert.True(Find("TopBoxMgr/ShouJiWufu").activeSelf);
            Restart();
            Assert.Equal(1, BraleTecWufuData.GetWufuNowNum("富强"));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void DrawsStopAtTheDailyCap()
        {
            Start();
            // Twenty cards added directly use up the day's draws, so the next draw gives the limit
            // toast and requests no video ad.
            for (int i = 0; i < 20; i++) BraleTecWufuData.AddWufuka("友善");
            UIMgr.ins.ShowUI(GameUIType.ShowWufuReward, 0);
            Forget();
            Run("tap ShowWufuRewardWindow.OpenGetWufu");
            Assert.True(Saw("[toast] 今日领取已达上限"));
            Assert.False(Saw("showVideoAd"));
        }

        [Fact]
        public void WufuWindowShowsProgressPaysAFullCardOnceAndListsWinners()
        {
            Start();
            // Ten of one card fill item 1, so its btnGet shows; the single other card reads 1 of
            // 10 on item 2, and item 6 needs only five.
            for (int i = 0; i < 10; i++) BraleTecWufuData.AddWufuka("爱国");
            BraleTecWufuData.AddWufuka("富强");
            Run("tap TopBoxMgr.OpenWufuWindow");
            Assert.Equal("我的余额：0元", TextOf(Wufu + "lbCashNum"));
            Assert.Equal("1/10", TextOf(Wufu + "wufukaItem2/Progress/lbBarNum"));
            Assert.Equal("0/5", TextOf(Wufu + "wufukaItem6/Progress/lbBarNum"));
            Assert.True(Shown(Wufu + "wufukaItem1/btnGet"));

            // Claiming the full card pays 1 yuan once: the balance text updates and btnFinish
            // takes the place of btnGet.
            Run("tap " + Wufu + "wufukaItem1:wufukaItem.GetWufuReward");
            Assert.True(Saw("[toast] 领取成功"));
            Assert.Equal(1f, BraleTecWufuData.WufuCash);
            Assert.Equal("我的余额：1元", TextOf(Wufu + "lbCashNum"));
            Assert.True(Shown(Wufu + "wufukaItem1/btnFinish") && !Shown(Wufu + "wufukaItem1/btnGet"));

            // The winner rows are read in their order under Contect and compared with the names
            // the game server sent.
            var rows = Find(Wufu + "Contect").transform.Cast<Transform>().Select(r => r.GetComponent<WufuUserItme>().lbName.text);
            Assert.Equal(new[] { "小明", "阿花", "老王" }, rows);
        }

        [Fact]
        public void J16_EffectsPlayByNameWhileSoundIsOnAndMusicSwitchesTracks()
        {
            Start();
            Forget();
            Run("tap SoundMgr.PlaySound hit", "tap SoundMgr.PlayBossBGM", "wait 0.5");
            Assert.True(Saw("[sound] hit") && Saw("[sound] music boss_bgm"));
            // After a 0.5 s wait the music volume is 0.5, compared to three decimal places.
            Assert.Equal(0.5f, SoundMgr.ins.BGM.volume, 3);
            Run("tap SoundMgr.PlayBGM");
            Assert.True(Saw("[sound] music bgm"));
            // With IsOpenSound false, PlaySound prints no sound line of any kind.
            SoundMgr.ins.IsOpenSound = false;
            Forget();
            Run("tap SoundMgr.PlaySound fit");
            Assert.False(Saw("[sound]"));
        }
    }
}
