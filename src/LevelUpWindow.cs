using UnityEngine;
using UnityEngine.UI;

public class LevelUpWindow : BaseUI
{
    public Image basicIcon;
    public Text lbBasicLevel;
    public Text lbbtnHpTips;

    public Text lbDividentsNum;
    public Text lbProgressNum;
    public Image DividentsProgressbar;
    public int addHP = 5;

    protected override void OnShow(params object[] param)
    {
        int iconID = BraleTecBasicData.HighestLevel;
        lbBasicLevel.text = "LV." + BraleTecBasicData.HighestLevel;
        // Same GetAddGold value the ad reward later passes to RewardBox, so label and payout
        // match.
        lbbtnHpTips.text = "+" + BraleTecBasicData.GetAddGold(CostType.LevelUp);
        lbDividentsNum.text = "428";
        basicIcon.sprite = Resources.Load("Texture/" + iconID, typeof(Sprite)) as Sprite;
        // Ratio of highest to max level; e.g. 12 of 40 gives 30.00% and fill 0.3. Both are ints,
        // hence the float cast.
        float num = (float)BraleTecBasicData.HighestLevel / BraleTecBasicData.MaxLevel;
        lbProgressNum.text = "分红猫猫进度：" + (num * 100).ToString("0.00") + "%";
        DividentsProgressbar.fillAmount = num;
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

    public void addPlayerHP()
    {
        // Reward window opens and this one hides only after the video completes.
        AsMgr.ins.showVideoAd("升级领取体力", () =>
        {
            UIMgr.ins.ShowUI(GameUIType.RewardBox, BraleTecBasicData.GetAddGold(CostType.LevelUp), CostType.LevelUp);
            Hide();
        });
    }
}
