/*
 * Fills a map slot through MapMgr, then places the new child at the slot, parents it and resets
 * its scale. Unless the child is a restored one, it writes a record to BraleTecMapData: the level
 * HP for enemies and bosses, a negative code for obstacles. UpdateEnemyData writes the child's
 * current value back under the same ID. StartIdle hands rebuilding to MapMgr, and delChild empties
 * the slot.
 */
using UnityEngine;

/// <summary>
/// One map slot. It holds at most one enemy, boss or obstacle as child 0 and records that child's
/// state under ID in BraleTecMapData.
/// </summary>
public class EnemyBox : MonoBehaviour
{
    float idleTime = 10;
    public bool isShow;
    public int ID;

    public void init(int id)
    {
        ID = id;
    }
    public void CreateEnemy(NumberClass HP)
    {

        // A null result creates nothing and leaves isShow unchanged.
        Transform item = MapMgr.ins.CreateEnemy(HP);
        if (item != null)
        {
            //在子节点新建对象并赋值
            item.position = transform.position;
            //设置新对象的父类
            item.SetParent(transform);
            item.localScale = Vector3.one;


            // A zero HP marks a new spawn, so the full level HP is recorded. A restored enemy
            // keeps its existing record.
            if (HP.numBase == 0)
            {
                BraleTecMapData.AddEnemy(ID, BraleTecLevelData.EnemyHP);
            }

            isShow = true;
        }
    }

    public void CreateBoss(NumberClass HP)
    {
        Transform item = MapMgr.ins.CreateBoss(HP);
        if (item != null)
        {
            //在子节点新建对象并赋值
            item.position = transform.position;
            //设置新对象的父类
            item.SetParent(transform);
            item.localScale = Vector3.one;

            if (HP.numBase == 0)
            {
                BraleTecMapData.AddEnemy(ID, BraleTecLevelData.EnemyHP);
            }

            isShow = true;
        }
    }

    public void CreateObstacle(int index, bool isSaved = false)
    {
        // index is 1-based here and passed to MapMgr as 0-based.
        Transform item = MapMgr.ins.CreateObstacle(index - 1);
        if (item != null)
        {
            //在子节点新建对象并赋值
            item.position = transform.position;
            //设置新对象的父类
            item.SetParent(transform);
            item.localScale = Vector3.one;
            // A restored obstacle keeps its saved record, as a restored enemy does.
            if (!isSaved)
            {
                // Obstacles are stored as negative numbers, so index 2 is saved as -2 and never
                // looks like a positive HP.
                BraleTecMapData.AddEnemy(ID, new NumberClass(-index));
            }
            item.GetComponent<Obstacle>().index = -index;
            isShow = true;
        }
    }

    /// <summary>
    /// 更新血量数值
    /// </summary>
    public void UpdateEnemyData()
    {
        NumberClass hp = new NumberClass();
        // Child 0 must exist. GetChild(0) throws on an empty slot.
        if (transform.GetChild(0).GetComponent<Enemy>())
        {
            hp = transform.GetChild(0).GetComponent<Enemy>().EnemyHP;
        }
        else if (transform.GetChild(0).GetComponent<Obstacle>())
        {
            // Obstacle.index already holds the negative code, so the saved value stays negative.
            hp = new NumberClass(transform.GetChild(0).GetComponent<Obstacle>().index);
        }
        BraleTecMapData.UpdateMapData(ID, hp);
    }

    /// <summary>
    /// 开始怪物死亡复活
    /// </summary>
    public void StartIdle()
    {
        isShow = false;
        // MapMgr receives the ID and decides what fills the slot next.
        MapMgr.ins.reBuildEnemy(this.ID);
    }
    /// <summary>
    /// 清空子对象
    /// </summary>
    public void delChild()
    {
        isShow = false;
        // Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
        // runs.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
