/*
 * Runs the new-player guide overlay as a singleton set in Awake. nextNewPlayerGuider advances
 * BraleTecBasicData.PlayerGuide: it shows the circle mask on target 0 at step 3, on target 1 with
 * a hand at step 4, and closes it at any other step. showCircleMask pairs targetList and TipsList
 * by index, marks UI as shown and points the mask at the target. closeMask hides both, clearing
 * the shown flag only when UIMgr reports no other UI open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class NewplayerMaskMgr : MonoBehaviour
{
    public static NewplayerMaskMgr _Ins;
    public BasicCircleGuidanceController b_Mask;
    public GameObject TipsParent;
    public Text lbTips;
    public List<RectTransform> targetList = new List<RectTransform>();
    public List<string> TipsList = new List<string>();
    public GameObject btnNewPlayer;//接受按钮
    void Awake()
    {
        _Ins = this;

        closeMask();
    }

    void Start()
    {

    }

    public void nextNewPlayerGuider(bool isShowTips = false)
    {
        Debug.Log("@????____nextNewPlayerGuider___"+ BraleTecBasicData.PlayerGuide);
        BraleTecBasicData.PlayerGuide++;
        if(BraleTecBasicData.PlayerGuide ==3)
        {
            _Ins.showCircleMask(0, false, true,0.3f);
            // The accept button appears only when the caller passes isShowTips.
            btnNewPlayer.gameObject.SetActive(isShowTips);
        }
        else if(BraleTecBasicData.PlayerGuide == 4)
        {
            _Ins.showCircleMask(1, true, true, 0.3f);
            btnNewPlayer.gameObject.SetActive(isShowTips);
        }
        else
        {
            closeMask();
        }
    }
  
    public void showCircleMask(int id ,bool isShowHand,bool isPauseGame = false,float timer = 0.3f)
    {
        // An index past the end of TipsList returns without any change, whereas a missing target
        // closes the mask.
        if(id >= TipsList.Count)
        {
            return;
        }
        if(id >= targetList.Count || targetList[id] == null)
        {
            closeMask();
            return;
        }
        BraleTecDataMgr.isShowUI = true;
        // An empty tip hides the tips box, though the label is still set.
        if (TipsList[id] != "")
        {
            TipsParent.SetActive(true);
        }
        else
        {
            TipsParent.SetActive(false);
        }
        b_Mask.gameObject.SetActive(true);
        b_Mask.SetTarget(targetList[id], isShowHand,isPauseGame,timer);
        lbTips.text = TipsList[id];
    }

    public void closeMask()
    {
        b_Mask.gameObject.SetActive(false);
        TipsParent.SetActive(false);
        if (UIMgr.ins && !UIMgr.ins.IsAnyUIShown())
            BraleTecDataMgr.isShowUI = false;
    }
}
