/*
 * Moves this object from a start point to an end point along a bent path, one fixed-timestep point
 * per FixedUpdate, each reached by a DOTween move lasting one step. Init builds five control
 * points and schedules StartMove after the delay through Invoke. AddScaleChange, OnSatrtMove,
 * OnComplete and AutoDestroy take effect only if they are set before StartMove runs. Completion
 * fires the callback once and can deactivate and destroy the object.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class CurveMove : MonoBehaviour
{
	/// <summary>
	/// Start, three bend points and end, in path order; Init fills them and GetPoint blends them.
	/// </summary>
	private Vector3[] v3OriPoint = new Vector3[5];

    private int m_iCurPoint;
    private bool m_bStartMove;
    private Action AcStartMoveCallBack;
    private Action AcCompleteCallBack;
    private bool m_bAutoDestroy;
    private float m_fDestroyDelayTime;
    private int m_iPointCountAll;
    private float m_fPointCount2Bkw;
    private float m_fPointCountBkw;

	//1 ~ 7  完全 曲线值
	float m_fMx1 = 0.05f;     //Point x1 百分比
	float m_fMx2 = 0.2f;
	float m_fMx3 = 0.65f;
	float m_fSize = 0.25f;
	float m_fMd1 = 45f;
	float m_fMd2 = 85f;
	float m_fMd3 = 35f;

    private Vector3 v3Pos1;
    private Vector3 v3Pos2;
    private Vector3 v3Pos3;
    private Vector3 v3Pos4;
    private Vector3 v3Pos1_0;
    private Vector3 v3Pos1_1;
    private Vector3 v3Pos1_2;
    private Vector3 v3Pos2_0;
    private Vector3 v3Pos2_1;
    private Vector3 v3PosFinal;

    private float m_fMoveTime;
    private bool m_bHasScaleChange;
    private Vector3 m_v3StartScale;
    private Vector3 m_v3EndScale;
    private Ease m_easeType;

    public void Init(Vector3 startPos, Vector3 endPos, float moveTime, float delayTime,int sign)
    {
        m_fMoveTime = moveTime;
        m_bHasScaleChange = false;

        // Steps depend on fixedDeltaTime; e.g. 1 s at 0.02 gives 50 steps and 51 points. A time
        // shorter than one step still gives one step, so the reciprocals below stay finite.
        int totalPoints = Mathf.Max(1, (int)(moveTime / Time.fixedDeltaTime));

        m_iPointCountAll = totalPoints + 1;

        float moveX = endPos.x - startPos.x;
        float moveY = endPos.y - startPos.y;     //目标与当前位置的Y轴距离

        float midY; 
		// sign picks the bulge side. At 0 the bend points sit at start height with no offset; a
		// positive sign lifts them above the higher end and a negative sign drops them below the
		// lower end. Its size also multiplies the offset.
		if (sign == 0){
			midY = startPos.y;
		}else{
			midY = sign > 0 ? Mathf.Max(endPos.y,startPos.y) : Mathf.Min(endPos.y,startPos.y);
		}
		
		v3OriPoint[0] = startPos;
		// Example: start (0,0), end (200,100) and sign 1 give midY 100 and this point at (10, 100
		// + 0.25*(20+45)) = (10, 116.25). The next two land at (40, 126.25) and (130, 113.75).
		// Bend points take the end point's z.
		v3OriPoint[1] = new Vector3(startPos.x + moveX * m_fMx1, midY + sign*m_fSize*(Mathf.Abs(moveX)*0.1f + m_fMd1),endPos.z);
		v3OriPoint[2] = new Vector3(startPos.x + moveX * m_fMx2, midY + sign*m_fSize*(Mathf.Abs(moveX)*0.1f + m_fMd2),endPos.z);
		v3OriPoint[3] = new Vector3(startPos.x + moveX * m_fMx3, midY + sign*m_fSize*(Mathf.Abs(moveX)*0.1f + m_fMd3),endPos.z);
		v3OriPoint[4] = endPos;

		// With t = index/totalPoints, GetPoint's first level blends at t squared and its later
		// levels at t, so both reach 1 at the last index.
		m_fPointCount2Bkw = 1.0f / (totalPoints * totalPoints);
        m_fPointCountBkw = 1.0f / totalPoints;

        m_iCurPoint = 0;

        // Invoke finds the method by its name string, so renaming StartMove stops the delayed
        // start without a compile error.
        Invoke("StartMove", delayTime);
    }

    void StartMove()
    {
        m_bStartMove = true;
        if (m_bHasScaleChange)
        {
            this.transform.localScale = m_v3StartScale;
            this.transform.DOScale(m_v3EndScale,m_fMoveTime).SetEase(m_easeType);
        }
        if (AcStartMoveCallBack != null)
        {
            AcStartMoveCallBack();
            AcStartMoveCallBack = null;
        }
    }

    public void AddScaleChange( Vector3 v3StartScale, Vector3 v3EndScale, Ease easeType)
    {
        m_bHasScaleChange = true;
        m_v3StartScale = v3StartScale;
        m_v3EndScale = v3EndScale;
        m_easeType = easeType;
    }

	Vector3 GetPoint(int index)               //曲线算法
	{
        // Nested linear blends over the five control points: index 0 returns the start point and
        // index totalPoints returns the end point. For totalPoints 50 and index 25, the first
        // level blends at 0.25 and the rest at 0.5. A negative index gives the origin.
        if (index >= 0)
        {
            v3Pos1 = Vector3.Lerp(v3OriPoint[0], v3OriPoint[1], index * index * m_fPointCount2Bkw);
            v3Pos2 = Vector3.Lerp(v3OriPoint[1], v3OriPoint[2], index * index * m_fPointCount2Bkw);
            v3Pos3 = Vector3.Lerp(v3OriPoint[2], v3OriPoint[3], index * index * m_fPointCount2Bkw);
            v3Pos4 = Vector3.Lerp(v3OriPoint[3], v3OriPoint[4], index * index * m_fPointCount2Bkw);

            v3Pos1_0 = Vector3.Lerp(v3Pos1, v3Pos2, index * m_fPointCountBkw);
            v3Pos1_1 = Vector3.Lerp(v3Pos2, v3Pos3, index * m_fPointCountBkw);
            v3Pos1_2 = Vector3.Lerp(v3Pos3, v3Pos4, index * m_fPointCountBkw);

            v3Pos2_0 = Vector3.Lerp(v3Pos1_0, v3Pos1_1, index * m_fPointCountBkw);
            v3Pos2_1 = Vector3.Lerp(v3Pos1_1, v3Pos1_2, index * m_fPointCountBkw);

            v3PosFinal = Vector3.Lerp(v3Pos2_0, v3Pos2_1, index * m_fPointCountBkw);

            return v3PosFinal;
        }
        return Vector3.zero;
	}

    public void AutoDestroy(bool autoDestroy, float destroyDelayTime = 0.05f)
    {
        m_bAutoDestroy = autoDestroy;
        m_fDestroyDelayTime = destroyDelayTime;
    }

    public void OnSatrtMove(Action callback)
    {
        AcStartMoveCallBack = callback;
    }

    public void OnComplete(Action callback)
    {
        AcCompleteCallBack = callback;
    }

	void FixedUpdate(){
        if (m_bStartMove)
        {
            // Indices 0 to totalPoints are each sent once; the tick after the last one, when
            // m_iCurPoint equals m_iPointCountAll, ends the move.
            if (m_iCurPoint >= m_iPointCountAll)
            {
                m_bStartMove = false;
                if (AcCompleteCallBack != null)
                {
                    AcCompleteCallBack();
                    AcCompleteCallBack = null;
                }
                if (m_bAutoDestroy)
                {
                    // Deactivating first hides the object for the length of the destroy delay.
                    this.gameObject.SetActive(false);
                    if (m_fDestroyDelayTime > 0)
                    {
                        Destroy(this.gameObject, m_fDestroyDelayTime);
                    }
                    else
                    {
                        Destroy(this.gameObject);
                    }
                }
            }
            else
            {
                this.transform.DOMove(GetPoint(m_iCurPoint), Time.fixedDeltaTime);
            }
            m_iCurPoint++;
        }
	}

    void OnDestroy()
    {
        // Kills tweens targeting the transform, so a step move or scale tween still running does
        // not act on a destroyed object.
        DOTween.Kill(this.transform);
        v3OriPoint = null;
        AcCompleteCallBack = null;
    }
}
