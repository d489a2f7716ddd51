/*
 * Shows a remaining time as minutes and seconds, turning red and pulsing in the last ten seconds.
 */
using UnityEngine;

public class CountDownItem : MonoBehaviour {
	//倒计时控件
	int minutes = 0;
	int seconds = 0; //时间：分与秒
    
    bool isShow = false;

	UnityEngine.UI.Text lbTips;

	/// <summary>
	/// Example: waitTime 75.6 gives minutes 1 and seconds floor(75.6 − 60) = 15, shown as 01:15.
	/// </summary>
	public void ShowTime (float waitTime) {
		if (lbTips == null) {
			lbTips = transform.GetComponent<UnityEngine.UI.Text>();
		}
        

		minutes = Mathf.FloorToInt(waitTime / 60);
        seconds = Mathf.FloorToInt(waitTime - minutes * 60);

        // Under eleven whole seconds with no minutes left, the label turns red. isShow starts the
        // looping pulse only once, not on every call.
        if(minutes <= 0 && seconds < 11)
        {
            lbTips.color = Color.red;
            if(!isShow)
            {
                isShow = true;
                iTween.ScaleTo (this.gameObject, iTween.Hash (
                    "scale", Vector3.one * 1.2f,
                    "time", 0.5f,
                    "easetype", iTween.EaseType.linear,
                    "looptype", iTween.LoopType.pingPong
                    ));
            }
        }
        else
        {
            lbTips.color = Color.white;
            // Stops the pulse and puts the scale back to normal, so a label left mid-pulse is not
            // stuck enlarged.
            if(isShow)
            {
                iTween.Stop(gameObject);
                transform.localScale = Vector3.one;
            }
            isShow = false;
        }

		lbTips.text = "倒计时 " + string.Format("{0:00}:{1:00}", minutes, seconds);
	}
}
