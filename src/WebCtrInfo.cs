/*
 * Declares result holders for web requests, most with an int Result and a string Message, and they
 * hold only public fields. ClVIPDescribeInfo is the exception: it builds VIP data from a
 * GlobalDef.tagVIPDescribeInfo. Its constructor copies the numbers, fixes nVipPlus from a table,
 * and decodes the privilege and YuLei texts from byte buffers through DataConvert. For levels 1 to
 * 7 it then swaps in a hard-coded privilege list, chosen by Constant.s_enAppVersionType.
 */
using System;


/// <summary>
/// 开关结果类
/// </summary>
public class XSKData {
    public int Result;
    public string Message;
    /// <summary>
    /// Holds ID and Value pairs. It stays null unless something assigns it.
    /// </summary>
    public XSKDataItem[] Data;
}
public class XSKDataItem
{
    public int ID;
    public int Value;
}
/// <summary>
/// web请求支付中间件
/// </summary>
public class RequestPayResult
{
    public int Result;
    public string OrderNum;
    public string Message;
}
/// <summary>
/// web请求支付方式开关
/// </summary>
public class IsCheckResult
{
    public int Result;
    public string Message;
    /// <summary>
    /// A string, not a bool, so any check compares text.
    /// </summary>
    public string isCheck;
}
/// <summary>
/// web请求游戏更新
/// </summary>
public class IsCheckGameUpdate
{
    public int Result;
    public string Message;
    public string Version;
    /// <summary>
    /// Also a string, like Version and URL.
    /// </summary>
    public string IsforceUpdate;
    public string URL;
    public string ContentDescription;
}
/// <summary>
/// web请求阿里支付订单
/// </summary>
public class RequestALiOrderResult
{
    public int Result;
    public string Message;
}
/// <summary>
/// web请求微信支付订单
/// </summary>
public class RequestWXOrderResult
{
    public int Result;
    public string Message;
    /// <summary>
    /// Every field here is a string, timestamp included.
    /// </summary>
    public string appid;
    public string partnerid;
    public string prepayid;
    public string timestamp;
    public string noncestr;
    public string package;
    public string sign;
}

public class YueKaItem
{
    /// <summary>
    /// Just an id and a price as ints, with no unit stated.
    /// </summary>
    public int nId;
    public int nPrice;
}

/// <summary>
/// web请求渠道账号，服务器分配账号
/// </summary>
public class UserCenterLoginResult
{
    public int Result;
    /// <summary>
    /// Same shape as WebWXLoginResult: a result code plus an account and password.
    /// </summary>
    public string Accounts;
    public string Password;
    public string Message;
}
/// <summary>
/// web微信登录结果
/// </summary>
public class WebWXLoginResult
{
    public int Result;
    public string Accounts;
    public string Password;
    public string Message;
}
/// <summary>
/// web分享游戏结果
/// </summary>
public class WebShareGameResult
{
    public int Result;
    public string Message;
    public string ShareTitle;
    public string ShareURL;
    public string ShareDescribe;
    public string ShareInviteTop;
    public string Shareimg;
    /// <summary>
    /// The only int here besides Result.
    /// </summary>
    public int ShareID;
}

