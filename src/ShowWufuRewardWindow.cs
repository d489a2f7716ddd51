/*
 * Guards the reward window. OpenGetWufu logs a click and stops if the daily limit is reached.
 * Otherwise it plays a video ad and, on completion, opens GetWufuReward with the params this
 * window got, then hides.
 */
using UnityEngine;

public class ShowWufuRewardWindow : BaseUI
{
	/// <summary>
	/// Kept from OnShow so the item id can be passed on.
	/// </summary>
	private object[] args;
	public void OpenGetWufu()
	{
		AsMgr.ins.statisticalYMEvents("wufu_qipan_get", "1");
		if (!BraleTecWufuData.CanGetWufu())
		{
			CanvasNewsMgr.ins.showNews("今日领取已达上限");
			return ;
		}

		AsMgr.ins.isAddVideoCoin = false;
		AsMgr.ins.showVideoAd("五福", delegate ()
		{
			AsMgr.ins.statisticalYMEvents("wufu_qipan_success", "1");
			UIMgr.ins.ShowUI(GameUIType.GetWufuReward, args);
			AsMgr.ins.showInterstitialAdWaitTime("获得五福", 0.7f);
			Hide();
		}, null);
	
	}
	protected override void OnShow(object[] param)
	{
		args = param;
	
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
