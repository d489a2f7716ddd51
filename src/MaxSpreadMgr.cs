/*
 * Drives a banner that cycles through the entries in MyMaxSpread. Init places the first entry's
 * flash image at endPos, and Update then counts down MaxTime seconds. When the countdown ends,
 * MoveImgOnTime loads the current image and slides it in. Three seconds later HideMoveImg slides
 * it out, advances NowIndex with wraparound and restarts the countdown. Init must run after the
 * list is filled; with no entries it deactivates the object and the timer never starts. Images
 * share the MD5-named PNG cache with the other classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using LitJson;
using DG.Tweening;
using UnityEngine.Networking;
public class MaxSpreadMgr : MonoBehaviour
{

    /// <summary>
    /// Index into MyMaxSpread of the entry being shown; starts at 0 and persists across Init calls.
    /// </summary>
    private int NowIndex;
    //顶部
    public Image MoveImg;
    /// <summary>
    /// Countdown in seconds; Update only runs it while it is above 0 and after Init succeeded.
    /// </summary>
    private float waitTime;
    private float MaxTime = 3;
    private Vector3 StartPos = new Vector3(-680, 0, 0);
    private Vector3 endPos = new Vector3(-420, 0, 0);
    // Start is called before the first frame update
    void Start()
    {
       
    }
    public void Init()
    {
        MoveImg.transform.localPosition = StartPos;
        if (MaxSpreadData.MyMaxSpread == null || MaxSpreadData.MyMaxSpread.Count < 1)
        {
            this.gameObject.SetActive(false);
            waitTime = 0;
            return;
        }
        waitTime = MaxTime;
        // The first entry is shown in place at once rather than sliding in.
        MoveImg.transform.localPosition = endPos;
        GetImage(MoveImg, MaxSpreadData.OpenflashURL(MaxSpreadData.MyMaxSpread[NowIndex].id));
        isInit = true;
    }
    private bool isInit;
    // Update is called once per frame
    void Update()
    {

        if (isInit && waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            if (waitTime < 0)
            {
                // Parks the timer at a value that outlasts the 3-second Invoke, so it cannot
                // refire while the image is out; HideMoveImg sets it back to MaxTime.
                waitTime = 99;
                MoveImgOnTime();
            }
        }

    }
    void MoveImgOnTime()
    {
        Debug.Log("MoveImgOnTime_" + NowIndex);
        GetImage(MoveImg, MaxSpreadData.OpenflashURL(MaxSpreadData.MyMaxSpread[NowIndex].id));
        // Starts after 0.1 s, lasts 0.5 s, and moves in local coordinates.
        iTween.MoveTo(MoveImg.gameObject, iTween.Hash("position", endPos, "delay", 0.1f, "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true));

        Invoke("HideMoveImg", 3);
    }
    void HideMoveImg()
    {

        iTween.MoveTo(MoveImg.gameObject, iTween.Hash("position", StartPos, "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true));
        waitTime = MaxTime;


        // Wraps around: with 3 entries the index runs 0, 1, 2, 0.
        NowIndex++;
        if (NowIndex >= MaxSpreadData.MyMaxSpread.Count)
        {
            NowIndex = 0;
        }

    }

    public void OpenContent_url()
    {
        // Opens the current entry; NowIndex advances as the banner slides out, so a click after that
        // opens the next entry.
        MaxSpreadData.OpenURL(MaxSpreadData.MyMaxSpread[NowIndex].id);
    }
    public void OpenMaxSpreadWindow()
    {
        UIMgr.ins.ShowUI(GameUIType.MaxSpread);
    }

    //这个是平常 UI 的 Image
    public void GetImage(Image ImageSprite, string url)
    {
        // An empty URL (unknown id) leaves the current sprite in place.
        if (url == "")
        {
            return;
        }
        string md5url = NetMgr.GetMD5(url);
        string fileurl = NetMgr.DownloadPngPath + md5url + ".png";
        Debug.Log("@@@____" + ImageSprite + "url:" + url);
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
        // On failure the old sprite stays and nothing is written to the cache.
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
