/*
 * Top HUD bar that repositions itself for tall screen ratios and shows the player's head image and
 * gold. Every frame it switches between the normal level bar and the boss bar based on
 * BraleTecLevelData. During a boss stage, while no UI is open, it also runs the boss countdown by
 * subtracting frame time and calls MapMgr.ins.LevelUp_Fail when the timer runs out. On enable it
 * loads offline data and, half a second later, may open the offline window.
 */
using DragonBones;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TopBoxMgr : MonoBehaviour
{
    public Image ImgHead;               //玩家头像
    public Text lbPlayGold;             //玩家金币数
    public Text lbNowLevel;             //当前等级
    public Text lbNextLevel;			//下一级

    public GameObject BasicLevelTips;		//常规等级栏
    public GameObject BossLevelTips;        //boss等级栏

    public Image LevelProgressBar;          //当前等级进度条
    public Text LevelProgressBarNum;        //当前等级进度条数值

    public Image BossProgressBar;           //boss进度条
    public Transform BossProgressBar_HengTiao;

    public CountDownItem LevelBossCountDownTips;    //Boss倒计时

    public UnityArmatureComponent ShouJiWufu;       //手机五福

    void Awake()
    {
    }

    void Start()
    {
        Vector3 newPos = transform.GetComponent<RectTransform>().anchoredPosition;
        // Height over width is rounded to two decimals. A 1080x1920 screen gives 1.78 and moves
        // the bar to -120, a taller one like 1080x2340 (2.17) moves it to -200, and other ratios
        // keep the prefab position.
        float scale = (float)Screen.height / Screen.width;
        scale = (float)Math.Round(scale, 2);
        if (scale == 1.60f)
        {
            newPos.y = -120;
        }
        else if (scale == 1.78f)
        {
            newPos.y = -120;
        }
        else if (scale > 1.78f)
        {
            newPos.y = -200f;
        }
        transform.GetComponent<RectTransform>().anchoredPosition = newPos;
        //设置头像
        SetUserInfo();
        if (ShouJiWufu != null)
        {
            ShouJiWufu.gameObject.SetActive(false);
        }
        // A ShowJiWufu event from then on plays the ShouJiWufu animation.
        GameEventConter.Instance.AddEvent(GMEventType.ShowJiWufu, ShowShoujiWufu);
        transform.Find("localTips").gameObject.SetActive(BraleTecDataMgr.isLocal);
        // At guide step 1, opens the GetCost window with 2000 and the NewPlayer type.
        if (BraleTecBasicData.PlayerGuide == 1)
        {
            object[] args = new object[2];
            args[0] = 2000;
            args[1] = CostType.NewPlayer;
            UIMgr.ins.ShowUI(GameUIType.GetCost, args);
        }

    }

    void OnEnable()
    {
        BraleTecOfflineData.loading_UserData();
        // Invoke looks the method up by its name string, so renaming gotoOffLineWindow stops this
        // call without any compile error.
        Invoke("gotoOffLineWindow", 0.5f);
    }

	/// <summary>
	/// 设置玩家信息
	/// </summary>
	public void SetUserInfo()
	{
		if (BraleTecUseInfo.myData.headImgUrl != "")
		{
			AsMgr.ins.GetImage(ImgHead, BraleTecUseInfo.myData.headImgUrl);
		}
	}

	/// <summary>
	/// 每帧更新
	/// </summary>
	void Update()
    {
        lbPlayGold.text = BraleTecBasicData.PlayerGold.ToString() ?? "";
        LevelData();
    }
    #region 等级相关

    /// <summary>
    /// 关卡信息及更新
    /// </summary>
    void LevelData()
    {
        // Outside tips time exactly one bar is active: a CountDownTime below 0 means a normal
        // level, and 0 or above means a boss. During tips time both bars are hidden.
        BasicLevelTips.SetActive(!BraleTecLevelData.IsTipsTime && BraleTecLevelData.CountDownTime < 0);
        BossLevelTips.SetActive(!BraleTecLevelData.IsTipsTime && BraleTecLevelData.CountDownTime >= 0);

        if (BraleTecLevelData.IsTipsTime)
        {
            return;
        }
        if (BasicLevelTips.activeSelf)
        {
            lbNowLevel.text = "Lv." + BraleTecLevelData.NowLevel;
            lbNextLevel.text = "Lv." + (BraleTecLevelData.NowLevel + 1);
            LevelProgressBar.fillAmount = BraleTecLevelData.LevelProgress;
            // A LevelProgress of 0.4567 is shown as "45.67%".
            LevelProgressBarNum.text = String.Format("{0}%", (BraleTecLevelData.LevelProgress * 100).ToString("0.00"));
        }
        else
        {
            BossProgressBar.fillAmount = 1 - BraleTecLevelData.LevelProgress;
            // The marker moves from x = 175 at progress 0 to -179 at progress 1, tracking the bar
            // as it empties.
            BossProgressBar_HengTiao.transform.localPosition = new Vector3(175 - (354 * BraleTecLevelData.LevelProgress), 0, 0);
        }


        if (!BraleTecDataMgr.isShowUI && !BraleTecLevelData.IsTipsTime)
        {
            // Only a positive timer counts down. The frame it reaches 0 or below, LevelUp_Fail is
            // called, and since the timer is then no longer positive it is not called again until
            // the timer is reset.
            if (BraleTecLevelData.CountDownTime > 0)
            {
                BraleTecLevelData.CountDownTime -= Time.deltaTime;
                if (BraleTecLevelData.CountDownTime <= 0)
                {
                    MapMgr.ins.LevelUp_Fail();
                }
            }
        }

        if (BossLevelTips.activeSelf)
        {
            LevelBossCountDownTips.ShowTime(BraleTecLevelData.CountDownTime);
        }
    }

    /// <summary>
    /// 离线金币
    /// </summary>
    void gotoOffLineWindow()
    {
        // The offline window waits until PlayerGuide is past 3.
        if (BraleTecOfflineData.isShowWindow() && BraleTecBasicData.PlayerGuide > 3)
        {
            //离线窗口
            UIMgr.ins.ShowUI(GameUIType.OffLine);
        }
    }
    #endregion

    #region 测试代码
    /// <summary>
    /// 清除玩家数据
    /// </summary>
    public void ClearAllPlayer()
    {
        //清除玩家数据
        PlayerPrefs.DeleteAll();
        // Every PlayerPrefs key is gone at this point, but the static in-memory data keeps its
        // values until it is loaded again.
        Debug.Log("<!------清除用户数据------->");
    }
    #endregion


    /// <summary>
    /// 体现按钮
    /// </summary>
	public void OpenCastOutWindow()
	{
		AsMgr.ins.statisticalYMEvents("tixian_click", "1");
		UIMgr.ins.ShowUI(GameUIType.CashOut);
		// Closes the new-player mask only if one exists.
		if (NewplayerMaskMgr._Ins)
		{
			NewplayerMaskMgr._Ins.closeMask();
		}
		AsMgr.ins.statisticalYMEvents("mian_click", "提现");
	}

    /// <summary>
    /// 分红按钮
    /// </summary>
    public void OpenDividentsWindow()
    {
        UIMgr.ins.ShowUI(GameUIType.Dividents);
    }

    /// <summary>
    /// 设置按钮
    /// </summary>
    public void OpenSettingsWindow()
    {
        UIMgr.ins.ShowUI(GameUIType.Setting);
        AsMgr.ins.statisticalYMEvents("mian_click", "设置");
    }

    public void OpenWufuWindow()
    {
        AsMgr.ins.statisticalYMEvents("wufu_mian_click", "1");
        UIMgr.ins.ShowUI(GameUIType.WufuTixian);
    }

    public void ShowShoujiWufu(object[] args = null)
    {
        if (ShouJiWufu != null)
        {
            ShouJiWufu.gameObject.SetActive(true);
            ShouJiWufu.animation.Play("newAnimation", 1);
        }
    }
}
