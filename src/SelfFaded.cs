/*
 * Pulses an Image's alpha with a per-frame counter that climbs from 0 to 80 and back, setting
 * alpha to 0.2 + count × 0.01, so alpha spans 0.2 to 1.0. The counter moves once per frame, so the
 * pulse speed follows the frame rate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelfFaded : MonoBehaviour
{
	int m_nCount;
	Image m_img;
	bool m_nup = true;
	Color m_cNowColor = Color.white;

	[HideInInspector]
	public bool m_bFaded;

	int m_nFadeSpeed = 81;
	float m_fOriginal = 0.2f;

	// Use this for initialization
	void Start () {
		m_img = transform.GetComponent<Image>();
		m_bFaded = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_bFaded)
		{
			if(m_nup)
			{
				m_nCount++;
				m_nCount = m_nCount % m_nFadeSpeed;
				// Direction flips at 80, before the modulo by 81 could ever wrap the count.
				if(m_nCount == m_nFadeSpeed-1)
				{
					m_nup = false;
				}
			}
			else
			{
				m_nCount--;
				m_nCount = m_nCount % m_nFadeSpeed;
				if(m_nCount == 0)
				{
					m_nup = true;
				}
			}
			m_cNowColor = m_img.color;
			m_cNowColor.a = m_fOriginal+ m_nCount * 0.01f;
			m_img.color = m_cNowColor;
		}
	}
}
