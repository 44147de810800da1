/*
 * Defines the numeric codes and data layouts shared by the client's networking layer:
 * user-attribute tags, packet sizes, main and sub command codes, and structs for frame info, the
 * session user and table state. It also defines a Unity component that starts every login. Each
 * login path writes the account and password into GlobalUnits.s_gUserData. It then builds a fresh
 * TCPSocket, attaches a GameFrame sink and connects to Constant.s_sIP on port 9008. The WX and
 * UserCenter paths first call WebInterface and parse its JSON reply. Only when the result code is
 * 10000 do they pass the returned credentials on to UserLogin, with hashing turned off.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
//////////////////////////////////////////////////////////////////////////
// 全局变量定义

public class GlobalField
{
	//用户属性
	public const ushort DTP_NULL				=	0;									//无效标识
	/// <summary>
	/// User attribute tags run in sequence from 1 to 21, and DTP_NULL (0) marks an invalid tag.
	/// </summary>
	public const ushort DTP_USER_ID				=	1;									//用户 I D
	public const ushort DTP_GAME_ID				=	2;									//游戏 I D
	public const ushort DTP_USER_ACCOUNTS		=	3;									//用户帐号
	public const ushort DTP_USER_PASS			=	4;									//用户密码
	public const ushort DTP_USER_GENDER			=	5;									//用户性别
	public const ushort DTP_USER_FACE			=	6;									//用户头像
	public const ushort DTP_USER_RIGHT			=	7;									//用户权限
	public const ushort DTP_MASTER_RIGHT		=	8;									//管理权限
	public const ushort DTP_UNDER_WRITE			=	9;									//个性签名
	public const ushort DTP_LOVE_LINESS			=	10;									//用户魅力
	public const ushort DTP_USER_NICKNAME		=	11;									//用户昵称
	public const ushort DTP_USER_STATE			=	12;									//用户状态
	public const ushort DTP_USER_PROVINCE		=	13;									//省份名称
	public const ushort DTP_USER_CITY			=	14;									//城市名称
	public const ushort DTP_USER_USERNAME		=	15;									//真实姓名
	public const ushort DTP_USER_IDCARD			=	16;									//身份证号
	public const ushort DTP_USER_ADDRESS		=	17;									//联系地址
	public const ushort DTP_USER_PHONE			=	18;									//联系电话
	public const ushort DTP_USER_MOBILEPHONE	=	19;									//手机号码
	public const ushort DTP_USER_QQ				=	20;									//用户 Q Q
	public const ushort DTP_USER_EMAIL			=	21;									//电子邮箱

	//扩展信息
	public const ushort DTP_USER_GROUP_ID		=	300;								//社团索引
	public const ushort DTP_USER_GROUP_NAME		=	301;								//社团名字
	public const ushort DTP_USER_NOTE			=	302;								//备注信息
	public const ushort DTP_USER_DESCRIBE		=	303;								//用户描述
	public const ushort DTP_USER_COMPANION		=	304;								//用户关系
	public const ushort DTP_USER_SORT			=	305;								//排序方式

	//系统信息 他是一个伪属性
	public const ushort	DTP_COMPUTER_GUID		=	999;								//机器GUID
	public const ushort	DTP_COMPUTER_ID			=	1000;								//机器序列
	public const ushort	DTP_STATION_PAGE		=	1001;								//服务页面
	public const ushort	DTP_OPTION_BUFFER		=	1002;								//配置信息

	//手机用户
	public const ushort	DTP_PHONE_OSVERSION		=	1100;								//手机系统
	public const ushort	DTP_PHONE_SN			=	1101;								//机器标识

	//过滤字段
	public const ushort	DTP_FILTER_STRING		=	1200;								//过滤字符串
	
	//数据描述
    public struct tagDataDescribe
    {
        /// <summary>
        /// A descriptor is two ushorts, four bytes in total, pairing a byte count with a tag
        /// number.
        /// </summary>
        public ushort wDataSize;							//数据大小
        public ushort wDataDescribe;						//数据描述
    };
}

//////////////////////////////////////////////////////////////////////////
//框架通讯协议

public class GlobalFrame
{
	//数据包定义
	public const ushort SOCKET_HEAD			= 8;							//数据包头

	//配置定义
	public const int SOCKET_VER			=	69;								//游戏版本
	/// <summary>
	/// SOCKET_PACKET is derived from the buffer minus the head: 4096 - 8 = 4088 bytes of payload
	/// per packet.
	/// </summary>
	public const int SOCKET_BUFFER		=	4096;							//网络缓冲
	public const int SOCKET_PACKET		=	(SOCKET_BUFFER-SOCKET_HEAD);		//网络数据区
	/// <summary>
	/// NOTE_LEN and MAX_CHAIR are also used as the SizeConst of TagTableState's arrays, so changing
	/// them changes that struct's marshaled size.
	/// </summary>
	public const int NOTE_LEN			=	64;								//备注长度
	public const int MAX_CHAIR			=	100;							//最大椅子数

	//主命令定义
	public const ushort MDM_GF_GAME		=	100;								//游戏信息
	public const ushort MDM_GF_FRAME	=	101;								//游戏信息
	public const ushort MDM_GF_PRESENT	=	102;								//游戏礼物
	public const ushort MDM_GF_BANK		=	103;								//银行服务

	//框架命令
	public const ushort SUB_GF_INFO					=	1;							//游戏信息
	public const ushort SUB_GF_USER_READY			=	2;							//用户同意
	public const ushort SUB_GF_LOOKON_CONTROL		=	3;							//旁观控制
	public const ushort SUB_GF_KICK_TABLE_USER		=	4;							//踢出用户
	public const ushort SUB_GF_MATCH_STATE			=	5;							//比赛状态（比赛任务进度）

	//配置信息
	public const ushort SUB_GF_OPTION				=	100;						//游戏配置
	public const ushort SUB_GF_SCENE				=	101;						//场景消息

	//聊天命令
	public const ushort SUB_GF_USER_CHAT			=	200;						//用户聊天
	public const ushort SUB_GF_PLAY_SOUND			=	201;						//播放声音
	public const ushort SUB_GF_REDPACKETS_ADD 		=	220;						//红包添加命令
	public const ushort SUB_GF_GAME_BANKER 			=	260;						//游戏条幅
	public const ushort SUB_GF_MESSAGE				=	300;						//旋转公告	 
		

	//任务消息
	public const ushort SUB_GF_FINSH_TASK			=	400;						//完成任务
	public const ushort SUB_GF_UPDATE_TASK_DESCTIBE =   401;                        // 更新任务描述

	//银行命令
	public const ushort SUB_GF_BANK_STORAGE			=	450;						//银行存储
	public const ushort SUB_GF_BANK_GET				=	451;						//银行提取
	public const ushort SUB_GF_BANK_CHANGE			=	452;						//银行转帐
	public const ushort SUB_GF_BANK_CHANGE_INFO		=	453;						//银行转帐信息
	public const ushort SUB_GF_BANK_AMEND_PASSWORD	=	454;						//修改银行密码
	public const ushort SUB_GF_BANK_SPREADER_INFO	=	455;						//推广信息

	//客户端命令
	public const ushort SUB_GF_EXPERIENCE			=	801;						//体验礼包

	//////////样式
	/// <summary>
	/// 红包聊天
	/// </summary>
	public const ushort SMT_RED_PACKETS_MESSAGE = 0x0080;

	///////////////////////////////////////////

	//游戏信息
	public struct CMD_GF_Info
	{
		/// <summary>
		/// A single byte is used as a boolean flag for whether spectators are allowed.
		/// </summary>
		public byte							bAllowLookon;					//允许旁观
	};
	
	//游戏设置
	public struct CMD_GF_Option
	{
		public byte							bGameStatus;					//游戏状态
		public byte							bAllowLookon;					//允许旁观
	};

    /// <summary>
    /// Holds the logged-in user's profile. The login methods in LoginConnectCtr fill only
    /// szAccounts and szPassWord, and Reconnect later reuses those two fields.
    /// </summary>
    public struct TagGlobalUserData
    {
        /// <summary>
        /// 下载更新类型
        /// </summary>
        public byte cbUpdateOverType;
        /// <summary>
        /// 用户ID
        /// </summary>
        public uint dwUserID;
        /// <summary>
        /// 游戏ID
        /// </summary>
        public uint dwGameID;
        /// <summary>
        /// 用户性别
        /// </summary>
        public byte cbGender;
        /// <summary>
        /// 头像标识
        /// </summary>
        public ushort wFaceID;
        /// <summary>
        /// 自定义头像 tick（0为系统，不为0自定义
        /// </summary>
        public uint dwCustomFaceVer;
        /// <summary>
        /// 会员等级
        /// </summary>
        public byte cbMember;
        /// <summary>
        /// 管理标志
        /// </summary>
        public byte cbMasterOrder;
        /// <summary>
        /// 游戏经验
        /// </summary>
        public uint dwExperience;
        /// <summary>
        /// 游戏金蛋
        /// </summary>
        public int lGoldEgg;
        /// <summary>
        /// 游戏金币
        /// </summary>
        public long lGameGold;
        /// <summary>
        /// 银行金币
        /// </summary>
        public long lInsureGold;
        /// <summary>
        /// 奖牌
        /// </summary>
        public int lMatchProve;
        /// <summary>
        /// 月
        /// </summary>
        public uint dwMonth;
        /// <summary>
        /// 日
        /// </summary>
        public uint dwDate;
        /// <summary>
        /// 年龄
        /// </summary>
        public uint dwAge;
        /// <summary>
        /// 魅力
        /// </summary>
        public uint dwLoveliness;
        ////////////////////////////////2017-06-14/////////
        /// <summary>
        /// 每天登陆奖励
        /// </summary>
        public uint dwEveryDayLogonReward;
        /// <summary>
        /// 保护类型
        /// </summary>
        public int iProtectType;
        /// <summary>
        /// 绑定卡
        /// </summary>
        public string szBindCard;
        /////////////////////2017-06-27///////////////////
        /// <summary>
        /// 账号
        /// </summary>
        public string szAccounts;
        /// <summary>
        /// 密码
        /// </summary>
        public string szPassWord;
        /// <summary>
        /// 昵称
        /// </summary>
        public string szNickName;
        /// <summary>
        /// 钻石
        /// </summary>
        public long lDiamond;
        /// <summary>
        /// 红包金额
        /// </summary>
        public int lRedPackage;
        /// <summary>
        /// 分享
        /// </summary>
        public uint dwShared;
        /// <summary>
        /// 当天是不是已经领取过登录奖励
        /// </summary>
        public uint nDayFlag;
        /// <summary>
        /// 第一次充值金额
        /// </summary>
        public long lFirstFillGold;
        /// <summary>
        /// VIP标识 ：true已经领取过  false没有
        /// </summary>
        public bool bGetVipMonthRewardFlag;
    }

    /// <summary>
    /// 桌子状态
    /// </summary>
	public struct TagTableState
	{
		/// <summary>
		/// When marshaled, the note becomes a fixed 64-byte inline block and pIUserItem a 100-entry
		/// inline array. In managed code both arrays start as null until someone assigns them.
		/// </summary>
		public bool							bPass;							//密码
		public bool							bPlaying;						//游戏标志
		public ushort						wTableID;						//桌子号码
		public ushort						wWatchCount;					//观看人数
        public ushort wChairCount;						//椅子数目
        public uint dwTableMasterID;				//桌子房主
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = NOTE_LEN)]
		public byte[]						szTableNote;					//桌子备注
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_CHAIR)]
		public IUserItem[]					pIUserItem;						//桌子玩家
    
    };
} //end GlobalFrame




/// <summary>
/// Unity component through which every login goes; it holds no socket itself and hands each
/// connection to a newly built TCPSocket/GameFrame pair.
/// </summary>
public class LoginConnectCtr : MonoBehaviour
{
    public const string TAG = "LoginConnectCtr-> ";

    /// <summary>
    /// Singleton assigned in Awake. It is null before any instance has woken, and a second instance
    /// overwrites the first.
    /// </summary>
    public static LoginConnectCtr instance = null;

    /// <summary>
    /// Written only by SetIpv6, and stays false until that method has run.
    /// </summary>
    public static bool s_bIsIPV6 = false;
    //国际重载
    private string m_sTestUrl = "phonetest.gameportal.example";
    private string m_sOfficialUrl = "phone.gameportal.example";
    private string m_sFinalUrl = string.Empty;

    public enum RegisterAccount
    {
        RegNull					=	0,							//无效注册方式
        RegSendNum				=	1,							//发送账号
        RegAccount				=	2,							//发送账号
    };

    private RegisterAccount m_rRegist;
    /// <summary>
    /// Registers the singleton and selects the test host as m_sFinalUrl.
    /// </summary>
    private void Awake()
    {
        instance = this;
        m_sFinalUrl = m_sTestUrl;
    }

    /// <summary>
    /// Copies the current reachability into Constant.s_nAppInternetReachability as an int. Each
    /// branch stores the same enum value it tested, so the net effect is a single cast of the
    /// property.
    /// </summary>
    void Start()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Constant.s_nAppInternetReachability = (int)NetworkReachability.NotReachable;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            Constant.s_nAppInternetReachability = (int)NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Constant.s_nAppInternetReachability = (int)NetworkReachability.ReachableViaCarrierDataNetwork;
        }
    }

    /// <summary>
    /// Resolves the host synchronously, so it blocks the calling thread until DNS answers. Only the
    /// first returned address decides the result. For example, the list [IPv6, IPv4] gives true and
    /// [IPv4, IPv6] gives false. Any exception, such as an unresolvable host, sets false.
    /// </summary>
    public void SetIpv6()
    {
        try
        {
            var sUrl = string.Empty;
            // When Constant.s_bIsCheck is set, a fixed host is probed instead of the configured
            // server address.
            if (Constant.s_bIsCheck)
            {
                sUrl = "ioslogin.gameportal.example";
            }
            else
            {
                sUrl = Constant.s_sIP;
            }
            System.Net.IPAddress[] Add = System.Net.Dns.GetHostAddresses(sUrl);
            if (Add.Length > 0 && Add[0].AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
            {
                s_bIsIPV6 = true;
            }
            else
            {
                s_bIsIPV6 = false;
            }
        }
        catch (Exception)
        {
            s_bIsIPV6 = false;

        }
    }

    /// <summary>
    /// Only one callback is held at a time, and SetCallBack replaces any earlier one.
    /// </summary>
    private Action<Int32, string> AcCallBack;
    //设置当前回调
    public void SetCallBack(Action<Int32, string> AcCallBack)
    {
        this.AcCallBack = AcCallBack;
    }

    /// <summary>
    /// Uses the device identifier as both account and password, unhashed. It does not set
    /// DataStorage.LogonType, so whatever value was stored earlier remains in effect.
    /// </summary>
    public void UserQuickLogin(string sPhoneIMEI)
    {
        GlobalUnits.s_gUserData.szAccounts = sPhoneIMEI;
        GlobalUnits.s_gUserData.szPassWord = sPhoneIMEI;

        // The sink is built around the socket and then registered back on it before Connect, so
        // incoming data already has a handler when the connection opens.
        TCPSocket GameSocket = new TCPSocket();
        GameSocket.m_bLoginType = TCPSocket.LoginType.Login_Quick;
        ITCPSocketSink pGameFrame = new GameFrame(ref GameSocket);
        GameSocket.SetTCPSocketSink(ref pGameFrame);
        GameSocket.Connect(Constant.s_sIP, (ushort)9008);
    }

    /// <summary>
    /// When bEncrypt is true, the password is replaced by its MD5Help.GetMD5Code1 hash before being
    /// stored. Callers that already hold server-issued credentials pass false so the value is not
    /// hashed twice.
    /// </summary>
    public void UserLogin(DataStorage.EmLogonType LogonType, string sName,
            string sPwd, bool bEncrypt = true)
    {
        if (bEncrypt)
        {
            sPwd = MD5Help.GetMD5Code1(sPwd);
        }
        GlobalUnits.s_gUserData.szAccounts = sName;
        GlobalUnits.s_gUserData.szPassWord = sPwd;

        // LogonType is stored globally before the connection starts, so later handling and
        // Reconnect see the same login type.
        DataStorage.LogonType = LogonType;
        CreateTCPSocketSink();
    }

    /// <summary>
    /// Opens a new connection using the credentials and LogonType left by the last UserLogin.
    /// Calling it before any login connects with whatever s_gUserData currently holds.
    /// </summary>
    public void Reconnect()
    {
        CreateTCPSocketSink();
    }
    
    private void CreateTCPSocketSink()
    {
        // A new socket is created on every call, whether from UserLogin or Reconnect.
        TCPSocket GameSocket = new TCPSocket();

        // 设置重连等级
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android 
            || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            GameSocket.m_bLoginType = TCPSocket.LoginType.Login_Andriod;
        }

        ITCPSocketSink pGameFrame = new GameFrame(ref GameSocket);
        GameSocket.SetTCPSocketSink(ref pGameFrame);
        GameSocket.Connect(Constant.s_sIP, (ushort)9008);
    }

    /// <summary>
    /// The blocking panel is shown before the web call. Every failure branch hides it, but the
    /// success branch leaves it up while UserLogin connects.
    /// </summary>
    public void WX_Login(string sAccessToken, string sOpenID)
    {
        UIPublicPanelKeepOut.instance.Show("正在启动微信登录...", true);
        WebInterface.instance.WX_Login(sAccessToken, sOpenID, sSucResult =>
        {
            WebWXLoginResult result = new WebWXLoginResult();
            if (SDKReadJson.ReadObj<WebWXLoginResult>(sSucResult, ref result))
            {
                // 10000 is the success code. Any other value hides the panel and shows the
                // server's message instead of logging in.
                if (result.Result != 10000)
                {
                    UIPublicPanelKeepOut.instance.Hide(true);
                    UIPublicSmallTip.instance.AddMsg(result.Message, 0);
                    return;
                }
                GlobalUnits.s_gUserData.szAccounts = result.Accounts;
                GlobalUnits.s_gUserData.szPassWord = result.Password;

                // Hashing is turned off because the server-issued password is forwarded exactly as
                // received.
                UserLogin(DataStorage.EmLogonType.WX, result.Accounts, result.Password, false);
            }
            else
            {
                UIPublicPanelKeepOut.instance.Hide(true);
                UIPublicSmallTip.instance.AddMsg("数据解析失败", 0);
            }
        }, (sFailResult) =>
        {
            UIPublicPanelKeepOut.instance.Hide(true);
            UIPublicSmallTip.instance.AddMsg(sFailResult, 0);
        });
    }

    /// <summary>
    /// 通过UserCenter账号中心进行登录
    /// </summary>
    public void LoginWithUserCenter(DataStorage.EmLogonType LogonType, string sAccount, string sPwd, bool bEncrypt)
    {
        // Unlike WX_Login, no waiting panel is shown during the web call. Failures are reported
        // through UIPublicPanelTip rather than the small tip.
        WebInterface.instance.UserCenterLogin(sAccount, sPwd, sSucResult =>
        {
            UserCenterLoginResult result = new UserCenterLoginResult();
            if (ReadJson.ReadObj<UserCenterLoginResult>(sSucResult, ref result))
            {
                if (result.Result != 10000)
                {
                    UIPublicPanelTip.instance.Show(result.Message, null, false);
                    return;
                }

                // The connecting panel is shown only after a successful reply, just before the
                // socket login begins.
                UIPublicPanelKeepOut.instance.Show("正在连接服务器...", true);
                UserLogin(LogonType, result.Accounts, result.Password, false);
            }
            else
            {
                UIPublicPanelTip.instance.Show("数据解析失败", null, false);
            }
        }, (sFailResult) =>
        {
            UIPublicPanelTip.instance.Show(sFailResult, null, false);
        });
    }
}
