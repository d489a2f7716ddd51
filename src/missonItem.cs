/*
 * One row of the mission list. SwitchData fills it from a MissonData and shows exactly one state
 * button: completed, locked or ready to claim. PassMisson on a satisfied row closes the mission
 * list and opens the GetCost window with the reward, CostType.misson and the mission name;
 * completion is recorded there after the ad.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class missonItem : MonoBehaviour
{
    public Image ItemBG;
    public Text cashNum;
    public Text lbMissonTitle;
    public Text lbMisssonNum;

    public GameObject btnComplete;
    public GameObject btnPass;
    public GameObject btnGo;
    public GameObject btnLock;

    bool isComplete;
    bool isSatisfy;
    string missonName;
    int addScore;
    void Start()
    {
        btnGo.SetActive(false);
    }

    void Update()
    {

    }

    public void SwitchData(MissonData data)
    {
        // pass 1 means already claimed; a row counts as satisfied once nowTime reaches maxTime.
        isComplete = data.pass == 1 ? true : false;
        isSatisfy = data.nowTime < data.maxTime ? false : true;
        // Background only on even ids, so adjacent rows alternate.
        ItemBG.gameObject.SetActive(data.id % 2 == 0 ? true : false);
        missonName = data.name;
        addScore = data.num;
        cashNum.text = "" + addScore;
        lbMissonTitle.text = data.name;
        lbMisssonNum.text = "(" + data.nowTime + "/" + data.maxTime + ")";
        
        StringBuilder blankString = new StringBuilder();
        // Leading spaces, four per character of the name plus one; a 5-character name gives 21
        // spaces before the count.
        blankString.Append(' ', missonName.Length * 4 + 1);
        if(isSatisfy)
        {
            // A satisfied row shows maxTime twice, so progress of 7 out of 5 is shown as (5/5).
            lbMisssonNum.text = blankString +"(" + data.maxTime + "/" + data.maxTime + ")";
        }
        else
        {
            lbMisssonNum.text = blankString +"(" + data.nowTime + "/" + data.maxTime + ")";
        }

        // Complete takes precedence; otherwise lock or claim follows isSatisfy, so only one button
        // is visible.
        btnComplete.SetActive(isComplete);
        btnLock.SetActive(!isComplete && !isSatisfy);
        btnPass.SetActive(!isComplete && isSatisfy);

    }
    public void PassMisson()
    {
        if (isSatisfy)
        {
            // The row is shown as completed at once, though the mission itself is only marked
            // complete by GetCostWindow after its ad.
            UIMgr.ins.HideUI(GameUIType.Misson);
            btnComplete.SetActive(true);
            btnGo.SetActive(false);
            btnPass.SetActive(false);
            // 开启直接领取红包窗口
            UIMgr.ins.ShowUI(GameUIType.GetCost, addScore,CostType.misson,missonName);
            
        }
    }
    
    public void GotoComplete()
    {
        UIMgr.ins.HideUI(GameUIType.Misson);
    }
}
