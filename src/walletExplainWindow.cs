/*
 * Help text panel that resets its scroll content on show and can switch to the LogOff window.
 */
using UnityEngine;

public class walletExplainWindow : BaseUI
{
    public Transform Contect;

    public void OpenLogOff()
    {
        UIMgr.ins.ShowUI(GameUIType.LogOff);
        Hide();
    }

    protected override void OnShow(object[] param)
    {
        // Moving Contect back to its local origin makes every opening start at the same scroll
        // position.
        Contect.localPosition = Vector3.zero;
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
