/*
 * Drives the buy-ball button. Each frame it shows the current gold cost and switches between the
 * level/icon display and the ad button, depending on whether the player's gold covers that cost.
 * Start and each successful purchase call ChangeBtnData, which picks a random level near the
 * highest level reached and has BraleTecBasicData recompute NeedGold for it. BuyItemBall either
 * spends gold through SynthesisMgr.addNewBall or, when gold is short, offers a video whose
 * callback opens a reward box.
 */
using UnityEngine;
using UnityEngine.UI;
public class BuyItem : MonoBehaviour
{
    public Text LbPlayerHP;
    public Text LbBuyLevel;
    public Image playerHP_Progress;
    public Image BallIcon;

    public GameObject LevelBG;
    public GameObject AdButton;
    public float waitTime = BraleTecBasicData.MaxAddHPTime; //购买道具间隔时间 秒

    int buyLevel = 1;

    // Start is called before the first frame update
    void Start()
    {
        ChangeBtnData();
    }
    // Update is called once per frame
    void Update()
    {
        ChangeHp();
        // LevelBG and BallIcon show when gold covers NeedGold and AdButton shows otherwise, so
        // only one path is visible at a time.
        LevelBG.SetActive(BraleTecBasicData.PlayerGold >= BraleTecBasicData.NeedGold);
        AdButton.SetActive(BraleTecBasicData.PlayerGold < BraleTecBasicData.NeedGold);
        BallIcon.gameObject.SetActive(BraleTecBasicData.PlayerGold >= BraleTecBasicData.NeedGold);
    }
    
    /// <summary>
    /// 购买新球
    /// </summary>
    public void BuyItemBall()
    {
        if (BraleTecBasicData.PlayerGold >= BraleTecBasicData.NeedGold)
        {
            // The cost is charged only if addNewBall returns true; otherwise a freshly constructed
            // NumberClass is subtracted, and the numBase check below treats zero as the failure
            // case.
            NumberClass needGold = SynthesisMgr.ins.addNewBall(buyLevel) ? BraleTecBasicData.NeedGold : new NumberClass();
            BraleTecBasicData.PlayerGold -= needGold;
            // On failure a tips popup shows the message and returns, so the level and price are
            // not rerolled.
            if (needGold.numBase == 0)
            {
                object[] args_right = new object[1];
                
                args_right[0] = "空位不足";
                UIMgr.ins.ShowUI(GameUIType.commonTips, args_right);
                return;
            }
            // A new level and price are rolled only after a successful purchase.
            ChangeBtnData();
        }
        else
        {
            // The video offer needs a positive remaining count and an ad manager instance; the
            // count is decremented inside the callback passed to showVideoAd.
            if (BraleTecGetCostData.ADDHP_VideoTime>0 && AsMgr.ins)
            {
                AsMgr.ins.showVideoAd("增加体力", () =>
                {
                    BraleTecMissonData.AddMissonNum("视频补充猫猫");

                    object[] args = new object[2];
                    // The reward is 15 times BasicGoldSize, paid as bigGoldZone through the
                    // RewardBox UI.
                    args[0] = BraleTecBasicData.BasicGoldSize() * 15.0f;
                    args[1] = CostType.bigGoldZone;
                    UIMgr.ins.ShowUI(GameUIType.RewardBox, args);
                    BraleTecGetCostData.ADDHP_VideoTime--;
                }
                );
            }
        }
    }
    void ChangeBtnData()
    {
        // The level range is HighestLevel-9 to HighestLevel-4, each clamped to at least 1; e.g.
        // HighestLevel 12 gives 3..8, 6 gives 1..2, and 5 or less always gives level 1.
        int maxLevel = BraleTecBasicData.HighestLevel - 4;
        maxLevel = maxLevel > 0 ? maxLevel : 1;
        int minLevel = BraleTecBasicData.HighestLevel - 9;
        minLevel = minLevel > 0 ? minLevel : 1;
        int randomLevel = 1;
        if (maxLevel > 1)
        {
            // Integer Random.Range excludes its upper bound, hence maxLevel+1 so maxLevel itself
            // can be picked.
            randomLevel = Random.Range(minLevel, maxLevel+1);
        }
        buyLevel = randomLevel > 0 ? randomLevel : 1;
        // NeedGold is recomputed for the chosen level; Update reads it every frame for the price
        // label and button state.
        BraleTecBasicData.calculationNeedGold(buyLevel);

         LbBuyLevel.text = "LV." + buyLevel;
        // The sprite is loaded by level number from Resources/Texture; if the load fails, the as
        // cast leaves it null.
        BallIcon.sprite = Resources.Load("Texture/" + buyLevel, typeof(Sprite)) as Sprite;
    }
    void ChangeHp()
    {
        LbPlayerHP.text = BraleTecBasicData.NeedGold.ToString();
    }
}
