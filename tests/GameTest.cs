using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Each test gets a fresh PlayerPrefs folder and a fresh engine, set up as the player sets it up,
    /// and drives the game with the player's own commands. What the engine prints is kept.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> Printed = new List<string>();
        readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Fresh();
            EngineHost.SetSeed(1);
            BraleTecDataMgr.isLocal = false;
        }

        /// <summary>A fresh engine on this test's data folder, as a new start of the player.</summary>
        void Fresh()
        {
            Player.Setup(dir);
            EngineHost.Print = s => Printed.Add(s);
            // The game's event hubs are static: a fresh game starts with none of the last one's handlers.
            foreach (var t in new[] { typeof(GameEventConter), typeof(UrlEventConter) })
                t.GetField("eventDispatcher", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Activator.CreateInstance(t));
            BraleTecDataMgr.isShowUI = false;
        }

        /// <summary>Starts at Loading as the player does; with signIn, taps the sign-in button and waits for Game.</summary>
        protected void Start(bool signIn = true)
        {
            Player.Start();
            Run("wait 1");
            if (signIn && EngineHost.ActiveScene == "Loading") Run("tap loading.onAuthorization", "wait 2");
        }

        /// <summary>Quits as the player does and starts again on the same saved data.</summary>
        protected void Restart()
        {
            Player.Quit();
            Fresh();
            Player.Start();
            Run("wait 1");
        }

        protected void Run(params string[] commands)
        {
            foreach (var c in commands) Player.Execute(c);
        }

        protected bool Saw(string text) => Printed.Any(l => l.Contains(text));
        protected int Count(string text) => Printed.Count(l => l.Contains(text));
        protected void Forget() => Printed.Clear();
        protected static GameObject Find(string path) => Player.Find(path);

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }
}
