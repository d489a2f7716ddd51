/*
 * A draggable ball on the merge board. Init sets its level label and sprite, gives it a new uuid
 * and registers it with BallMgr; InitForSynthesis also starts it at zero scale and fires the Show
 * trigger. A drag reparents it under SynthesisMgr and broadcasts HideAllBall with its level and
 * box. On release it broadcasts ShowAllBall and hands itself to SynthesisMgr.onItemEndDrag. Update
 * watches for the HideItem animator state; after more than 2 seconds there it triggers Show and
 * raises UnLock_Hecheng.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ItemBall : BasicItem, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    public Image Img_Item;
    public Image Level_BG;
    public Text LbLevel;

    public GameObject MaskBG;

    float WaitTime = 0.0f; 
    Animator MyAni;
    // Start is called before the first frame update
    void Start()
    {
        MaskBG.SetActive(false);        
    }

    // Update is called once per frame
    void Update()
    {
        if (MyAni != null)
        {
            if (MyAni.GetCurrentAnimatorStateInfo(0).IsName("HideItem"))
            {
                WaitTime += Time.deltaTime;
                // WaitTime only accumulates while the HideItem state is active, and HideItem()
                // resets it, so each hide starts a fresh 2 s count.
                if(WaitTime>2.0f)
                {
                    WaitTime = 0.0f;
                    MyAni.SetTrigger("Show");
                    UnLock_Hecheng();
                }
            }
        }     
    }
    public void Init(int _id, int _level)
    {
        boxID = _id;
        level = _level;
        LbLevel.text = level + "";

        Img_Item.sprite = Resources.Load("Texture/" + level, typeof(Sprite)) as Sprite;

        uuid = System.Guid.NewGuid().ToString();
        MyAni = transform.GetComponent<Animator>();

        BallMgr.ins.AddBall(_level,uuid);
    }
    public void InitForSynthesis(int _id, int _level)
    {
        Init(_id, _level);

        // Init must run first so that MyAni is set before the trigger is fired.
        transform.localScale = Vector3.zero;
        MyAni.SetTrigger("Show");
    }

    /// <summary>
    /// 解锁
    /// </summary>
    public void UnLock_Hecheng()
    {
        GameEventConter.Instance.ExecuteEvent(GMEventType.UnLock_Hecheng);
    }
    public void HideItem()
    {
        MyAni.SetTrigger("Hide");
        WaitTime = 0.0f;
    }
    public override void Hide(int _level)
    {
        // Items of a different level turn half transparent, while an item of the same level as the
        // dragged ball shows MaskBG instead.
        if (level != _level)
        {
            Color col = Color.white;
            col.a = 0.5f;
            Img_Item.color = col;
            Level_BG.color = col;
            LbLevel.color = col;
        }
        else
        {
            MaskBG.SetActive(true);
        }
    }

    public override void Show()
    {
        Color col = Color.white;
        Img_Item.color = col;
        Level_BG.color = col;
        LbLevel.color = col;
        // Show restores full white on all three graphics and clears the mask, undoing either
        // branch of Hide.
        if (MaskBG.activeSelf)
        {
            MaskBG.SetActive(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        

    }
    Vector3 movePoint = new Vector3(0.0f, 0.1f, 0.0f);
    public void OnBeginDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
        transform.SetParent(SynthesisMgr.ins.transform);
        object[] args = new object[2];
        args[0] = level;
        args[1] = boxID;
        SynthesisMgr.ins.UpdateHand_MaxTime();
        GameEventConter.Instance.ExecuteEvent(GMEventType.HideAllBall,args);
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
        GameEventConter.Instance.ExecuteEvent(GMEventType.ShowAllBall);
        SynthesisMgr.ins.onItemEndDrag(this);
        // The scale is reset to 1 after SynthesisMgr has handled the drop.
        transform.localScale = Vector3.one * 1f;
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        var rt = gameObject.GetComponent<RectTransform>();

        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            // movePoint places the ball 0.1 world units above the pointer.
            rt.position = globalMousePos+ movePoint;
        }
    }


}
