/*
 * Task list that reuses the children of Contect as rows for BraleTecMissonData.MissonList. It
 * instantiates a missonItem prefab for each entry beyond the existing rows and hides any leftover
 * rows. Hiding the window raises UpdateBottomBox so other views can refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class missonWindow : BaseUI
{
    public Transform Contect;

    protected override void OnShow(object[] param)
    {
        UpdateData();
    }

    protected override void OnHide()
    {
        GameEventConter.Instance.ExecuteEvent(GMEventType.UpdateBottomBox);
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
        // Counted before the loop, so rows created below are not counted again. E.g. with 3 rows
        // and 5 missions, rows 0-2 are reused and 2 are created; with 5 rows and 3 missions, rows
        // 3 and 4 are hidden.
        int childCount = Contect.childCount;
        var list = BraleTecMissonData.MissonList;
        int num = list.Count;
        for (int i = 0; i < num; i++)
        {
            if (i < childCount)
            {
                Contect.GetChild(i).GetComponent<missonItem>().SwitchData(list[i]);
                Contect.GetChild(i).gameObject.SetActive(true);
                continue;
            }

            // New rows are not activated here; they keep the prefab's own active state.
            var item = Instantiate(Resources.Load("Prefab/ItemPrefab/missonItem"), Vector3.zero, Quaternion.identity) as GameObject;
            item.transform.SetParent(Contect);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.GetComponent<missonItem>().SwitchData(list[i]);
        }

        for (int i = num; i < childCount; i++)
        {
            Contect.GetChild(i).gameObject.SetActive(false);
        }
    }
}
