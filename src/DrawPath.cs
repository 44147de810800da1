/*
 * Turns this object's children into a smoothed path. Deploy renames each child to a numbered
 * point, records the world positions and the straight-line length between consecutive children,
 * derives a travel time from that length and m_fSpeed, and passes the positions to DrawPathHelper.
 * DrawPathHelper pads the points with extra end points through PathControlPointGenerator, then
 * samples Interp, a Catmull-Rom evaluator, into a LineRenderer. Deploy runs on Awake, Reset,
 * OnValidate and every OnDrawGizmos, so in the editor the line and the numbers follow the children
 * as they move.
 */
using UnityEngine;

public class DrawPath : MonoBehaviour {
    LineRenderer m_LineRenderer;
    int m_iTargetCount;
    Transform[] m_trsTarget = new Transform[5];
    public Vector3[] m_v3sTarget = new Vector3[5];
    public float m_fBaseLength;
    int m_iSmoothSens = 20;
    public float m_fSpeed = 10;
    public float m_fTargetTime;
    public string m_sPointName = "Point";
    Vector3[] m_v3Points;
    void Awake()
    {
        Deploy();
    }
    void Reset()
    {
        Deploy();
    }
    void OnValidate()
    {
        Deploy();
    }
    void OnDrawGizmos()
    {
        Deploy();
    }
    [ContextMenu("Deploy")]
    void Deploy()
    {
        m_fBaseLength = 0;
        int iCount = transform.childCount;
        // The array is rebuilt on each call, so added or removed children are picked up. Children
        // are renamed by sibling order with a 1-based suffix, so the first one becomes Point1 when
        // m_sPointName is Point.
        m_trsTarget = new Transform[iCount];
        for (int i = 0; i < iCount; ++i)
        {
            m_trsTarget[i] = transform.GetChild(i);
            m_trsTarget[i].gameObject.name = m_sPointName + (i + 1);
        }
        m_iTargetCount = m_trsTarget.Length;
        m_v3sTarget = new Vector3[iCount];
        for (int i = 0; i < m_iTargetCount; ++i)
        {
            m_v3sTarget[i] = m_trsTarget[i].position;
            if (i > 0)
            {
                m_fBaseLength += Vector3.Magnitude(m_trsTarget[i].position - m_trsTarget[i - 1].position);
            }
        }
        // This is the number of seconds needed to cover the straight polyline at m_fSpeed; for
        // example, a length of 30 at speed 10 gives 3.
        m_fTargetTime = m_fBaseLength / m_fSpeed;
        DrawPathHelper(m_v3sTarget, Color.red);
    }
    public void DrawPathHelper(Vector3[] path, Color color)
    {
        m_iTargetCount = m_trsTarget.Length;
        m_LineRenderer = GetComponent<LineRenderer>();
        if (m_LineRenderer == null)
        {
            m_LineRenderer = gameObject.AddComponent<LineRenderer>();
        }
        // With fewer than two points the line is cleared. This also keeps
        // PathControlPointGenerator from reading a third control point that does not exist.
        if (path.Length < 2)
        {
            m_LineRenderer.SetVertexCount(0);
            return;
        }
        // When called from Deploy, path is m_v3sTarget, so this equals SmoothAmount + 1: one
        // vertex per sample plus the start.
        m_LineRenderer.SetVertexCount(m_iSmoothSens * m_iTargetCount + 1);        
        m_LineRenderer.SetWidth(0.5f, 0.5f);

        m_v3Points = PathControlPointGenerator(path);


        Vector3 prevPt = Interp(m_v3Points, 0);
        Gizmos.color = color;
        int SmoothAmount = path.Length * m_iSmoothSens;
        float ftmpLength = 0;
        // Each step writes both the previous and the current sample, so vertex i ends up holding
        // the sample at i / SmoothAmount.
        for (var i = 1; i <= SmoothAmount; i += 1)
        {
            var pm = (float)i / SmoothAmount;
            var currPt = Interp(m_v3Points, pm);
            m_LineRenderer.SetPosition(i - 1, prevPt);
            m_LineRenderer.SetPosition(i, currPt);
            ftmpLength += Vector3.Magnitude(currPt - prevPt);
            prevPt = currPt;
        }

    }

    public Vector3[] PathControlPointGenerator(Vector3[] path)
    {
        Vector3[] suppliedPath;
        Vector3[] vector3s;

        //create and store path points:
        suppliedPath = path;

        //populate calculate path;
        int offset = 2;
        vector3s = new Vector3[suppliedPath.Length + offset];
        System.Array.Copy(suppliedPath, 0, vector3s, 1, suppliedPath.Length);

        //populate start and end control points:
        vector3s[0] = vector3s[1] + (vector3s[1] - vector3s[2]);
        vector3s[vector3s.Length - 1] = vector3s[vector3s.Length - 2] + (vector3s[vector3s.Length - 2] - vector3s[vector3s.Length - 3]);

        //is this a closed, continuous loop? yes? well then so let's make a continuous Catmull-Rom spline!
        if (vector3s[1] == vector3s[vector3s.Length - 2])
        {
            Vector3[] tmpLoopSpline = new Vector3[vector3s.Length];
            System.Array.Copy(vector3s, tmpLoopSpline, vector3s.Length);
            tmpLoopSpline[0] = tmpLoopSpline[tmpLoopSpline.Length - 3];
            tmpLoopSpline[tmpLoopSpline.Length - 1] = tmpLoopSpline[2];
            vector3s = new Vector3[tmpLoopSpline.Length];
            System.Array.Copy(tmpLoopSpline, vector3s, tmpLoopSpline.Length);
        }
        return (vector3s);
    }

    public Vector3 Interp(Vector3[] pts, float t)
    {
        // Each section runs between points b and c, and t in 0..1 is spread evenly over the
        // sections. The last section is clamped so that t = 1 gives u = 1. For example, three path
        // points give 5 control points and 2 sections, and t = 0.75 picks section 1 with u = 0.5.
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);
        float u = t * (float)numSections - (float)currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];
        
        return .5f * (
            (-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b
        );
    }
}
