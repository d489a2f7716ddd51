/*
 * A window whose BaseUI hooks are all empty, so it shows and hides with no behaviour of its own.
 */
using UnityEngine;

public class UIDemo : BaseUI
{
    protected override void OnShow(object[] param)
    {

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
