using UnityEngine;
using Debug = UnityEngine.Debug;

public class CloneFishCtr : MonoBehaviour {
    private const string TAG = "CloneFishCtr-> ";
    #region 变量
    private bool m_bCloned = false;
    private bool m_bCloneGoReturn = false;
    private Vector3 m_v3OriScale = Vector3.zero;
    private GameObject m_goClone;
    private Transform m_trClone;
    private int m_iFishID;
    private Vector3 m_v3FishPos;
    private float m_fZRate;
    private FishLayerCtr.StFishLayer m_FishLayer;
    private Vector3 m_v3TempNew;
    #endregion

    void Update() {
        RefreshClonegoPos();
    }

    void OnDisable() {
        Clear();
    }

    private void RefreshClonegoPos() {
        if (m_trClone) {
            m_v3FishPos = this.transform.position;
            // Both factors are linear in depth past the layer's start; the position divides the
            // offset from the camera point by the layer's factor, then keeps only x and y.
            m_trClone.localScale = m_v3OriScale * (Constant.r_fScaleRateB + (m_v3FishPos.z - m_FishLayer.fStartZ) * Constant.r_fScaleRateK );
            m_v3TempNew = m_FishLayer.v3CameraPos + (m_v3FishPos - m_FishLayer.v3CameraPos) / (m_FishLayer.fScaleRateK * (m_v3FishPos.z - m_FishLayer.fStartZ) + m_FishLayer.fScaleRateB);
            m_v3FishPos.x = m_v3TempNew.x;
            m_v3FishPos.y = m_v3TempNew.y;
            m_v3FishPos.z = 0;
            m_trClone.position = m_v3FishPos;
        }
    }
    /// <summary>
    /// 克隆一份鱼，作为可点击的替换品
    /// </summary>
    /// <param name="v3Size"></param>
    public void CloneFish(Vector3 v3Size, int iFishType, int iFishID, FishLayerCtr.StFishLayer FishLayer) {
        // A second call before DestroyCloneGo or Clear is ignored.
        if (m_bCloned) {
            return;
        }
        m_bCloned = true;
        m_FishLayer = FishLayer;
        m_iFishID = iFishID;
        m_goClone = GameObjPoolCtr.instance.GetCloneGo();
        m_trClone = m_goClone.transform;
        m_trClone.SetParent(GameLogic.instance.m_trFatherFishClone);
        m_trClone.localEulerAngles = Vector3.zero;
        // Parked off to the side until the next Update moves it.
        m_trClone.position = new Vector3(-100, 0, 0);
        m_v3OriScale = v3Size;
        m_trClone.localScale = v3Size;
        OriFish oriFish = m_goClone.GetComponent<OriFish>();
        if (!oriFish) {
            oriFish = m_goClone.AddComponent<OriFish>();
        }
        oriFish.m_goOrifish = this.gameObject;
        oriFish.m_iFishType = iFishType;
        oriFish.m_iFishID = iFishID;

        //show fish price
        string sKey = "BirdPrice" + iFishType;
        if (AssetsLoadCtr.s_dtyFishPrice.ContainsKey(sKey)) {
            oriFish.m_iFishPrice = AssetsLoadCtr.s_dtyFishPrice[sKey];
        }
        else {
            oriFish.m_iFishPrice = 0;
        }
        m_goClone.SetActive(true);
        // If the ID is already registered, the earlier clone stays in the dictionary.
        if (!GameLogic.s_dtyFishClones.ContainsKey(iFishID)) {
            GameLogic.s_dtyFishClones.Add(iFishID, m_goClone);
        }
        m_bCloneGoReturn = false;
    }

    #region 被破坏销毁时，销毁克隆的替代物
    public void DestroyCloneGo() {
        m_bCloned = false;
        if (m_goClone) {
            if (GameLogic.s_dtyFishClones.ContainsKey(m_iFishID)) {
                GameLogic.s_dtyFishClones.Remove(m_iFishID);
            }
            // The return flag keeps the same clone from being handed back to the pool twice.
            if (!m_bCloneGoReturn) {
                m_bCloneGoReturn = true;
                GameObjPoolCtr.instance.FreeCloneGo(m_goClone);

                m_goClone = null;
                m_trClone = null;
            }
        }
    }
    #endregion

    /// <summary>
    /// 获取克隆体坐标
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCloneGoPos(){
        if (m_trClone) {
            return m_trClone.position;
        }
        return Vector3.zero;
    }
    /// <summary>
    /// Resetting m_bCloned and the layer data lets a reused fish be cloned again.
    /// </summary>
    private void Clear() {
        m_bCloned = false;
        m_bCloneGoReturn = false;
        m_v3OriScale = Vector3.zero;
        m_goClone = null;
        m_trClone = null;
        m_iFishID = 0;
        m_v3FishPos = Vector3.zero;
        m_fZRate = 0;
        m_FishLayer = new FishLayerCtr.StFishLayer();
    }
}
