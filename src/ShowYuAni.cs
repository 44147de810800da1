/*
 * Loops one transform, m_trYu: after a random wait between m_fMinTime and m_fMaxTime it appears at
 * a random child of m_trPos for m_fHoldTime seconds, then hides and repeats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ShowYuAni : MonoBehaviour {
    public Transform m_trYu;
    public Transform m_trPos;
    public float m_fMinTime = 4;
    public float m_fMaxTime = 6;
    public float m_fHoldTime = 2;
	// Use this for initialization
	void Start () {
        m_trYu.gameObject.SetActive(false);
        m_trPos.gameObject.SetActive(false);
        StartCoroutine(ShowAni());
	}
	
    IEnumerator ShowAni()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(m_fMinTime, m_fMaxTime));
        m_trYu.gameObject.SetActive(false);


        int nChildCount = m_trPos.childCount;
        if (nChildCount>0)
        {
            // Int Range excludes the upper bound, so any child index from 0 to count-1 can be
            // picked; with no children the last pose is kept.
            Transform trPos = m_trPos.GetChild(UnityEngine.Random.Range(0, nChildCount));
            m_trYu.localPosition = trPos.localPosition;
            m_trYu.localRotation = trPos.localRotation;
        }
        m_trYu.gameObject.SetActive(true);
        yield return new WaitForSeconds(m_fHoldTime);
        m_trYu.gameObject.SetActive(false);

        StartCoroutine(ShowAni()); 
    }
}
