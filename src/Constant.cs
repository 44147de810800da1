/*
 * Gathers the client's shared settings into one class of constants and public static fields. Const
 * members are fixed at compile time: billing point ids, user-facing messages, templates marked
 * with XXX, object names, tags, depth values and math constants. The static fields hold version,
 * channel, resolution, scale and timing values. They start with the defaults shown here, any code
 * can overwrite them at runtime, and every later reader sees the change. Static initializers run
 * in declaration order when the class is first used, so the readonly scale factors can be computed
 * from the fields declared above them.
 */
using System;
using UnityEngine;

//常量配置
public class Constant
{
    //支付开关
    public const bool EnablePay = true;

    /// <summary>
    /// Members take the default values 0 to 3 in declaration order, so Official is 0 and is also
    /// what an uninitialized field of this type holds. Reordering the members changes those
    /// numbers.
    /// </summary>
    public enum EnAppVersionType
    {
        Official,	    //官方
        BanHao,		    //版号
        IntranetTest,	//内网测试
        LocalTest,		//本地测试
    };
    /// <summary>
    /// This is a mutable static, so switching it at runtime changes the value every later reader
    /// sees for the rest of the process.
    /// </summary>
    public static EnAppVersionType s_enAppVersionType = EnAppVersionType.Official;
    public static int s_nTargetVersion = 1;
    public static int s_nQudaoVersion = 1;
    public static bool s_bIsIphone5s = false;
    public static bool s_bIsIphoneX = false;
    public static int s_nAppInternetReachability = 0; //从游戏Init里获取
    public static bool s_bCancelRedPacket = true;
    public static bool s_bUseUserCenter = true;
    public static bool s_bOpenDataeyeStatistic = true;
    public static String s_strBuglyAPPIDAndroid = "YOUR_BUGLY_APP_ID_ANDROID";
    public static String s_strBuglyAPPIDIOS = "YOUR_BUGLY_APP_ID_IOS";

    // APP_KEY
    public const string c_sAPP_KEY = "YOUR_APP_KEY";

    //登录服务器端口
    public const ushort c_uPort = 9008;


    //登录服务器链接域名
    public const string c_strHongkongIP = "login.gameserver.example";

    // 测试模式
    public static bool c_bSelfTest = false;
    public static bool s_bCanBuyLeiByGold = false;

    // 计费点id
    public const string c_str60DiamondID = "yfdiamond60";
    /// <summary>
    /// Together with c_str60DiamondID above, these twelve ids follow one pattern: a diamond or gold
    /// kind plus the amount in the constant's name, so c_str6wGoldID is "yfgold6w". As consts,
    /// their values are copied into referencing code at compile time.
    /// </summary>
    public const string c_str180DiamondID = "yfdiamond180";
    public const string c_str300DiamondID = "yfdiamond300";
    public const string c_str600DiamondID = "yfdiamond600";
    public const string c_str980DiamondID = "yfdiamond980";
    public const string c_str1980DiamondID = "yfdiamond1980";
    public const string c_str6wGoldID = "yfgold6w";
    public const string c_str18wGoldID = "yfgold18w";
    public const string c_str30wGoldID = "yfgold30w";
    public const string c_str60wGoldID = "yfgold60w";
    public const string c_str98wGoldID = "yfgold98w";
    public const string c_str198wGoldID = "yfgold198w";

    //文字信息
    public const string c_sPayDisable = "当前无法使用支付功能！";
    /// <summary>
    /// These messages contain no XXX marker, so they are complete text as written, unlike the
    /// templates further down.
    /// </summary>
    public const string c_sPayPriceError = "支付价格错误";
    public const string c_sXSKOverTime = "新手卡兑换超时";
    public const string c_sConnectWebError = "请求数据失败，请检查网络连接或稍后再试！";
    public const string c_sWebDataParsingError = "数据解析失败";
    public const string c_sUserLogonFailText = "登录失败！";
    public const string c_sNetInterruptText = "网络连接中断！";
    public const string c_sLogonRoomErrorText = "连接房间失败！";
    public const string c_sLogonRoomFailText = "房间登录失败！";
    public const string c_sConnectServerErrorText = "连接服务器失败，请检查网络或者稍后再试！";
    public const string c_sNoWXText = "系统检测到您未安装微信，暂时无法使用微信登录功能！";
    public const string c_sNoWXNoShare = "系统检测到您未安装微信，无法使用分享功能！";
    public const string c_sKeepOutPanelTextConnect = "努力连接中...";
    public const string c_sInvalidPhoneText = "手机号码无效";
    public const string c_sInvalidAccountOrPwdText = "用户名或密码不能为空！";
    public const string c_sHideOnlineCountText = "在线人数无法统计";
    public const string c_sNoFittingRoomText = "没有找到合适的房间，请稍后再试！";

