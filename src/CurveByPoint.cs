using System;
using UnityEngine;

/// <summary>
/// Editor helper of the path recorder (GetRouteByPoint): moves this object along a smooth curve
/// (Catmull-Rom) through the points m_trPoints at m_fSpeed, in physics steps so the recorder
/// samples evenly, and calls back at the last point. Its menu item starts the recorder.
/// </summary>
public class CurveByPoint : MonoBehaviour
{
    private const string TAG = "CurveByPoint-> ";

    public Transform[] m_trPoints;

    // Segments per second.
    public float m_fSpeed = 1f;

    private float m_fProgress;
    private bool m_bMoving;
    private Action AcDoneCallBack;

    [ContextMenu("StartRun")]
    private void StartRun()
    {
        GetComponent<GetRouteByPoint>().StartRun(() => Debug.Log(TAG + "route written:" + name));
    }

    public void StartMove(Action AcDoneCallBack)
    {
        this.AcDoneCallBack = AcDoneCallBack;
        m_fProgress = 0f;
        m_bMoving = m_trPoints != null && m_trPoints.Length > 1;
        if (m_bMoving)
        {
            transform.position = m_trPoints[0].position;
        }
        else if (AcDoneCallBack != null)
        {
            AcDoneCallBack();
        }
    }

    void FixedUpdate()
    {
        if (!m_bMoving)
        {
            return;
        }
        int nSegments = m_trPoints.Length - 1;
        m_fProgress += m_fSpeed * Time.fixedDeltaTime;
        if (m_fProgress >= nSegments)
        {
            transform.position = m_trPoints[nSegments].position;
            m_bMoving = false;
            if (AcDoneCallBack != null)
            {
                AcDoneCallBack();
            }
            return;
        }
        int i = Mathf.FloorToInt(m_fProgress);
        float t = m_fProgress - i;
        Vector3 p0 = m_trPoints[Mathf.Max(i - 1, 0)].position;
        Vector3 p1 = m_trPoints[i].position;
        Vector3 p2 = m_trPoints[i + 1].position;
        Vector3 p3 = m_trPoints[Mathf.Min(i + 2, nSegments)].position;
        transform.position = 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t * t + (3f * p1 - p0 - 3f * p2 + p3) * t * t * t);
    }
}
