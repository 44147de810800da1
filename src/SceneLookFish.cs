/*
 * Moves one spawned fish along a preloaded path. StartMove resolves the key "4_<pathID>" in
 * LoadPath.s_dtyPaths, stores the offset and places the fish on point 0. Each FixedUpdate then
 * advances an index, and every m_iCountMove steps tweens the fish linearly to that point and turns
 * it to face the point. Once past the last point the object destroys itself, and OnDestroy kills
 * any live tweens.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SceneLookFish : MonoBehaviour
{

    //由外部传入，平移力度
	Vector3 m_v3Pix;
	float m_fLayerPix;

	List<PathPointItem> m_liPath;
	bool m_bStartMove;
	int m_iNowPoint;	//当前正在移动的点ID
	int m_iTotalPoint;


	DG.Tweening.Tweener m_twCurMove;
	DG.Tweening.Tweener m_twCurRotate;

	//平滑移动每次跳点数目
	int m_iCountMove = 2;

	// Use this for initialization
	void Start () {
	}
		
	void FixedUpdate()
	{
		//正常行进
		if (m_bStartMove)
		{
			m_iNowPoint++;
			// With m_iCountMove 2, indices 1, 3, 5 return early and tweens target 2, 4, 6. Each
			// tween lasts two fixed steps, so motion stays continuous.
			if (m_iNowPoint % m_iCountMove != 0)	//每m_iCountMove个点向后移动
			{
				return;
			}
			if (m_iNowPoint < m_iTotalPoint)
			{
				if (m_twCurMove != null)
				{
					// The previous move tween is killed first so that two tweens never drive the
					// position at once.
					m_twCurMove.Kill();
				}
				Vector3 v3NextPoint = GetPathPoint(m_iNowPoint);
				m_twCurMove = transform.DOMove(v3NextPoint,Time.fixedDeltaTime* m_iCountMove).SetEase(Ease.Linear);
				Vector3 v3Now = transform.position;
				// Skipped when the target equals the current position, because LookRotation needs
				// a non-zero direction.
				if (v3NextPoint != v3Now)
				{
					Vector3 v3Dir = v3NextPoint - v3Now;
					Quaternion quaternion = Quaternion.LookRotation(v3Dir);
					// The rotation lasts twice as long as the move, which softens turns.
					m_twCurRotate = transform.DORotate(quaternion.eulerAngles, Time.fixedDeltaTime * m_iCountMove * 2).SetEase(Ease.Linear);
				}
			}
			else
			{
				// For 100 points, the last tween targets index 98; index 99 returns early and
				// index 100 ends the path.
				MoveDone();
			}
		}

	}

    void OnDestroy()
    {
		m_bStartMove = false;
		if (m_twCurMove != null)
		{
			m_twCurMove.Kill();
			m_twCurMove = null;
		}
		if (m_twCurRotate != null)
		{
			m_twCurRotate.Kill();
			m_twCurRotate = null;
		}
    }

    //设置路径信息
    public void StartMove(ShapePoint shapePoint)
    {
        transform.localScale = Vector3.one;
		//加载路径信息
		string sPathID = 4 + "_" + shapePoint.iPathID;
		if (!LoadPath.s_dtyPaths.ContainsKey(sPathID))
		{
			Debug.LogError("Error Path Not Found!!! Path:"+sPathID);
			return;
		}
        // The offset is scaled down and y is flipped, so (20, 30, 0) becomes (2, -3, 0).
        m_v3Pix = shapePoint.v3PosPix*0.1f;
		m_v3Pix.y *= -1;
		m_fLayerPix = 0f;
		m_iNowPoint = 0;
		m_liPath = LoadPath.s_dtyPaths[sPathID];
		m_iTotalPoint = m_liPath.Count;
		gameObject.transform.position = GetPathPoint(m_iNowPoint);
        m_bStartMove = true;
        gameObject.SetActive(true);
    }

    public Vector3 GetPathPoint(int iPoint)
    {
		// Needs m_liPath, so it is valid only after a successful StartMove and for indices below
		// m_iTotalPoint.
		Vector3 v3PathPoint = m_liPath[iPoint].v3Point + m_v3Pix + new Vector3(0,0, m_fLayerPix);
		return v3PathPoint;
    }

    private void MoveDone()
    {
        m_bStartMove = false;
		Destroy(gameObject);
    }

}
