/// <summary>
/// 数据眼统计项
/// </summary>
public class DataeyeStatistic
{
    #region 登录界面

    #region Login_Main 登录-主界面

    /// <summary>渠道包登录</summary>
    public const string Login_Main_QuDao = "登录-主界面-渠道包登录";

    /// <summary>91Y登录</summary>
    public const string Login_Main_DORVINIX = "登录-主界面-91Y登录";

    /// <summary>微信登录</summary>
    public const string Login_Main_WX = "登录-主界面-微信登录";

    /// <summary>客服</summary>
    public const string Login_Main_KeFu = "登录-主界面-客服";

    /// <summary>设置</summary>
    public const string Login_Main_Set = "登录-主界面-设置";

    /// <summary>返回</summary>
    public const string Login_Main_Return = "登录-主界面-返回";

    /// <summary>返回(实体键)</summary>
    public const string Login_Main_ReturnEx = "登录-主界面-返回(实体键)";

    /// <summary>用户使用协议</summary>
    public const string Login_Main_Service = "登录-主界面-条款";

    /// <summary>用户使用协议</summary>
    public const string Login_Main_ServiceRight = "登录-主界面-条款勾";

    #endregion

    #region Login_Return 登录-返回

    /// <summary>显示</summary>
    public const string Login_Return_Show = "登录-返回-显示";

    /// <summary>退出</summary>
    public const string Login_Return_Exit = "登录-返回-退出";

    /// <summary>取消</summary>
    public const string Login_Return_Cancel = "登录-返回-取消";

    #endregion

    #region Login_KeFu 登录-客服

    /// <summary>打开</summary>
    public const string Login_KeFu_Open = "登录-客服-打开";

    /// <summary>关闭</summary>
    public const string Login_KeFu_Close = "登录-客服-关闭";

    #endregion

    #region Login_DORVINIX 登录-91y登录

    /// <summary>显示</summary>
    public const string Login_DORVINIX_Show = "登录-91y登录-显示";

    /// <summary>下拉</summary>
    public const string Login_DORVINIX_DropDown = "登录-91y登录-下拉";

    /// <summary>删除</summary>
    public const string Login_DORVINIX_Del = "登录-91y登录-删除";

    /// <summary>登录</summary>
    public const string Login_DORVINIX_Login = "登录-91y登录-登录";

    /// <summary>注册</summary>
    public const string Login_DORVINIX_Register = "登录-91y登录-注册";

    /// <summary>关闭</summary>
    public const string Login_DORVINIX_Close = "登录-91y登录-关闭";

    #endregion

    #region Login_Update 登录-更新

    /// <summary>显示</summary>
    public const string Login_Update_Show = "登录-更新-显示";

    /// <summary>确定</summary>
    public const string Login_Update_Sure = "登录-更新-确定";

    /// <summary>关闭</summary>
    public const string Login_Update_Close = "登录-更新-关闭";

    #endregion

    #endregion

    #region 主界面

    #region Plaza_Main 大厅-主界面

    /// <summary>头像</summary>
    public const string Plaza_Main_HeadIcon = "大厅-主界面-头像";

    /// <summary> 微信特权</summary>
    public const string Plaza_Main_WXPrivileges = "大厅-主界面-微信特权";

    /// <summary>加鱼币</summary>
    public const string Plaza_Main_GoldAdd = "大厅-主界面-加鱼币";

    /// <summary>加钻石</summary>
    public const string Plaza_Main_DiamondAdd = "大厅-主界面-加钻石";

    /// <summary> 兑换 </summary>
    public const string Plaza_Main_DuiHuan = "大厅-主界面-兑换";

    /// <summary>红包</summary>
    public const string Plaza_Main_HongBao = "大厅-主界面-红包";

    /// <summary>返回</summary>
    public const string Plaza_Main_Return = "大厅-主界面-返回";

    /// <summary>邮件</summary>
    public const string Plaza_Main_Mail = "大厅-主界面-邮件";

    /// <summary>贵族</summary>
    public const string Plaza_Main_GuiZu = "大厅-主界面-贵族";

    /// <summary>月卡</summary>
    public const string Plaza_Main_YueKa = "大厅-主界面-月卡";

    /// <summary>特惠</summary>
    public const string Plaza_Main_TeHui = "大厅-主界面-特惠";

    /// <summary>每日礼包</summary>
    public const string Plaza_Main_MeiRiLiBao = "大厅-主界面-每日礼包";

