/*
 * Plays one-shot reward effects for a gold spot and shows a floating "+amount" text. ShowEffect
 * restarts each assigned DragonBones armature, then picks the reward size from the GameObject's
 * tag and asks BraleTecBasicData.GetAddGold for the amount. showNews reuses the first inactive
 * child as the text holder and creates a new one from a Resources prefab only when every child is
 * active.
 */
using UnityEngine;

public class RedBox : MonoBehaviour
{
    public DragonBones.UnityArmatureComponent dragonBones;
    public DragonBones.UnityArmatureComponent GoldDragonBones;

    void Start()
    {
        if (dragonBones != null)
            dragonBones.gameObject.SetActive(false);
        if (GoldDragonBones != null)
            GoldDragonBones.gameObject.SetActive(false);
    }

    void OnEnable()
    {

    }

    public void ShowEffect()
    {
        if (dragonBones != null)
        {
            // Turning the object off and on restarts it, so the animation replays even if an
            // earlier trigger left it active. The 1 passed to Play requests a single playthrough.
            dragonBones.gameObject.SetActive(false);
            dragonBones.gameObject.SetActive(true);
            dragonBones.animation.Play("newAnimation", 1);
        }
        if (GoldDragonBones != null)
        {
            SoundMgr.ins.PlaySound("coin");
            GoldDragonBones.gameObject.SetActive(false);
            GoldDragonBones.gameObject.SetActive(true);
            //金币动画
            GoldDragonBones.animation.Play("newAnimation", 1);
        }

        // The amount is only computed for display here and is not added to PlayerGold. Any other
        // tag plays the effects without text.
        if (gameObject.tag == "MiniGold")
        {
            string text = "+" + BraleTecBasicData.GetAddGold(CostType.miniGoldZone).ToString();
            showNews(text);
        }
        else if (gameObject.tag == "MiddleGold")
        {
            string text = "+" + BraleTecBasicData.GetAddGold(CostType.middleGoldZone).ToString();
            showNews(text);
        }
        else if (gameObject.tag == "BigGold")
        {
            string text = "+" + BraleTecBasicData.GetAddGold(CostType.bigGoldZone).ToString();
            showNews(text);
        }

    }

    void showNews(string news)
    {
        int childCount = transform.childCount;

        bool isFindRedBoxNews = false;

        for (int i = 0; i < childCount; i++)
        {
            // Every child is treated as a RedBoxNews holder, and an inactive child counts as free
            // for reuse.
            if (!transform.GetChild(i).gameObject.activeSelf)
            {
                transform.GetChild(i).gameObject.SetActive(true);
                transform.GetChild(i).GetComponent<RedBoxNews>().showNews(news);
                isFindRedBoxNews = true;
                break;
            }
        }

        if (isFindRedBoxNews)
            return;

        // New holders stay parented here, so the pool grows to the largest number of texts shown
        // at the same time.
        GameObject go = Instantiate(Resources.Load("Prefab/ItemPrefab/RedBoxNews"), Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.GetComponent<RedBoxNews>().showNews(news);

    }
}
