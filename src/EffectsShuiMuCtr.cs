/*
 * Shows one scene object over and over, each time at a random horizontal position. Start hides the
 * object and starts a coroutine. The coroutine waits a random delay, shows the object for a fixed
 * stay time, hides it again and then starts itself anew.
 */
using UnityEngine;
using System.Collections;

public class EffectsShuiMuCtr : MonoBehaviour {
    public static EffectsShuiMuCtr instance;

    /// <summary>
    /// 水母
    /// </summary>
    public GameObject m_goShuiMu;

    /// <summary>
    /// 水母显示时间范围
    /// </summary>
    public Vector2 m_v2ShuiMuCDRange;

    /// <summary>
    /// 水母x轴出现位置范围
    /// </summary>
    public Vector2 m_v2ShuiMuXRange;

    private float m_fStayTime = 16;     //停留时间

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {
        m_goShuiMu.SetActive(false);
        StartCoroutine(ShowShuiMu());
	}
	
    IEnumerator ShowShuiMu()
    {
        float fCD = Random.Range(m_v2ShuiMuCDRange.x, m_v2ShuiMuCDRange.y);
        // The wait is never shorter than the stay time. For example, a range of (10, 30) that
        // rolls 12 is raised to 16, so each wait lasts 16 to 30 seconds.
        if (fCD < m_fStayTime)
        {
            fCD = m_fStayTime;
        }
        yield return new WaitForSeconds(fCD);
        
        Vector3 v3Pos = m_goShuiMu.transform.position;
        v3Pos.x = Random.Range(m_v2ShuiMuXRange.x, m_v2ShuiMuXRange.y);
        m_goShuiMu.transform.position = v3Pos;
        m_goShuiMu.SetActive(true);

        yield return new WaitForSeconds(m_fStayTime);
        m_goShuiMu.SetActive(false);

        // Starting a fresh coroutine repeats the cycle for as long as the component runs.
        StartCoroutine(ShowShuiMu());
    }


}
