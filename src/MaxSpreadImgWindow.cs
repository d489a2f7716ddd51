/*
 * Shows one image whose URL arrives as the first show parameter. GetImage first looks for a PNG
 * cached under the MD5 of the URL and otherwise downloads it, saving the result for next time.
 * Either path ends in ShowImgCb, which reveals the image and scales it to 650 units wide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using DG.Tweening;
using UnityEngine.Networking;
public class MaxSpreadImgWindow : BaseUI
{

    public Image ShowImg;


    // Start is called before the first frame update
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }



    protected override void OnShow(object[] param)
    {
        // Kept hidden until a sprite is set; a failed download leaves it hidden.
        ShowImg.gameObject.SetActive(false);
        var url = param[0].ToString();
        Debug.Log("@???___"+url);

        GetImage(ShowImg, url);
    }
    void ShowImgCb() {
        this.ShowImg.gameObject.SetActive(true);
        this.ShowImg.SetNativeSize();
        // After SetNativeSize the width is the sprite's native width, so a 1300-wide image gets
        // scale 0.5 and a 325-wide one gets 2.
        var _scale = 650 / this.ShowImg.GetComponent<RectTransform>().sizeDelta.x;
        this.ShowImg.transform.localScale = new Vector3(_scale, _scale, 1f);
    }
    public void GetImage(Image ImageSprite, string url)
    {
        if (url == "")
        {
            return;
        }
        string md5url = NetMgr.GetMD5(url);
        // Same MD5-named file scheme as the other classes, so they share one cache.
        string fileurl = NetMgr.DownloadPngPath + md5url + ".png";
        if (File.Exists(fileurl))
        {
            ImageSprite.sprite = NetMgr.LoadCachedSprite(fileurl);
            ShowImgCb();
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
        if (!(www.isNetworkError || www.isHttpError))
        {
            tex = downloadTexture.texture;

            // Pivot (0,0) is the bottom-left corner of the sprite.
            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
            this.ShowImgCb();
            // Saved after display so the next show finds the file and skips the download.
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

        // FileMode.Create overwrites any file already at this path.
        FileStream fs = File.Open(path, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fs);
        bw.Write(bytes);
        fs.Close();
    }
    protected override void OnHide()
    {

    }

    protected override void OnInit()
    {

    }
    protected override void OnAwake()
    {
    }

    protected override void OnDestroy()
    {

    }

}
