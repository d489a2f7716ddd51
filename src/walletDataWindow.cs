/*
 * Wallet history list, rebuilt on each show from braleTecWalletData.myWalletList with the same row
 * reuse as missonWindow. Existing children of Contect are filled and shown, extra entries get a
 * new walletDataItem prefab, and leftover rows are hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class walletDataWindow : BaseUI
{
    public Transform Contect;

    public void UpdateData()
    {
        int childCount = Contect.childCount;
        // Rows follow list order; e.g. with 4 existing rows and 2 entries, rows 2 and 3 are hidden
        // but kept for later use.
        List<walletData> data= braleTecWalletData.myWalletList();
        int num = data.Count;
        for (int i = 0; i < num; i++)
        {
            if (i < childCount)
            {
                Contect.GetChild(i).GetComponent<walletDataItem>().setWalletData(data[i]);
                Contect.GetChild(i).gameObject.SetActive(true);
                continue;
            }

            var obj = Instantiate(Resources.Load("Prefab/ItemPrefab/walletDataItem"), Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.SetParent(Contect);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<walletDataItem>().setWalletData(data[i]);
        }

        for (int i = num; i < childCount; i++)
        {
            Contect.GetChild(i).gameObject.SetActive(false);
        }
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
}
