using System.Collections.Generic;

/// <summary>
/// The path and shape data the editor previews (SceneLook, SceneLookFish) read: the same tables
/// AssetsLoadCtr loads for the game.
/// </summary>
public static class LoadPath
{
    public static Dictionary<int, Shape> s_dtyShape
    {
        get { return AssetsLoadCtr.s_dtyShape; }
    }

    public static Dictionary<string, List<PathPointItem>> s_dtyPaths
    {
        get { return AssetsLoadCtr.s_dtyPaths; }
    }
}
