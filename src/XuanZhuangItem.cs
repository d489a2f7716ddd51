/*
 * Rotates its transform by -5 degrees about Z every frame, so the spin speed depends on the frame
 * rate.
 */
using UnityEngine;

public class XuanZhuangItem : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        transform.Rotate(0f, 0f, -5f);
    }

}
