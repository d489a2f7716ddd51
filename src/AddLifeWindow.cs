/*
 * Shows how much life was added: OnShow parses param[0] as an int and writes it with a plus sign,
 * so 3 shows "+3".
 */
using UnityEngine;
using UnityEngine.UI;

public class AddLifeWindow : BaseUI
{
    public Text lbTips;

    protected override void OnShow(object[] param = null)
    {
        int addedLife = int.Parse(param[0].ToString());
        lbTips.text = "+" + addedLife;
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
