/*
 * A list row that shows one entry's long image and, when clicked, opens that entry through
 * MaxSpreadData.OpenURL using the id it stored. Images come from the MD5-named PNG cache when
 * present; otherwise they are downloaded, shown and saved there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using LitJson;
using UnityEngine.Networking;
public class MaxSpreadItem : MonoBehaviour
{
    public int id;
    //上滚活动页图片
    public Image ItemBG;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// With an empty long_img_url the previous sprite stays, yet the id still changes to the new
    /// entry.
    /// </summary>
    public void SwitchData(MaxSpread_BasicData data)
    {
        GetImage(ItemBG, data.long_img_url);
        id = data.id;
    }
    public void OpenUrl() {
        MaxSpreadData.OpenURL(id);
    }

    //这个是平常 UI 的 Image
    public void GetImage(Image ImageSprite, string url)
    {
        if (url == "")
        {
            return;
        }
        string md5url = NetMgr.GetMD5(url);
        string fileurl = NetMgr.DownloadPngPath + md5url + ".png";
        Debug.Log("@@@____" + ImageSprite + "url:" + url);
        // Cache hit loads at once; a miss starts a coroutine, which needs this GameObject active.
        if (File.Exists(fileurl))
        {
            ImageSprite.sprite = NetMgr.LoadCachedSprite(fileurl);
        }
        else
        {
            StartCoroutine(DownloadImage(ImageSprite, url));
        }
    }

    private IEnumerator DownloadImage(Image image, string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        www.downloadHandler = downloadTexture;
        yield return www.SendWebRequest();
        Texture2D tex = null;
        // On a network or HTTP error the sprite is left unchanged and nothing is cached.
        if (!(www.isNetworkError || www.isHttpError))
        {
            tex = downloadTexture.texture;

            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
            SaveTextureToFile(tex, NetMgr.GetMD5(url) + ".png");
        }
        www.Dispose();
    }
    private void SaveTextureToFile(Texture2D texture, string fileName)
    {
        byte[] bytes = texture.EncodeToPNG();
        string dir = NetMgr.DownloadPngPath;
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        string path = dir + fileName;//图片的存储路径  

        FileStream fs = File.Open(path, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fs);
        bw.Write(bytes);
        fs.Close();
    }
}