/// <summary>
/// VIP权限基本信息
/// </summary>
public class ClVIPDescribeInfo
{
    /// <summary>
    /// Leaves numbers at 0, both arrays empty and bUseVipPlus true.
    /// </summary>
    public ClVIPDescribeInfo()
    {
    }
    public ClVIPDescribeInfo(GlobalDef.tagVIPDescribeInfo vipDescribeInfo)
    {
        nVipLevel = vipDescribeInfo.nVipLevel;
        nVipPlus = vipDescribeInfo.nVipPlus;
        // Runs after nVipPlus is copied so the table can override it. It must also run before
        // SetOfficial or SetIntranetTest, because their texts embed nVipPlus. The field
        // initializer has already set bUseVipPlus to true here.
        SetVipPlus(nVipLevel);


        nAwardOneTimeGold = vipDescribeInfo.nAwardOneTimeGold;
        nAwardOneTimeDiamond = vipDescribeInfo.nAwardOneTimeDiamond;


        nTeQuanCount = vipDescribeInfo.nTeQuanCount;
        // Sized by nTeQuanCount, and filled only while decoded entries remain. Example: a count of
        // 4 with 3 entries leaves the last slot null.
        sTeQuanDescribe = new string[nTeQuanCount];
        // DataConvert.OneToArrayList is given the buffer and 128. Each entry it returns is turned
        // into a string and passed through FilterColorMsg.
        var strResList = DataConvert.OneToArrayList<Byte>(vipDescribeInfo.szTeQuanDescribe, 128);
        for(int i = 0; i < nTeQuanCount && i < strResList.Count; i++)
        {
            sTeQuanDescribe[i] = DataConvert.FilterColorMsg(DataConvert.ByteToString(strResList[i], true));
        }

        // For levels 1 to 7 both branches replace the decoded list and reset nTeQuanCount. Any
        // other level keeps the decoded text.
        if (Constant.s_enAppVersionType == Constant.EnAppVersionType.Official)
        {
            SetOfficial();
        }
        else
        {
            SetIntranetTest();
        }
        // Always five slots. Slots without a decoded entry stay null.
        sSendYuLeiDescribe = new string[5];
        var ret = DataConvert.OneToArrayList<byte>(vipDescribeInfo.szSendYuLeiDescribe,
            128);
        for (var i = 0; i < 5 && i < ret.Count; i++)
        {
            sSendYuLeiDescribe[i] = DataConvert.FilterColorMsg(DataConvert.ByteToString(ret[i], true));
        }
    }
    /// <summary>
    /// vip等级
    /// </summary>
    public uint nVipLevel;
    /// <summary>
    /// vip加成额外倍数
    /// </summary>
    public uint nVipPlus;
    /// <summary>
    /// 金币赠送额度(金币赠送次数为5，这里记录的是5次金币赠送额度之和)
    /// </summary>
    public uint nAwardOneTimeGold;
    /// <summary>
    /// 钻石赠送额度(钻石赠送次数为1，一次性赠送完)
    /// </summary>
    public uint nAwardOneTimeDiamond;

    /// <summary>
    /// 特权个数
    /// </summary>
    public uint nTeQuanCount;
    /// <summary>
    /// 特权名称
    /// </summary>
    public string[] sTeQuanDescribe = new string[0];
    /// <summary>
    /// 赠送渔雷的描述
    /// </summary>
    public string[] sSendYuLeiDescribe = new string[0];

    /// <summary>
    /// 是否使用vipplus值
    /// </summary>
    public bool bUseVipPlus = true;

    //V5以前的VIP特权描述
    private void SetOfficial() {
        // Each case builds the list for one level and sets nTeQuanCount from its length. The
        // counts for levels 1 to 7 are 5, 6, 7, 6, 8, 8 and 8.
        switch (nVipLevel)
        {
            case 1:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x2倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x2倍</color>",
                    "特权4：捕鱼经验提高1%",
                    "特权5：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            case 2:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x3倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x2倍</color>",
                    "特权4：在线奖励<color=#FFFF00>x2倍</color>",
                    "特权5：捕鱼经验提高3%",
                    "特权6：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            // This level has one more entry than level 2, added as the second privilege.
            case 3:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：开启号角功能",
                    "特权3：单次可领取救济金<color=#FFFF00>x4倍</color>",
                    "特权4：每日签到奖励<color=#FFFF00>x3倍</color>",
                    "特权5：在线奖励<color=#FFFF00>x2倍</color>",
                    "特权6：捕鱼经验提高5%",
                    "特权7：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            case 4:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x5倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x3倍</color>",
                    "特权4：在线奖励<color=#FFFF00>x2倍</color>",
                    "特权5：捕鱼经验提高8%",
                    "特权6：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            case 5:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x6倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x4倍</color>",
                    "特权4：在线奖励<color=#FFFF00>x2倍</color>",
                    "特权5：每日首次登录鱼币补足<color=#FFFF00>20</color>万",
                    "特权6：捕鱼概率小幅提升",
                    "特权7：捕鱼经验提高10%",
                    "特权8：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            case 6:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x8倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x4倍</color>",
                    "特权4：在线奖励<color=#FFFF00>x3倍</color>",
                    "特权5：每日首次登录鱼币补足<color=#FFFF00>30</color>万",
                    "特权6：捕鱼概率中幅提升",
                    "特权7：捕鱼经验提高15%",
                    "特权8：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            case 7:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x10倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x5倍</color>",
                    "特权4：在线奖励<color=#FFFF00>x3倍</color>",
                    "特权5：每日首次登录鱼币补足<color=#FFFF00>50</color>万",
                    "特权6：捕鱼概率大幅提升",
                    "特权7：捕鱼经验提高18%",
                    "特权8：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
        }
    }

