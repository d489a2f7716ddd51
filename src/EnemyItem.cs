/*
 * Forwards a delNum call from this child to the Enemy set in Parent, which must be assigned.
 */
using UnityEngine;

public class EnemyItem : MonoBehaviour
{
    public Enemy Parent;
    public void delNum(NumberClass num)
    {
        Parent.delNum(num);
    }
}
