/*
 * Shows a one-shot message popup. Init sets the text, and the next Update plays the armature
 * animation. After 0.2 s the coin object scales in, and 0.5 s after that the whole object destroys
 * itself. Nothing after Init runs when no armature is assigned.
 */
using UnityEngine;
using System.Collections;
using DragonBones;

public class DeadBoxNewsItem : MonoBehaviour
{
    public UnityArmatureComponent deadDragonBones;   
    public GameObject ObjectAni;
    public UnityEngine.UI.Image icon;
    public UnityEngine.UI.Text ReadNews;

    bool isShow = false;
    bool isBig = false;//出大倍数

    /// <summary>
    /// Keeps the animation to a single play for the life of this object.
    /// </summary>
    bool IsPlayDragonBonesAni = false;
    // Use this for initialization
    void Start()
    {
        if (deadDragonBones != null)
        {
            deadDragonBones.gameObject.SetActive(false);
        }
        ObjectAni.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        ShowDragonBones();
    }

    public void Init(string news, bool _isBig = false)
    {
        isBig = _isBig;
        string sendNews = " " + news;
        ReadNews.text = sendNews;

        // Moves the icon left by 24 units per character of the original text: "abc" becomes " abc"
        // (length 4), so x = −72.
        icon.transform.localPosition = new Vector3(-24 * (sendNews.Length - 1), 0, 0);

        isShow = true;
    }

    void ShowDragonBones()
    {
        if (!isShow)
        {
            return;
        }

        if (deadDragonBones != null)
        {
            if (!IsPlayDragonBonesAni)
            {
                IsPlayDragonBonesAni = true;
                // Clears isShow at once so that later Updates return early.
                isShow = false;
                deadDragonBones.gameObject.SetActive(true);
                // Plays the named animation one time.
                deadDragonBones.animation.Play("newAnimation", 1);

                Invoke("ShowaddCoin", 0.2f);
            }
        }                
    }

    void ShowaddCoin()
    {
        ObjectAni.SetActive(true);
        ObjectAni.transform.localPosition = Vector3.zero;
        ObjectAni.transform.localScale = Vector3.zero;
        float duration = 0.08f;
        // Scales the coin object from zero to full size in 0.08 s.
        iTween.ScaleTo(ObjectAni.gameObject, iTween.Hash(
            "scale", Vector3.one * 1.0f,
            "time", duration,
            "easetype", iTween.EaseType.linear,
            "islocal", true,
            "onComplete", "hideRedBoxNews"
            ));

        // Schedules the hide step to run when the scale-in ends.
        Invoke("hideRedBoxNews", duration);
    }

    void hideRedBoxNews()
    {
        StartCoroutine(waitShow());
    }

    IEnumerator waitShow()
    {
        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }
}
