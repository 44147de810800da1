using UnityEngine;

/// <summary>
/// Editor helper of the path recorders (RE_getroute): counts the routes whose files are written.
/// </summary>
public class PathCreator : MonoBehaviour
{
    public static PathCreator instance;

    [HideInInspector]
    public int alcount;

    void Awake()
    {
        instance = this;
    }
}
