using UnityEngine;

/// <summary>
/// Editor helper of the path recorders (RE_getroute): its menu item starts the recorders m_routes
/// for one path type and logs each route whose files are written.
/// </summary>
public class PathCreator : MonoBehaviour
{
    private const string TAG = "PathCreator-> ";
    public static PathCreator instance;

    public GetRouteByPoint.EmPathType m_emPathType;
    public RE_getroute[] m_routes;

    private int m_iCount;

    // Routes whose files are written (RE_getroute adds one each).
    public int alcount
    {
        get { return m_iCount; }
        set
        {
            m_iCount = value;
            Debug.Log(TAG + "routes written:" + m_iCount);
        }
    }

    void Awake()
    {
        instance = this;
    }

    [ContextMenu("Create")]
    private void Create()
    {
        foreach (RE_getroute route in m_routes)
        {
            // Server files go to a folder named after the type, client files are "<type number>_<path>".
            route.SetBegin(m_emPathType.ToString(), ((int)m_emPathType).ToString());
        }
    }
}
