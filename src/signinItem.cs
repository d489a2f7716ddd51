/*
 * Fills one sign-in day cell from its config: locked, highlighted as today, or plain.
 */
using UnityEngine;

public class signinItem : MonoBehaviour {
    public int day;
    public UnityEngine.UI.Text lbDay;
    public UnityEngine.UI.Text lbReward;
    public GameObject chooseBG;
    public GameObject lockBG;

	public void UpdateData () {
        SigninData cfg = BraleTecSigninData.GetDataForID(day);
        lbDay.text = cfg.name;
        lbReward.text = "" + cfg.rewardNum;

        // A nonzero pass value shows the lock and never highlights the cell.
        bool isPassCheck = cfg.pass == 0 ? false : true;
        lockBG.SetActive (isPassCheck);

        // Base colour is RGB (0, 91, 161); today's cell switches to (167, 35, 0).
        Color baseColor = new Color(0 / 255f, 91 / 255f, 161 / 255f, 255 / 255f);
        lbDay.color = baseColor;
        lbReward.color = baseColor;

        if (isPassCheck) {
            chooseBG.SetActive (false);
        }
        else{
            if(day == BraleTecSigninData.SigninToday)
            {
                chooseBG.SetActive (true);
                Color highColor = new Color(167 / 255f, 35 / 255f, 0 / 255f, 255 / 255f);
                lbDay.color = highColor;
                lbReward.color = highColor;

            }
            else
            {
                chooseBG.SetActive (false);
            }
        }
    }
}
