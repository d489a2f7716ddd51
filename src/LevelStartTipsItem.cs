/*
 * Handles events at the end of the level-start animation and plays the boss warning sound.
 */
using UnityEngine;

public class LevelStartTipsItem : MonoBehaviour
{
    public LevelStartTipsWindow UIParent;

    public void AniEnd()
    {
        UIParent.HideAni();

        //启动新手屏蔽
        if (!UIMgr.ins.IsAnyUIShown())
        {
            if (BraleTecBasicData.PlayerGuide == 2)
            {
                NewplayerMaskMgr._Ins.nextNewPlayerGuider(true);
            }
            else
            {
                if (BraleTecBasicData.PlayerGuide < 999)
                {
                    BraleTecBasicData.PlayerGuide = 999;
                }
            }
        }
    }

    public void playBossSound()
    {
        SoundMgr.ins.PlaySound("boss_warning");
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
