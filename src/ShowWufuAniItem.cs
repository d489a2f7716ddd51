/*
 * Rotates a set of sprites across a row of images, moving them by one place on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowWufuAniItem : MonoBehaviour {
    public List<Sprite> WufuSprite = new List<Sprite>();
    public List<UnityEngine.UI.Image> WufuIcons = new List<UnityEngine.UI.Image>();
    
    int ShowWufuID = 0;

    // Use this for initialization
    void Start () {
        UpDateAllIcon();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Image i gets sprite (ShowWufuID + i), wrapped by the number of images. ShowWufuID then goes
    /// down by one and wraps. With three images: 0,1,2, then 2,0,1, then 1,2,0. WufuSprite needs at
    /// least as many entries as WufuIcons.
    /// </summary>
    public void UpDateAllIcon()
    {
        int showId = ShowWufuID;
        for(int i = 0; i < WufuIcons.Count; i++)
        {
            WufuIcons[i].sprite = WufuSprite[showId];
            showId++;
            if(showId >= WufuIcons.Count)
            {
                showId = 0;
            }
        }

        ShowWufuID--;
        if(ShowWufuID < 0)
        {
            ShowWufuID = WufuIcons.Count - 1;
        }
    }
}