    //全局常量配置信息
    public const string c_sHeadUIContain = "1_h";
    public const string c_sGoldNumContain = "2_numgold";
    public const string c_sSilverNumContain = "3_numsilver";
    public const string c_sCannonNumContain = "4_cannonrate";
    public const string c_sRoomGoldNumContain = "5_roomgoldnum_";
    public const string c_sColorRingNumContain = "6_colorringnum_";
    public const string c_sBGName = "back";
    public const string c_sLinePathName = "linepath";
    /// <summary>
    /// c_sReplaceText is the marker that many templates below embed. Replacing it in c_sVipText
    /// with "5" gives "VIP 5", and in c_sIDText with "10086" gives "ID:10086".
    /// </summary>
    public const string c_sReplaceText = "XXX";
    public const uint c_uIgnoreColorLength = 25;

    //好友、邮件、道具相关文字
    public const string c_sFriendSendMailTitle = "好友赠送";
    public const string c_sFriendSendFreeGoldContent = "亲爱的玩家：\n\u3000\u3000您的好友[<color=#F76400FF>XXX</color>]赠送了您一份鱼币礼物！";
    public const string c_sFriendSendYuLeiContent = "亲爱的玩家：\n\u3000\u3000您的好友[<color=#F76400FF>XXX</color>]赠送了您一份鱼雷礼物！";
    /// <summary>
    /// This template carries four markers, XXX, YYY, ZZZ and MMM. Replacing only c_sReplaceText
    /// therefore leaves the other three visible in the text.
    /// </summary>
    public const string c_sQuickUnlockText = "此房间需要达到<color=#D24A00FF>XXX</color>倍炮才能进入，您目前是<color=#D24A00FF>YYY</color>倍炮，可花费<color=#D24A00FF>ZZZxMMM</color>一键解锁，是否解锁？";
    public const string c_sAddFriendApplySuc = "添加好友发送成功！";
    public const string c_sAddFriendApply = "添加<color=#F76400FF>XXX</color>为好友";
    /// <summary>
    /// c_sTimeDoneClose and c_sTipTimeDone hold identical text but are separate constants, so
    /// editing one does not change text built from the other.
    /// </summary>
    public const string c_sTimeDoneClose = "（XXX秒后自动关闭）";
    public const string c_sTipSendGiftSure = "确定把以下物品送给<color=#EF5400FF>XXX</color>？";
    public const string c_sFirstFillGold = "尊敬的VIP玩家，系统已为您补上XXX鱼币！";
    public const string c_sTipBecomeVip = "是否成为VIP，开启赠送特权？";
    public const string c_sTipNoItem = "你还未获得<color=#E03533FF>XXX</color>，立即前往游戏获得吧！";
    public const string c_sSendFriendGoldSuc = "免费成功给好友赠送了XXX鱼币！";
    public const string c_sSendFriendYuLeiSuc = "鱼雷赠送成功！";
    public const string c_sPropCountLessToSale = "道具数量不足，无法出售！";
    /// <summary>
    /// c_sPropSaleSuc and c_sBuySuc begin with a space, which only matters when they are
    /// concatenated after another string such as an item name.
    /// </summary>
    public const string c_sPropSaleSuc = " 出售成功！";
    public const string c_sBuySuc = " 购买成功！";
    public const string c_sFriendRegretApply = "[<color=#F76400FF>XXX</color>]同意了您的好友请求！";
    public const string c_sInvalidPlayerID = "无效的玩家ID！";
    public const string c_sDefultAddFriendTip = "很高兴认识你！";
    public const string c_sIDText = "ID:XXX";
    public const string c_sTipTimeDone = "（XXX秒后自动关闭）";
    public const string c_sMailDeleteAllSure = "确定要删除所有邮件吗？";
    public const string c_sMailDeleteSelectSure = "确定要删除所有选中的邮件吗？";
    public const string c_sSendPropErrorTip = "请输入正确的受赠者ID号及赠送数量！";
    public const string c_sSendPropNumErrorTip = "当日剩余可赠送数量不足！";
    public const string c_sYueKaUnit = "/天";
    public const string c_sGoldDiamondUnit = "个";
    public const string c_sPropNameGold = "鱼币";
    public const string c_sPropNameDiamond = "云钻";
    public const string c_sPropNameJiangQuan = "奖券";
    /// <summary>
    /// Several of these amounts are written in units of 万 (ten thousand). Filling c_sSCSellWanYubi
    /// with 6 gives "6万", which is 60,000, while c_sPropSellYubi takes the raw count.
    /// </summary>
    public const string c_sSCGiveYunZuan = "首充赠送 XXX 云钻";
    public const string c_sSCSellYunZuan = "XXX 云钻";
    public const string c_sSCGiveWanYubi = "首充赠送 XXX 万鱼币";
    public const string c_sSCSellWanYubi = "XXX万";
    public const string c_sSCSellYuan = "XXX 元";
    public const string c_sYuan = "XXX元";
    public const string c_sPropUnitDiamondPriceText = "单价：XXX云钻";
    public const string c_sPropUnitGoldPriceText = "单价：XXX万鱼币";
    public const string c_sPropBuyYunZuan = "XXX云钻";
    public const string c_sPropSellYubi = "XXX鱼币";
    public const string c_sPropSellWanYubi = "XXX万鱼币";
    public const string c_sVipText = "VIP XXX";
    public const string c_sNoConditionText = "无限制";
    public const string c_sReliefGoldGotTip = "恭喜成功领取XXX鱼币!";
    public const string c_sLevelUpTip = "您已升到XXX级";