    /// <summary>免费鱼币</summary>
    public const string Plaza_Main_MianFeiYuBi = "大厅-主界面-免费鱼币";

    /// <summary>活动</summary>
    public const string Plaza_Main_Activity = "大厅-主界面-活动";

    /// <summary>商城</summary>
    public const string Plaza_Main_ShangCheng = "大厅-主界面-商城";

    /// <summary>排行</summary>
    public const string Plaza_Main_Rank = "大厅-主界面-排行";

    /// <summary>好友</summary>
    public const string Plaza_Main_Friend = "大厅-主界面-好友";

    /// <summary>背包</summary>
    public const string Plaza_Main_Package = "大厅-主界面-背包";

    /// <summary>新手卡</summary>
    public const string Plaza_Main_XinShowKa = "大厅-主界面-新手卡";

    /// <summary>公众号</summary>
    public const string Plaza_Main_GongZhongHao = "大厅-主界面-公众号";

    /// <summary>小游戏</summary>
    public const string Plaza_Main_SmallGame = "大厅-主界面-小游戏";

    /// <summary>马上玩</summary>
    public const string Plaza_Main_QuickStart = "大厅-主界面-马上玩";

    /// <summary>船锚</summary>
    public const string Plaza_Main_ChuanMao = "大厅-主界面-船锚";

    /// <summary>设置</summary>
    public const string Plaza_Main_Set = "大厅-主界面-设置";

    /// <summary>客服</summary>
    public const string Plaza_Main_KeFu = "大厅-主界面-客服";

    /// <summary>帮助</summary>
    public const string Plaza_Main_Help = "大厅-主界面-帮助";

    /// <summary>游戏公告</summary>
    public const string Plaza_Main_Notice = "大厅-主界面-公告";

    #endregion

    #region Plaza_QuickUnlock 大厅-一键解锁

    /// <summary>显示</summary>
    public const string Plaza_QuickUnlock_Show = "大厅-一键解锁-显示";

    /// <summary>确定</summary>
    public const string Plaza_QuickUnlock_Sure = "大厅-一键解锁-确定";

    /// <summary>取消</summary>
    public const string Plaza_QuickUnlock_Cancel = "大厅-一键解锁-取消";

    /// <summary>
    /// Recorded when the one-click unlock succeeds. As with every constant in this class, the
    /// string value itself is what reaches DCEvent.onEvent, so editing the text changes the event
    /// name that gets reported.
    /// </summary>
    public const string Plaza_QuickUnlock_Suc = "大厅-一键解锁-成功";

    /// <summary>
    /// Recorded when the unlock stops because there is not enough 云钻. The next constant starts with
    /// this same text and adds one more segment.
    /// </summary>
    public const string Plaza_QuickUnlock_Diamond = "大厅-一键解锁-云钻不足";

    /// <summary>
    /// Has four segments, one level deeper than the usual screen-panel-action pattern. It has no
    /// trailing hyphen, so it is sent whole, unlike the prefix constants that Record(TAG, add)
    /// completes with a suffix.
    /// </summary>
    public const string Plaza_QuickUnlock_DiamondSC = "大厅-一键解锁-云钻不足-商城";
    #endregion

    #region Plaza_Room 大厅-房间-

    ///<summary>进入</summary>
    public const string Plaza_Room_In = "大厅-房间-进入-";

    ///<summary>选中</summary>
    public const string Plaza_Room_Choose = "大厅-房间-选中-";

    #endregion

    #region Plaza_KeFu 大厅-客服

    /// <summary>打开</summary>
    public const string Plaza_KeFu_Open = "登录-客服-打开";

    /// <summary>关闭</summary>
    public const string Plaza_KeFu_Close = "登录-客服-关闭";

    #endregion

    #region Plaza_MeiRiLogin 大厅-每日登录

    /// <summary>显示</summary>
    public const string Plaza_MeiRiLogin_Show = "大厅-每日登录-显示";

    /// <summary>领取</summary>
    public const string Plaza_MeiRiLogin_Get = "大厅-每日登录-领取";

    #endregion

    #region Plaza_YuKaMeiRi 大厅-月卡登录

    /// <summary>显示</summary>
    public const string Plaza_YuKaMeiRi_Show = "大厅-月卡登录-显示";

    /// <summary>领取</summary>
    public const string Plaza_YuKaMeiRi_Get = "大厅-月卡登录-领取";

