// AssetsLoadCtr reaches BirdName through `using TellenoMobileClientPlatformAPI;`.
namespace TellenoMobileClientPlatformAPI
{
    /// <summary>
    /// Fish kinds named in path file names ("&lt;type&gt;_&lt;id&gt;").
    /// </summary>
    public enum BirdName : ushort
    {
        SHIREN = CMD_GameScene.PATH_TYPE_SHIRENYU,
    }
}
