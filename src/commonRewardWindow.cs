/*
 * Reward popup for cat level-ups. OnShow reads the reward type from param[0] and, for both
 * level-up types, loads the icon for the level in param[1] and sets the texts. Both buttons fire
 * SynthesisAni and close the window for those types. For any other type the buttons do nothing and
 * the window stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class commonRewardWindow : BaseUI
{
    public Text lbTips;
    public Text lbBtn;
    public Image Icon;

    /// <summary>
    /// Kept from OnShow so the button handlers can act on the same parameters.
    /// </summary>
    commonRewardType ShowType;
    object[] _param;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void btnGet()
    {
        if (ShowType == commonRewardType.SyntherisLevelUp)
        {
            // SynthesisAni receives param[2] first and then the level from param[1], which is the
            // reverse of their order in the shown parameters.
            GameEventConter.Instance.ExecuteEvent(GMEventType.SynthesisAni, new object[2] { int.Parse(_param[2].ToString()), int.Parse(_param[1].ToString()) });
            Hide();
        }
        else if (ShowType == commonRewardType.BuildLevelUp)
        {
            GameEventConter.Instance.ExecuteEvent(GMEventType.SynthesisAni, new object[2] { int.Parse(_param[2].ToString()), int.Parse(_param[1].ToString()) });
            Hide();
        }
    }

    public void btnHide()
    {
        if (ShowType == commonRewardType.SyntherisLevelUp)
        {
            GameEventConter.Instance.ExecuteEvent(GMEventType.SynthesisAni, new object[2] { int.Parse(_param[2].ToString()), int.Parse(_param[1].ToString()) });
            Hide();
        }
        else if (ShowType == commonRewardType.BuildLevelUp)
        {
            GameEventConter.Instance.ExecuteEvent(GMEventType.SynthesisAni, new object[2] { int.Parse(_param[2].ToString()), int.Parse(_param[1].ToString()) });
            Hide();
        }
    }
    protected override void OnShow(object[] param)
    {
        this._param = param;

        // param[0] is cast directly, so it must hold a commonRewardType value. Level-up types also
        // need param[1] and param[2] present and parseable as integers.
        ShowType = (commonRewardType)this._param[0];
        if (ShowType == commonRewardType.SyntherisLevelUp || ShowType == commonRewardType.BuildLevelUp)
        {
            int level = int.Parse(_param[1].ToString());
            // The icon is loaded from Resources by level number, for example level 3 loads
            // "Texture/3".
            Icon.sprite = Resources.Load("Texture/" + level, typeof(Sprite)) as Sprite;
            lbTips.text = "猫猫等级+1";
            lbBtn.text = "领取猫猫";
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
