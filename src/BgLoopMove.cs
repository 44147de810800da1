/*
 * Scrolls a layer endlessly to the left by pairing its first child with a clone and moving both
 * each frame. Nothing moves until StartMove is called; it places the copies one width plus the gap
 * apart, taking the width from the first child's localScale.x.
 */
using UnityEngine;

public class BgLoopMove : MonoBehaviour {
    private bool m_bStarted = false;
    private bool m_bInited = false;
    private Transform[] m_trChildItem= null;
    private float m_fBgLength = 0f;
    private float m_fIntervalDis = 0f;
    private float m_fSpeed = 0f;

    private Vector3 m_v3NowBg1Pos = Vector3.zero;
    private Vector3 m_v3NowBg2Pos = Vector3.zero;
    private Vector3 m_v3MovePer = Vector3.zero;

    void Awake() {
       
    }

	void Start () {
	
	}
	
	void Update () {
        if (m_bStarted){
            UpdatePos();
        }
    }
    /// <summary>
    /// 检查数据是否被初始化
    /// </summary>
    private void CkeckInit(){
        // The layer needs at least one child; without one the second copy is never made and
        // StartMove fails on the null entry.
        if (m_trChildItem == null){
            m_trChildItem = new Transform[2];
        }
        if(m_trChildItem[0]==null){
            if (this.transform.childCount > 0) {
                m_trChildItem[0] = this.transform.GetChild(0);
            }
        }
        if(m_trChildItem[1]==null){
            if (m_trChildItem[0] != null) {
                GameObject goClone = GameObject.Instantiate(m_trChildItem[0].gameObject) as GameObject;
                m_trChildItem[1] = goClone.transform;

                m_trChildItem[1].SetParent(m_trChildItem[0].parent);
                m_trChildItem[1].localScale = m_trChildItem[0].localScale;
                m_trChildItem[1].localPosition = m_trChildItem[0].localPosition;

                goClone.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Pausing only stops Update from moving the copies; positions and settings are kept for
    /// resuming.
    /// </summary>
    public void Pause(bool bPause){
        m_bStarted = !bPause;
    }

    public void StartMove(float fSpeed, float fIntervalDis){
        CkeckInit();

        Vector3 v3Scale = m_trChildItem[0].localScale;
        Vector3 v3Pos = m_trChildItem[0].localPosition;
        v3Pos.x = 0f;
        Vector3 v3Pos2 = m_trChildItem[1].localPosition;
        v3Pos2.x = v3Scale.x * 1f + fIntervalDis;
        
        m_trChildItem[0].localPosition = v3Pos;
        m_trChildItem[1].localPosition = v3Pos2;

        m_fBgLength = v3Scale.x;
        m_fIntervalDis = fIntervalDis;
        m_fSpeed = fSpeed;

        m_bStarted = true;

    }
    private void UpdatePos() {
        if (m_trChildItem != null && m_trChildItem[0] != null && m_trChildItem[1] != null ) {
            m_v3MovePer.x = -m_fSpeed * Time.deltaTime;
            
            m_v3NowBg1Pos = m_trChildItem[0].localPosition + m_v3MovePer;
            // A copy that passes one width to the left jumps ahead by two widths plus two gaps.
            // Example: width 10 and gap -0.3 put the copies at 0 and 9.7; when the first drops
            // below -10 it moves 19.4 ahead, landing 9.7 past the second.
            if (m_v3NowBg1Pos.x < -m_fBgLength * 1f) {
                m_v3NowBg1Pos.x += m_fBgLength * 2f + m_fIntervalDis* 2f;
            }

            m_v3NowBg2Pos = m_trChildItem[1].localPosition + m_v3MovePer;
            if (m_v3NowBg2Pos.x < -m_fBgLength * 1f) {
                m_v3NowBg2Pos.x += m_fBgLength * 2f + m_fIntervalDis* 2f;
            }
            m_trChildItem[0].localPosition = m_v3NowBg1Pos;
            m_trChildItem[1].localPosition = m_v3NowBg2Pos;
        }
    }
}
