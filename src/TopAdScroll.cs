/*
 * Scrolls a ScrollRect horizontally at 0.05 of its range per second and wraps back to the start
 * after passing the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopAdScroll : MonoBehaviour
{
    private ScrollRect rect;
    void Start()
    {
        rect = GetComponent<ScrollRect>();
    }

    void Update()
    {
        ScrollValue();
    }

    private void ScrollValue()
    {
        // The position wraps only after it exceeds 1; at 0.05 per second one loop takes about 20
        // seconds.
        if (rect.horizontalNormalizedPosition > 1)
        {
            rect.horizontalNormalizedPosition = 0;
        }

        rect.horizontalNormalizedPosition += 0.05f * Time.deltaTime;
    }
}
