/*
 * Shows a reusable message that rises from the centre, waits, then hides without being destroyed.
 */
using UnityEngine;
using System.Collections;

public class commonTips : MonoBehaviour {
    public UnityEngine.UI.Text lbNews;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Resets to the local origin and rises 300 units in 0.2 s. The onComplete calls hideMySelf on
    /// this object, which hides it one second later.
    /// </summary>
    public void showNews(string news)
    {     
        lbNews.text = news;

        this.transform.localPosition = Vector3.zero;
        Vector3 pos = new Vector3 (0, 300, 0);
        iTween.MoveTo (this.gameObject, iTween.Hash (
            "position", pos,
            "time", 0.2f,
            "easetype", iTween.EaseType.linear,
            "islocal", true,
            "onComplete", "hideMySelf"
        ));
    }

    void hideMySelf ()
    {
        StartCoroutine (waitShow ());
    }

    IEnumerator waitShow() {
        yield return new WaitForSeconds (1);
        gameObject.SetActive (false);
    }
}