    #region PhotoInfo
    //分辨率的宽高
    public static int OriScreenWidth = 0;
    /// <summary>
    /// Both start at 0, and nothing in this class assigns them.
    /// </summary>
    public static int OriScreenHeight = 0;
    #endregion

    /// <summary>
    /// Exe_Width and Exe_Height are compile-time ints. The RealRate fields below start at 1 and are
    /// mutable, and a factor of 1 leaves whatever it multiplies unchanged.
    /// </summary>
    public const int Exe_Width = 1280;
    public const int Exe_Height = 738;
    public const float Exe_Width_Ratio = 0.1f;
    public const float Exe_Height_Ratio = 0.1f;
    public static float Exe_Width_RealRate = 1f;
    public static float Exe_Height_RealRate = 1f;
    /// <summary>
    /// s_sIP is a mutable host name distinct from the const c_strHongkongIP, whereas the port
    /// c_uPort is const and cannot change at runtime.
    /// </summary>
    public static string s_sIP = "logon.gameserver.example";
    public static int s_nQuDaoPayType = 0;
    public static int s_nQuDaoUnionid = 0;
    public static int s_nQuDaoSiteid = 0;
    public static int s_nQuDaoShowResult = 0;
    /// <summary>
    /// Despite the c_ prefix, c_nSiteid and c_nUnionid are mutable statics rather than consts, so
    /// assignments to them compile. Both start at 0.
    /// </summary>
    public static int c_nSiteid = 0;           //渠道code
    public static string s_sUnionSiteid = "0-0";    //填写[unionCode]-[siteCode] 游戏apk中的unionCode siteCode号
    public static int c_nUnionid = 0;          //联盟code
    public static string s_sApplicationVersion = String.Empty;
    public static string s_strApplicationVersionNoSite = String.Empty;

    // 是否审核状态
    public static bool s_bIsCheck = false;

