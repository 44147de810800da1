/// <summary>
/// 排行榜单元
/// </summary>
public class ItemRanking
{
    public int iGameLevel;       // 玩家排名
    public int iFaceID;       //玩家头像ID
    public int iVipOrder;       //玩家VIP等级
    public string sNick;       // 玩家昵称
    public long lScore;       // 玩家金币
    public long lUpValue;       //排名提升值
    /// <summary>
    /// Leaves the numbers at 0 and sNick null.
    /// </summary>
    public ItemRanking()
    {
    }


    public ItemRanking(int iGameLevel, int iFaceID, int iVipOrder, string sNick,  long lScore,  long lUpValue)
    {
        this.iGameLevel = iGameLevel;
        this.iFaceID = iFaceID;
        this.iVipOrder = iVipOrder;
        this.sNick = sNick;
        this.lScore = lScore;
        this.lUpValue = lUpValue;
    }


    /// <summary>
    /// Prints sNick last. A null sNick prints as empty, because string.Format turns null arguments
    /// into empty text.
    /// </summary>
    public override string ToString()
    {
        return string.Format("iGameLevel:{0},iFaceID:{1},iVipOrder:{2},lScore:{3},lUpValue:{4},sNick:{5}"
            , iGameLevel, iFaceID, iVipOrder, lScore, lUpValue, sNick);
    }
}
