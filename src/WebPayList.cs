/*
 * Holds payment list results and VIP purchase data. WebPayList and WebMeiRiLiBaoPayList each wrap
 * a Data list of items with a SubType, an RMB amount and a Payed string. UserVipResultEx turns the
 * all-string UserVipResult into ints.
 */
using System;
using System.Collections.Generic;



/// <summary>
/// web请求支付列表
/// </summary>
public class WebPayList
{
    public List<WebPayListItem> Data;
}
public class WebPayListItem
{
    public int SubType;
    public int RMB;
    public string Payed;
}
/// <summary>
/// web请求每日礼包支付列表
/// </summary>
public class WebMeiRiLiBaoPayList
{
    public List<WebMeiRiLiBaoPayListItem> Data;
}
public class WebMeiRiLiBaoPayListItem
{
    public int SubType;
    public int RMB;
    /// <summary>
    /// A whole number, with no unit stated.
    /// </summary>
    public int RemTime;     //购买界面倒计时默认显示时间
    public string Payed;
}
/// <summary>
/// web请求VIP购买
/// </summary>
public class UserVipResult
{
    public string VipMonth;
    public string VipTime;
    public string VipOrder;
    public string Vip2;
    public string Vip2Experience;
}
/// <summary>
/// web请求VIP购买
/// </summary>
public class UserVipResultEx
{
    public UserVipResultEx()
    {
    }
    /// <summary>
    /// Copies VipTime, then parses the rest in order. If any step throws, earlier fields keep their
    /// values and later ones keep their defaults, with no error raised. Example: an unparsable
    /// VipOrder leaves VipOrder, Vip2 and Vip2Experience at 0. A null VipTime replaces the default
    /// string.
    /// </summary>
    public UserVipResultEx(UserVipResult userVipResult)
    {
        try
        {
            VipTime = userVipResult.VipTime;
            VipMonth = Int32.Parse(userVipResult.VipMonth);
            VipOrder = Int32.Parse(userVipResult.VipOrder);
            Vip2 = Int32.Parse(userVipResult.Vip2);
            Vip2Experience = Int32.Parse(userVipResult.Vip2Experience);
        }
        catch (Exception)
        {

        }
    }

    public int VipMonth;
    public string VipTime = "1900-1-1 0:0:0";
    public int VipOrder;
    public int Vip2;
    public int Vip2Experience;
}
