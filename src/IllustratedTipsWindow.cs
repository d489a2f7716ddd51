/*
 * Pop-up that points the player to the boss collection. It shows the current boss image and the
 * unclaimed cash total and blinks its stars. It then either opens the Illustrated window with
 * argument 1 or closes while raising ShowRedPack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IllustratedTipsWindow : BaseUI
{
    // 展示布局
    public Image ImgBoss;
    public Text cashNum;
    public List<GameObject> StarList = new List<GameObject>();

    protected override void OnShow(params object[] param)
    {
        // The boss index is the level divided by the boss interval, rounded down; level 25 with
        // BossZone 10 loads BossPng/2.
        int bossID = Mathf.FloorToInt(BraleTecLevelData.NowLevel / BraleTecLevelData.BossZone);
        ImgBoss.sprite = Resources.Load("BossPng/" + bossID, typeof(Sprite)) as Sprite;
        cashNum.text = "有<color=#B7E936>" + BraleTecIllustratedData.allLock_CashNum() + "</color>元未领取";
    }

    public void OpenIllustratedWindow()
    {
        // Argument 1 tells IllustratedWindow it was opened from here, so its own close raises
        // ShowRedPack.
        UIMgr.ins.ShowUI(GameUIType.Illustrated, 1);
        Hide();
    }

    public void btnHide()
    {
        GameEventConter.Instance.ExecuteEvent(GMEventType.ShowRedPack);
        Hide();
    }

    protected override void OnHide()
    {

    }

    protected override void OnInit()
    {
        for (int i = 0; i < StarList.Count; i++)
        {
            // Each star fades its alpha to 0 and back forever. Star i starts after i*0.1 s and
            // takes 0.5 + i*0.1 s, so star 2 waits 0.2 s and fades over 0.7 s, keeping the stars
            // out of step.
            iTween.ColorTo(StarList[i], iTween.Hash("a", 0, "time", 0.5f + i * 0.1f, "delay", i * 0.1f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        }
    }

    protected override void OnAwake()
    {

    }

    protected override void OnDestroy()
    {

    }
}
