/*
 * Plays the shared click and close sound effects, for example from button events.
 */
using UnityEngine;

public class ButtonItem : MonoBehaviour 
{
    public void PlayClickSound()
    {
        SoundMgr.ins.PlaySound("click");
    }

    public void PlayCloseSound()
    {
        SoundMgr.ins.PlaySound("close");
    }
}
