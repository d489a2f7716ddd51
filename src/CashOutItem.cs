/*
 * A list-row component that DividentsWindow finds on each child of its content transform, calling
 * SwitchData on it when the list is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashOutItem : MonoBehaviour
{
    private int id = 0;
    private int goods_ID = 0;
    private int maxVideo = 0;
    private int maxLevel = 0;
    private float cashNum = 0;
    private bool isPass;
	void Start ()
    {
       
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void SwitchData()
    {
        
    }
}
