// Stand-in for the game's Java activity with its ad, WeChat sign-in and analytics SDKs and the
// game server behind it. Prints each call and each answer; the calls that have a callback are
// answered on the next frame by a message to the AsMgr object, as UnityPlayer.UnitySendMessage
// does. Ads always play to the end, sign-in returns one test account, settings come from
// AndroidSettings.json beside this file, video coins are counted per day (capped by
// "video_coin_day_max" there) and cash-out requests are accepted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class AndroidActivity
    {
        /// <summary>The device and server clock (a test may move it).</summary>
        public static Func<DateTimeOffset> Clock = () => DateTimeOffset.Now;
        /// <summary>The server's answer to a cash-out request (a test may change it).</summary>
        public static string CashReply = "{\"code\":0,\"msg\":\"ok\"}";
        internal static readonly Dictionary<string, int> videoCoins = new Dictionary<string, int>();
        static JsonObject settings;

        static JsonObject Settings => settings ??= JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AndroidSettings.json"))).AsObject();

        public static void Call(string method, object[] args)
        {
            string arg = args.Length > 0 ? args[0]?.ToString() : "";
            EngineHost.Print($"[android] {method}({arg})");
            switch (method)
            {
                case "initPlatformSDK": Answer("PlatformSDK_CallBack", "{\"game\":\"cat\",\"channel\":\"test\",\"os\":1}"); break;
                case "wxLogin":
                    Answer("LoginCallBack", "{\"code\":0,\"data\":{\"user_info\":{\"openid\":\"test-openid\",\"invite_code\":\"TEST01\",\"headurl\":\"http://img.test/head.png\",\"nickname\":\"tester\"}}}");
                    break;
                case "showVideoAd": Answer("videoCallBack", "0"); break;
                case "showWindowAD": Answer("windowVideoClose", "0"); break;
                case "showInterstitialAd": Answer("showInterstitialAd_cb", ""); break;
                case "initVersion": Answer("initVersionCallBack", "1.0.0"); break;
                case "isEnabledNotice": Answer("isEnabledNoticeCallBack", "0"); break;
                case "gameSetting":
                    var reply = new JsonObject
                    {
                        ["code"] = 0,
                        ["data"] = new JsonObject { ["game_setting"] = Settings["game_setting"].DeepClone(), ["timestemp"] = Clock().ToUnixTimeMilliseconds() }
                    };
                    Answer("gameSettingCallBack", reply.ToJsonString(Options));
                    break;
                case "uploadVideoCoin":
                    string day = Clock().ToString("yyyy-MM-dd");
                    videoCoins.TryGetValue(day, out int coins);
                    if (coins >= (int)Settings["video_coin_day_max"]) { Answer("uploadVideoCoinCallBack", "{\"code\":-25,\"msg\":\"limit\"}"); break; }
                    videoCoins[day] = ++coins;
                    Answer("uploadVideoCoinCallBack", "{\"code\":0,\"data\":{\"total_coin\":" + coins + "}}");
                    break;
                case "uploadCash": Answer("uploadCash_CallBack", CashReply); break;
            }
        }

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static void Answer(string callback, string content) => EngineHost.nextFrame.Add(() =>
        {
            var target = GameObject.Find("AsMgr");
            EngineHost.Print($"[android] -> {callback}({content})");
            if (target != null) target.SendMessage(callback, content);
        });
    }
}
