/*
 * Card row on the cash-out screen. UpdateData picks one of three states from BraleTecWufuData:
 * finished, claimable or in progress with a bar. GetWufuReward marks the card done, adds its cash
 * and raises wufuUpdate so every row refreshes.
 */
using UnityEngine;
using UnityEngine.UI;

public class wufukaItem : MonoBehaviour
{
	public string ItemName;
	public float cashNum;
	public Text lbCashNum;
	public GameObject Progress;
	public Image Imgbar;
	public Text lbBarNum;

	public GameObject btnGet;
	public GameObject btnFinish;
	public void Init(int id)
	{
		lbCashNum.text = cashNum + "元";
		UpdateData(true);
	}

	public void UpdateData(bool isInit = false)
	{
		lbCashNum.text = cashNum + "元";
		// A card that islock reports shows only the finish button.
		if (BraleTecWufuData.islock(ItemName))
		{
			btnFinish.SetActive(true);
			btnGet.SetActive(false);
			Progress.SetActive(false);
		}
		else
		{
			btnFinish.SetActive(false);
			float curbar;
			// The combined card counts finished cards out of 5, not fragments.
			if (ItemName == "集五福")
			{
				curbar = BraleTecWufuData.finishCount();
				if (curbar >= 5)
				{
					btnGet.SetActive(true);
					Progress.SetActive(false);
				}
				else
				{
					Progress.SetActive(true);
					btnGet.SetActive(false);
					// With 3 finished the label reads 3/5 and the bar fills 0.6.
					float bar = curbar / 5f;
					lbBarNum.text = curbar + "/" + 5;
					Imgbar.fillAmount = bar;

				}
			}
			else
			{
				if (BraleTecWufuData.IsMaxFragment(ItemName))
				{
					btnGet.SetActive(true);
					Progress.SetActive(false);

				}
				else
				{
					Progress.SetActive(true);
					btnGet.SetActive(false);
					// With 4 of 10 fragments the bar fills 0.4 and the label reads 4/10.
					float bar = BraleTecWufuData.GetWufuNowNum(ItemName) * 1f / BraleTecWufuData.MaxFragmentNum;
					lbBarNum.text = BraleTecWufuData.GetWufuNowNum(ItemName) + "/" + BraleTecWufuData.MaxFragmentNum;
					Imgbar.fillAmount = bar;
				}
			}

		}
	}

	public void GetWufuReward()
	{
		// Marks the card finished first, so the UpdateData below shows the finished state.
		BraleTecWufuData.finishAllWufu(ItemName);
		BraleTecWufuData.WufuCash += cashNum;
		CanvasNewsMgr.ins.showNews("领取成功");
		AsMgr.ins.statisticalYMEvents("wufu_tixian_click", ItemName);
		UpdateData();
		GameEventConter.Instance.ExecuteEvent(GMEventType.wufuUpdate);

	}
}
