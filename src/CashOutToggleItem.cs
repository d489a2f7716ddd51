using UnityEngine;
using UnityEngine.UI;

public class CashOutToggleItem : MonoBehaviour
{
    /// <summary>
    /// Amount in yuan, set in the inspector and shown with the "元" suffix.
    /// </summary>
    public float cashOutAmount;
    public Toggle Item;
    public Text lbCash;
    public GameObject lockTips = null;
	// Use this for initialization
	void Start ()
    {
        lbCash.text = cashOutAmount+"元";
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The lock tip shows whenever the toggle cannot be clicked.
        lockTips.SetActive(!Item.interactable);
    }

    public void Change()
    {
        Debug.Log("changeName_" + this.name);
    }
}
