using UnityEngine;

public class ShowBannerMgr : MonoBehaviour {
    // Use this for initialization
    void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// The banner is shown only while this object is active. Both calls are skipped when AsMgr.ins
    /// is not set.
    /// </summary>
    void OnEnable()
    {
        if(AsMgr.ins)
        {
            AsMgr.ins.showBannerAd();
        }
    }

    void OnDisable()
    {
        if(AsMgr.ins)
        {
            AsMgr.ins.hideBannerAd();
        }
    }
}
