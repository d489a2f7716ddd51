/*
 * Provides static network helpers: a blocking JSON POST to the game API, a similar POST to a push
 * endpoint, an MD5 hex digest used to name cached pictures, and the folder and loader for that
 * picture cache. post and gamePush share four static fields holding the request, its streams and
 * the response, and each finally block closes whatever those fields hold. Both run on the calling
 * thread and return only after the reply arrives or the request fails. uploadInfo gathers
 * platform, user and level data and sends it through post.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using SimpleJson;
using System.Security.Cryptography;

public class NetMgr : MonoBehaviour
{
    public static NetMgr ins;


    /// <summary>
    /// post appends its code argument to this base, so code "uploadInfo" posts to NET_URL +
    /// "uploadInfo".
    /// </summary>
    private static string NET_URL = "http://game-proxy.example:81/api/game/";
    private static string netKey = "YOUR_NET_KEY";
  

    /// <summary>
    /// Shared by post and gamePush; they are static, so a second request overwrites what the first
    /// one stored.
    /// </summary>
    static HttpWebRequest request;
    static Stream reqstream;
    static HttpWebResponse response;
    static Stream streamReceive;

    public static void post(string code, string args, CallBack<string> cb, CallBack cbFail = null)
    {
        // Sends args as a UTF-8 JSON body, reads the whole reply as text and passes it to cb. Only
        // a WebException is caught, and it runs cbFail when one is given. Any other exception
        // leaves the method after the finally block.
        string url = NET_URL + code;
        try
        {

            byte[] data = Encoding.UTF8.GetBytes(args);
            request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "post";
            request.ContentType = "application/json";
            request.KeepAlive = true;
            request.ContentLength = data.Length;
            reqstream = request.GetRequestStream();
            reqstream.Write(data, 0, data.Length);
            reqstream.Close();
            // The timeout is given in milliseconds: 90000 is 90 seconds.
            request.Timeout = 90000;
            request.Headers.Set("paramaters", "no-cache");

            response = (HttpWebResponse)request.GetResponse();
            streamReceive = response.GetResponseStream();
            StreamReader streamReader = new StreamReader(streamReceive, Encoding.UTF8);
            string result = streamReader.ReadToEnd();
            streamReceive.Close();
            streamReader.Dispose();
            cb.Invoke(result.ToString());
            
        }
        catch (WebException)
        {
            if (cbFail != null)
            {
                cbFail.Invoke();
            }

        }
        finally
        {
            if (reqstream != null) reqstream.Close();
            if (streamReceive != null) streamReceive.Close();
            if (response != null) response.Close();
            if (request != null) request.Abort();
        }


    }

    public static void gamePush(CallBack<string> cb)
    {
        // Posts an empty JSON object. On a WebException the error body, if any, is read, but cb is
        // not run, so a caller only hears about success.
        string url_dev = "https://push.example/server/public/push/data";

        JsonObject json = new JsonObject();
        string args = json.ToString();
        try
        {
            byte[] data = Encoding.UTF8.GetBytes(args);
            request = WebRequest.Create(url_dev) as HttpWebRequest;
            request.Method = "post";
            request.ContentType = "application/json";
            request.KeepAlive = true;
            request.ContentLength = data.Length;
            reqstream = request.GetRequestStream();
            reqstream.Write(data, 0, data.Length);
            reqstream.Close();
            request.Timeout = 90000;
            request.Headers.Set("paramaters", "no-cache");

            response = (HttpWebResponse)request.GetResponse();
            streamReceive = response.GetResponseStream();
            StreamReader streamReader = new StreamReader(streamReceive, Encoding.UTF8);
            string result = streamReader.ReadToEnd();
            streamReceive.Close();
            streamReader.Dispose();
            cb.Invoke(result.ToString());
        }
        catch (WebException e)
        {
            if (e.Response != null)
            {
                using (var stream = new StreamReader(e.Response.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    string responseText = stream.ReadToEnd();
                }
            }
        }
        finally
        {
            if (reqstream != null) reqstream.Close();
            if (streamReceive != null) streamReceive.Close();
            if (response != null) response.Close();
            if (request != null) request.Abort();
        }


    }

    /// <summary>
    /// Hashes the UTF-8 bytes and writes each of the 16 hash bytes as two lowercase hex digits, for
    /// example byte 0x0a becomes "0a". The result is 32 characters.
    /// </summary>
    public static string GetMD5(string msg)
    {
        MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider();
        byte[] data = System.Text.Encoding.UTF8.GetBytes(msg);
        Byte[] hash = md5CryptoServiceProvider.ComputeHash(data, 0, data.Length);
        md5CryptoServiceProvider.Clear();
        string str = "";

        for (int n = 0; n <hash.Length; n++)
        {
            str = str + Convert.ToString(hash[n], 16).PadLeft(2, '0');
        }
        str = str.PadLeft(32, '0');
        return str;
    }

    /// <summary>
    /// The app's writable data folder where downloaded pictures are cached, each under the MD5 of
    /// its URL.
    /// </summary>
    public static string DownloadPngPath
    {
        get { return Application.persistentDataPath + "/DownloadPng/"; }
    }

    /// <summary>
    /// Reads a cached picture into a sprite. A file saved at run time is not among the packed
    /// Resources, so it is read from disk.
    /// </summary>
    public static Sprite LoadCachedSprite(string fileurl)
    {
        // The 2x2 size is only a starting size; LoadImage resizes the texture to the decoded
        // picture.
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(File.ReadAllBytes(fileurl));
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
    }

    public static void uploadInfo()
    {
        JsonObject json = new JsonObject();
        // Reads myPlatformData, which AsMgr.PlatformSDK_CallBack fills from the native reply.
        json.Add("Os", BraleTecDataMgr.myPlatformData.os);
        json.Add("Game", BraleTecDataMgr.myPlatformData.game);
        json.Add("Channel", BraleTecDataMgr.myPlatformData.channel);
        json.Add("Openid", BraleTecUseInfo.myData.openid);
        json.Add("Level", BraleTecBasicData.HighestLevel);

        // The callback does nothing and no cbFail is passed, so neither the reply nor a failure is
        // acted on.
        post("uploadInfo", json.ToString(), (string res) =>
        {
            return;
        });
    }

}
