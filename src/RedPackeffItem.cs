/*
 * Flies this object from a start point to an end point along a curved path, then destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RedPackeffItem : MonoBehaviour {  
    bool isMove = false;
    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
    }

    public void Mover(Vector3 spos, Vector3 epos)
    {    
        transform.position = spos;
        List<Vector3> bezierList = new List<Vector3> ();

        bezierList.Add (spos);
        // The control point is the midpoint with x jittered by up to ±3 and y lowered by 3, with z
        // forced to 0. Example: start (0,0), end (10,4) gives (2..8, −1, 0).
        Vector3 midPos = new Vector3((spos.x+epos.x)/2, (spos.y+epos.y)/2, 0);
		float randX = 3;
		midPos += new Vector3(UnityEngine.Random.Range(-randX,randX), -randX, 0);
        bezierList.Add (midPos);
        bezierList.Add (epos);

        List<Vector3> pathList = BezierPath.CreateBezierPoints(bezierList, 60);
        float moveTime = 0.8f;

        iTween.MoveTo(this.gameObject, iTween.Hash(
            "path", pathList.ToArray(),
            "time", moveTime,
            "easetype", iTween.EaseType.linear
            ));

        // Destroys the object 0.05 s after the 0.8 s move, so the tween has finished by then.
        Invoke("DestroyMySelf", moveTime+0.05f);
    }

    void DestroyMySelf()
    {
        Destroy(gameObject);
    }
}
