/*
 * A board item that, when clicked, logs a statistics event and opens the ShowWufuReward UI with
 * its box ID. Init only stores the box, a negated type as the level, and a new uuid.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class FukaItem : BasicItem, IPointerClickHandler
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Init(int _id, int _Type)
    {
      
        boxID = _id;
        level = -_Type;

        uuid = System.Guid.NewGuid().ToString();
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    
    public void OpenShowWufu()
    {
        AsMgr.ins.statisticalYMEvents("wufu_qipan_click", "1");
        object[] args = new object[1];
        args[0] = boxID;
        UIMgr.ins.ShowUI(GameUIType.ShowWufuReward, args);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OpenShowWufu();
    }
}