    #endregion

    #region Plaza_Share 大厅-免费鱼币

    /// <summary>显示</summary>
    public const string Plaza_Share_Show = "大厅-免费鱼币-显示";

    /// <summary> 好友</summary>
    public const string Plaza_Share_HaoYou = "大厅-免费鱼币-好友";

    /// <summary>朋友圈</summary>
    public const string Plaza_Share_PengYouQuan = "大厅-免费鱼币-朋友圈";

    /// <summary>成功</summary>
    public const string Plaza_Share_Suc = "大厅-免费鱼币-成功";

    /// <summary>失败</summary>
    public const string Plaza_Share_Fail = "大厅-免费鱼币-失败";

    /// <summary>取消</summary>
    public const string Plaza_Share_Cancel = "大厅-免费鱼币-取消";

    #endregion

    #region Plaza_Rank 大厅-排行

    /// <summary>显示</summary>
    public const string Plaza_Rank_Show = "大厅-排行-显示";

    /// <summary>鱼币</summary>
    public const string Plaza_Rank_Gold = "大厅-排行-鱼币";

    /// <summary>经验</summary>
    public const string Plaza_Rank_Exp = "大厅-排行-经验";

    /// <summary>鱼雷</summary>
    public const string Plaza_Rank_YuLei = "大厅-排行-鱼雷";

    #endregion

    #region Plaza_TeHui 大厅-特惠

    /// <summary>显示</summary>
    public const string Plaza_TeHui_Show = "大厅-特惠-显示";

    /// <summary>购买</summary>
    public const string Plaza_TeHui_Pay = "大厅-特惠-购买";

    /// <summary>下单</summary>
    public const string Plaza_TeHui_PayOrder = "大厅-特惠-下单";

    /// <summary>成功</summary>
    public const string Plaza_TeHui_PaySuc = "大厅-特惠-支付成功";

    #endregion

    #region Plaza_MeiRiLiBao 大厅-每日礼包

    /// <summary>显示</summary>
    public const string Plaza_MeiRiLiBao_Show = "大厅-每日礼包-显示";

    /// <summary>购买</summary>
    public const string Plaza_MeiRiLiBao_Pay = "大厅-每日礼包-购买";

    /// <summary>下单</summary>
    public const string Plaza_MeiRiLiBao_PayOrder = "大厅-每日礼包-下单";

    /// <summary>成功</summary>
    public const string Plaza_MeiRiLiBao_PaySuc = "大厅-每日礼包-支付成功";

    #endregion

    #region Plaza_YueKa 大厅-月卡

    /// <summary>显示</summary>
    public const string Plaza_YueKa_Show = "大厅-月卡-显示";

    /// <summary>购买</summary>
    public const string Plaza_YueKa_Pay = "大厅-月卡-购买";

    /// <summary>下单</summary>
    public const string Plaza_YueKa_PayOrder = "大厅-月卡-下单";

    /// <summary>成功</summary>
    public const string Plaza_YueKa_PaySuc = "大厅-月卡-支付成功";

    #endregion

    #region Plaza_GuiZu 大厅-VIP

    /// <summary>显示</summary>
    public const string Plaza_GuiZu_Show = "大厅-VIP-显示";

    /// <summary>充值</summary>
    public const string Plaza_GuiZu_Pay = "大厅-VIP-充值";

    /// <summary>详情</summary>
    public const string Plaza_GuiZu_XiangQing = "大厅-VIP-详情";

    /// <summary>领取</summary>
    public const string Plaza_GuiZu_LingQu = "大厅-VIP-领取";

    /// <summary>左右</summary>
    public const string Plaza_GuiZu_RightLeft = "大厅-VIP-左右";

    #endregion

    #region Plaza_ShangCheng 大厅-商城

    /// <summary>显示</summary>
    public const string Plaza_ShangCheng_Show = "大厅-商城-显示";

    /// <summary>云钻</summary>
    public const string Plaza_ShangCheng_Diamond = "大厅-商城-云钻";

    /// <summary>鱼币</summary>
    public const string Plaza_ShangCheng_Gold = "大厅-商城-鱼币";

    /// <summary>道具</summary>
    public const string Plaza_ShangCheng_Prop = "大厅-商城-道具";

    /// <summary>下单</summary>
    public const string Plaza_ShangCheng_PayOrder = "大厅-商城-下单";

