// Stand-in for the game's Java activity with its ad, WeChat sign-in and analytics SDKs and the
// game server behind it. Prints each call and each answer; the calls that have a callback are
// answered on the next frame by a message to the AsMgr object, as UnityPlayer.UnitySendMessage
// does. Ads always play to the end, sign-in returns one test account, settings come from
// AndroidSettings.json beside this file, and cash-out requests are accepted. Video coins are the
// server's running total for each openid, kept in AndroidVideoCoins.json in the data folder (apart
// from PlayerPrefs, which log-off wipes): a video adds one, at most "video_coin_day_max" a day, and
// an accepted cash-out takes its tier's "video" count (cash_condition_3) off.
using System;
using System.IO;
using System.Linq;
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
        static JsonObject settings;
        static string CoinsFile => Path.Combine(Application.persistentDataPath, "AndroidVideoCoins.json");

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
                    var coins = VideoCoins(arg, out var user);
                    int today = (string)user["day"] == day ? (int)user["today"] : 0;
                    if (today >= (int)Settings["video_coin_day_max"]) { Answer("uploadVideoCoinCallBack", "{\"code\":-25,\"msg\":\"limit\"}"); break; }
                    user["day"] = day; user["today"] = today + 1; user["total"] = (int)user["total"] + 1;
                    File.WriteAllText(CoinsFile, coins.ToJsonString());
                    Answer("uploadVideoCoinCallBack", "{\"code\":0,\"data\":{\"total_coin\":" + user["total"] + "}}");
                    break;
                case "uploadCash":
                    var tier = Settings["game_setting"]["cash_condition_3"].AsArray().FirstOrDefault(t => t["goods_id"].ToString() == (string)JsonNode.Parse(arg)["goods_id"]);
                    // A reply of "null" (the server gave no answer) is no acceptance.
                    if ((int?)JsonNode.Parse(CashReply)?["code"] == 0 && tier != null)
                    {
                        coins = VideoCoins(arg, out user);
                        user["total"] = Math.Max(0, (int)user["total"] - (int)tier["video"]);
                        File.WriteAllText(CoinsFile, coins.ToJsonString());
                    }
                    Answer("uploadCash_CallBack", CashReply);
                    break;
            }
        }

        /// <summary>The kept video coins, and the record of the request's openid in them (a new one at 0).</summary>
        static JsonObject VideoCoins(string request, out JsonObject user)
        {
            var coins = File.Exists(CoinsFile) ? JsonNode.Parse(File.ReadAllText(CoinsFile)).AsObject() : new JsonObject();
            string openid = (string)JsonNode.Parse(request)["openid"] ?? "";
            if (coins[openid] == null) coins[openid] = new JsonObject { ["total"] = 0 };
            user = coins[openid].AsObject();
            return coins;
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
