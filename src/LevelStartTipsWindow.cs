/*
 * Level-start banner: OnShow picks the boss or ordinary tips from the current level and shows the
 * level number, and HideAni raises LevelTips_Start with the type it was given before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStartTipsWindow : BaseUI
{
    public GameObject BasicTips;
    public GameObject BossTips;
    public Text LevelTips;

    int type;
    bool isShowTips;

    public void HideAni()
    {
        GameEventConter.Instance.ExecuteEvent(GMEventType.LevelTips_Start, type);
        Hide();
    }

    protected override void OnShow(params object[] param)
    {
        type = int.Parse(param[0].ToString());
        // Every level that is a multiple of BossZone is a boss level; with BossZone 10, level 20
        // shows BossTips and level 21 shows BasicTips.
        isShowTips = (BraleTecLevelData.NowLevel % BraleTecLevelData.BossZone == 0) ? false : true;
        BasicTips.SetActive(isShowTips);
        BossTips.SetActive(!isShowTips);
        LevelTips.text = "" + BraleTecLevelData.NowLevel;
    }

    protected override void OnHide()
    {
        // Boss music starts only once the boss banner closes.
        if (!isShowTips)
        {
            SoundMgr.ins.PlayBossBGM();
        }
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