    /// <summary>支付成功</summary>
    public const string Plaza_ShangCheng_PaySuc = "大厅-商城-支付成功";

    /// <summary>鱼币</summary>
    public const string Plaza_ShangCheng_PayGold = "大厅-商城-鱼币-";

    /// <summary>云钻</summary>
    public const string Plaza_ShangCheng_PayDiamond = "大厅-商城-云钻-";

    /// <summary>道具</summary>
    public const string Plaza_ShangCheng_BuyProp = "大厅-商城-道具-";

    #endregion

    #region Plaza_Friend 大厅-好友

    /// <summary>显示</summary>
    public const string Plaza_Friend_Show = "大厅-好友-显示";

    /// <summary>送鱼币</summary>
    public const string Plaza_Friend_SendGold = "大厅-好友-送鱼币";

    /// <summary>送鱼雷</summary>
    public const string Plaza_Friend_SendYuLei = "大厅-好友-送鱼雷-";

    #endregion
    #region Plaza_Package 大厅-背包

    /// <summary>显示</summary>
    public const string Plaza_Package_Show = "大厅-背包-显示";

    /// <summary>
    /// The lower-case "vip" segment is part of the reported name, so this event is spelled
    /// differently from the "VIP" used by the Plaza_GuiZu group.
    /// </summary>
    public const string Plaza_Package_Vip = "大厅-背包-vip";

    /// <summary>
    /// Month-card entry inside the package panel. The tip event on the next line starts with this
    /// text but is a separate event string.
    /// </summary>
    public const string Plaza_Package_YueKa = "大厅-背包-月卡";
    /// <summary>
    /// Sent whole through Record(TAG), like the other package events that have no trailing hyphen.
    /// </summary>
    public const string Plaza_Package_YueKaTip = "大厅-背包-月卡提示";

    /// <summary>
    /// Same action as Plaza_Main_GoldAdd, but reported under the package panel, so the two are
    /// counted as different events.
    /// </summary>
    public const string Plaza_Package_GoldAdd = "大厅-背包-加鱼币";

    /// <summary>
    /// This uses 云钻 in its text, while Plaza_Main_DiamondAdd and Game_Main_DiamondAdd use 钻石, so
    /// the reported names differ for the same kind of button.
    /// </summary>
    public const string Plaza_Package_DiamondAdd = "大厅-背包-加云钻";

    /// <summary>
    /// Ends with a hyphen because it is a prefix: Record(TAG, add) appends add directly, so the
    /// reported event is "大厅-背包-道具-" followed by whatever text the caller passes.
    /// </summary>
    public const string Plaza_Package_Prop = "大厅-背包-道具-";

    /// <summary>
    /// A prefix like Plaza_Package_Prop. Callers must use the two-argument Record, or the event is
    /// sent with a dangling hyphen.
    /// </summary>
    public const string Plaza_Package_PropSend = "大厅-背包-赠送-";

    /// <summary>
    /// The last of the three package prefixes. Give, sell and prop events differ only in their
    /// third segment before the appended suffix.
    /// </summary>
    public const string Plaza_Package_PropSale = "大厅-背包-出售-"; 
    #endregion

    #endregion

    #region 游戏界面

    #region Game_Main 游戏-主界面

    /// <summary>自动开炮</summary>
    public const string Game_Main_AutoFire = "游戏-主界面-自动开炮";

    /// <summary>聊天</summary>
    public const string Game_Main_Chat = "游戏-主界面-聊天";

    /// <summary>召唤BOSS</summary>
    public const string Game_Main_ZhaoHuan = "游戏-主界面-召唤";

    /// <summary>鱼雷</summary>
    public const string Game_Main_YuLei = "游戏-主界面-鱼雷";

    /// <summary>解锁炮</summary>
    public const string Game_Main_JieSuoPao = "游戏-主界面-解锁炮";

    /// <summary>解锁信息</summary>
    public const string Game_Main_JieSuoInfo = "游戏-主界面-解锁炮信息";

    /// <summary>个人信息</summary>
    public const string Game_Main_ShowPerson = "游戏-主界面-个人信息";

    /// <summary>
    /// Game-screen counterpart of Plaza_Main_GoldAdd. The "游戏" first segment is what separates the
    /// two in reports.
    /// </summary>
    public const string Game_Main_GoldAdd = "游戏-主界面-加鱼币";

    public const string Game_Main_DiamondAdd = "游戏-主界面-加钻石";

