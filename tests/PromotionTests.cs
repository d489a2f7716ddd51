using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>J20 promotions and J21 the game server's calls, on the stand-in servers the player starts.</summary>
    public class PromotionTests : GameTest
    {
        static Sprite Picture(string path) => Find(path).GetComponent<Image>().sprite;

        /// <summary>Past the new-player reward (guide step 1).</summary>
        void PassGuideStep1() => Run("tap GetCostWindow.ShowCost", "tap RewardBoxWindow.GetReward");

        [Fact]
        public void J20_BannerButtonStoryAndFlhdOpenTheirPromotions()
        {
            int exposures = StandIns.Promotion.Exposures, clicks = StandIns.Promotion.Clicks;
            Start();
            Assert.NotNull(Picture("UrlItemMgr/BtnMaxSpreadMgr/MoveImg"));
            Assert.Equal("幸运抽奖", Find("UrlItemMgr/BtnTuiA/Title").GetComponent<Text>().text);
            Assert.NotNull(Picture("UrlItemMgr/BtnTuiA/gifmgr"));
            Assert.Equal(exposures + 1, StandIns.Promotion.Exposures);

            // The banner slides in every 6 s, stays 3 s, slides out and moves on to the next entry.
            var banner = Find("UrlItemMgr/BtnMaxSpreadMgr/MoveImg").transform;
            for (int i = 0; i < 200 && !Saw("MoveImgOnTime_0"); i++) Run("wait 0.05");
            Run("wait 1");
            Assert.Equal(-420, banner.localPosition.x, 1);
            Run("wait 2.5");
            Assert.Equal(-680, banner.localPosition.x, 1);
            // Entry 2 is a page: the web view; entry 1 (from the list window) is a picture: the image window.
            Run("tap MaxSpreadMgr.OpenContent_url", "tap WebViewMgr.btn_HidewebView", "tap MaxSpreadMgr.OpenMaxSpreadWindow");
            Assert.True(Saw("[WebView] show https://res.sample-cdn.example/spread/2.html"));
            Assert.Equal(2, Find("UIMgr/MaxSpreadWindow/Contect").transform.childCount);
            Run("tap MaxSpreadItem.OpenUrl");
            Assert.NotNull(Picture("UIMgr/MaxSpreadImgWindow/ShowImg"));

            Forget();
            Run("tap TuiAMgr.OpenActivityUrl", "tap WebViewMgr.btn_HidewebView");
            Assert.True(Saw("[WebView] show https://engine.tuiaaag.com/activity/1"));
            Assert.Equal(clicks + 1, StandIns.Promotion.Clicks);
            Assert.True(Saw("[promotion server] serving"));
            Run("tap UrlItemMgr.OpenFictionWindow", "tap WebViewMgr.btn_HidewebView", "tap UrlItemMgr.OpenFLHD");
            Assert.True(Saw("[WebView] show http://story.test/index.html"));
            Assert.True(Find("UIMgr/FLHDImgWindow").activeSelf);

            // The next start shows the pictures saved the first time: the banner, the list's row and the image window.
            Restart();
            StandIns.Hosts["img.test"].Stop();
            Forget();
            for (int i = 0; i < 200 && !Saw("MoveImgOnTime_0"); i++) Run("wait 0.05");
            Run("tap MaxSpreadMgr.OpenMaxSpreadWindow", "tap MaxSpreadItem.OpenUrl");
            Assert.NotNull(Picture("UrlItemMgr/BtnMaxSpreadMgr/MoveImg"));
            Assert.NotNull(Find("UIMgr/MaxSpreadWindow/Contect").transform.GetChild(0).GetComponent<MaxSpreadItem>().ItemBG.sprite);
            Assert.NotNull(Picture("UIMgr/MaxSpreadImgWindow/ShowImg"));
            Assert.False(Saw("no answer"));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void PastGuideStep1TheListOpensItselfWhenNoWindowIsOpen()
        {
            Start();
            PassGuideStep1();
            Run("wait 3");
            // The game re-enables it nowhere, and at the start the level tips are open: enabled again
            // as Unity would, it checks 0.5 s later.
            var urlItems = Find("UrlItemMgr");
            urlItems.SetActive(false);
            urlItems.SetActive(true);
            Run("wait 1");
            Assert.True(Find("UIMgr/MaxSpreadWindow").activeSelf);
        }

        [Fact]
        public void WithNoPromotionTheButtonAndBannerHide()
        {
            StandIns.Empty = true;
            Start();
            Assert.False(Find("UrlItemMgr/BtnTuiA").activeSelf);
            Assert.False(Find("UrlItemMgr/BtnMaxSpreadMgr").activeSelf);
        }

        [Fact]
        public void J21_UploadsInfoAndFillsTheWinnersList()
        {
            var uploads = StandIns.Game.Uploads;
            int sent = uploads.Count;
            BraleTecWufuUserData.wufuUserList.Clear();
            Start();
            Assert.Equal(new[] { "小明", "阿花", "老王" }, BraleTecWufuUserData.wufuUserList.Select(u => u.name));
            PassGuideStep1();
            Run("tap BuyItem.BuyItemBall", "drag 1 0");
            Assert.Equal(sent + 1, uploads.Count);
            Assert.Contains("\"Openid\":\"test-openid\",\"Level\":2", uploads.Last());

            // Quitting uploads again; the next day's settings reply asks for the winners again.
            Forget();
            try
            {
                AndroidActivity.Clock = () => DateTimeOffset.Now.AddDays(1);
                Restart();
            }
            finally { AndroidActivity.Clock = () => DateTimeOffset.Now; }
            Assert.Equal(sent + 2, uploads.Count);
            Assert.True(Saw("[game server] redData"));
            Assert.Equal(3, BraleTecWufuUserData.wufuUserList.Count);
        }

        [Fact]
        public void WithTheStandInsStoppedEachCallTakesItsFailureBranch()
        {
            int sent = StandIns.Game.Uploads.Count;
            BraleTecWufuUserData.wufuUserList.Clear();
            StandIns.Stop();
            Start();
            PassGuideStep1();
            Run("tap BuyItem.BuyItemBall", "drag 1 0");
            Player.Quit();
            Assert.Equal(sent, StandIns.Game.Uploads.Count);
            Assert.Empty(BraleTecWufuUserData.wufuUserList);
            Assert.Equal(2, Count("uploadInfo: no answer"));
            Assert.True(Saw("[net] https://engine.tuiaaag.com/index/serving") && Saw("spread_list.json: no answer"));
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
