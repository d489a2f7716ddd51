/*
 * Singleton window manager. ShowUI looks a window up by its UIType name; on a miss it loads
 * "Prefab/UIPrefab/<name>", instantiates it under this transform, caches it, initialises it and
 * shows it. Because cached windows are reused, each window type has at most one instance per
 * manager. HideUI only hides a window, while RemoveUI drops and destroys it so the next ShowUI
 * builds it anew. Awake clears the cache and destroys every child already under this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMgr : MonoBehaviour
{
    public static UIMgr ins;
    /// <summary>
    /// Keyed by the name UIType.UIName returns; every unmapped type shares the key "default".
    /// </summary>
    private Dictionary<string, BaseUI> BaseUIs = new Dictionary<string, BaseUI>();

    void Awake()
    {
        ins = this;
        ClearUI();
    }

    void Start()
    {

    }

    void Update()
    {

    }


    public void ShowUI(GameUIType type, params object[] param)
    {
        BaseUI ui = null;
        string uiName = UIType.UIName(type);
        if (BaseUIs.TryGetValue(UIType.UIName(type), out ui))
        {
            ui.Show(param);
        }
        else
        {
            // A missing prefab is only logged; ui stays null and nothing is shown.
            ui = Resources.Load("Prefab/UIPrefab/" + uiName, typeof(BaseUI)) as BaseUI;
            if (ui)
            {
                ui = Instantiate(ui);
                BaseUIs.Add(uiName, ui);
                ui.transform.SetParent(transform);
                ui.transform.localPosition = Vector3.zero;
                ui.transform.localScale = Vector3.one;
                // UIInit runs once for each created instance, before its first Show.
                ui.UIInit();
                ui.Show(param);
            }
            else
            {
                Debug.Log("#####[UI：+" + uiName + "+缺失]");
            }
        }

        //保证新增的窗口展示层级也在最上
        if (ui != null)
        {
            // Moving the window to the last sibling index draws it above its siblings, for cached
            // windows as well as new ones.
            int newIndex = transform.childCount - 1;
            ui.transform.SetSiblingIndex(newIndex);
        }
    }

    //UI是否在active状态
    public bool ActiveSelfUI(GameUIType type)
    {
        BaseUI ui = null;
        string uiName = UIType.UIName(type);
        // Returns false for windows that were never created or were removed, as well as for hidden
        // ones.
        return BaseUIs.TryGetValue(uiName, out ui) && ui.gameObject.activeSelf;
    }

    /// <summary>
    /// Checks the actual children, so it also sees objects that are not in the cache.
    /// </summary>
    public bool IsAnyUIShown()
    {
        bool isShow = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                isShow = true;
                break;
            }
        }
        return isShow;
    }

    public void HideUI(GameUIType type)
    {
        BaseUI ui = null;
        string uiName = UIType.UIName(type);
        if (BaseUIs.TryGetValue(uiName, out ui))
        {
            ui.Hide();
        }
    }

    /// <summary>
    /// Hides, forgets and destroys the window, so a later ShowUI creates it anew.
    /// </summary>
    public void RemoveUI(GameUIType type)
    {
        BaseUI ui = null;
        string uiName = UIType.UIName(type);
        if (BaseUIs.TryGetValue(uiName, out ui))
        {
            ui.Hide();
            BaseUIs.Remove(uiName);
            Destroy(ui.gameObject);
        }
    }

    public void ClearUI()
    {
        BaseUIs.Clear();
        // Destroy takes effect at the end of the frame, so the children can still be counted
        // during this loop.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
