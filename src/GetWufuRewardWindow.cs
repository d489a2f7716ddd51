/*
 * Shows the reward that was won and animates it into the collection. OnShow removes the item whose
 * id is in param[0], gets the won key from BraleTecWufuData, picks the matching sprites and stores
 * the progress ratio before and after AddWufuka. ShowAni_Action1 then swaps to the GetAni view and
 * tweens the bar between the two stored ratios through MoveButton. After 1.5 seconds ShowAni
 * shrinks GetAni and flies it to the BtnWufu object, and AniEnd raises ShowJiWufu and hides the
 * window. OnShow must run before ShowAni_Action1, because the two ratios are only set there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GetWufuRewardWindow : BaseUI
{
	public GameObject Basic;
	public GameObject GetAni;


	public Image wufuicon;
	public Image wufuicon_GetAni;
	public List<Sprite> WufuIcon = new List<Sprite>();
	public List<Sprite> WufuGetIcon = new List<Sprite>();


	public Image Imgbar;
	public Text lbBarNum;

	/// <summary>
	/// Fill ratios from 0 to 1, set in OnShow and read by ShowAni_Action1.
	/// </summary>
	float oldfillAmount;
	float newfillAmount;
	public void OpenWufuTixian()
	{
		UIMgr.ins.ShowUI(GameUIType.WufuTixian, null);
	}

	protected override void OnShow(object[] param)
	{
		// param[0] may be any object whose ToString is an integer id.
		int ItemId = int.Parse(param[0].ToString());
		SynthesisMgr.ins.DelItem(ItemId);

		string item = BraleTecWufuData.GetRewardKey();
		// Each of the five keys selects the same index in both sprite lists, 0 to 4.
		switch (item)
		{
			case "爱国":
				wufuicon.sprite = WufuIcon[0];
				wufuicon_GetAni.sprite = WufuGetIcon[0];
				break;
			case "富强":
				wufuicon.sprite = WufuIcon[1];
				wufuicon_GetAni.sprite = WufuGetIcon[1];
				break;
			case "和谐":
				wufuicon.sprite = WufuIcon[2];
				wufuicon_GetAni.sprite = WufuGetIcon[2];
				break;
			case "敬业":
				wufuicon.sprite = WufuIcon[3];
				wufuicon_GetAni.sprite = WufuGetIcon[3];
				break;
			case "友善":
				wufuicon.sprite = WufuIcon[4];
				wufuicon_GetAni.sprite = WufuGetIcon[4];
				break;
			// An unknown key leaves both sprites as they were on the last show.
			default:
				break;
		}

		// The 1f turns the count into a float before dividing, so with MaxFragmentNum 10 and 3
		// owned this gives 0.3 and not 0; after AddWufuka it gives 0.4.
		oldfillAmount = BraleTecWufuData.GetWufuNowNum(item) * 1f / BraleTecWufuData.MaxFragmentNum;
		BraleTecWufuData.AddWufuka(item);
		newfillAmount = BraleTecWufuData.GetWufuNowNum(item) * 1f / BraleTecWufuData.MaxFragmentNum;


		Basic.SetActive(true);
		GetAni.SetActive(false);
		// Resets the start pose, since ShowAni leaves GetAni shrunk and moved.
		GetAni.transform.localScale = Vector3.one*1.5f;
		GetAni.transform.localPosition = new Vector3(0f, 350, 0f);


	}

	public void ShowAni_Action1()
	{
		Basic.SetActive(false);

		GetAni.SetActive(true);
		GetAni.transform.Find("Line").gameObject.SetActive(true);


		Imgbar.fillAmount = oldfillAmount;
		lbBarNum.text = Mathf.FloorToInt(oldfillAmount * BraleTecWufuData.MaxFragmentNum) + "/" + BraleTecWufuData.MaxFragmentNum;
		// iTween calls MoveButton by name with each tweened value, so that method must keep its
		// name and its float parameter.
		iTween.ValueTo(gameObject,
								 iTween.Hash("from", oldfillAmount,
											 "to", newfillAmount,
											 "onupdate", "MoveButton",
											 "easetype", iTween.EaseType.easeOutQuart));
		// Fixed delay that starts the flight whatever the length of the bar tween.
		Invoke("ShowAni", 1.5f);


	}

	/// <summary>
	/// Also pins GetAni to its start pose on every tween step.
	/// </summary>
	private void MoveButton(float fillAmount)
	{
		GetAni.transform.localScale = Vector3.one * 1.5f;
		GetAni.transform.localPosition = new Vector3(0f, 350, 0f);
		Imgbar.fillAmount = fillAmount;
		lbBarNum.text = Mathf.FloorToInt(fillAmount * BraleTecWufuData.MaxFragmentNum) + "/" + BraleTecWufuData.MaxFragmentNum;

	}

	private void ShowAni()
	{

		GetAni.transform.Find("Line").gameObject.SetActive(false);
		// Needs an active object named BtnWufu in the scene, or Find returns null.
		Vector3 TargetPos = GameObject.Find("BtnWufu").transform.position;
		float timemove = 0.5f;
		iTween.ScaleTo(GetAni, iTween.Hash("scale", Vector3.one * 0.3f, "time", timemove, "easetype", iTween.EaseType.easeOutQuart));
		iTween.MoveTo(GetAni, iTween.Hash("position", TargetPos, "time", timemove, "easetype", iTween.EaseType.easeOutQuart));
		// Matches the 0.5 second tweens, so the window hides once the flight ends.
		Invoke("AniEnd", timemove);
	}
	private void AniEnd()
	{

		GameEventConter.Instance.ExecuteEvent(GMEventType.ShowJiWufu);
		CancelInvoke("ShowAni");
		Hide();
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
