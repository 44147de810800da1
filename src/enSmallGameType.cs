/// <summary>
/// Small games started in the fishing room (type_ of the small-game messages).
/// </summary>
public enum enSmallGameType : byte
{
    Mora = 1,
}
