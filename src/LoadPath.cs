using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The path and shape data the editor previews (SceneLook, SceneLookFish) read: the same tables
/// AssetsLoadCtr loads for the game. Its menu item has AssetsLoadCtr load them.
/// </summary>
public class LoadPath : MonoBehaviour
{
    private const string TAG = "LoadPath-> ";

    public static Dictionary<int, Shape> s_dtyShape
    {
        get { return AssetsLoadCtr.s_dtyShape; }
    }

    public static Dictionary<string, List<PathPointItem>> s_dtyPaths
    {
        get { return AssetsLoadCtr.s_dtyPaths; }
    }

    [ContextMenu("Load")]
    private void Load()
    {
        AssetsLoadCtr.instance.StartLoadAssets();
        StartCoroutine(WaitLoaded());
    }

    private IEnumerator WaitLoaded()
    {
        while (AssetsLoadCtr.instance.m_iResLoadedCount < AssetsLoadCtr.instance.m_iResCount)
        {
            yield return null;
        }
        Debug.Log(TAG + "paths:" + s_dtyPaths.Count + ",shapes:" + s_dtyShape.Count);
    }
}
