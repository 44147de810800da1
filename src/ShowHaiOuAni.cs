/*
 * Repeatedly shows each transform in m_trYu at random times, each on its own looping coroutine,
 * with random mirroring and yaw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ShowHaiOuAni : MonoBehaviour {
    public Transform[] m_trYu;
    public float m_fMinTime = 4;
    public float m_fMaxTime = 6;
    public float m_fHoldTime = 18;
	// Use this for initialization
	void Start () {

        for (int i = 0; i < m_trYu.Length;i++)
        {
            if (m_trYu[i])
            {
                m_trYu[i].gameObject.SetActive(false);
                // Start delays are staggered 3 s apart (0, 3, 6...), and only the first entry is
                // shown every cycle.
                StartCoroutine(ShowAni(m_trYu[i],0+i*3,i == 0));
            }
        }
	}
	
    IEnumerator ShowAni(Transform trGo,float fDelay,bool bForceShow)
    {
        bool bShow = true;
        if (!bForceShow)
        {
            // Range(0,100) yields 0..99, so values 51..99 show it: 49 of 100.
            bShow = (UnityEngine.Random.Range(0, 100) > 50);
        }
        yield return new WaitForSeconds(fDelay + UnityEngine.Random.Range(m_fMinTime, m_fMaxTime));
        if (bShow)
        {
            // Int Range(-1,1) yields -1 or 0, and Mathf.Sign maps 0 to 1, so each axis is either
            // flipped or not.
            trGo.localScale = new Vector3(Mathf.Sign(UnityEngine.Random.Range(-1, 1)), 1, Mathf.Sign(UnityEngine.Random.Range(-1, 1)));
            trGo.localEulerAngles = new Vector3(0, UnityEngine.Random.Range(0, 360), 0);
            trGo.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(m_fHoldTime);
        trGo.gameObject.SetActive(false);

        StartCoroutine(ShowAni(trGo, 0, bForceShow));  
    }
}
