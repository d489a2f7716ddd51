/*
 * Declares a UI window deriving from BaseUI whose show, hide, init, awake and destroy hooks are
 * all left empty.
 */
using UnityEngine.UI;
using UnityEngine;
using SimpleJson;
using LitJson;
//活动页面的图片展示界面




public class FLHDImgWindow : BaseUI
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
