/*
 * Sends a blocking HTTP POST with a JSON body and hands the UTF-8 response text to a callback. The
 * call holds the caller's thread until the response is read or fails. A WebException calls the
 * failure callback instead, and the finally block closes the streams and response and aborts the
 * request in every case.
 */
using System.Text;
using System.Net;
using System.IO;
using UnityEngine;


public class UrlNetMgr : MonoBehaviour
{
    /// <summary>
    /// Held in static fields shared by all calls; the finally block closes whichever of them is
    /// non-null.
    /// </summary>
    private static HttpWebRequest request;
    private static Stream reqstream;
    private static HttpWebResponse response;
    private static Stream streamReceive;
    /// <summary>
    /// args is sent as the body; the default empty string gives a zero-length body.
    /// </summary>
    public static void post(string url,string args = "",CallBack <string> cb = null,CallBack cbFail = null) {
        try
        {
            byte[] bs = Encoding.UTF8.GetBytes(args);
            request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "post";
            request.ContentType = "application/json";
            request.KeepAlive = true;
            request.ContentLength = bs.Length;
            reqstream = request.GetRequestStream();
            reqstream.Write(bs, 0, bs.Length);
            reqstream.Close();
            // Timeout is in milliseconds, so the response wait is limited to 90 seconds.
            request.Timeout = 90000;
            request.Headers.Set("paramaters", "no-cache");
            response = (HttpWebResponse)request.GetResponse();
            streamReceive = response.GetResponseStream();
            StreamReader streamReader = new StreamReader(streamReceive, Encoding.UTF8);
            string strResult = streamReader.ReadToEnd();
            streamReceive.Close();
            streamReader.Dispose();
            if (cb != null) {
                cb.Invoke(strResult.ToString());
            }
        } catch (WebException)
        {

            if (cbFail != null) {
                cbFail.Invoke();
            }
        }
        finally
        {
            if (!object.ReferenceEquals(reqstream, null))
            {
                reqstream.Close();
            }
            if (!object.ReferenceEquals(streamReceive, null))
            {
                streamReceive.Close();
            }
            if (!object.ReferenceEquals(response, null))
            {
                response.Close();
            }
            if (!object.ReferenceEquals(request, null))
            {
                request.Abort();
            }
        }
    }
}
