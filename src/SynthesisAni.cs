/*
 * Shows two copies of a ball sprite for a merge animation, then reports the merge result as a game
 * event.
 */
using UnityEngine;

public class SynthesisAni : MonoBehaviour {
    int boxID;
    int level;

    public UnityEngine.UI.Image leftImage;
    public UnityEngine.UI.Image rightImage;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Stores the box and level for PlayAniOver. Both images show the sprite at
    /// "Texture/&lt;level&gt;", for example Texture/3 for level 3.
    /// </summary>
    public void PlayAni(int _boxID, int ballLevel)
    {
        level = ballLevel;
        boxID = _boxID;

        leftImage.sprite = Resources.Load("Texture/" + ballLevel, typeof(Sprite)) as Sprite;
        rightImage.sprite = Resources.Load("Texture/" + ballLevel, typeof(Sprite)) as Sprite;
        
    }

    /// <summary>
    /// Raises the SynthesisAni event with the box ID and the next level: level 3 sends [boxID, 4].
    /// </summary>
    public void PlayAniOver()
    {
        object[] param=new object[2];  
        param[0] = boxID;
        param[1] = level+1;
        GameEventConter.Instance.ExecuteEvent(GMEventType.SynthesisAni, param);
    }
}
