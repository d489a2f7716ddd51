/*
 * Draws an on/off toggle and reports each change to a callback.
 */
using UnityEngine;

public class SlideBtn : MonoBehaviour {
    private CallBack<bool> _cb;
    /// <summary>
    /// Index 0 is the on background, 1 the off background, 2 the on slider and 3 the off slider, so
    /// at least four sprites are needed.
    /// </summary>
    public Sprite[] imgList;
    public UnityEngine.UI.Image BG;
    public UnityEngine.UI.Image Slider;

    public bool isOn;
    // Use this for initialization
    public void Init (CallBack<bool> cb, bool on) {
        _cb = cb;
        isOn = on;
        if (isOn) {
            BG.sprite = imgList[0];
            Slider.sprite = imgList[2];
            Slider.transform.localPosition = new Vector3(-25, 0, 0);
        }
        else{
            BG.sprite = imgList[1];
            Slider.sprite = imgList[3];
            Slider.transform.localPosition = new Vector3(25, 0, 0);
        }
    }

    /// <summary>
    /// The callback gets the new state before the sprites change. The slider then slides to its end
    /// position in 0.05 s.
    /// </summary>
    public void SwitchState() {
        isOn = !isOn;
        if (_cb != null) {
            _cb(isOn);
        }

        SoundMgr.ins.PlaySound("click");
        if (isOn) {
            Vector3 tempPos = new Vector3 (-25, 0, 0);
            BG.sprite = imgList[0];
            Slider.sprite = imgList[2];
            iTween.MoveTo (Slider.gameObject, iTween.Hash (
                "position", tempPos,
                "time", 0.05f,
                "easetype", iTween.EaseType.linear,
                "islocal", true
            ));
        } else {
            Vector3 tempPos = new Vector3 (25, 0, 0);
            BG.sprite = imgList[1];
            Slider.sprite = imgList[3];
            iTween.MoveTo (Slider.gameObject, iTween.Hash (
                "position", tempPos,
                "time", 0.05f,
                "easetype", iTween.EaseType.linear,
                "islocal", true
            ));
        }
    }
}