    /// <summary>
    /// Both URLs start empty, and nothing in this class fills them.
    /// </summary>
    public static string WebUrl = String.Empty;
    public static string ActivitysUrl = String.Empty;

    //公共字段
    public static float s_fMaxZLength = 100.0f;
 
    public static float s_fMinScale = 0.58f;
    public static float s_fMaxScale = 1.0f;
    /// <summary>
    /// K and B are computed once, at class initialization, from the three fields declared above.
    /// With the defaults, K = -(1.0 - 0.58) / 100 = -0.0042 and B = 1.0, so K*z + B gives 1.0 at z
    /// = 0 and 0.58 at z = 100. Later writes to s_fMinScale, s_fMaxScale or s_fMaxZLength do not
    /// update them.
    /// </summary>
    public static readonly float r_fScaleRateK = -(s_fMaxScale - s_fMinScale) / s_fMaxZLength;
    public static readonly float r_fScaleRateB = s_fMaxScale;
    public static float s_fCameraFishTan = 1f;
    public static float s_fCloneScaleK = 1;
    public static Vector2 s_v2InSceneX = new Vector2(2, 127);
    public static Vector2 s_v2InSceneY = new Vector2(2, 72);

    public static bool s_bReverseView = false;//渔网界面是否反向

    //seat object names ("Player" + chair id)
    public enum _EnPlyName
    {
        /// <summary>
        /// The four names match KEYS.ChairID's Chair0 to Chair3 and combine PlayerGo's "Player"
        /// with the chair number, so ((_EnPlyName)2).ToString() gives "Player2".
        /// </summary>
        Player0,
        Player1,
        Player2,
        Player3,
    }
    public static bool s_bIsFirstOpenTheDay = false;//当日第一次进入游戏
    public static bool s_bHasShowNotice = false;//是否已经显示过公告

    public static float s_fFishDialogRate = 0.05f;
    public static int s_iFishDialogMinType = 50;//大于这个炮台级别 需要显示子弹，出炮爆炸等对话

    public static float s_fShowDialogCD = 20;//鱼说话对话的CD
    public static float s_fDialogExistTime = 5f;//鱼说话对话框存在的时间

    /// <summary>
    /// The small size is twice the normal one on every axis. These are static struct fields, so
    /// assigning a component such as s_v3CleanFishSize.x changes the shared value for every reader.
    /// </summary>
    public static Vector3 s_v3CleanFishSize = new Vector3(4,4,4);
    public static Vector3 s_v3SmallCleanFishSize = new Vector3(8, 8, 8);

    //公共常量

    public static int s_iBoomCoinFx0Time = 35;
    public static int s_iBoomCoinFx1Time = 50;
    public static int s_iBoomCoinFx2Time = 80;
    public static int s_iBoomCoinFx3Time = 300;

    public static int s_iShowColorRingTime = 41;

    //常量
    public const string dataPath = "/dorvinixData/";//硬盘缓存方式
    /// <summary>
    /// dataPath and cfgName both begin with a slash, so appending them to a base path by plain
    /// concatenation needs no extra separator.
    /// </summary>
    public const string cfgName = "/ucg.ast";
    public const string fishBase = "FishBase";
    public const string uiBase = "UIBase";

    /// <summary>
    /// These child paths use "/" between names, the form Unity's Transform.Find accepts for nested
    /// children.
    /// </summary>
    public const string ui_Name = "Goldinfo/Name";
    public const string ui_Gold = "Goldinfo/Gold";
    public const string ui_Cost = "LvBg/Cost";
    public const string ui_CostNum = "num";
    public const string BtnStart = "BtnStart";

    public const string CameraFish = "CameraFish";
    public const string CameraFire = "CameraFire";
    /// <summary>
    /// LayerWepon, ChildWepon and TagWepon share the text "Wepon" but are separate constants used
    /// as layer, child and tag names. Editing one leaves the others as they are.
    /// </summary>
    public const string LayerWepon = "Wepon";
    public const string ChildWepon = "Wepon";
    public const string PlayerGo = "Player";
    /// <summary>
    /// Unity compares tags exactly and by case, so renaming one of these values also needs the same
    /// tag in the project's tag list.
    /// </summary>
    public const string TagBullet = "Bullet";
    public const string TagNet = "Net";
    public const string TagFish = "Fish";
    public const string TagFishClone = "FishClone";
    public const string TagTerrain = "Terrain";
    public const string TagUI = "UI";
    public const string TagWepon = "Wepon";
    public const string TagUINoFire = "UINoFire";

