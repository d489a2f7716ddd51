using UnityEngine;

public class ShootDoor : MonoBehaviour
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
    /// 发射
    /// </summary>
    private void ShootBall()
    {
        object[] args = new object[1];
        GameEventConter.Instance.ExecuteEvent(GMEventType.ShootBall, args);
    }
}
