/*
 * Dividend window that refreshes a list of CashOutItem rows under Contect every time it is shown.
 * switchData reuses existing children up to the wanted row count, instantiates the WalletDataItem
 * prefab for missing rows, and hides any children beyond that count.
 */
using UnityEngine;
using UnityEngine.UI;

public class DividentsWindow : BaseUI
{
    public Text lbVideoTimes;
    public Text lbDividentsNum;
    public Image progressBar;
    public Text progressBarNum;
    public Transform Contect;

    protected override void OnShow(object[] param)
    {
        switchData();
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

    void switchData()
    {
        // The child count is read before any prefab is added, so new rows are not hidden by the
        // second loop.
        int count = Contect.childCount;
        int divident = 0;
        for (int i = 0; i < divident; i++)
        {
            if (i < count)
            {
                Contect.GetChild(i).GetComponent<CashOutItem>().SwitchData();
                Contect.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                // New rows load from Resources, are parented to Contect, and get their position
                // and scale reset so the layout is unaffected by where they were instantiated.
                GameObject obj = Object.Instantiate(Resources.Load("Prefabs/WalletDataItem"), Vector3.zero, Quaternion.identity) as GameObject;
                obj.transform.SetParent(Contect);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.GetComponent<CashOutItem>().SwitchData();
            }
        }
        // Children from the wanted count onward are deactivated rather than destroyed, so later
        // refreshes can reuse them.
        for (int i = divident; i < count; i++)
        {
            Contect.GetChild(i).gameObject.SetActive(false);
        }
    }
    public void WatchVideo()
    {

    }

    public void CashOut()
    {

    }

    public void openNameList()
    {

    }
}