    /// <summary>
    /// Cannon add and cannon down are two separate events, not one event with a direction suffix.
    /// </summary>
    public const string Game_Main_CannonAdd = "游戏-主界面-加炮";

    public const string Game_Main_CannonDown = "游戏-主界面-减炮";

    /// <summary>
    /// The main-screen button is recorded here. The choice made in the VipPlus panel is recorded
    /// through the Game_VipPlus_Choose prefix plus a suffix.
    /// </summary>
    public const string Game_Main_VipPlus = "游戏-主界面-VipPlus";

    public const string Game_Main_ShangCheng = "游戏-主界面-商城";

    public const string Game_Main_Online = "游戏-主界面-在线";

    public const string Game_Main_AddFriend = "游戏-主界面-加好友";

    /// <summary>
    /// Opening the cannon switch is recorded here. What happens in that panel is recorded by the
    /// Game_ChangeCannon group.
    /// </summary>
    public const string Game_Main_ChangeCannon = "游戏-主界面-切炮";

    /// <summary>
    /// Sent whole through Record(TAG). The reported text is the value shown here, whatever the
    /// constant's name is.
    /// </summary>
    public const string Game_Main_More = "游戏-主界面-猜拳";

    #endregion

    #region Game_VipPlus 游戏-VipPlus

    /// <summary>选择</summary>
    public const string Game_VipPlus_Choose = "游戏-VipPlus-";

    #endregion

    #region Game_Chat 游戏-聊天

    /// <summary>表情</summary>
    public const string Game_Chat_Emoticon = "游戏-聊天-表情-";

    /// <summary>短语</summary>
    public const string Game_Chat_Phrases = "游戏-聊天-短语-";

    #endregion

    #region Game_Prop 游戏-道具

    /// <summary>使用</summary>
    public const string Game_Prop_Use = "游戏-道具-使用-";

    /// <summary>自动</summary>
    public const string Game_Prop_AutoUse = "游戏-道具-自动-";

    #endregion
    #region Game_Menu 游戏-菜单

    /// <summary>显示</summary>
    public const string Game_Menu_Show = "游戏-菜单-显示";

    /// <summary>
    /// Recharge entry from the in-game menu. The shop entry on the main game screen is
    /// Game_Main_ShangCheng, which is a separate event.
    /// </summary>
    public const string Game_Menu_Pay = "游戏-菜单-充值";

    /// <summary>鱼种</summary>
    public const string Game_Menu_YuZhong = "游戏-菜单-鱼种";

    /// <summary>设置</summary>
    public const string Game_Menu_Set = "游戏-菜单-设置";

    /// <summary>返回</summary>
    public const string Game_Menu_Return = "游戏-菜单-返回";

    #endregion

    #region Game_ChangeCannon 游戏-切炮

    /// <summary>切换</summary>
    public const string Game_ChangeCannon_Change = "游戏-切炮-vip";

    /// <summary>充值</summary>
    public const string Game_ChangeCannon_Pay = "游戏-切炮-商城";

    #endregion

    #region Game_YuLei 游戏-鱼雷

    /// <summary>倍率</summary>
    public const string Game_YuLei_Rate = "游戏-鱼雷-倍率-";

    /// <summary>使用</summary>
    public const string Game_YuLei_Use = "游戏-鱼雷-使用-";

    #endregion

    #endregion

    /// <summary>
    /// 记录统计项(带附加内容)
    /// </summary>
    public static void Record(string TAG, string add)
    {
        // Global switch: when Constant.s_bOpenDataeyeStatistic is false, the method returns before
        // anything is sent, so callers can call Record without checking the flag themselves.
        if (!Constant.s_bOpenDataeyeStatistic) return;
        // The two parts are joined with no separator, so the hyphen must already be at the end of
        // TAG. For example, Record(Game_YuLei_Rate, "10") sends "游戏-鱼雷-倍率-10". A null add joins as
        // empty text, so only TAG is sent.
        DCEvent.onEvent(TAG + add);
    }

    /// <summary>
    /// 记录统计项
    /// </summary>
    public static void Record(string TAG)
    {
        // Checks the same switch as the two-argument overload, so turning the flag off silences
        // both overloads.
        if (!Constant.s_bOpenDataeyeStatistic) return;
        // TAG is sent unchanged. A prefix constant passed here would be reported with its trailing
        // hyphen.
        DCEvent.onEvent(TAG);
    }
}