    //V5以前的VIP特权描述
    private void SetIntranetTest() {
        // Same layout as SetOfficial. Here the counts for levels 1 to 7 are 5, 6, 6, 6, 9, 8 and
        // 8.
        switch (nVipLevel)
        {
            case 1:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x2倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x2倍</color>",
                    "特权4：捕鱼经验提高1%",
                    "特权5：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            case 2:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x3倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x2倍</color>",
                    "特权4：在线奖励<color=#FFFF00>x2倍</color>",
                    "特权5：捕鱼经验提高3%",
                    "特权6：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            case 3:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x4倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x3倍</color>",
                    "特权4：在线奖励<color=#FFFF00>x2倍</color>",
                    "特权5：捕鱼经验提高5%",
                    "特权6：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            case 4:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x5倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x3倍</color>",
                    "特权4：在线奖励<color=#FFFF00>x2倍</color>",
                    "特权5：捕鱼经验提高8%",
                    "特权6：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            // This version puts the extra second entry at level 5 rather than level 3.
            case 5:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：开启号角功能",
                    "特权3：单次可领取救济金<color=#FFFF00>x6倍</color>",
                    "特权4：每日签到奖励<color=#FFFF00>x4倍</color>",
                    "特权5：在线奖励<color=#FFFF00>x2倍</color>",
                    "特权6：每日首次登录鱼币补足<color=#FFFF00>20</color>万",
                    "特权7：捕鱼概率小幅提升",
                    "特权8：捕鱼经验提高10%",
                    "特权9：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            case 6:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x8倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x4倍</color>",
                    "特权4：在线奖励<color=#FFFF00>x3倍</color>",
                    "特权5：每日首次登录鱼币补足<color=#FFFF00>30</color>万",
                    "特权6：捕鱼概率中幅提升",
                    "特权7：捕鱼经验提高15%",
                    "特权8：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
            case 7:
                sTeQuanDescribe = new String[]{
                    "特权1：开启赠送功能",
                    "特权2：单次可领取救济金<color=#FFFF00>x10倍</color>",
                    "特权3：每日签到奖励<color=#FFFF00>x5倍</color>",
                    "特权4：在线奖励<color=#FFFF00>x3倍</color>",
                    "特权5：每日首次登录鱼币补足<color=#FFFF00>50</color>万",
                    "特权6：捕鱼概率大幅提升",
                    "特权7：捕鱼经验提高18%",
                    "特权8：开启<color=#FFFF00>x" + nVipPlus + "</color>VIP倍率炮"
                };
                nTeQuanCount = (uint)sTeQuanDescribe.Length;
                break;
        }
    }

    /// <summary>
    /// With bUseVipPlus false the multiplier is 1. Otherwise a table entry for the level replaces
    /// the server value, and the result is raised to at least 1.
    /// </summary>
    private void SetVipPlus(uint uVipLevel)
    {
        if (!bUseVipPlus)
        {
            nVipPlus = 1;
            return;
        }
        // The key is the level in decimal, so level 3 looks up "3". A missing key keeps the value
        // copied from vipDescribeInfo.
        if (AssetsLoadCtr.s_dtyVipPlus.ContainsKey(uVipLevel.ToString()))
            nVipPlus = AssetsLoadCtr.s_dtyVipPlus[uVipLevel.ToString()];
        // Both 0 and 1 end up as 1, so the multiplier shown in the privilege text is never below
        // 1.
        if (nVipPlus <= 1)
            nVipPlus = 1;
    }
}
