using UnityEngine;

public class ShootBallBox : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// A ball entering is reparented under this box, and StuffBall makes ShootBoxMgr close the
    /// door.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Ball")
        {
            collision.transform.SetParent(this.transform);
            object[] args = new object[1];
            GameEventConter.Instance.ExecuteEvent(GMEventType.StuffBall, args);
        }
    }
}
