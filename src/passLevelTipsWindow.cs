/*
 * Level-clear tip. OnShow plays a boss or a normal win sound depending on param[0], and HideAni
 * restarts the music, raises LevelTips_Over and closes the window.
 */
using UnityEngine;

public class passLevelTipsWindow : BaseUI
{
    /// <summary>
    /// Parsed from param[0]'s text; any value other than 0 plays the normal win sound.
    /// </summary>
    private int type; // 0-boss 1-other

    public void HideAni()
    {
        SoundMgr.ins.PlayBGM();
        // Raised before Hide, so listeners run while this window is still active.
        GameEventConter.Instance.ExecuteEvent(GMEventType.LevelTips_Over);
        Hide();
    }

    protected override void OnShow(object[] param)
    {
        type = int.Parse(param[0].ToString());

        if (type == 0)
        {
            SoundMgr.ins.PlaySound("boss_win");
        }
        else
        {
            SoundMgr.ins.PlaySound("win");
        }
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
