using UnityEngine;

/// <summary>
/// Base of every window under UIMgr. UIMgr calls UIInit once after Instantiate, then Show and Hide;
/// a window may also Hide itself.
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
    private void Awake()
    {
        OnAwake();
    }

    //初始化(只调用一次)
    public void UIInit()
    {
        OnInit();
    }

    /// <summary>
    /// Activates the window, then OnShow reads param. While a window is shown, time logic pauses.
    /// </summary>
    public void Show(object[] param)
    {
        gameObject.SetActive(true);
        BraleTecDataMgr.isShowUI = true;
        OnShow(param);
    }

    /// <summary>
    /// Deactivates the window, then OnHide runs. Time logic resumes only when no window is left
    /// open.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        if (UIMgr.ins && !UIMgr.ins.IsAnyUIShown())
            BraleTecDataMgr.isShowUI = false;
        OnHide();
    }

    protected abstract void OnAwake();
    protected abstract void OnInit();
    protected abstract void OnShow(object[] param);
    protected abstract void OnHide();
    protected abstract void OnDestroy();
}
