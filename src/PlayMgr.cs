/*
 * Copies BraleTecBasicData.NowScore into the lbAllScore label every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayMgr : MonoBehaviour
{
	public Text lbAllScore;

    void Awake()
    {

    }

    void Start()
    {
    }

    void Update()
    {
		lbAllScore.text = "" + BraleTecBasicData.NowScore;
    }
}
