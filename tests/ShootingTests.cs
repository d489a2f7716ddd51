/*
 * Tests the shooting level: building the board, the level tips, balls shot from BallMgr, hits and
 * kills, passing, failing a boss countdown and restoring a level after a restart. Most tests begin
 * with StartAtLevel, which skips the guide, raises the level, clears the saved map, optionally
 * fills SynthesisBox, restarts and waits out the start tips. The helpers read live objects through
 * Player.Active. Enemies count as alive while their HP base is positive, and balls count as flying
 * while in Battle state. Hits go through the hit command, or through EngineHost.Contact when two
 * contacts must land in one frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The shooting level (J5): board, level tips, shooting, hits, pass, fail and boss.</summary>
    public class ShootingTests : GameTest
    {
        /// <summary>Starts past the new-player guide, at the given level with an empty map, and lets the level tips end.</summary>
        void StartAtLevel(int level, params int[] pieces)
        {
            Start();
            // Set before Restart so the restarted game is already past the guide.
            BraleTecBasicData.PlayerGuide = 999;
            while (BraleTecLevelData.NowLevel < level) BraleTecLevelData.LevelUp();
            // Clears the saved map so that Restart builds a fresh board for the level instead of
            // restoring the old one.
            BraleTecMapData.CleanupAll();
            // Pads the given pieces with zeros to 12 slots; for example, StartAtLevel(4, 3) saves
            // {3, 0, …, 0}, one level-3 piece.
            if (pieces.Length > 0) BraleTecBasicData.SynthesisBox = pieces.Concat(new int[12 - pieces.Length]).ToList();
            Restart();
            Run("wait 2.5");
        }

        /// <summary>
        /// HP is checked instead of mere presence, because a killed enemy stays active until its
        /// death finishes (see the 1.1 s wait after a kill).
        /// </summary>
        static Enemy[] Alive() => Player.Active<Enemy>().Where(e => e.EnemyHP.numBase > 0).ToArray();
        static Ball[] Flying() => Player.Active<Ball>().Where(b => b.state == BallState.Battle).ToArray();
        /// <summary>
        /// Hits by the target's scene path, so the command resolves the same object the test holds.
        /// </summary>
        void Hit(Component target) => Run("hit " + Player.PathOf(target.transform));
        static bool Shown(string window) => UIMgr.ins.transform.Find(window)?.gameObject.activeSelf == true;
        /// <summary>
        /// Lists each filled box by name with its enemy's HP, or "obstacle" when the first child
        /// has no Enemy; two boards compare equal only if the same boxes hold the same HP.
        /// </summary>
        static List<string> Board() => Player.Active<EnemyBox>().Where(b => b.transform.childCount > 0)
            .Select(b => b.name + " " + (b.transform.GetChild(0).GetComponent<Enemy>()?.EnemyHP.ToString() ?? "obstacle")).ToList();

        [Fact]
        public void J5_LevelIsShotClearedPassedAndTheNextOneBuilt()
        {
            StartAtLevel(1);
            // The level builds 6 × 4 + 1 = 25 active EnemyBoxes.
            Assert.Equal(6 * 4 + 1, Player.Active<EnemyBox>().Length);
            int gems = Alive().Length;
            // 8 to 15 enemies plus exactly 3 obstacles, none in a box named MapBox1_… or
            // MapBox6_…. The saved MapEnemyList holds both kinds, so its count is gems + 3.
            Assert.InRange(gems, 8, 15);
            var obstacles = Player.Active<Obstacle>();
            Assert.Equal(3, obstacles.Length);
            Assert.DoesNotContain(obstacles, o => o.transform.parent.name.StartsWith("MapBox1_") || o.transform.parent.name.StartsWith("MapBox6_"));
            Assert.Equal(gems + 3, BraleTecMapData.MapEnemyList.Count);

            while (Alive().Length > 0) Hit(Alive()[0]);
            // Two seconds after the last enemy dies: pass tips, win sound, level 2, an empty saved
            // map and no ball in flight.
            Run("wait 2");
            Assert.True(Shown("passLevelTipsWindow") && Saw("[sound] win"));
            Assert.Equal(2, BraleTecLevelData.NowLevel);
            Assert.Empty(BraleTecMapData.MapEnemyList);
            Assert.Empty(Flying());

            // After another 2.5 s the PassCostWindow shows its top tip. Its payout takes a video,
            // then RewardBox leads into the level 2 start tips.
            Run("wait 2.5");
            Assert.True(Shown("PassCostWindow") && Find("UIMgr/PassCostWindow/passTopTips").activeSelf);
            Run("tap GetCostWindow.ShowCost", "wait 0.5");
            Assert.True(Saw("[android] showVideoAd") && Shown("RewardBoxWindow"));
            Run("tap RewardBoxWindow.GetReward", "wait 0.5");
            Assert.True(Shown("LevelStartTipsWindow"));
            Assert.Equal("2", TextOf("UIMgr/LevelStartTipsWindow/LevelTips"));
            // Once the tips end, level 2's board is built and the top bar shows Lv.2.
            Run("wait 2");
            Assert.InRange(Alive().Length, 8, 15);
            Assert.Equal("Lv.2", TextOf("TopBoxMgr/BasicLevelTips/lbNowLevel"));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void Hit_TakesTheBallsDamage_AndAKillPaysCountsSavesAndFreesTheBox()
        {
            // Level 4 with one level-3 piece gives a single flying ball with num 4.
            StartAtLevel(4, 3);
            var ball = Flying().Single();
            Assert.Equal(("4", 3), (ball.num.ToString(), ball.level));
            var enemy = Alive()[0];
            var box = enemy.transform.parent.GetComponent<EnemyBox>();
            var hp = enemy.EnemyHP;
            Hit(enemy);
            // A hit subtracts the ball's num from the enemy's HP, plays Hit and the hit sound, and
            // shows -4.
            Assert.Equal((hp - ball.num).ToString(), enemy.EnemyHP.ToString());
            Assert.True(enemy.myAni.GetCurrentAnimatorStateInfo(0).IsName("Hit"));
            Assert.True(Saw("[sound] hit") && Find("CanvasUnderNewsMgr/RedBox_Parent/RedBoxNews/ObjectAni/lbNews").GetComponent<Text>().text == "-4");

            // Gold is zeroed so that the kill payout can be compared exactly with the level's
            // EnemyHP.
            var gold = BraleTecBasicData.PlayerGold = new NumberClass(0);
            // Takes the 消除方块 count and the saved-entry count before the kill.
            int kills = BraleTecMissonData.MissonList.First(m => m.name == "消除方块").nowTime, saved = BraleTecMapData.MapEnemyList.Count;
            while (enemy.EnemyHP > ball.num) Hit(enemy);
            // The killing hit and another in the same frame: the kill pays and counts once.
            EngineHost.Contact(ball.gameObject, enemy.gameObject);
            EngineHost.Contact(ball.gameObject, enemy.gameObject);
            // The two same-frame contacts pay EnemyHP gold once, hide the box and remove exactly
            // one saved entry, the one with this box's ID.
            Assert.Equal((gold + BraleTecLevelData.EnemyHP).ToString(), BraleTecBasicData.PlayerGold.ToString());
            Assert.False(box.isShow);
            Assert.Equal(saved - 1, BraleTecMapData.MapEnemyList.Count);
            Assert.DoesNotContain(BraleTecMapData.MapEnemyList, d => d.boxID == box.ID);
            // The freed box joins the empty front of MapBoxIDs, from which new spawns are picked.
            var map = MapMgr.ins;
            // Free boxes sit at the front of MapBoxIDs. For example, with 25 IDs, 12 enemies and 3
            // obstacles, empty is 10, so the first 10 boxes must be hidden and the remaining 15
            // shown.
            int empty = map.MapBoxIDs.Count - map.EnemyNum - map.obstacleNum;
            Assert.Equal(Enumerable.Range(0, map.MapBoxIDs.Count).Select(i => i >= empty),
                map.MapBoxIDs.Select(id => Player.Active<EnemyBox>().Single(b => b.ID == id).isShow));
            // By 1.1 s the dead enemy is destroyed, the die sound has played and 消除方块 has risen by
            // exactly one.
            Run("wait 1.1");
            Assert.True(enemy == null && Saw("[sound] die"));
            Assert.Equal(kills + 1, BraleTecMissonData.MissonList.First(m => m.name == "消除方块").nowTime);
        }

        [Fact]
        public void FinishReturnsTheBall_ZonesPayGold_TanghuangSounds()
        {
            StartAtLevel(1);
            // Straight through the physics stand-in: the command's frame may shoot the returned ball again.
            var ball = Flying().Single();
            // Finish puts the ball back to Ready at BallMgr's start point with zero velocity.
            EngineHost.Contact(ball.gameObject, Find("Zones/Finish"));
            Assert.Equal(BallState.Ready, ball.state);
            Assert.Equal(BallMgr.ins.startPoint.position, ball.transform.position);
            Assert.Equal(Vector2.zero, ball.GetComponent<Rigidbody2D>().velocity);

            Run("wait 0.3");
            var gold = BraleTecBasicData.PlayerGold;
            // MiniGold pays GetAddGold(miniGoldZone) and shows that amount with a leading plus
            // sign.
            Run("hit Zones/MiniGold");
            Assert.Equal((gold + BraleTecBasicData.GetAddGold(CostType.miniGoldZone)).ToString(), BraleTecBasicData.PlayerGold.ToString());
            Assert.Equal("+" + BraleTecBasicData.GetAddGold(CostType.miniGoldZone), TextOf("Zones/MiniGold/RedBoxNews/ObjectAni/lbNews"));
            gold = BraleTecBasicData.PlayerGold;
            // RewardScore adds at least 300 gold; Tanghuang is checked only for its sound.
            Run("hit Zones/RewardScore");
            Assert.True(BraleTecBasicData.PlayerGold >= gold + new NumberClass(300));
            Run("hit Zones/Tanghuang");
            Assert.True(Saw("[sound] hit_tanghuang"));
        }

        [Fact]
        public void NoBallFliesDuringTheTips_ThenOneIsShotEvery03s_AndTheAimLocks()
        {
            Start();
            BraleTecBasicData.PlayerGuide = 999;
            BraleTecBasicData.SynthesisBox = new List<int> { 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
            Restart();
            // The start tips show at once after a restart.
            Assert.True(Shown("LevelStartTipsWindow"));
            // The front Ready ball is taken and goes to the back.
            var balls = BallMgr.ins.waitBall.ToList();
            Assert.Same(balls[0], BallMgr.ins.GetBall());
            // GetBall rotates waitBall, so repeated calls cycle through the balls.
            Assert.Equal(balls.Skip(1).Append(balls[0]), BallMgr.ins.waitBall);
            Run("wait 0.5");
            // While the tips are up, a Finish hit finds no ball flying.
            Player.Execute("hit Zones/Finish");
            Assert.True(Saw("! no ball is flying"));
            while (Shown("LevelStartTipsWindow")) Run("wait 0.05");
            // 0.4 s after the tips close there are one or two balls in flight, depending on where
            // the 0.3 s shot timer falls. 0.3 s later there is exactly one more.
            Run("wait 0.4");
            int shot = Flying().Length;
            Assert.InRange(shot, 1, 2);
            Run("wait 0.3");
            Assert.Equal(shot + 1, Flying().Length);

            var arrow = Find("NewShootMgr/Arrow").transform;
            var angle = arrow.localEulerAngles.z;
            // A tap low on the right, more than 60° from up, is ignored: the arrow swings on.
            Run("pointer 1000 300", "tap NewShootMgr.SwitchHoldArrow", "wait 0.2");
            Assert.True(Find("NewShootMgr/unLockTips").activeSelf && !Find("NewShootMgr/lockTips").activeSelf);
            Assert.NotEqual(angle, arrow.localEulerAngles.z);
            Assert.DoesNotContain(Flying(), b => Mathf.Abs(b.transform.localEulerAngles.z - 30) < 0.5f);
            // A tap up and to the left locks the arrow at 30°, and the balls shot next fly that way.
            Run("pointer 194 848", "tap NewShootMgr.SwitchHoldArrow");
            Assert.True(Find("NewShootMgr/lockTips").activeSelf && !Find("NewShootMgr/unLockTips").activeSelf);
            // Two Finish hits return balls, so that the shots after them leave at the locked
            // angle.
            Run("hit Zones/Finish", "hit Zones/Finish", "wait 0.5");
            Assert.Equal(30, arrow.localEulerAngles.z, 0.5f);
            Assert.Contains(Flying(), b => Mathf.Abs(b.transform.localEulerAngles.z - 30) < 0.5f);
            // Tapping again unlocks the arrow, which then swings away from 30°.
            Run("tap NewShootMgr.SwitchHoldArrow", "wait 0.2");
            Assert.True(Find("NewShootMgr/unLockTips").activeSelf);
            Assert.NotEqual(30, arrow.localEulerAngles.z, 0.5f);
        }

        [Fact]
        public void BossLevel_CountdownRunsOut_LostTipsDropTheLevelAndRebuildIt()
        {
            // Level 5 is a boss level: warning sound, a single enemy named Boss1, no obstacles and
            // a countdown starting at 02:5x.
            StartAtLevel(5);
            Assert.True(Saw("[sound] boss_warning"));
            var boss = Alive().Single();
            Assert.Equal("Boss1", boss.name);
            Assert.Empty(Player.Active<Obstacle>());
            Assert.StartsWith("倒计时 02:5", TextOf("TopBoxMgr/BossLevelTips/LevelBossCountDownTips"));

            // 180 s runs the countdown out; the lost tips and boss_lose sound follow, and the
            // level drops from 5 to 1.
            Run("wait 180");
            Assert.True(Shown("lostLevelTipsWindow") && Saw("[sound] boss_lose"));
            Assert.Equal(1, BraleTecLevelData.NowLevel);
            // The level 1 start tips follow, then a normal board of 8 to 15 enemies, with
            // CountDownTime at -1.
            Run("wait 2.1");
            Assert.Equal("1", TextOf("UIMgr/LevelStartTipsWindow/LevelTips"));
            Run("wait 2");
            Assert.InRange(Alive().Length, 8, 15);
            Assert.Equal(-1, BraleTecLevelData.CountDownTime);
        }

        [Fact]
        public void BossKilled_PassesWithTheBigReward_ThenTheBookTips()
        {
            StartAtLevel(5);
            var boss = Alive().Single();
            while (boss.EnemyHP.numBase > 0) Hit(boss);
            // 1.5 s gives the boss_win sound, and 2.5 s more brings the pass window with its top
            // tip.
            Run("wait 1.5");
            Assert.True(Saw("[sound] boss_win"));
            Run("wait 2.5");
            Assert.True(Find("UIMgr/PassCostWindow/passTopTips").activeSelf);
            // After the boss reward, IllustratedTipsWindow comes before the level 6 start tips.
            Run("tap GetCostWindow.ShowCost", "wait 0.5", "tap RewardBoxWindow.GetReward");
            Assert.True(Shown("IllustratedTipsWindow"));
            Run("tap IllustratedTipsWindow.btnHide");
            Assert.Equal("6", TextOf("UIMgr/LevelStartTipsWindow/LevelTips"));
        }

        [Fact]
        public void QuitMidLevel_TheSameEnemiesComeBack_AndObstaclesAreNotRecordedAgain()
        {
            StartAtLevel(2);
            // One hit and 1.1 s let any dead enemy disappear and the saved list settle before the
            // board is recorded.
            Hit(Alive()[0]);
            Run("wait 1.1");
            var before = Board();
            int saved = BraleTecMapData.MapEnemyList.Count;

            Restart();
            Run("wait 2.5");
            // The restored board has the same boxes and HP, and the saved count is unchanged, so
            // rebuilding does not record the obstacles a second time.
            Assert.Equal(before, Board());
            Assert.Equal(saved, BraleTecMapData.MapEnemyList.Count);
        }
    }
}
