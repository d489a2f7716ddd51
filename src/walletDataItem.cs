/*
 * One row of wallet history, filled in by walletDataWindow from a walletData entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class walletDataItem : MonoBehaviour
{
    public GameObject ItemBG;
    public Text lbType;
    public Text lbCash;
    public Text lbDataTime;

    void Start()
    {

    }

    void Update()
    {

    }

    public void setWalletData(walletData itemData)
    {
        // Odd ids show the background, which gives alternating row shading.
        ItemBG.SetActive(itemData.id % 2 == 1 ? true : false);
        lbType.text=itemData.type;
        lbDataTime.text = itemData.DataTime;

        // Negative amounts already carry their minus sign, while zero and positive amounts get a
        // "+", e.g. 5 shows "+5".
        if (itemData.cashNum < 0)
        {
            lbCash.text = "" + itemData.cashNum;
        }
        else
        {
            lbCash.text = "+" + itemData.cashNum;
        }
    }
}
