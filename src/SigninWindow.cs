/*
 * Sign-in panel that refreshes every signinItem child on show and after each sign-in attempt.
 * btnSignin asks BraleTecSigninData for the current state: 0 opens the GetCost window with today's
 * reward and closes this panel, while 1 and 2 only show a message.
 */
using UnityEngine;

public class SigninWindow : BaseUI
{
    public Transform SigninItemBox;

    private void Update()
    {

    }

    private void UpdateAllItem()
    {
        // Every child of SigninItemBox must carry a signinItem, otherwise GetComponent returns
        // null and UpdateData throws.
        foreach (Transform item in SigninItemBox)
        {
            item.GetComponent<signinItem>().UpdateData();
        }
    }

    public void btnSignin()
    {
        // Any value other than 0, 1 or 2 leads only to the refresh below.
        int type = BraleTecSigninData.GetSigninType();
        switch (type)
        {
            case 0:
                UIMgr.ins.ShowUI(GameUIType.GetCost, new object[] { BraleTecSigninData.TodayRewardNum, CostType.signin });
                Hide();
                break;
            case 1:
                CanvasNewsMgr.ins.showNews("今日已签到");
                break;
            case 2:
                CanvasNewsMgr.ins.showNews("已经获得所有签到奖励");
                break;
        }

        UpdateAllItem();
    }

    protected override void OnShow(object[] param)
    {
        UpdateAllItem();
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
