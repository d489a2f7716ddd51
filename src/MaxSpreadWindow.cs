/*
 * Full-list window that, each time it is shown, matches the children of Contect to MyMaxSpread.
 * Existing rows are reused, rows missing for extra entries are created from a Resources prefab,
 * and leftover rows are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJson;
using LitJson;
using DG.Tweening;


public class MaxSpreadWindow : BaseUI
{
    public Transform Contect;
    void Update()
    {
    }

    protected override void OnShow(object[] param)
    {
        UpdateData();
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
    public void UpdateData()
    {

        int childCount = Contect.childCount;
        var spreadList = MaxSpreadData.MyMaxSpread;
       
        var count = spreadList.Count;
        for (int i = 0; i < count; i++)
        {
            if (i < childCount) //列表可以添加
            {
                // Shown first: a hidden row could not start its image download.
                Contect.GetChild(i).gameObject.SetActive(true);
                Contect.GetChild(i).GetComponent<MaxSpreadItem>().SwitchData(spreadList[i]);
            }
            else //创建添加
            {
                GameObject go = Instantiate(Resources.Load("Prefab/ItemPrefab/MaxSpreadItem"), Vector3.zero, Quaternion.identity) as GameObject;
                // SetParent keeps the world position by default, so local position and scale are
                // reset afterwards.
                go.transform.SetParent(Contect);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                go.GetComponent<MaxSpreadItem>().SwitchData(spreadList[i]);

            }
        }
        // Example: 5 children and 3 entries hide children 3 and 4.
        for (int i = count; i < childCount; i++)
        {
            Contect.GetChild(i).gameObject.SetActive(false);
        }
    }

    


}
