/*
 * Defeat banner: plays the boss_lose sound on show and, when dismissed, restores the normal music
 * and raises LevelTips_Over.
 */
using UnityEngine;
using UnityEngine.UI;

public class lostLevelTipsWindow : BaseUI
{
    public void HideAni()
    {
        SoundMgr.ins.PlayBGM();
        GameEventConter.Instance.ExecuteEvent(GMEventType.LevelTips_Over);
        Hide();

    }
    protected override void OnShow(params object[] param)
    {
        SoundMgr.ins.PlaySound("boss_lose");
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
