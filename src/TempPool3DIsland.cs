/*
 * Keeps one persistent set of island objects under the child "FatherRoomList". The first instance
 * survives scene loads and any later one destroys itself. Every public method calls Init first,
 * which indexes Island_1 to Island_4 by name the first time it runs. The room list borrows these
 * objects: ShowTemp3DIsland moves the root and activates it, and HideTemp3DIsland deactivates it
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class TempPool3DIsland : MonoBehaviour
{
    public static TempPool3DIsland instance = null;
    private Transform trTempPoolFather;
    string m_sNameIslandContain = "Island_";
    List<int> m_liRooms = new List<int>();
    Dictionary<string, GameObject> m_dty3DIslands = new Dictionary<string, GameObject>();

    Transform trPool3DIsland;

    void Awake()
    {
        if (instance)
        {
            // A duplicate destroys its whole GameObject, so the first pool stays the only one.
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        trTempPoolFather = transform;
        trPool3DIsland = trTempPoolFather.FindChild("FatherRoomList");
        // The islands stay hidden until ShowTemp3DIsland activates the root.
        trPool3DIsland.gameObject.SetActive(false);
    }

    /// <summary>
    /// This flag is static and set before the loop, so indexing runs once per process and is not
    /// retried. Each of Island_1 to Island_4 must exist as a direct child of the root.
    /// </summary>
    static bool s_bInited = false;
    public void Init()
    {
        if (s_bInited) return;
        s_bInited = true;
        m_liRooms.Clear();
        m_liRooms.Add(1);
        m_liRooms.Add(2);
        m_liRooms.Add(3);
        m_liRooms.Add(4);
        m_dty3DIslands.Clear();
        for (int i = 0; i < m_liRooms.Count; i++)
        {
            GameObject objRoomTmp = trPool3DIsland.FindChild(m_sNameIslandContain + m_liRooms[i]).gameObject;
            m_dty3DIslands.Add(m_sNameIslandContain + m_liRooms[i], objRoomTmp);
        }
    }

    /// <summary>
    /// Loads a prefab by name only when that name is not indexed yet. The clone is added hidden
    /// under the island root.
    /// </summary>
    void CreateIsland(string sName)
    {
        if (m_dty3DIslands.ContainsKey(sName)) return;
        GameObject objPrefab = AssetsLoadCtr.GetPrefab(sName);
        if (objPrefab)
        {
            GameObject obj = Instantiate(objPrefab);
            obj.name = sName;
            obj.transform.SetParent(trPool3DIsland);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(false);
            m_dty3DIslands.Add(sName,obj);
        }
    }
    public GameObject Get3DIsland(int nId)
    {
        Init();
        // Any ID outside the indexed set returns null.
        if (m_dty3DIslands.ContainsKey(m_sNameIslandContain + nId))
        {
            return m_dty3DIslands[m_sNameIslandContain + nId];
        }
        return null;
    }

    public Transform GetRoomListFather()
    {
        Init();
        return trPool3DIsland;
    }

    public void ShowTemp3DIsland(Vector3 v3ShowPos)
    {
        Init();
        if (trPool3DIsland.gameObject)
        {
            trPool3DIsland.position = v3ShowPos;
            trPool3DIsland.gameObject.SetActive(true);
        }
    }

    public void HideTemp3DIsland()
    {
        Init();
        if (trPool3DIsland.gameObject)
        {
            trPool3DIsland.gameObject.SetActive(false);
        }
    }
}
