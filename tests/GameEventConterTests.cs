/*
 * Checks the event hub behind GameEventConter.Instance: a handler added twice runs once with the
 * passed arguments, RemoveEventAll clears one event type and leaves the others, and a handler
 * added while an event runs is first called on the next ExecuteEvent. Instance is shared between
 * tests, so each test clears its event types before and after use. Handlers record their argument
 * arrays in calls, which xUnit creates anew for each test.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class GameEventConterTests
    {
        List<object[]> calls = new List<object[]>();

        /// <summary>
        /// Keeps each argument array as received, so its contents and the number of calls can both
        /// be checked.
        /// </summary>
        void Record(object[] args) { calls.Add(args); }

        [Fact]
        public void HandlerAddedTwiceRunsOnceWithTheArgs()
        {
            GameEventConter.Instance.RemoveEventAll(GMEventType.WaitBall);
            GameEventConter.Instance.AddEvent(GMEventType.WaitBall, Record);
            GameEventConter.Instance.AddEvent(GMEventType.WaitBall, Record);
            GameEventConter.Instance.ExecuteEvent(GMEventType.WaitBall, 7, "x");
            Assert.Single(calls);
            // The arguments arrive as one array in the order they were given to ExecuteEvent.
            Assert.Equal(new object[] { 7, "x" }, calls[0]);
            GameEventConter.Instance.RemoveEventAll(GMEventType.WaitBall);
        }

        [Fact]
        public void RemoveEventAllDropsEveryHandlerOfThatTypeOnly()
        {
            GameEventConter.Instance.RemoveEventAll(GMEventType.LevelTips_Over);
            GameEventConter.Instance.RemoveEventAll(GMEventType.ShootBall);
            GameEventConter.Instance.AddEvent(GMEventType.LevelTips_Over, Record);
            // A second, distinct handler on the same type, which RemoveEventAll must also drop.
            GameEventConter.Instance.AddEvent(GMEventType.LevelTips_Over, a => calls.Add(null));
            GameEventConter.Instance.AddEvent(GMEventType.ShootBall, Record);
            GameEventConter.Instance.RemoveEventAll(GMEventType.LevelTips_Over);
            GameEventConter.Instance.ExecuteEvent(GMEventType.LevelTips_Over);
            Assert.Empty(calls);
            GameEventConter.Instance.ExecuteEvent(GMEventType.ShootBall);
            Assert.Single(calls);
            GameEventConter.Instance.RemoveEventAll(GMEventType.ShootBall);
        }

        [Fact]
        public void HandlerMayAddHandlersWhileTheEventRuns()
        {
            GameEventConter.Instance.RemoveEventAll(GMEventType.ShowRedPack);
            GameEventConter.Instance.AddEvent(GMEventType.ShowRedPack, a => GameEventConter.Instance.AddEvent(GMEventType.ShowRedPack, Record));
            GameEventConter.Instance.ExecuteEvent(GMEventType.ShowRedPack);
            // On the first run the handler only adds Record, and Record is not called in that same
            // run; the second ExecuteEvent calls it once.
            Assert.Empty(calls);
            GameEventConter.Instance.ExecuteEvent(GMEventType.ShowRedPack);
            Assert.Single(calls);
            GameEventConter.Instance.RemoveEventAll(GMEventType.ShowRedPack);
        }
    }
}
