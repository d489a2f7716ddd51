using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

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
            // The game's static data starts as a new process has it (the values taken before any game code ran).
            initialStatics ??= typeof(BaseUI).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));
            foreach (var kv in initialStatics) kv.Key.SetValue(null, Copy(kv.Value));
            // The game's event hubs are static: a fresh game starts with none of the last one's handlers.
            foreach (var t in new[] { typeof(GameEventConter), typeof(UrlEventConter) })
                t.GetField("eventDispatcher", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Activator.CreateInstance(t));
            BraleTecDataMgr.isShowUI = false;
        }

        static Dictionary<FieldInfo, object> initialStatics;

        /// <summary>A deep copy of plain data: arrays, lists, dictionaries and objects of fields.</summary>
        static object Copy(object o)
        {
            var t = o?.GetType();
            if (o == null || t.IsValueType || o is string || o is Delegate || o is UnityEngine.Object) return o;
            if (o is Array a) { var c = (Array)a.Clone(); for (int i = 0; i < c.Length; i++) c.SetValue(Copy(a.GetValue(i)), i); return c; }
            if (o is System.Collections.IList l) { var c = (System.Collections.IList)Activator.CreateInstance(t); foreach (var x in l) c.Add(Copy(x)); return c; }
            if (o is System.Collections.IDictionary d)
            {
                var c = (System.Collections.IDictionary)Activator.CreateInstance(t);
                foreach (System.Collections.DictionaryEntry e in d) c.Add(e.Key, Copy(e.Value));
                return c;
            }
            var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
            for (var k = t; k != null; k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) f.SetValue(copy, Copy(f.GetValue(copy)));
            return copy;
        }

        /// <summary>Starts at Loading as the player does; with signIn, taps the sign-in button and waits for Game.</summary>
        protected void Start(bool signIn = true)
        {
            Player.Start();
            Run("wait 1");
            if (signIn && EngineHost.ActiveScene == "Loading") Run("tap loading.onAuthorization", "wait 2");
        }

        /// <summary>Quits as the player does and starts again on the same saved data; whileAway may
        /// change that data (and save it) while the game is closed.</summary>
        protected void Restart(Action whileAway = null)
        {
            Player.Quit();
            whileAway?.Invoke();
            Fresh();
            Player.Start();
            Run("wait 1");
        }

        /// <summary>Runs the player's commands; each must reach its target (the player prints "! ..." when one does not).</summary>
        protected void Run(params string[] commands)
        {
            foreach (var c in commands)
            {
                int before = Printed.Count;
                Player.Execute(c);
                Xunit.Assert.DoesNotContain(Printed.Skip(before), l => l.StartsWith("! "));
            }
        }

        protected bool Saw(string text) => Printed.Any(l => l.Contains(text));
        protected int Count(string text) => Printed.Count(l => l.Contains(text));
        protected void Forget() => Printed.Clear();
        protected static GameObject Find(string path) => Player.Find(path);
        protected static string TextOf(string path) => Find(path).GetComponent<Text>().text;

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }
}
