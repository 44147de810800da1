using System.Collections.Generic;
using UnityEngine;
using RENLADOR;

/// <summary>
/// Object pools of the fishing scene: one GameObjPool per prefab, made on first use. Fish, nets,
/// coins and number tips come from the loaded bundles (AssetsLoadCtr); the other templates are
/// wired in the scene.
/// </summary>
public class GameObjPoolCtr : MonoBehaviour
{
    const string TAG = "GameObjPoolCtr-> ";

    /// <summary>
    /// Set in Awake. With more than one controller, the last one to wake wins.
    /// </summary>
    public static GameObjPoolCtr instance;

    public enum EnObj
    {
        TipBaoJiNum,
        TipGoldNum,
        TipSliverNum
    }

    public GameObject m_goFishClone;
    public GameObject m_goPropSanKai;
    public GameObject m_goItemMission;
    public GameObject m_goItemShowDropYuLei;
    public GameObject m_goColorRingFish;

    // Every pooled object maps to the pool that made it, so Free needs only the object.
    private Dictionary<GameObject, GameObjPool> m_dtyObjInPool = new Dictionary<GameObject, GameObjPool>();
    private Dictionary<string, GameObjPool> m_dtyPools = new Dictionary<string, GameObjPool>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns an inactive object of the named pool, or null when there is no prefab for it.
    /// </summary>
    GameObject GetFromPool(string sName, GameObject goPrefab)
    {
        GameObjPool pool;
        // Pools are keyed by name alone, and fish names, net names and the fixed names share one
        // key space, so a fish named "Gold" would get the coin pool. The prefab matters only when
        // the pool is made.
        if (!m_dtyPools.TryGetValue(sName, out pool))
        {
            // No pool is cached for a missing prefab, so a later call that has one still makes the
            // pool.
            if (goPrefab == null)
            {
                Debug.LogError(TAG + "prefab not found: " + sName);
                return null;
            }
            GameObject goPool = new GameObject(sName);
            // Every pool object is a child of this controller.
            goPool.transform.SetParent(transform);
            pool = goPool.AddComponent<GameObjPool>();
            pool.InitObjPool(goPrefab, m_dtyObjInPool);
            m_dtyPools.Add(sName, pool);
        }
        return pool.GetObjFromPool();
    }

    void FreeToPool(GameObject goObj, float fDelayTime = 0f)
    {
        if (goObj == null)
        {
            return;
        }
        if (m_dtyObjInPool.ContainsKey(goObj))
        {
            m_dtyObjInPool[goObj].FreeObjToPool(goObj, fDelayTime);
        }
        else
        {
            // An object that came from no pool is destroyed after the same delay.
            Destroy(goObj, fDelayTime);
        }
    }

    static GameObject ChildOf(GameObject goParent, string sName)
    {
        if (goParent == null)
        {
            return null;
        }
        Transform trChild = goParent.transform.FindChild(sName);
        // Returns null when the parent or the child is missing. GetFromPool logs that and returns
        // null.
        return trChild ? trChild.gameObject : null;
    }

    public GameObject GetFish(string sFishName)
    {
        GameObject goPrefab;
        AssetsLoadCtr.s_dtyFishPrefabs.TryGetValue(sFishName, out goPrefab);
        return GetFromPool(sFishName, goPrefab);
    }

    public void FreeFish(GameObject goFish)
    {
        FreeToPool(goFish);
    }

    public GameObject GetCloneGo()
    {
        return GetFromPool("FishClone", m_goFishClone);
    }

    public void FreeCloneGo(GameObject goClone)
    {
        FreeToPool(goClone);
    }

    public GameObject GetBulletNet(string sNetName)
    {
        return GetFromPool(sNetName, ChildOf(AssetsLoadCtr.s_goBulletNet, sNetName));
    }

    public void FreeBulletNet(GameObject goNet)
    {
        FreeToPool(goNet);
    }

    public GameObject GetGold()
    {
        return GetFromPool("Gold", ChildOf(AssetsLoadCtr.s_goCoinModels, "Gold"));
    }

    public void FreeGold(GameObject goGold)
    {
        FreeToPool(goGold);
    }

    public GameObject GetSliver()
    {
        return GetFromPool("Silver", ChildOf(AssetsLoadCtr.s_goCoinModels, "Silver"));
    }

    public void FreeSliver(GameObject goSilver)
    {
        FreeToPool(goSilver);
    }

    public GameObject GetPropSanKai()
    {
        return GetFromPool("PropSanKai", m_goPropSanKai);
    }

    public void FreePropSanKai(GameObject goSanKai)
    {
        FreeToPool(goSanKai);
    }

    public GameObject GetItemMission()
    {
        return GetFromPool("ItemMission", m_goItemMission);
    }

    public void FreeItemMission(GameObject goItem)
    {
        FreeToPool(goItem);
    }

    public GameObject GetItemShowDropYuLei()
    {
        return GetFromPool("ItemShowDropYuLei", m_goItemShowDropYuLei);
    }

    public void FreeItemShowDropYuLei(GameObject goItem, float fDelayTime)
    {
        FreeToPool(goItem, fDelayTime);
    }

    public GameObject GetColorRingFish()
    {
        return GetFromPool("ColorRingFish", m_goColorRingFish);
    }

    public void FreeColorRingFish(GameObject goItem, float fDelayTime)
    {
        FreeToPool(goItem, fDelayTime);
    }

    /// <summary>
    /// The crit tip uses the gold tip prefab; only its digit sprites differ (UICtr.ShowCoinNum).
    /// </summary>
    public GameObject GetObj(EnObj emObj)
    {
        // TipBaoJiNum and TipGoldNum share a prefab but get separate pools, because the key is the
        // enum name.
        GameObject goPrefab = emObj == EnObj.TipSliverNum ? AssetsLoadCtr.s_goTipSilverNum : AssetsLoadCtr.s_goTipGoldNum;
        return GetFromPool(emObj.ToString(), goPrefab);
    }

    public void FreeObj(GameObject goObj, EnObj emObj)
    {
        FreeToPool(goObj);
    }
}
