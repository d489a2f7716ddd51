/*
 * Shows the highest level reached and a fixed 0.3 withdrawable amount; its button only closes the
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level_CashOutWindow : BaseUI
{
    public Text lbTitle;
    public Text lbTips;
    protected override void OnShow(params object[] param)
    {
        lbTitle.text = "成功解锁" + BraleTecBasicData.HighestLevel + "级猫猫";
        lbTips.text = "可提现<color=#444444>" + 0.3f + "元</color>";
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

    public void gotoCashoutWindow()
    {
        Hide();
    }

}
