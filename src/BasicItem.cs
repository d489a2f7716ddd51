/*
 * Base board item storing a box ID, level and uuid; subclasses override the empty Hide and Show
 * hooks.
 */
using UnityEngine;
public class BasicItem : MonoBehaviour
{
    public int boxID = 0;
    public int level = 0;
    public string uuid;
    public string UUID
    {
        get
        {
            return uuid;
        }
    }


    public virtual void Hide(int _level) { }
    public virtual void Show() { }
}
