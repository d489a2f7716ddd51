/*
 * Cash-out screen that shows the balance, the card rows and a list of users. OnInit fills the user
 * list once and subscribes to wufuUpdate. Each OnShow and each wufuUpdate event then refresh the
 * balance text and every card row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WufuTixianWindow : BaseUI
{
	public Text lbCashNum;

	public List<wufukaItem> wufakaList;

	public Transform Contect;

	public GameObject AskWindow;
	public void CashOut()
	{

		AsMgr.ins.statisticalYMEvents("wufu_tixian_click", "1");

		// The checks run in order, so a zero balance gets its own message before the 10 minimum.
		if (BraleTecWufuData.WufuCash<= 0)
		{
			CanvasNewsMgr.ins.showNews("余额不足，赶紧去收集福卡吧");
			return;
		}
		if (BraleTecWufuData.WufuCash<10)
		{
			CanvasNewsMgr.ins.showNews("需达10元可提现");
			return;
		}

		if (BraleTecWufuData.finishCount()<6)
		{
			CanvasNewsMgr.ins.showNews("集齐五福可提现");
			return;
		}


		// Every check has passed at this point, but only a message is shown.
		CanvasNewsMgr.ins.showNews("提示申请已提交，请等待审核");

	}


	/// <summary>
	/// The params signature lets this method be registered as the wufuUpdate event handler.
	/// </summary>
	private void UpdateAllData(params object[] param)
	{
		lbCashNum.text = "我的余额：" + BraleTecWufuData.WufuCash + "元";
		for (int i = 0; i < wufakaList.Count; i++)
		{
			wufakaList[i].GetComponent<wufukaItem>().UpdateData();
		}
	}

	public void OpenAskWindow(bool isOpen)
	{
		AskWindow.SetActive(isOpen);
	
	}
	protected override void OnShow(object[] param)
	{
		UpdateAllData();
		AskWindow.SetActive(false);
	}

	protected override void OnHide()
	{

	}

	protected override void OnInit()
	{

		// Existing children are reused in order. Extra rows are loaded from the prefab, and
		// surplus children are left as they are.
		int childCount = Contect.childCount;
		List<wufuUser> data = BraleTecWufuUserData.wufuUserList;

		int num = data.Count;
		for (int i = 0; i < num; i++)
		{
			if (i < childCount)
			{
				Contect.GetChild(i).GetComponent<WufuUserItme>().Init(data[i].Url, data[i].name, data[i].num + "元");
				Contect.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				GameObject item = Instantiate(Resources.Load("Prefab/ItemPrefab/WufuUserItme"), Vector3.zero, Quaternion.identity) as GameObject;
				// Sets parent, then local position and scale, so the row sits at the container
				// origin at unit size.
				item.transform.SetParent(Contect);
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				item.GetComponent<WufuUserItme>().Init(data[i].Url, data[i].name, data[i].num + "元");
			}
		}

		// Added in OnInit, so the window subscribes once, not on every show.
		GameEventConter.Instance.AddEvent(GMEventType.wufuUpdate, UpdateAllData);

	}

	protected override void OnAwake()
	{
	}

	protected override void OnDestroy()
	{
	}
}
