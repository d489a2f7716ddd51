/*
 * Display of cash-out requirements. Start hides the second and third labels and all three tick
 * images, and UpdataData_Video fills the first label with the current video coins against the
 * number needed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class wallet_ItemHr : MonoBehaviour
{

    public List<Text> lbMissonList;//0提现视频币任务
    public List<Image> ImgMissonList;

    void Start()
    {
        // Both lists need at least three entries, otherwise Start throws.
        lbMissonList[1].gameObject.SetActive(false);
        lbMissonList[2].gameObject.SetActive(false);
        ImgMissonList[0].gameObject.SetActive(false);
        ImgMissonList[1].gameObject.SetActive(false);
        ImgMissonList[2].gameObject.SetActive(false);
    }

    void Update()
    {

    }

    private void OnEnable()
    {
    }

    public void UpdataData_Video(int needVideo)
    {
        lbMissonList[0].text = "-需视频币<color=#EB564F>("+BraleTecCashDictiorData.nowVideoCount+"/"+needVideo+")</color>";
        // The tick shows once nowVideoCount reaches needVideo, e.g. 3 of 3 shows it and 2 of 3
        // hides it.
        ImgMissonList[0].gameObject.SetActive(BraleTecCashDictiorData.nowVideoCount >= needVideo);
    }
}
