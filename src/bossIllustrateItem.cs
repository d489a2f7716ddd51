/*
 * Displays one boss entry in the illustrated list: its sprite, cash value, lock state and
 * experience progress. Init loads the sprite and draws the state without animation. Later
 * UpdateData calls animate the bar with iTween, which calls MoveButton each frame. There are three
 * states: passed (only the finish button shows), locked by level (darkened sprite with progress),
 * and unlocked (either the get button when full, or the progress bar). addCash fires
 * Illustarted_Complete with this entry's id and cash value.
 */
using UnityEngine;
using UnityEngine.UI;

public class bossIllustrateItem : MonoBehaviour
{
    public Image ImgBoss;
    public Text lbCashNum;
    public GameObject lockMask;
    public Text LevelLockTips;

    public GameObject Progress;
    public Image Imgbar;
    public Text lbBarNum;
    public GameObject btnGet;
    public GameObject btnFinish;

    private int boxID;

    public void Init(int id)
    {
        this.boxID = id;
        // Sprites are named from 1 while ids start at 0, so id 0 loads "BossPng/1".
        this.ImgBoss.sprite = Resources.Load("BossPng/" + ((this.boxID + 1)), typeof(Sprite)) as Sprite;
        this.ImgBoss.SetNativeSize();
        this.UpdateData(true);
    }
    public void UpdateData(bool isInit = false)
    {
        IllustratedData it = BraleTecIllustratedData.GetData(boxID);
        lbCashNum.text = it.cashNum + "元";

        // A passed entry returns early, so neither the progress bar nor the sprite color is
        // updated for it.
        if (it.isPass)
        {
            Progress.SetActive(false);
            btnGet.SetActive(false);
            btnFinish.SetActive(true);
            lockMask.SetActive(false);
            return;
        }

        btnFinish.SetActive(false);
        // The entry stays locked while its open level is at or above the current level: OpenLevel
        // 5 with NowLevel 5 is still locked.
        if (it.OpenLevel >= BraleTecLevelData.NowLevel)
        {
            lockMask.SetActive(true);
            LevelLockTips.text = it.OpenLevel + "关卡解禁";
            Progress.SetActive(true);
            // The ratio is capped at 1, so extra experience never overfills the bar.
            float data = BraleTecIllustratedData.NowExp / it.NeedEvp;
            if (data > 1)
                data = 1;
            if (isInit)
            {
                Imgbar.fillAmount = data;
                // A full bar shows "100%", while partial progress keeps two decimals, for example
                // 0.5 shows "50.00%".
                if (data == 1)
                {
                    lbBarNum.text = (Mathf.FloorToInt(data * 100)) + "%";
                }
                else
                {
                    lbBarNum.text = (data * 100).ToString("0.00") + "%";
                }
            }
            else
            {
                // A tween starts only when the value changed. Its "onupdate" names MoveButton as a
                // string, so renaming that method stops the bar from animating.
                if (Imgbar.fillAmount != data)
                {
                    iTween.ValueTo(this.gameObject, iTween.Hash("from", Imgbar.fillAmount,
                                                                        "to", data,
                                                                        "onupdate", "MoveButton",
                                                                        "easetype", iTween.EaseType.linear));
                }
            }
            ImgBoss.color = Color.black;
            btnGet.SetActive(false);
            return;
        }
        else
        {

            ImgBoss.color = Color.white;
            lockMask.SetActive(false);
            float data = BraleTecIllustratedData.NowExp / it.NeedEvp;
            if (data > 1)
                data = 1;
            // In the unlocked state, a full bar replaces progress with the get button, which leads
            // to addCash.
            if (data == 1)
            {
                btnGet.SetActive(true);
                Progress.SetActive(false);
            }
            else
            {
                btnGet.SetActive(false);
                Progress.SetActive(true);
                if (isInit)
                {
                    Imgbar.fillAmount = data;
                    lbBarNum.text = (data * 100).ToString("0.00") + "%";
                }
                else
                {
                    if (Imgbar.fillAmount != data)
                    {
                        iTween.ValueTo(this.gameObject, iTween.Hash("from", Imgbar.fillAmount,
                                                                            "to", data,
                                                                            "onupdate", "MoveButton",
                                                                            "easetype", iTween.EaseType.linear));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Called by iTween on each tween step. It sets the fill and the label together, always with
    /// two decimals.
    /// </summary>
    private void MoveButton(float fillAmount)
    {
        this.Imgbar.fillAmount = fillAmount;
        this.lbBarNum.text = ((fillAmount * 100).ToString("0.00")) + "%";
    }
    public void addCash()
    {
        GameEventConter.Instance.ExecuteEvent(GMEventType.Illustarted_Complete, new object[2] { boxID, BraleTecIllustratedData.GetData(boxID).cashNum });
    }
}
