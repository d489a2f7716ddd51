/*
 * One user row: Init loads the avatar from a url through AsMgr and sets the name and amount text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WufuUserItme : MonoBehaviour
{
	public Image HearIcon;
	public Text lbName;
	public Text lbCashNum;



	void Start()
	{

	}

	void Update()
	{

	}

	public void Init(string url, string _Name, string CashNum)
	{

		AsMgr.ins.GetImage(HearIcon, url);
		lbName.text = _Name;
		lbCashNum.text = CashNum;

	}



}
