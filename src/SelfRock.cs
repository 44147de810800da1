/*
 * On each enable, kills any earlier tween and starts a one-second punch rotation around −Z, looped
 * 100 times, with m_n1 as vibrato and m_f2 as elasticity.
 */
using UnityEngine;
using DG.Tweening;

public class SelfRock : MonoBehaviour
{
	public float m_fRotateSpeed = 20f;
	public Vector3 m_v3CustomDir = Vector3.zero;

	[HideInInspector]
	public bool m_bStart;
	DG.Tweening.Tweener m_twCurRock;
	public int m_n1;
	public float m_f2;


	void OnEnable()
	{
        if (m_twCurRock != null)
        {
            m_twCurRock.Kill();
        }
		m_twCurRock = transform.DOPunchRotation(new Vector3(0,0,-1),1f,m_n1,m_f2).SetLoops(100);
	}
	void OnDisable()
	{
	}
	void OnDestroy()
	{

	}

}
