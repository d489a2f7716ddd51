using UnityEngine;

public class ShootHead : MonoBehaviour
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
    /// 装填完毕，等待发射
    /// </summary>
    private void WaitBall()
    {
        object[] args = new object[1];
        GameEventConter.Instance.ExecuteEvent(GMEventType.WaitBall, args);
    }
}
