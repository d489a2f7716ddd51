/*
 * Generic tip popup that shows the text of the first parameter it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class commonTipsWindow : BaseUI
{
    public Text lbTips;
    protected override void OnShow(object[] param)
    {
        // Requires at least one non-null parameter. Any object works, since its ToString result is
        // shown.
        lbTips.text = param[0].ToString();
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
