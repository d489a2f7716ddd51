/*
 * Shows floating UI effects under the object it sits on: text toasts, a stream of red-pack items
 * flying between two points, and red-box popups. Each kind gets its own container GameObject, made
 * on first use as a child of this object, and its prefabs are loaded from Resources by path.
 * Toasts are pooled, so an inactive one is turned back on and reused. Red-pack and red-box items
 * are instantiated anew on every call. Awake stores this object in ins with no duplicate check, so
 * the last one to wake is the one other code reaches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasNewsMgr : MonoBehaviour
{
    public static CanvasNewsMgr ins;
    GameObject News_Parent;
    GameObject RedPackEff_Parent;
    GameObject RedBox_Parent;

    void Awake()
    {
        ins = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void showNews(string news)
    {
        if (News_Parent == null)
        {
            News_Parent = new GameObject();
            News_Parent.transform.SetParent(transform);
            News_Parent.name = "News_Parent";
            News_Parent.transform.localScale = Vector3.one;
        }
        // Inactive toasts under News_Parent are reused first; a new prefab is only made when none
        // is inactive.
        int n = News_Parent.transform.childCount;
        bool flag = false;
        // Children are scanned in order, and the first inactive one is reactivated before its text
        // is set. For example, with three toasts where only the second is hidden, the second shows
        // the news and no prefab is loaded.
        for (int i = 0; i < n; i++)
        {
            if (!News_Parent.transform.GetChild(i).gameObject.activeSelf)
            {
                News_Parent.transform.GetChild(i).gameObject.SetActive(true);
                News_Parent.transform.GetChild(i).GetComponent<commonTips>().showNews(news);
                flag = true;
                break;
            }
        }
        if (flag)
            return;


        GameObject go = Instantiate(Resources.Load("Prefab/ItemPrefab/NewsTipsItem"), Vector3.zero, Quaternion.identity) as GameObject;

        go.transform.SetParent(News_Parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.GetComponent<commonTips>().showNews(news);

    }
    /// <summary>
    ///  num为次数 StartPos为起始位置 endPos为结束位置
    /// </summary>
    /// <param name="num"></param>
    /// <param name="StartPos"></param>
    /// <param name="endPos"></param>
    public void showRedPack(int num, Vector3 StartPos, Vector3 endPos)
    {
        if (RedPackEff_Parent == null)
        {
            RedPackEff_Parent = new GameObject();
            RedPackEff_Parent.transform.SetParent(transform);
            RedPackEff_Parent.name = "RedPackEff_Parent";
            RedPackEff_Parent.transform.localScale = Vector3.one;
        }
        // The container is made before the coroutine starts, because ShowRedPack parents every
        // item into it.
        StartCoroutine(ShowRedPack(num, StartPos, endPos));
    }


    /// <summary>
    /// Spawns one item per step and waits 0.01 s between them. A wait never ends before the next
    /// frame, so num = 10 spreads over at least 10 frames; num of 0 or less spawns nothing.
    /// </summary>
    private IEnumerator ShowRedPack(int num, Vector3 StartPos, Vector3 endPos)
    {
        for (int i = 0; i < num; i++)
        {
            GameObject prefab = Instantiate(Resources.Load("Prefab/ItemPrefab/RedPackeffItem")) as GameObject;
            prefab.transform.SetParent(RedPackEff_Parent.transform);
            // The start position is local to the container, while showRedBoxNew sets a world
            // position.
            prefab.transform.localPosition = StartPos;
            prefab.transform.localScale = Vector3.one;
            prefab.GetComponent<RedPackeffItem>().Mover(StartPos, endPos);
            yield return new WaitForSeconds(0.01f);
        }

    }

    /// <summary>
    /// 红包新的金币飞行效果
    /// </summary>
    /// <param name="news"></param>
    /// <param name="pos"></param>
    /// <param name="isShowHit"></param>
    public void showRedBoxNew(string news, Vector3 pos, bool isShowHit = false)
    {
        if (RedBox_Parent == null)
        {
            RedBox_Parent = new GameObject();
            RedBox_Parent.transform.SetParent(transform);
            RedBox_Parent.name = "RedBox_Parent";
            RedBox_Parent.transform.localScale = Vector3.one;
        }


        GameObject go = Instantiate(Resources.Load("Prefab/ItemPrefab/RedBoxNews"), Vector3.zero, Quaternion.identity) as GameObject;


        go.transform.SetParent(RedBox_Parent.transform);
        go.transform.position = pos;
        go.transform.localScale = Vector3.one;
        go.GetComponent<RedBoxNews>().showNews(news, isShowHit);

    }





}
