using UnityEngine;

/// <summary>
/// Marker component for obstacle prefabs.
/// </summary>
public class Obstacle : MonoBehaviour
{
    /// <summary>
    /// The obstacle's kind index.
    /// </summary>
    public int index;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
