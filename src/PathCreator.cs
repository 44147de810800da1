using UnityEngine;

/// <summary>
/// Editor helper of the path recorders (RE_getroute): its menu item starts the recorders m_routes
/// for one path type; it counts the routes whose files are written.
/// </summary>
public class PathCreator : MonoBehaviour
{
    private const string TAG = "PathCreator-> ";
    public static PathCreator instance;

    public GetRouteByPoint.EmPathType m_emPathType;
    public RE_getroute[] m_routes;

    [HideInInspector]
    public int alcount;
    private int m_iLogged;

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

    void Update()
    {
        if (alcount > m_iLogged)
        {
            m_iLogged = alcount;
            Debug.Log(TAG + "routes written:" + alcount);
        }
    }
}
