/*
 * Window shown after a successful withdrawal. Each time it is shown, it asks the ad manager for an
 * interstitial ad with a 0.7 second wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashOutSuccessWindow : BaseUI
{
    protected override void OnShow( object[] param )
    {
        // The ad manager instance is checked first, so the window still opens when no ad manager
        // exists.
        if (AsMgr.ins)
            AsMgr.ins.showInterstitialAdWaitTime("提现成功", 0.7f);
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