    public const string TagPlazaUIRoomItem = "PlazaUIRoomItem";


    public const string c_sBulletPrice = "BulletPrice";
    /// <summary>
    /// The value is "BirdPrice", not "FishPrice", so search by the value when tracing where this
    /// name is used.
    /// </summary>
    public const string c_sFishPrice = "BirdPrice";
    public const string c_sVipPlus = "VipPlus";
    public const string FishBody = "FishBody";
    public const string FishRendererBody = "Body";
    public const string FishAdditions = "Additions";

    public const string FlashGo = "flash";
    public const string Catchfish = "catch";
    public const string BulletSprite = "bulletsp";
    public const string c_sFishPointAdd = "PointAdd";


    public const float c_fCameraFishAngle = 30f;

    /// <summary>
    /// These depths are fixed. c_fOneLayerZSize equals the default s_fMaxZLength of 100, but the
    /// two are independent, so changing one leaves the other.
    /// </summary>
    public const float c_fBoomExplodeZ = 0f;
    public const float c_fHeiDongZ = 1000f;
    public const float c_fCloneGoZ = 0f;
    public const float c_fBoomCoinZ = -5f;
    public const float c_fLightningZ = -2f;
    public const float c_fBoomCoinFxZ = -12f;
    public const float c_fOneLayerZSize = 100f;
    public const float c_fStartFishZPos = 0f;
    public const int c_iChangeSceneSpeedRate = 8;

    public const float c_fTimeDelta = 0.065f;
    public const int c_nShiRenYuPathAddPoint = 9;

    //数学常量
    public const float M_PI = 3.1415927f;
    /// <summary>
    /// M_PI_2 and M_PI_4 are π/2 and π/4, M_1_PI and M_2_PI are 1/π and 2/π, and M_H2PI is π/180.
    /// So 30 × M_H2PI ≈ 0.5236, the radian measure of 30 degrees.
    /// </summary>
    public const float M_PI_2 = 1.5707964f;
    public const float M_PI_4 = 0.7853982f;
    public const float M_1_PI = 0.31830987f;
    public const float M_2_PI = 0.63661975f;
    public const float M_H2PI = 0.017453292f;

    //debug
    public static bool s_bFromLogin = true;

    // 提示信息
    public const string TipsWelcom = "欢迎你加入游戏喵";
    public const string TipsPay = "您没有足够的鱼币来上分，是否充值？";
    /// <summary>
    /// These tips contain no XXX marker: numbers such as _2_ and _100_ are part of the fixed text.
    /// </summary>
    public const string VIPTipsPool = "升级炮塔失败，您不满足升级炮塔的条件！升级2级炮塔需要VIP_2_级，升级3级炮塔需要VIP_3_级。";
    public const string NotAllowPool = "亲，低级场不允许升级炮塔，您需要进入中级场使用此功能。";
    public const string TipAddFail = "加炮失败，您不满足加炮的条件。加到_100_炮需要入座鱼币达到 5000，加到_500_炮需要入座鱼币达到50000。";
    /// <summary>
    /// Both strings consist only of tab characters, with NullStringVIP the shorter run.
    /// </summary>
    public const string NullString = "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t";
    public const string NullStringVIP = "\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t";
    public const string c_sRoomScoreMinTip = "亲爱的用户，进入本房间至少需要XXX鱼币，您的鱼币不够，不能进入游戏！";

    /// <summary>
    /// Each of these takes one XXX marker for a cannon level.
    /// </summary>
    public const string c_sRoomInMinTip = "亲爱的用户，对不起，您的炮台等级小于XXX，不能进入游戏！";
    public const string c_sRoomInMaxTip = "您的炮台等级大于XXX，试试其他房间吧！";

    //切炮提示
    public const string c_sChangeCannonFail = "升级失败，请先解锁炮";
}
