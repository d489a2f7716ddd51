using UnityEngine;

/// <summary>
/// Holds only a BallState field; it has no behaviour of its own.
/// </summary>
public class Aim : MonoBehaviour
{
    public BallState state = BallState.Ready;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
