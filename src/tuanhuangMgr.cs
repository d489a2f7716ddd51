/*
 * Fires the animator's Hit trigger when an object tagged Ball collides with this one.
 */
using UnityEngine;

public class tuanhuangMgr : MonoBehaviour {
    public Animator Ani;
	// Update is called once per frame
	void Update () {
	    
	}

    public void Stopeeee()
    {

    }

    void OnCollisionEnter2D(Collision2D collision)
    {  
        if(collision.gameObject.tag == "Ball")
        {
            if(Ani != null)
            {                
                Ani.SetTrigger("Hit");
            }
        }
    }
}
