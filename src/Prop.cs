/*
 * Plain data holders. Prop carries one item's id, status, position, count, expiry, prices and
 * text, and SCExchangeProp bundles a Prop with gold given, total diamond price and count. Both
 * have public fields, which callers fill directly.
 */
using UnityEngine;

public class Prop
{
	//道具id
	public int iPropID;
	//道具状态 PROPSTATUS
	public GlobalDef.PROPSTATUS emPropStatus;
	//道具位置
	public int iPropPos;
	//道具个数
	public int iPropCount;
	//是否有时间限制
	public bool bCanOverDate;
	//过期时间
	public string sOverData;
	//可使用此数
	public int iOverTimes;
	//默认参考值
	public int iDefaultPara;
	public string sDefaultPara;
	//道具名字
	public string sName;
	//描述
	public string sExplain;
	//购买价格
	public int iPriceDiamondBuy;
	//售出价格
	public int iPriceGoldSell;
	//星级别 
	public int iStarLevel;
    public Prop() { }


    public Prop Clone()
    {
        // MemberwiseClone makes a shallow copy: field values are copied as they are, so ints,
        // bools and strings end up independent, while any reference-type field would be shared.
        return (Prop)base.MemberwiseClone();
    }
}


/// <summary>
/// 兑换保险箱成功数据
/// 鱼币赠送，花费云钻数，个数
/// </summary>
public class SCExchangeProp
{
    public int iGivingGold;
    public int iTotalPriceDiamondBuy;
    public int iTotalCount;
    public Prop prop;

    public SCExchangeProp() { }

    public SCExchangeProp(int iGivingGold, int iTotalPriceDiamondBuy, int iTotalCount, Prop prop)
    {
        this.iGivingGold = iGivingGold;
        this.iTotalPriceDiamondBuy = iTotalPriceDiamondBuy;
        this.iTotalCount = iTotalCount;
        // This stores the caller's Prop reference rather than a copy, so later edits to that Prop
        // show through here.
        this.prop = prop;
    }
}
