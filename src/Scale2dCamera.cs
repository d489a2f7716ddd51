using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// 照相机处理
/// </summary>
[ExecuteInEditMode]
public class Scale2dCamera : MonoBehaviour
{
    [SerializeField]
    private Camera targetCamera;

    [SerializeField]
    private int targetWidth = 640; //目标屏幕宽

    [SerializeField]
    private float pixelsToUnits = 100;//单位像素

    private void Awake()
    {
        if (targetCamera == null)
        {
            targetCamera = GetComponent<Camera>();
        }
    }

    void Update()
    {
        if (targetCamera == null)
        {
            return;
        }

        int height = Mathf.RoundToInt((float)targetWidth / Screen.width * Screen.height);
        targetCamera.orthographicSize = height / pixelsToUnits / 2;
    }


   
}
