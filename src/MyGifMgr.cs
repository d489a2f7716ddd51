using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// The promotion button's picture. TuiAMgr sets textField to the image URL and calls DownGif, at
/// start and again every 300 s; each finished download replaces the Image's sprite.
/// </summary>
public class MyGifMgr : MonoBehaviour
{
    //图片地址
    public string textField;

    public void DownGif()
    {
        if (string.IsNullOrEmpty(textField))
        {
            return;
        }
        StartCoroutine(DownloadImage(GetComponent<Image>(), textField));
    }

    private IEnumerator DownloadImage(Image ImgGif, string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        www.downloadHandler = downloadTexture;
        yield return www.SendWebRequest();
        // A failed request leaves the previous picture in place.
        if (!(www.isNetworkError || www.isHttpError))
        {
            Texture2D tex = downloadTexture.texture;
            ImgGif.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        }
    }
}
