/*
 * Settings panel that binds the music and sound sliders to SoundMgr and shows the player's name,
 * avatar and highest level. When BraleTecDataMgr.isLocal is set, it also lets the highest level be
 * typed in and the map be reset. Every fifth call to SwitchJumpAD flips BraleTecDataMgr.isJumpAD
 * and reports the new state; the call count is cleared when the window hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingWindow : BaseUI
{
    //头像
    public Image Usehead;
    //姓名
    public Text lbName;
    public Text lbLevel;
    //音效按钮
    public SlideBtn SoundBtn;
    //音乐按钮
    public SlideBtn MusicBtn;

    public InputField ChooseInput;

    public Button resetMap;

    public int showLevel;

    /// <summary>
    /// Clamps the typed level into 1..MaxLevel, so 0 becomes 1 and anything at or above MaxLevel
    /// becomes MaxLevel, then stores it as the highest level and refreshes the synthesis map for
    /// it. int.Parse throws on empty or non-numeric text.
    /// </summary>
    public void EndEdit(string value)
    {
        showLevel = int.Parse(value);

        if (showLevel >= BraleTecBasicData.MaxLevel)
        {
            showLevel = BraleTecBasicData.MaxLevel;
        }
        else if (showLevel < 1)
        {
            showLevel = 1;
        }

        BraleTecBasicData.HighestLevel = showLevel;
        SynthesisMgr.ins.UpdateSynthesisMap_allLevel_Item(showLevel);
    }

    protected override void OnShow(object[] param)
    {
        showLevel = BraleTecBasicData.HighestLevel;
        // Removed first, so the listener is added once however often the window shows.
        ChooseInput.onEndEdit.RemoveListener(EndEdit);
        ChooseInput.onEndEdit.AddListener(EndEdit);
        // The level input and the map reset are visible only when BraleTecDataMgr.isLocal is set.
        ChooseInput.gameObject.SetActive(BraleTecDataMgr.isLocal);
        // The label reads HighestLevel directly; showLevel holds the same value at this point.
        lbLevel.text = "" + BraleTecBasicData.HighestLevel;
        resetMap.gameObject.SetActive(BraleTecDataMgr.isLocal);
    }

    public void ResetMap()
    {
        // Raises the same LevelTips_Over event that passLevelTipsWindow.HideAni raises.
        GameEventConter.Instance.ExecuteEvent(GMEventType.LevelTips_Over);
    }

    protected override void OnHide()
    {
        // Taps do not carry over from one opening to the next.
        touchNum = 0;

    }

    protected override void OnInit()
    {
        // Each slider starts from SoundMgr's current flag and writes its changes back through
        // SwitchMusic or SwitchSound.
        MusicBtn.Init(SwitchMusic, SoundMgr.ins.isOpenMusic);
        SoundBtn.Init(SwitchSound, SoundMgr.ins.IsOpenSound);
        // The avatar and name are set at init rather than on each show.
        AsMgr.ins.GetImage(Usehead, BraleTecUseInfo.myData.headImgUrl);
        lbName.text = BraleTecUseInfo.myData.nickName;
    }

    protected override void OnAwake()
    {

    }


    protected override void OnDestroy()
    {

    }


    private void SwitchMusic(bool isOn)
    {
        SoundMgr.ins.isOpenMusic = isOn;
    }

    private void SwitchSound(bool isOn)
    {
        SoundMgr.ins.IsOpenSound = isOn;
    }


    /// <summary>
    /// Counts SwitchJumpAD calls; it is reset to 0 on the fifth call and whenever the window hides.
    /// </summary>
    private int touchNum = 0;
    public void SwitchJumpAD()
    {
        touchNum++;
        UnityEngine.Debug.Log("@@@__SwitchJumpAD___" + touchNum);
        // Only the fifth call toggles isJumpAD and shows a message with the new state; calls one
        // to four only log.
        if (touchNum >= 5)
        {
            touchNum = 0;
            BraleTecDataMgr.isJumpAD = !BraleTecDataMgr.isJumpAD;
            string str = "";
            if (BraleTecDataMgr.isJumpAD)
            {
                str = "跳过广告已启动";
            }
            else
            {
                str = "跳过广告已关闭";
            }
            CanvasNewsMgr.ins.showNews(str);
        }
    }

}
