/*
 * Debug helper. Pressing Q builds NumberClass values from fixed and random numbers and keeps their
 * string forms next to the raw numbers in three fields. OnGUI opens and closes an empty GUILayout
 * area only while BraleTecDataMgr.isLocal is set.
 */
using UnityEngine;

public class OnGuiLog : MonoBehaviour
{
    private string ShowTips1;
    private string ShowTips2;
    private string ShowTips3;

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            long a1 = UnityEngine.Random.Range(1, 99999);
            long a2 = UnityEngine.Random.Range(1, 99999);
            // The first sample is always 8000, overriding the random draw above.
            a1 = 8000;
            NumberClass number1 = new NumberClass(a1);
            ShowTips1 = number1.ToString() + "(" + a1 + ")";
            NumberClass number2 = new NumberClass(a2);
            ShowTips2 = number2.ToString() + "(" + a2 + ")";
            NumberClass number3 = new NumberClass(1.1f) - new NumberClass(1);
            ShowTips3 = number3.ToString();
        }
    }

    void OnGUI()
    {
        if (BraleTecDataMgr.isLocal == true)
        {
            GUIStyle fontsize = new GUIStyle();
            fontsize.fontSize = 30;
            GUILayout.BeginArea(new Rect(10, 150, 600, 600));
            GUILayout.EndArea();
        }
    }
}
