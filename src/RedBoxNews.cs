/*
 * Shows a short floating text that jumps upward while growing, then destroys itself.
 */
using UnityEngine;
using System.Collections;
using System;

public class RedBoxNews : MonoBehaviour {
    public GameObject ObjectAni;
    public UnityEngine.UI.Text lbNews;

    
    public GameObject HitAni;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Drops the text by a random 10–50 units, then moves it up 65 units in 0.08 s, so it ends
    /// 15–55 units above where it started. It also grows to 1.2 times its size in the same time.
    /// The Invoke starts the 0.2 s wait before the object is destroyed.
    /// </summary>
    public void showNews(string news, bool isShowHit = false)
    {        
        HitAni.SetActive(isShowHit);
        lbNews.text = news;
        Vector3 pos = ObjectAni.transform.localPosition;
        pos.y-=UnityEngine.Random.Range(10f, 50f);
        ObjectAni.transform.localPosition = pos;

        Vector3 endPos = ObjectAni.transform.localPosition;
        endPos.y+=65;
        float moveTime = 0.08f;
        iTween.MoveTo (ObjectAni.gameObject, iTween.Hash (
            "position", endPos,
            "time", moveTime,
            "easetype", iTween.EaseType.linear,
            "islocal", true,
            "onComplete", "hideRedBoxNews"
        ));

        iTween.ScaleTo (ObjectAni.gameObject, iTween.Hash (
            "scale", Vector3.one * 1.2f,
            "time", moveTime,
            "easetype", iTween.EaseType.linear,
            "islocal", true,
            "onComplete", "hideRedBoxNews"
            ));


        Invoke("hideRedBoxNews", moveTime);
    }

    void hideRedBoxNews()
    {
        StartCoroutine(waitShow());
    }

    IEnumerator waitShow() {
        yield return new WaitForSeconds(0.2f);

        Destroy(gameObject);
	}
}
