/*
 * Attaches a decoration model to a fish and keeps it in place. Awake finds an anchor transform
 * under the fish body. SetAddObj creates one of three models held by GameLogic and activates it.
 * Update then moves the model to the anchor every frame, and OnDestroy removes the model together
 * with the fish.
 */
using UnityEngine;

public class FishAddObjCtr : MonoBehaviour {
    public enum EmObjType
    {
        BaoXiang,
        Clean,
        SmallClean
    }


    /// <summary>
    /// Add对象位置
    /// </summary>
    private Transform m_trAddPoint;

    /// <summary>
    /// 对象
    /// </summary>
    private GameObject m_goAdd;
    private Transform m_trAdd;

    void Awake()
    {

        // Both children are looked up by name. If PointAdd is missing, m_trAddPoint stays null and
        // SetAddObj logs an error and returns without creating anything.
        Transform trFish = this.transform.FindChild("FishBody");
        
        m_trAddPoint = trFish.FindChild("PointAdd");
    }

    void Start()
    {

    }

    void Update()
    {
        RefreshAddObjPos();
    }

    void OnDestroy()
    {
        DestroyAddObj();
    }

    /// <summary>
    /// 挂载add
    /// </summary>
    /// <param name="emObjType"></param>
    public void SetAddObj(EmObjType emObjType)
    {
        if (!m_trAddPoint)
        {
            Debug.LogError("Error AddPoint Not Found!!! objname:" + gameObject.name);
            return;
        }
        switch (emObjType)
        {
            case EmObjType.BaoXiang:
                m_goAdd = GameObject.Instantiate(GameLogic.instance.m_goBaoXiangModel);
                break;
            case EmObjType.Clean:
                m_goAdd = GameObject.Instantiate(GameLogic.instance.m_goCleanModel);
                break;
            case EmObjType.SmallClean:
                m_goAdd = GameObject.Instantiate(GameLogic.instance.m_goSmallCleanModel);
                break;
        }

        // An enum value outside the three cases leaves m_goAdd unchanged, so only a successful
        // instantiation updates m_trAdd.
        if (m_goAdd)
        {
            m_trAdd = m_goAdd.transform;
            m_goAdd.SetActive(true);
        }
    }

    /// <summary>
    /// 刷新添加物位置
    /// </summary>
    private void RefreshAddObjPos()
    {
        if (m_trAdd)
        {
            // The model is created without a parent, so it must be moved here every frame. Only
            // the position is copied; the anchor's rotation and scale are not.
            m_trAdd.position = m_trAddPoint.position;
        }
    }

    /// <summary>
    /// 删除add物
    /// </summary>
    public void DestroyAddObj()
    {
        if (m_goAdd)
        {
            // The model is a separate root object, so it has to be destroyed explicitly. Otherwise
            // it would outlive the fish that carried it.
            GameObject.Destroy(m_goAdd);
        }
    }
}
