using UnityEngine;
using DG.Tweening;

public class TestMove : MonoBehaviour {


	public bool m_bStart = false;
	public Transform m_trStartPos;
	public Transform m_trEndPos;
	public float m_fTime;
	public Ease m_ease;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (m_bStart) {
			// Cleared before moving so one inspector toggle starts exactly one tween, not one per
			// frame.
			m_bStart = false;
			transform.position = m_trStartPos.position;

			transform.DOMove(m_trEndPos.position, m_fTime).SetEase(m_ease);
		}
	}
}
