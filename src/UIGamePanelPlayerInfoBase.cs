/*
 * Base class for in-game player info panels. Every member is a virtual no-op or returns
 * Vector3.zero or null, so callers can treat any seat's panel through this type, and subclasses
 * override only the parts their layout has.
 */
using UnityEngine;

/// <summary>
/// 游戏内面板玩家信息基类
/// </summary>
public class UIGamePanelPlayerInfoBase : MonoBehaviour
{
    /// <summary>
    /// Vector3.zero is the fallback for panels without a coin target.
    /// </summary>
    public virtual Vector3 GetCoinsTargetPos()
    {
        return Vector3.zero;
    }

    public virtual Vector3 GetDiamondTargetPos()
    {
        return Vector3.zero;
    }

    public virtual Transform GetCoinsTarget()
    {
        return null;
    }

    public virtual Transform GetDiamondTarget()
    {
        return null;
    }

    public virtual void SetPlayerInfo(GlobalDef.TagUserData UserData)
    {
        
    }

    public virtual void SetVipPlus(int nVipPlus)
    {

    }

    public virtual void UpdateGold(long lGold)
    {
        
    }

    public virtual void UpdateDiamond(long lDiamond)
    {

    }

    public virtual void HideGoldAndDiamondMoveDoneEffect()
    {

    }

    public virtual void ShowGoldMoveDoneEffect()
    {

    }

    public virtual void ShowDiamondMoveDoneEffect()
    {

    }

    public virtual void ShowPersonInfoBox()
    {

    }

    public virtual void SetAutoFireState(bool bAutoFire)
    {

    }
}
