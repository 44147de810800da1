/*
 * Defines the numeric codes and fixed-layout message bodies of a binary client/server protocol,
 * with no methods and no state of its own. Each message is named by a main code (the MDM_
 * constants) together with a sub code from that main code's group. Sub values repeat across
 * groups: 100, for example, is SUB_GP_VERSION, SUB_GP_USER_UPLOAD_FACE and SUB_GP_LIST_TYPE.
 * Because of that, a sub code means something only alongside its main code. Each struct fixes the
 * bytes of one body through StructLayout and MarshalAs, so the interop marshaller can copy it to
 * or from a raw buffer. A handful of constants near the end are compile-time copies of GlobalDef
 * enum members.
 */
using System;
using System.Runtime.InteropServices;

public class CMD_Plaza
{
    /// <summary>
    /// GAME_KIND_ID is typed int, but 688 also fits in the UInt16 wKindID fields that several
    /// structs below carry. GAME_NAME is the display name paired with it.
    /// </summary>
    public const int GAME_KIND_ID = 688;
    public const string GAME_NAME = "快乐渔夫";
    /// <summary>
    /// DTP_ tags run 999 to 1002 with no gaps. They are UInt16 so they can be written directly into
    /// 16-bit tag slots.
    /// </summary>
    public const UInt16 DTP_COMPUTER_GUID = 999;
    public const UInt16 DTP_COMPUTER_ID = 1000;
    public const UInt16 DTP_STATION_PAGE = 1001;
    public const UInt16 DTP_OPTION_BUFFER = 1002;
    /// <summary>
    /// The system types are Byte-valued, numbered 0 to 3, so each one fits a single-byte field such
    /// as cbSystemType in CMD_GP_PhoneLogonByAccounts without a cast.
    /// </summary>
    public const Byte SYSTEM_TYPE_WINDOWS = 0;
    public const Byte SYSTEM_TYPE_IOS = 1;
    public const Byte SYSTEM_TYPE_ANDROID = 2;
    public const Byte SYSTEM_TYPE_WP = 3;
    /// <summary>
    /// Send and receive share main code 1 and differ only in the sub code, 1 or 2.
    /// </summary>
    public const Int32 IPC_MAIN_SOCKET = 1;
    public const Int32 IPC_SUB_SOCKET_SEND = 1;
    public const Int32 IPC_SUB_SOCKET_RECV = 2;
    /// <summary>
    /// Each genre is a distinct bit (1, 2, 4, 8), so values can be combined with bitwise OR and
    /// tested with AND. For example, 3 has both SCORE and GOLD set, and 3 &amp; GAME_GENRE_MATCH is
    /// 0.
    /// </summary>
    public const Int32 GAME_GENRE_SCORE = 1;
    public const Int32 GAME_GENRE_GOLD = 2;
    public const Int32 GAME_GENRE_MATCH = 4;
    public const Int32 GAME_GENRE_EDUCATE = 8;
    /// <summary>
    /// The three socket states are plain sequential values 0 to 2, not bits, so a status holds
    /// exactly one of them.
    /// </summary>
    public const Int32 SOCKET_STATUS_IDLE = 0;
    public const Int32 SOCKET_STATUS_WAIT = 1;
    public const Int32 SOCKET_STATUS_CONNECT = 2;
    /// <summary>
    /// Only 0 is success; every other connect result from 1 to 4 names a distinct failure case, so
    /// checking against CONNECT_SUCCESS alone separates success from all failures.
    /// </summary>
    public const UInt32 CONNECT_SUCCESS = 0;
    public const UInt32 CONNECT_FAILURE = 1;
    public const UInt32 CONNECT_EXCEPTION = 2;
    public const UInt32 CONNECT_PROXY_FAILURE = 3;
    public const UInt32 CONNECT_PROXY_USER_INVALID = 4;
    /// <summary>
    /// Shutdown reasons are sequential values 0 to 4, compared by equality rather than as flags.
    /// </summary>
    public const Int32 SHUT_REASON_INSIDE = 0;
    public const Int32 SHUT_REASON_NORMAL = 1;
    public const Int32 SHUT_REASON_REMOTE = 2;
    public const Int32 SHUT_REASON_TIME_OUT = 3;
    public const Int32 SHUT_REASON_EXCEPTION = 4;
    /// <summary>
    /// VER_PLAZA_FRAME equals VER_PLAZA_HIGH × 65536 + VER_PLAZA_LOW, that is 28 × 65536 + 33 =
    /// 1835008 + 33 = 1835041. So HIGH sits in the upper 16 bits and LOW in the lower 16. Changing
    /// either part without recomputing FRAME breaks that relation.
    /// </summary>
    public const Int32 VER_PLAZA_LOW = 33;
    public const Int32 VER_PLAZA_HIGH = 28;
    public const Int32 VER_PLAZA_FRAME = 1835041;
    /// <summary>
    /// Logon result codes 0 to 3 are contiguous, with a jump to 200 for the server-closed case.
    /// Only 0 means success.
    /// </summary>
    public const UInt16 ERC_GP_LOGON_SUCCESS = 0;
    public const UInt16 ERC_GP_ACCOUNTS_NOT_EXIST = 1;
    public const UInt16 ERC_GP_LONG_NULLITY = 2;
    public const UInt16 ERC_GP_PASSWORD_ERCOR = 3;
    public const UInt16 ERC_GP_SERVER_CLOSE = 200;
    /// <summary>
    /// Main code 1 heads the logon group. The sub codes that follow are meaningful only together
    /// with this main code.
    /// </summary>
    public const UInt16 MDM_GP_LOGON = 1;
    public const UInt16 SUB_GP_LOGON_ACCOUNTS = 1;
    public const UInt16 SUB_GP_LOGON_USERID = 2;
    public const UInt16 SUB_GP_REGISTER_ACCOUNTS = 3;
    public const UInt16 SUB_GP_UPLOAD_CUSTOM_FACE = 4;
    public const UInt16 SUB_GP_REGISTER_CHECK_ACCOUNT = 5;
    public const UInt16 SUB_GP_REGISTER_CHECK_NICKNAME = 6;
    public const UInt16 SUB_GP_GET_REGISTER_VALIDATE = 7;
    public const UInt16 SUB_GP_COMPUTER_ID = 8;
    /// <summary>
    /// The 50–61 block runs in pairs: after logon (50) and register (51), each even REQ code is
    /// followed by its odd GET partner, as in 52/53, 54/55, 56/57, 58/59 and 60/61.
    /// </summary>
    public const UInt16 SUB_GP_PHONE_ACCOUNTS_LOGON = 50;
    public const UInt16 SUB_GP_PHONE_ACCOUNTS_REGISTER = 51;
    public const UInt16 SUB_GP_PHONE_REQ_QIANDAOCONFIG = 52;
    public const UInt16 SUB_GP_PHONE_GET_QIANDAOCONFIG = 53;
    public const UInt16 SUB_GP_PHONE_REQ_QIANDAO = 54;
    public const UInt16 SUB_GP_PHONE_GET_QIANDAO = 55;
    public const UInt16 SUB_GP_PHONE_REQ_VIP_PLUS_CONFIG = 56;
    public const UInt16 SUB_GP_PHONE_GET_VIP_PLUS_CONFIG = 57;
    /// <summary>
    /// This entry breaks the numeric order of the surrounding lines. Its value, 109, is the first
    /// one after SUB_GP_LOGON_TIME (108), so within the logon group it collides with no other sub
    /// code.
    /// </summary>
    public const UInt16 SUB_GP_PHONE_GET_VIP_PLUS_CONFIG_START = 109;
    public const UInt16 SUB_GP_PHONE_REQ_GUNLOCK_CONFIG = 58;
    public const UInt16 SUB_GP_PHONE_GET_GUNLOCK_CONFIG = 59;
    public const UInt16 SUB_GP_PHONE_REQ_QUICK_UNLOCK = 60;
    public const UInt16 SUB_GP_PHONE_GET_QUICK_UNLOCK = 61;
    /// <summary>
    /// Sub codes 100 to 108 are contiguous. SUB_GP_PHONE_LOGON_SUCCESS at 200 shares its value with
    /// ERC_GP_SERVER_CLOSE, but the two live in different code spaces and are never mixed.
    /// </summary>
    public const UInt16 SUB_GP_LOGON_SUCCESS = 100;
    public const UInt16 SUB_GP_LOGON_ERROR = 101;
    public const UInt16 SUB_GP_LOGON_FINISH = 102;
    public const UInt16 SUB_GP_CHANGE_LOGONSERVER_LINE = 103;
    public const UInt16 SUB_GP_ACCOUNT_CHECK_RESULT = 104;
    public const UInt16 SUB_GP_NICKNAME_CHECK_RESULT = 105;
    public const UInt16 SUB_GP_REGISTER_VALIDATE = 106;
    public const UInt16 SUB_GP_GET_TASKCOUNT_RESULT = 107;
    public const UInt16 SUB_GP_LOGON_TIME = 108;
    public const UInt16 SUB_GP_PHONE_LOGON_SUCCESS = 200;
    /// <summary>
    /// In the 300-range, each diamond/gold exchange and VIP2 request has a result code one higher:
    /// 305→306, 307→308 and 309→310. The month-reward codes 311–313 and share-reward codes 315–317
    /// each form a run of three, and 314 is not assigned.
    /// </summary>
    public const UInt16 SUB_GP_FISH_PARAM_RESULT = 300;
    public const UInt16 SUB_GP_FISH_SEND_YULEI_RESULT = 301;
    public const UInt16 SUB_GP_DIAMOND_GOLD_EXCHANGE_LIST = 305;
    public const UInt16 SUB_GP_DIAMOND_GOLD_EXCHAGE_LIST_RESULT = 306;
    public const UInt16 SUB_GP_DIAMOND_GOLD_EXCHANGE = 307;
    public const UInt16 SUB_GP_DIAMOND_GOLD_EXCHAGE_RESULT = 308;
    public const UInt16 SUB_GP_VIP2_EXPERIENCE_LIST = 309;
    public const UInt16 SUB_GP_VIP2_EXPERIENCE_LIST_RESULT = 310;
    public const UInt16 SUB_GP_VIPMONTHREWARDCONFIG = 311;
    public const UInt16 SUB_GP_GETVIPMONTHREWARD = 312;
    public const UInt16 SUB_GP_GETVIPMONTHREWARD_RESULT = 313;
    public const UInt16 SUB_GP_SHAREREWARDCONFIG = 315;
    public const UInt16 SUB_GP_GETSHAREREWARD = 316;
    public const UInt16 SUB_GP_GETSHAREREWARD_RESULT = 317;
    /// <summary>
    /// These two values match the fixed array lengths declared below. MAX_VIP2_EXPERIENCE_CMD (16)
    /// is the length of CMD_GP_Vip2_Experience_List.nExperience, and MAX_D2G_CMD (8) is the length
    /// of nDiamond and nGold in CMD_GP_Diamond_Gold_Exchange. Changing a constant without the
    /// matching SizeConst makes the count and the wire layout disagree.
    /// </summary>
    public const UInt16 MAX_VIP2_EXPERIENCE_CMD = 16;
    public const UInt16 MAX_D2G_CMD = 8;
    /// <summary>
    /// Unlike the other main and sub codes, these three are Byte. Comparing them with a UInt16 code
    /// from a message header widens them implicitly, so the comparison still works.
    /// </summary>
    public const Byte MDM_GP_SERVER_LIST = 2;
    public const Byte SUB_GP_GET_GAMELIST = 1;
    public const Byte SUB_GP_GET_MATCHROOMLIST = 2;
    /// <summary>
    /// Server-list sub codes run contiguously from 100 to 114.
    /// </summary>
    public const UInt16 SUB_GP_LIST_TYPE = 100;
    public const UInt16 SUB_GP_LIST_KIND = 101;
    public const UInt16 SUB_GP_LIST_STATION = 102;
    public const UInt16 SUB_GP_LIST_SERVER = 103;
    public const UInt16 SUB_GP_LIST_FINISH = 104;
    public const UInt16 SUB_GP_LIST_CONFIG = 105;
    public const UInt16 SUB_GP_LIST_SERVER_UNREG = 106;
    public const UInt16 SUB_GP_LIST_SERVER_TIMEUPDATE = 107;
    public const UInt16 SUB_GP_LIST_SERVER_COUNTUPDATE = 108;
    public const UInt16 SUB_GP_LIST_UPDATE_KINDVER = 109;
    public const UInt16 SUB_GP_LIST_UPDATE_KINDICON = 110;
    public const UInt16 SUB_GP_LIST_UPDATE_KINDSORT = 111;
    public const UInt16 SUB_GP_LIST_UPDATE_ROOMSORT = 112;
    public const UInt16 SUB_GP_LIST_UPDATE_ROOMIP = 113;
    public const UInt16 SUB_GP_LIST_UPDATE_ROOMPORTIP = 114;
    /// <summary>
    /// Main code 3 carries only three sub codes, 100 to 102.
    /// </summary>
    public const UInt16 MDM_GP_SYSTEM = 3;
    public const UInt16 SUB_GP_VERSION = 100;
    public const UInt16 SUB_SP_SYSTEM_MSG = 101;
    public const UInt16 SUB_SP_HORN_MSG = 102;
    /// <summary>
    /// User sub codes are spread out: 100–113, then 200, 210, 300, 301, the 400/401 pair, 410, and
    /// the 500/501 pair. Gaps between them are unassigned.
    /// </summary>
    public const UInt16 MDM_GP_USER = 4;
    public const UInt16 SUB_GP_USER_UPLOAD_FACE = 100;
    public const UInt16 SUB_GP_USER_DOWNLOAD_FACE = 101;
    public const UInt16 SUB_GP_UPLOAD_FACE_RESULT = 102;
    public const UInt16 SUB_GP_DELETE_FACE_RESULT = 103;
    public const UInt16 SUB_GP_CUSTOM_FACE_DELETE = 104;
    public const UInt16 SUB_GP_MODIFY_INDIVIDUAL = 105;
    public const UInt16 SUB_GP_MODIFY_INDIVIDUAL_RESULT = 106;
    public const UInt16 SUB_GP_MODIFY_MATCHINFO = 107;
    public const UInt16 SUB_GP_MODIFY_MATCHINFO_RESULT = 108;
    public const UInt16 SUB_GP_MODIFY_PASSWORD = 109;
    public const UInt16 SUB_GP_MODIFY_PASSWORD_RESULT = 110;
    public const UInt16 SUB_GP_GET_EVERYDAYLOGONREWARD = 111;
    public const UInt16 SUB_GP_SEND_BUGLE_MSG = 112;
    public const UInt16 SUB_GP_ROOM_SET = 113;
    public const UInt16 SUB_GP_PRINTSCREEN = 200;
    public const UInt16 SUB_GP_ADDPROP = 210;
    public const UInt16 SUB_GP_REFRESH_BANK = 300;
    public const UInt16 SUB_GP_USER_FISH_PARAM = 301;
    public const UInt16 SUB_GP_TOP_GET = 400;
    public const UInt16 SUB_GP_TOP_GET_RESULT = 401;
    public const UInt16 SUB_GP_GET_FISHGAMELEVELLIST = 410;
    public const UInt16 SUB_GP_GET_VIP_REWARD = 500;
    public const UInt16 SUB_GP_GET_VIP_REWARD_RESULT = 501;
    /// <summary>
    /// Protection codes from 100 to 106 and result codes from 200 to 203 sit in separate ranges of
    /// the same main code.
    /// </summary>
    public const UInt16 MDM_GP_PROTECT_ACCOUNT = 5;
    public const UInt16 SUB_GP_PROTECT_WITH_COMPUTER = 100;
    public const UInt16 SUB_GP_UNPROTECT_WITH_COMPUTER = 101;
    public const UInt16 SUB_GP_PROTECT_WITH_CARD = 102;
    public const UInt16 SUB_GP_UNPROTECT_WITH_CARD = 103;
    public const UInt16 SUB_GP_LOGON_PROTECTCARD_AREA = 104;
    public const UInt16 SUB_GP_LOGON_PROTECTCARD_DATE = 105;
    public const UInt16 SUB_GP_LOGON_CHECKMESSAGE = 106;
    public const UInt16 SUB_GP_PROTECTACCOUNTS_RESULT = 200;
    public const UInt16 SUB_GP_PROTECTACCOUNTS_CARDRESULT = 201;
    public const UInt16 SUB_GP_LOGON_PROTECTCARD_RESULT = 202;
    public const UInt16 SUB_GP_LOGON_CHECKMESSAGE_RESULT = 203;
    /// <summary>
    /// The two lock kinds (1, 2) and the three check styles (0–2) are separate sets of plain
    /// enumerated values, not bits.
    /// </summary>
    public const UInt16 LOCK_ACCOUNT_WITH_COMPUTER = 1;
    public const UInt16 LOCK_ACCOUNT_WITH_CARD = 2;
    public const UInt16 ACCOUNT_CHECKSTYLE_NULL = 0;
    public const UInt16 ACCOUNT_CHECKSTYLE_MSG = 1;
    public const UInt16 ACCOUNT_CHECKSTYLE_PASS = 2;
    /// <summary>
    /// Bank actions use 100–106 and results use 200–203. Storage and withdrawal share the single
    /// result code 200, which is laid out by CMD_GP_BankStorageGetResul.
    /// </summary>
    public const UInt16 MDM_GP_BANK = 6;
    public const UInt16 SUB_GP_BANK_STORAGE = 100;
    public const UInt16 SUB_GP_BANK_GET = 101;
    public const UInt16 SUB_GP_BANK_SWAP = 102;
    public const UInt16 SUB_GP_BANK_SWAP_INFO = 103;
    public const UInt16 SUB_GP_BANK_RECHARGEABLECARD = 104;
    public const UInt16 SUB_GP_BANK_SPREADER_INFO = 105;
    public const UInt16 SUB_GP_BANK_REFRESH = 106;
    public const UInt16 SUB_GP_BANK_STORAGE_GET_RESULT = 200;
    public const UInt16 SUB_GP_BANK_SWAP_INFO_RESULT = 201;
    public const UInt16 SUB_GP_BANK_RECHARGEABLECARD_RESULT = 202;
    public const UInt16 SUB_GP_BANK_SPREADER_INFO_RESULT = 203;
    /// <summary>
    /// Web-manager codes run from 100 to 110, then skip to 120 and 121 for adding gold and props.
    /// </summary>
    public const UInt16 MDM_GP_WEB_MANAGER = 7;
    public const UInt16 SUB_GP_WEB_UPDATE_GOLD = 100;
    public const UInt16 SUB_GP_WEB_DELETE_USER = 101;
    public const UInt16 SUB_GP_WEB_KILL_USER = 102;
    public const UInt16 SUB_GP_WEB_MSGTASK_COUNT = 103;
    public const UInt16 SUB_GP_WEB_RELOADROOMIP = 104;
    public const UInt16 SUB_GP_WEB_SWITCHGAMESERVERIP = 105;
    public const UInt16 SUB_GP_WEB_STOP_GAME_SERVER = 106;
    public const UInt16 SUB_GP_WEB_START_GAME_SERVER = 107;
    public const UInt16 SUB_GP_WEB_STANDUP_GAME_SERVER = 108;
    public const UInt16 SUB_GP_WEB_SHUTDOWN_GAME_SERVER = 109;
    public const UInt16 SUB_GP_WEB_SHUTDOWN_LOGON_SERVER = 110;
    public const UInt16 SUB_GP_WEB_ADD_GOLD = 120;
    public const UInt16 SUB_GP_WEB_ADD_PROP = 121;
    /// <summary>
    /// Kill types are enumerated 0 to 2 and typed UInt16. CMD_GP_WebKillUser, however, stores its
    /// type in a Byte (cbType), so writing one of these into it needs a narrowing cast.
    /// </summary>
    public const UInt16 WEBKILLUSER_TYPE_FOREVER_LOCK = 0;
    public const UInt16 WEBKILLUSER_TYPE_DATE_LOCK = 1;
    public const UInt16 WEBKILLUSER_TYPE_MONTH_LOCK = 2;
    /// <summary>
    /// Prop sub codes sit in the 1001–1100 range, often as request/result pairs one apart
    /// (1024/1025, 1030/1031, 1040/1041). 1999 is the error code.
    /// </summary>
    public const UInt16 MDM_GP_PROPS = 10;
    public const UInt16 SUB_GP_PROPINFO = 1001;
    public const UInt16 SUB_GP_PROPTYPELIST = 1002;
    public const UInt16 SUB_GP_PROPITEMLIST = 1003;
    public const UInt16 SUB_GP_PROPSENDEND = 1004;
    public const UInt16 SUB_GP_REQUSERPROPLIST = 1012;
    public const UInt16 SUB_GP_REQUSERPROPSTATUSLIST = 1013;
    public const UInt16 SUB_GP_USERPROPINFO = 1014;
    public const UInt16 SUB_GP_GETUSERPROPLIST = 1015;
    public const UInt16 SUB_GP_GETUSERPROPEND = 1016;
    public const UInt16 SUB_GP_USERPROP_MOVE = 1020;
    public const UInt16 SUB_GP_USERPROP_CHANGE = 1022;
    public const UInt16 SUB_GP_USERPROP_LARGESS = 1024;
    public const UInt16 SUB_GP_USERPROP_LARGESS_GET = 1025;
    public const UInt16 SUB_GP_USERPROP_SALESYS = 1030;
    public const UInt16 SUB_GP_USERPROP_SALESYS_GET = 1031;
    public const UInt16 SUB_GP_USERPROP_USE = 1040;
    public const UInt16 SUB_GP_USERPROP_USE_GET = 1041;
    public const UInt16 SUB_GP_USERPROP_COST = 1042;
    public const UInt16 SUB_GP_USERPROP_COST_GET = 1043;
    public const UInt16 SUB_GP_USERPROP_INUSE = 1050;
    public const UInt16 SUB_GP_USERPROP_BUYSYS = 1061;
    public const UInt16 SUB_GP_USERPROP_BUYSYS_GET = 1062;
    public const UInt16 SUB_GP_USERPROP_BUYSYS_BY_GOLD = 1063;
    public const UInt16 SUB_GP_USERPROP_BUYSYS_BY_GOLD_GET = 1064;
    public const UInt16 SUB_GP_USERPROP_OVERDATE = 1071;
    public const UInt16 SUB_GP_USERPROP_ADD = 1080;
    public const UInt16 SUB_GP_USERPROP_ADD_GET = 1081;
    public const UInt16 SUB_GP_USERPROP_ADD_MEM = 1090;
    public const UInt16 SUB_GP_MANAGER_LOADPROP = 1100;
    public const UInt16 SUB_GP_MANAGER_LOADUSERPROPLIST = 1101;
    public const UInt16 SUB_GP_PROP_ERROR = 1999;
    /// <summary>
    /// Friend sub codes occupy 300–310, with 500 for errors. The mail group uses the same numbers,
    /// so only the main code tells SUB_GP_FRIEND_LIST apart from SUB_GP_MAIL_LIST.
    /// </summary>
    public const UInt16 MDM_GP_FRIEND = 11;
    public const UInt16 SUB_GP_FRIEND_LIST = 300;
    public const UInt16 SUB_GP_FRIEND_ADD = 301;
    public const UInt16 SUB_GP_FRIEND_DELETE = 302;
    public const UInt16 SUB_GP_FRIEND_LIKES = 303;
    public const UInt16 SUB_GP_SEND_FRIEND_MSG = 304;
    public const UInt16 SUB_GP_SEARCH_FRIEND = 305;
    public const UInt16 SUB_GP_RAND_FRIEND = 306;
    public const UInt16 SUB_GP_FRIEND_PROVING_LIST = 307;
    public const UInt16 SUB_GP_FRIEND_PROVING = 308;
    public const UInt16 SUB_GP_PROVING_CONTENT_LIST = 309;
    public const UInt16 SUB_GP_FRIEND_PROVING_IGNORE = 310;
    public const UInt16 SUB_GP_ERROR_MSG = 500;
    /// <summary>
    /// Main code 12 reuses the 300-based and 500 numbering of the friend group.
    /// </summary>
    public const UInt16 MDM_GP_MAIL = 12;
    public const UInt16 SUB_GP_MAIL_LIST = 300;
    public const UInt16 SUB_GP_MAIL_SEND = 301;
    public const UInt16 SUB_GP_MAIL_READ = 302;
    public const UInt16 SUB_GP_MAIL_GETPROP = 303;
    public const UInt16 SUB_GP_MAIL_DELETE = 304;
    public const UInt16 SUB_GP_MAIL_DELETE_ALL = 305;
    public const UInt16 SUB_GP_MAIL_RECV = 306;
    public const UInt16 SUB_GP_MAIL_ERROR_MSG = 500;
    /// <summary>
    /// Red-packet codes form three bands: 300–305 for actions, 320–323 for configuration and 330
    /// for counts.
    /// </summary>
    public const UInt16 MDM_GP_REDPACKETS = 13;
    public const UInt16 SUB_GP_REDPACKETS_LIST = 300;
    public const UInt16 SUB_GP_REDPACKETS_UNLOCK = 301;
    public const UInt16 SUB_GP_REDPACKETS_OPEN = 302;
    public const UInt16 SUB_GP_REDPACKETS_GET = 303;
    public const UInt16 SUB_GP_REDPACKETS_DIAMOND_UNLOCK = 304;
    public const UInt16 SUB_GP_CHANGE_GOLD_REDPACKETS_PRIZE = 305;
    public const UInt16 SUB_GP_REDPACKETS_GET_CONFIG = 320;
    public const UInt16 SUB_GP_REDPACKETS_CONFIG = 321;
    public const UInt16 SUB_GP_REDPACKETS_REWARD_CONFIG = 322;
    public const UInt16 SUB_GP_REDPACKETS_SHOWLEVEL_CONFIG = 323;
    public const UInt16 SUB_GP_REDPACKETS_COUNT_LIST = 330;
    public const UInt16 SHOW_REDPACKETS_LOCKLEVEL = 14;
    public const UInt16 DIAMOND_UNLOCK_TIME = 60;
    /// <summary>
    /// Mail types and read/get flag bits (GlobalDef.emMailFlag), red packet status (GlobalDef.EnRedPacketsStatus)
    /// and types (GlobalDef.enRedPacketsType) under the names DataGameDeal reads.
    /// </summary>
    public const UInt16 CMD_GP_SEND_USER_MAIL_ITEM_COUNT_DEFAULT = 2;
    /// <summary>
    /// Both item counts, 2 and 3, stay within the four PropItem slots of CMD_GP_UserMailSend.
    /// </summary>
    public const UInt16 CMD_GP_SEND_USER_MAIL_ITEM_COUNT_YULEI = 3;
    /// <summary>
    /// These are compile-time constants taken from GlobalDef enum members, so their values follow
    /// that enum and change only when this file is recompiled. Because constant expressions are
    /// checked, a member value outside the UInt16 range would fail to compile rather than wrap.
    /// </summary>
    public const UInt16 CMD_GP_MAIL_READ_MASK_READ = (UInt16)GlobalDef.emMailFlag.IS_READ;
    public const UInt16 CMD_GP_MAIL_READ_MASK_GET = (UInt16)GlobalDef.emMailFlag.IS_GETPROP;
    public const UInt16 RED_PACKET_STATUS_OPENING = (UInt16)GlobalDef.EnRedPacketsStatus.eRed_Unlocking;
    public const UInt16 RED_PACKET_STATUS_CAN_OPEN = (UInt16)GlobalDef.EnRedPacketsStatus.eRed_Is_CanOpen;
    public const UInt16 RED_PACKET_TYPE_PERSONINFO = (UInt16)GlobalDef.enRedPacketsType.enRP_Type_Free;
    public const UInt16 RED_PACKET_TYPE_FISHROOM = (UInt16)GlobalDef.enRedPacketsType.enRP_Type_Boss;

    /// <summary>
    /// This struct has no StructLayout attribute, so C# default sequential layout applies. The
    /// three Bytes take offsets 0–2, and one padding byte puts wChatLength at 4 and wType at 6. The
    /// Int32 fields then run from 8 to 31, cbGameMessageLevel sits at 32 and szSystemMessage starts
    /// at 33. The fields with a b prefix are 4-byte integers, not bools.
    /// </summary>
    public struct CMD_CS_AllServerMessage
    {
        public Byte cbGame;
        public Byte cbRoom;
        public Byte cbPop;
        public UInt16 wChatLength;
        public UInt16 wType;
        public Int32 bGameMessage;
        public Int32 dwGameID;
        public Int32 dwRoomLevel;
        public Int32 dwRoomID;
        public Int32 bReceiveMessage;
        public Int32 bNotSendOtherRoom;
        public Byte cbGameMessageLevel;
        /// <summary>
        /// This array always takes 1024 bytes on the wire, however short the text in it is.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public Byte[] szSystemMessage;
    }

    /// <summary>
    /// With Pack = 4, the fields fall at offsets 0, 2, 4 and 8 with no padding, 12 bytes in total.
    /// Pack only matters for fields that would need alignment greater than 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct CMD_CS_ServerOnLineCount
    {
        public UInt16 wKindID;
        public UInt16 wServerID;
        public UInt32 dwOnLineCount;
        public UInt32 dwJoinMatchCount;
    }

    /// <summary>
    /// The members take the values 0 to 5. enTop_Max (5) equals the number of real kinds before it,
    /// so it can serve as an upper bound or an array length.
    /// </summary>
    public enum enTopType
    {
        enTop_Exp,
        enTop_Gold,
        enTop_Warhead,
        enTop_Pay,
        enTop_Diamond,
        enTop_Max,
    };

    /// <summary>
    /// With explicit offsets, bytes 12–15 stay unused so that nScore starts on an 8-byte boundary
    /// at 16. nScore runs to 24, where the 32-byte nickname begins and ends exactly at the declared
    /// Size of 56.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 56)]
    public struct tagTopInfo
    {
        [FieldOffset(0)]
        public UInt32 dwGameID;

        [FieldOffset(4)]
        public UInt16 wFaceID;

        [FieldOffset(6)]
        public UInt16 wVipOrder;

        [FieldOffset(8)]
        public Int32 nGameLevel;

        [FieldOffset(16)]
        public Int64 nScore;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        [FieldOffset(24)]
        public Byte[] szNickname;
    };

    /// <summary>
    /// The content is 8 + 4 + 33 = 45 bytes, and Size = 48 rounds the struct up to a multiple of 8.
    /// CMD_GP_BankStorage below has the same field types in the same order, so the two produce
    /// identical bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    public struct CMD_GP_BankGet
    {
        public Int64 iGetValue;
        public UInt32 dwUserID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szInsurePass;
    }

    [StructLayout(LayoutKind.Sequential, Size = 48)]
    public struct CMD_GP_BankStorage
    {
        public Int64 iStorageValue;
        public UInt32 dwUserID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szInsurePass;
    }

    /// <summary>
    /// Four Int64 amounts come first at offsets 0–31, followed by the Int32 lCode at 32 and then
    /// the 128-byte description.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 160)]
    public struct CMD_GP_BankStorageGetResul
    {
        public Int64 iScore;
        public Int64 iInsureScore;
        public Int64 lDiamond;
        public Int64 lMoney;
        public Int32 lCode;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] szDescribe;
    }

    /// <summary>
    /// Sequential layout places the names at 0 and 32, the two UInt16 fields at 64 and 66, and the
    /// 1024-byte message from 68.
    /// </summary>
    public struct CMD_GP_Bugle
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] szSendName1;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] szSendName2;
        public UInt16 wChatLength;
        public UInt16 wType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public Byte[] szChatMessage;
    }

    public struct CMD_GP_CustomFaceDelete
    {
        public UInt32 dwUserID;
        public UInt32 dwFaceVer;
    }

    /// <summary>
    /// By default the marshaller treats Boolean as a 4-byte value, so dwFaceVer lands at offset 4.
    /// The field is private, but the marshaller copies every instance field regardless of access.
    /// The results that use a Byte bOperateSuccess instead spend only one byte on it.
    /// </summary>
    public struct CMD_GP_DeleteFaceResult
    {
        private Boolean bOperateSuccess;
        public UInt32 dwFaceVer;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] szDescribeMsg;
    }

    /// <summary>
    /// The offsets are fixed by hand. The bool occupies 0–3, nCount 4–7, and the eight Int64
    /// diamond amounts 8–71 (8 × 8 = 64 bytes). The eight gold amounts follow at 72–135, which
    /// fills the 136-byte Size exactly.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 136)]
    public struct CMD_GP_Diamond_Gold_Exchange
    {
        [FieldOffset(0)]
        public bool Diamond_To_Money;

        [FieldOffset(4)]
        public Int32 nCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        [FieldOffset(8)]
        public Int64[] nDiamond;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        [FieldOffset(72)]
        public Int64[] nGold;
    }

    /// <summary>
    /// Here the bool sits at offset 4 with 4 bytes before nIndex at 8. The two Int64 amounts are
    /// 8-aligned at 16 and 24, and the 128-byte description runs from 32 to 160, matching Size.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 160)]
    public struct CMD_GP_Diamond_Gold_Exchange_cs
    {
        [FieldOffset(0)]
        public Int32 nRet;

        [FieldOffset(4)]
        public bool Diamond_To_Money;

        [FieldOffset(8)]
        public Int32 nIndex;

        [FieldOffset(12)]
        public UInt32 dwUserID;

        [FieldOffset(16)]
        public Int64 nDiamond;

        [FieldOffset(24)]
        public Int64 nGold;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        [FieldOffset(32)]
        public Byte[] szDescribe;
    }

    public struct CMD_GP_DownloadFace
    {
        public UInt32 dwUserID;
    }

    /// <summary>
    /// Each message carries at most 2048 bytes of face data, so larger images arrive as several of
    /// these. The two size fields are what let a receiver know the chunk size and the total.
    /// </summary>
    public struct CMD_GP_DownloadFaceSuccess
    {
        public UInt32 dwToltalSize;
        public UInt32 dwCurrentSize;
        public UInt32 dwUserID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public Byte[] bFaceData;
    }

    /// <summary>
    /// The 1024-byte text block is always full width, and lLength is a separate 4-byte field placed
    /// before it.
    /// </summary>
    public struct CMD_GP_ErrorMSG
    {
        public Int32 lCode;
        public Int32 lLength;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public Byte[] szDescribe;
    }

    public struct CMD_GP_EveryDayLogonReward
    {
        public UInt32 dwUserID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szLogonPass;
    }
    
    /// <summary>
    /// The 25 UInt16 levels fill 0–49, bytes 50–55 pad to an 8-byte boundary, and the 25 Int64
    /// values fill 56–255 (25 × 8 = 200), ending at the declared Size of 256.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 256)]
    public struct CMD_GP_FishGameLevelList
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        [FieldOffset(0)]
        public UInt16[] wLevel;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        [FieldOffset(56)]
        public Int64[] iUpExp;
    };
        
    /// <summary>
    /// The gaps at bytes 12–15 and 52–55 keep nExperience and nUpValue 8-aligned at 16 and 56. The
    /// Double at 32 takes 8 bytes up to nVipOrder at 40.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 224)]
    public struct CMD_GP_Fish_Param_Result
    {
        [FieldOffset(0)]
        public UInt32 dwUserID;

        [FieldOffset(4)]
        public Int32 lCode;

        [FieldOffset(8)]
        public Int32 nGameLevel;

        [FieldOffset(16)]
        public Int64 nExperience;

        [FieldOffset(24)]
        public Int32 nLockLevel;

        [FieldOffset(28)]
        public Int32 nVipMonth;

        [FieldOffset(32)]
        public Double Viptime;

        [FieldOffset(40)]
        public Int32 nVipOrder;

        [FieldOffset(44)]
        public Int32 nGetReliefTimes;

        [FieldOffset(48)]
        public Int32 nMaxGetReliefTimes;

        [FieldOffset(56)]
        public Int64 nUpValue;

        [FieldOffset(64)]
        public Int32 nLockCost;

        [FieldOffset(68)]
        public Int32 nLockAward;

        [FieldOffset(72)]
        public Int32 nBulletValue;

        [FieldOffset(76)]
        public Int32 nVip2;

        [FieldOffset(80)]
        public Int64 nVip2Experience;

        /// <summary>
        /// The description fills 88 to 215, so the field after it starts at 216. That field ends at
        /// 220, and four trailing bytes bring the total to the 224-byte Size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        [FieldOffset(88)]
        public Byte[] szDescribe;

        [FieldOffset(216)]
        public Int32 nVipOneTimeRewardType;
    };

    /// <summary>
    /// Sequential layout puts the five UInt32 counts at offsets 8–27, right after the two leading
    /// 4-byte fields, with the 128-byte description at 28.
    /// </summary>
    public struct CMD_GP_Fish_Send_Yulei_Result
    {
        public UInt32 dwUserID;
        public Int32 lCode;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public UInt32[] nCanSendYuLeiCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] szDescribe;
    }

    public struct CMD_GP_FriendAdd
    {
        public UInt32 dwFriendID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szProvingString;
    }

    public struct CMD_GP_FriendDelete
    {
        public UInt32 dwFriendID;
    }

    public struct CMD_GP_FriendLikes
    {
        public UInt32 dwFriendID;
    }

    /// <summary>
    /// The wire always carries 50 friend slots whatever dwFriendCount says. A count above 50 has no
    /// room in this layout.
    /// </summary>
    public struct CMD_GP_FriendList
    {
        public UInt32 dwFriendCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public GlobalDef.tagFriendInfo[] FriendInfo;
    }

    public struct CMD_GP_FriendMSG
    {
        public UInt32 dwFriendID;
        public UInt16 wChatLength;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public Byte[] szChatMessage;
    }

    public struct CMD_GP_FriendProving
    {
        public UInt32 dwFriendID;
        public UInt16 wType;
        public UInt16 wAllFlag;
    }

    /// <summary>
    /// The list has room for 20 entries, with dwCount kept in a separate field ahead of them.
    /// </summary>
    public struct CMD_GP_FriendProvingList
    {
        public UInt32 dwCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public GlobalDef.tagProvingInfo[] ProvingInfo;
    }

    public struct CMD_GP_FriendSearch
    {
        public UInt32 dwGameID;
    }

    public struct CMD_GP_FriendSearchResult
    {
        public GlobalDef.tagFriendInfo FriendInfo;
    }

    public struct CMD_GP_Friend_Proving_Ignore
    {
        public UInt32 dwUserID;
    }

    /// <summary>
    /// Both identifiers take fixed 64-byte blocks, so the body is 128 bytes regardless of the
    /// string lengths.
    /// </summary>
    public struct CMD_GP_GetShareReward
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public Byte[] szOpenID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public Byte[] szMobileCode;
    }

    public struct CMD_GP_GetShareRewardResult
    {
        public Int32 lCode;
    }

    /// <summary>
    /// These two UInt16 fields match the first two fields of CMD_GP_TopInfoList at offsets 0 and 2.
    /// enTopType values 0–4 fit in wType.
    /// </summary>
    public struct CMD_GP_GetTopInfoList
    {
        public UInt16 wType;
        public UInt16 wStartIndex;
    }

    public struct CMD_GP_GetUserPropEnd
    {
        public UInt32 dwUserID;
    }

    public struct CMD_GP_GetUserPropItem
    {
        public UInt32 dwUserID;
        public GlobalDef.tagUserPropItem UserPropItem;
    }

    /// <summary>
    /// Sequential layout puts wLength at offset 4 and the 1024-byte text at 6.
    /// </summary>
    public struct CMD_GP_GetVipMonthRewardResult
    {
        public Int32 lCode;
        public UInt16 wLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public Byte[] szDescribe;
    }

    public struct CMD_GP_GetVipReward
    {
        public UInt32 dwVipLevel;
    }

    public struct CMD_GP_GetVipReward_Result
    {
        public UInt32 dwVipLevel;
        public Int32 lRewardGold;
        public Int32 lRewardDiamond;
    }

    public struct CMD_GP_LogonError
    {
        public Int32 lErrorCode;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] szErrorDescribe;
    }

    public struct CMD_GP_Manager_LoadUserPropList
    {
        public UInt32 dwUserID;
    }

    /// <summary>
    /// cbGender is a single Byte, so one padding byte follows it and wFaceID starts at offset 6.
    /// The three UInt32 fields then run from 8 to 19, and the fixed text blocks follow in
    /// declaration order.
    /// </summary>
    public struct CMD_GP_ModifyIndividual
    {
        public UInt32 dwUserID;
        public Byte cbGender;
        public UInt16 wFaceID;
        public UInt32 dwMonth;
        public UInt32 dwDate;
        public UInt32 dwAge;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szPassword;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] szProvince;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] szCity;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public Byte[] szQQ;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] szEmail;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public Byte[] szUnderWrite;
    }

    public struct CMD_GP_ModifyIndividualResult
    {
        public Byte bOperateSuccess;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] szDescribeMsg;
    }

    public struct CMD_GP_ModifyMatchInfo
    {
        public UInt32 dwUserID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szPassword;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] szUserName;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 19)]
        public Byte[] szIdentificationcard;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
        public Byte[] szPhone;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Byte[] szMobilePhone;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public Byte[] szAddress;
    }

    public struct CMD_GP_ModifyMatchInfoResult
    {
        public Byte bOperateSuccess;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] szDescribeMsg;
    }

    /// <summary>
    /// The two Byte fields at offsets 4 and 5 come before four 33-byte password blocks at 6, 39, 72
    /// and 105.
    /// </summary>
    public struct CMD_GP_ModifyPassWord
    {
        public UInt32 dwUserID;
        public Byte bModifyPassword;
        public Byte bModifyInsurePass;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szPassword;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szNewPassword;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szInsurePass;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szNewInsurePass;
    }

    public struct CMD_GP_ModifyPassWordResult
    {
        public Byte bOperateSuccess;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] szDescribeMsg;
    }

    public struct CMD_GP_PhoneGetGunlockConfig
    {
        public UInt32 nCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public GlobalDef.tagLockInfo[] LockInfo;
    }

    public struct CMD_GP_PhoneGetQianDao
    {
        public UInt32 dwUserID;
        public UInt32 nDay;
        public UInt32 nSendGold;
    }

    /// <summary>
    /// The two arrays are the same length, 8, with nCount in a separate leading field.
    /// </summary>
    public struct CMD_GP_PhoneGetQianDaoConfig
    {
        public UInt32 nCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public UInt32[] nDay;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public UInt32[] nSendGold;
    }

    /// <summary>
    /// The array has ten fixed slots, with nCount kept separately at offset 0.
    /// </summary>
    public struct CMD_GP_PhoneGetReliefGoldConfig
    {
        public UInt32 nCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public GlobalDef.tagReliefGoldInfo[] ReliefGoldInfo;
    }

    public struct CMD_GP_PhoneGetReqUnlock
    {
        public Int32 lLockLevel;
        public Int32 lLockCost;
        public Int32 lLockAward;
        public UInt32 dwAfterLevel;
        public Int32 lAfterDiamond;
        public Int32 lAfterGold;
    }

    public struct CMD_GP_PhoneGetVipPlusConfig
    {
        public UInt32 nCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public GlobalDef.tagVIPDescribeInfo[] VipTeQuanConfig;
    }

    /// <summary>
    /// Three UInt32 fields take 0–11 and three Bytes take 12–14. The 32-byte account starts at 15
    /// and the 33-byte password at 47, ending at 80. dwPlazaVersion is wide enough for
    /// VER_PLAZA_FRAME, and cbSystemType is wide enough for a SYSTEM_TYPE_ value.
    /// </summary>
    public struct CMD_GP_PhoneLogonByAccounts
    {
        public UInt32 dwPlazaVersion;
        public UInt32 uChannelID;
        public UInt32 uSiteID;
        public Byte cbLogonType;
        public Byte cbSystemType;
        public Byte cbSpID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] szAccounts;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szPassWord;
    }

    /// <summary>
    /// The explicit offsets leave byte 27 unused before the UInt32 at 28, and bytes 36–39 unused so
    /// lGameGold is 8-aligned at 40. The last field ends at 84 and is padded to the 88-byte Size.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 88)]
    public struct CMD_GP_PhoneLogonSuccess
    {
        [FieldOffset(0)]
        public UInt32 dwUserID;

        [FieldOffset(4)]
        public UInt32 dwGameID;

        [FieldOffset(8)]
        public UInt32 dwChannelId;

        [FieldOffset(12)]
        public Int32 iProtectType;

        [FieldOffset(16)]
        public Byte bGetVipMonthRewardFlag;

        [FieldOffset(17)]
        public Byte cbGender;

        [FieldOffset(18)]
        public UInt16 wFaceID;

        [FieldOffset(20)]
        public UInt32 dwCustomFaceVer;

        [FieldOffset(24)]
        public Byte cbMember;
        [FieldOffset(25)]
        public Byte cbMasterOrder;
        [FieldOffset(26)]
        public Byte cbFirstLogin;

        [FieldOffset(28)]
        public UInt32 dwExperience;

        [FieldOffset(32)]
        public Int32 lGoldEgg;

        [FieldOffset(40)]
        public Int64 lGameGold;

        [FieldOffset(48)]
        public Int64 lInsureGold;

        [FieldOffset(56)]
        public Int32 lMatchProve;

        [FieldOffset(60)]
        public UInt32 dwLoveliness;

        [FieldOffset(64)]
        public UInt32 dwShared;

        [FieldOffset(68)]
        public UInt32 nDayFlag;

        [FieldOffset(72)]
        public Int64 lFirstFillGold;

        [FieldOffset(80)]
        public Int32 lRedPackage;
    }

    public struct CMD_GP_PhoneReqQianDao
    {
        public UInt32 dwUserID;
    }
    
    public struct CMD_GP_PhoneReqUnlock
    {
        public UInt16 wServerID;
    }

    public struct CMD_GP_PropError
    {
        public Int32 lErrorCode;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] szErrorDescribe;
    }

    public struct CMD_GP_PropInfo
    {
        public GlobalDef.tagPropInfo PropInfo;
    }

    /// <summary>
    /// szContent is 330 bytes, exactly ten slots of CHAT_MESSAGE_LENGTH (33). The third slot, index
    /// 2, would start at byte 66 of the array.
    /// </summary>
    public struct CMD_GP_ProvingContentList
    {
        public const int CHAT_MESSAGE_LENGTH = 33;          //每条验证内容长度

        public Byte cbCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 330)]
        public Byte[] szContent;
    }

    /// <summary>
    /// The list holds up to ten entries, with the UInt16 wCount ahead of the array.
    /// </summary>
    public struct CMD_GP_RandFriendList
    {
        public UInt16 wCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public GlobalDef.tagFriendInfo[] FriendInfo;
    }

    public struct CMD_GP_RedPacketsAddResult
    {
        public GlobalDef.tagRedPacketsInfo RedPacketsInfo;
    }

    /// <summary>
    /// The config list has 15 fixed slots. The reward config holds 40 and the packet list 13, and
    /// each keeps its own UInt16 count first.
    /// </summary>
    public struct CMD_GP_RedPacketsConfig
    {
        public UInt16 wCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public GlobalDef.tagRedPacketsConfig[] rpConfig;
    }

    /// <summary>
    /// Three UInt16 counts fill bytes 0–5 and wRedStarCount follows at 6.
    /// </summary>
    public struct CMD_GP_RedPacketsCountList
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public UInt16[] wCount;

        public UInt16 wRedStarCount;
    }

    /// <summary>
    /// The first three fields repeat CMD_GP_RedPacketsUnLockResult in the same order, so the first
    /// 12 bytes are laid out identically. The extra dwDiamond comes at 12.
    /// </summary>
    public struct CMD_GP_RedPacketsDiamondUnLockResult
    {
        public UInt32 dwID;
        public UInt32 dwStartUnLockTime;
        public UInt32 dwUnLockTime;
        public UInt32 dwDiamond;
    };

    public struct CMD_GP_RedPacketsList
    {
        public UInt16 wCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public GlobalDef.tagRedPacketsInfo[] RedPacketsInfo;
    }

    public struct CMD_GP_RedPacketsOpen
    {
        public UInt32 dwID;
    }

    /// <summary>
    /// Three UInt16 fields take 0–5, and two padding bytes put dwID on a 4-byte boundary at 8. The
    /// four prop slots follow.
    /// </summary>
    public struct CMD_GP_RedPacketsOpenResult
    {
        public UInt16 wCount;
        public UInt16 wRedLevel;
        public UInt16 wType;
        public UInt32 dwID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public GlobalDef.tagPropItemInfo[] PropItem;
    }

    public struct CMD_GP_RedPacketsRewardConfig
    {
        public UInt16 wCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public GlobalDef.tagRedPacketsRewardConfig[] rpConfig;
    }

    public struct CMD_GP_RedPacketsUnLock
    {
        public UInt32 dwID;
    }

    public struct CMD_GP_RedPacketsUnLockResult
    {
        public UInt32 dwID;
        public UInt32 dwStartUnLockTime;
        public UInt32 dwUnLockTime;
    };

    public struct CMD_GP_ReqUserPropList
    {
        public UInt32 dwUserID;
    }

    public struct CMD_GP_ReqUserPropStatusList
    {
        public UInt32 dwUserID;
        public UInt32 dwPropStatus;
    }

    public struct CMD_GP_SendUserMailSendResult
    {
        public UInt32 dwRecvUserID;
        public UInt16 wType;
        public UInt16 wItemCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public GlobalDef.tagPropItemInfo[] PropItem;
    }

    public struct CMD_GP_ShareRewardConfig
    {
        public UInt16 wCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public GlobalDef.tagPropItemInfo[] PropItem;
    }

    /// <summary>
    /// Six Byte flags take 0–5 and the two UInt16 rates sit at 6 and 8. Two padding bytes put
    /// lMaxScore at 12, lLessScore follows at 16 and the 33-byte password starts at 20.
    /// </summary>
    public struct CMD_GP_TableRuleParameter
    {
        public Byte bPassword;
        public Byte bLimitWin;
        public Byte bLimitFlee;
        public Byte bLimitScore;
        public Byte bLimitDetest;
        public Byte bCheckSameIP;
        public UInt16 wWinRate;
        public UInt16 wFleeRate;
        public Int32 lMaxScore;
        public Int32 lLessScore;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public Byte[] szPassword;
    }

    /// <summary>
    /// wCount at offset 4 leaves bytes 6–7 unused. The ten 56-byte tagTopInfo entries then start at
    /// 8 and fill 10 × 56 = 560 bytes, up to 568.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 569)]
    public struct CMD_GP_TopInfoList
    {
        [FieldOffset(0)]
        public UInt16 wType;

        [FieldOffset(2)]
        public UInt16 wStartIndex;

        [FieldOffset(4)]
        public UInt16 wCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        [FieldOffset(8)]
        public tagTopInfo[] TopInfo;
    };

    /// <summary>
    /// Each upload message carries at most 2048 bytes of image data. A 5000-byte image, for
    /// example, needs three messages carrying 2048, 2048 and 904 bytes.
    /// </summary>
    public struct CMD_GP_UploadCustomFace
    {
        public UInt32 dwUserID;
        public UInt16 wCurrentSize;
        public Byte bLastPacket;
        public Byte bFirstPacket;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public Byte[] bFaceData;
    }

    public struct CMD_GP_UploadFaceResult
    {
        private Boolean bOperateSuccess;
        public UInt32 dwFaceVer;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] szDescribeMsg;
    }

    /// <summary>
    /// Each CMD_GP_UserMailRead is 4 + 2 bytes, padded to 8, so the 100 fixed slots take 800 bytes
    /// after the UInt16 count and its padding.
    /// </summary>
    public struct CMD_GP_UserMailDeleteResult
    {
        public UInt16 wItemCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public CMD_GP_UserMailRead[] UserMailRead;
    }

    /// <summary>
    /// The UInt32 count occupies 0–3 and bytes 4–7 are unused. The 100 fixed mail slots start at 8.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 3688)]
    public struct CMD_GP_UserMailList
    {
        [FieldOffset(0)]
        public UInt32 dwMailCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        [FieldOffset(8)]
        public GlobalDef.tagMailInfo[] MailInfo;
    }

    public struct CMD_GP_UserMailRead
    {
        public UInt32 dwID;
        public UInt16 wType;
    }

    public struct CMD_GP_UserMailReadResult
    {
        public UInt32 dwID;
        public UInt16 wReadGetFlag;
    }

    /// <summary>
    /// Only four PropItem slots exist, so wItemCount above 4 has nowhere to put items. The title
    /// (21 bytes) and body (256 bytes) always take their full widths.
    /// </summary>
    public struct CMD_GP_UserMailSend
    {
        public UInt32 dwRecvUserID;
        public UInt16 wItemCount;
        public UInt16 wType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public GlobalDef.tagPropItemInfo[] PropItem;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
        public Byte[] szMailTitle;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public Byte[] szMailContant;
    }
    
    /// <summary>
    /// wType ends at offset 6, and bytes 6–7 are left empty so MailInfo starts 8-aligned.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 376)]
    public struct CMD_GP_UserMailSendResult
    {
        [FieldOffset(0)]
        public UInt32 dwRecvUserID;
        [FieldOffset(4)]
        public UInt16 wType;

        [FieldOffset(8)]
        public GlobalDef.tagMailInfo MailInfo;
    }

    public struct CMD_GP_UserMailSendResult2
    {
        public UInt32 dwRecvUserID;
    }

    public struct CMD_GP_UserPropAdd
    {
        public UInt32 dwUserID;
        public UInt32 dwAddTypeCount;
    }

    public struct CMD_GP_UserPropAddGet
    {
        public UInt32 dwUserID;
        public UInt32 dwAddTypeCount;
    }

    public struct CMD_GP_UserPropBuySys
    {
        public UInt32 dwUserID;
        public UInt32 dwBuyTypeCount;
    }

    public struct CMD_GP_UserPropBuySysByGold
    {
        public UInt32 dwUserID;
        public UInt32 dwBuyTypeCount;
    }

    /// <summary>
    /// The layout matches CMD_GP_UserPropBuySysGet field for field at offsets 0, 4, 8 and 16. Only
    /// the meaning of the two Int64 amounts differs, gold here and diamonds there.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 24)]
    public struct CMD_GP_UserPropBuySysByGoldGet
    {
        [FieldOffset(0)]
        public UInt32 dwUserID;

        [FieldOffset(4)]
        public UInt32 dwBuyTypeCount;

        [FieldOffset(8)]
        public Int64 nCostGold;

        [FieldOffset(16)]
        public Int64 nGold;
    };

    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 24)]
    public struct CMD_GP_UserPropBuySysGet
    {
        [FieldOffset(0)]
        public UInt32 dwUserID;

        [FieldOffset(4)]
        public UInt32 dwBuyTypeCount;

        [FieldOffset(8)]
        public Int64 nCostDiamond;

        [FieldOffset(16)]
        public Int64 nDiamond;
    };

    /// <summary>
    /// The fields form two parallel triples, ID, status and position for the source and then for
    /// the destination (the To fields), after the user ID.
    /// </summary>
    public struct CMD_GP_UserPropChange
    {
        public UInt32 dwUserID;
        public UInt32 dwPropID;
        public UInt32 dwPropStatus;
        public UInt32 dwPropPos;
        public UInt32 dwToPropID;
        public UInt32 dwToPropStatus;
        public UInt32 dwToPropPos;
    }

    public struct CMD_GP_UserPropCost
    {
        public GlobalDef.tagUserPropCost UserPropCost;
    }

    public struct CMD_GP_UserPropCostGet
    {
        public GlobalDef.tagUserPropCost UserPropCost;
    }

    public struct CMD_GP_UserPropInfo
    {
        public UInt32 dwUserID;
        public UInt32 dwItemCount;
    }

    public struct CMD_GP_UserPropLargess
    {
        public UInt32 dwUserID;
        public UInt32 dwPropID;
        public UInt32 dwPropStatus;
        public UInt32 dwLargessPropCount;
        public UInt32 dwToUserID;
        public UInt32 dwToPropStatus;
        public UInt16 wKindID;
        public UInt16 wRoomID;
    }

    public struct CMD_GP_UserPropLargessGet
    {
        public UInt32 dwUserID;
        public UInt32 dwPropID;
        public UInt32 dwPropStatus;
        public UInt32 dwLargessPropCount;
        public UInt32 dwPropCount;
        public UInt32 dwToUserID;
        public UInt32 dwToPropStatus;
        public UInt32 dwToPropCount;
    }

    public struct CMD_GP_UserPropMove
    {
        public UInt32 dwUserID;
        public UInt32 dwPropID;
        public UInt32 dwPropStatus;
        public UInt32 dwPropPos;
        public UInt32 dwPropCount;
        public UInt32 dwToPropStatus;
        public UInt32 dwToPropPos;
    }

    public struct CMD_GP_UserPropOverDate
    {
        public UInt32 dwUserID;
        public UInt32 dwPropStatus;
        public UInt32 dwPropPos;
        public Byte cbOverDate;
    }

    public struct CMD_GP_UserPropSaleSys
    {
        public UInt32 dwUserID;
        public UInt32 dwPropID;
        public UInt32 dwPropStatus;
        public UInt32 dwPropCount;
    }

    /// <summary>
    /// The six 4-byte fields fill 0–23 with no gaps. The two Int64 amounts fall 8-aligned at 24 and
    /// 32 and end at 40.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 40)]
    public struct CMD_GP_UserPropSaleSysGet
    {
        [FieldOffset(0)]
        public UInt32 dwUserID;

        [FieldOffset(4)]
        public UInt32 dwPropStatus;

        [FieldOffset(8)]
        public UInt32 dwPropID;

        [FieldOffset(12)]
        public UInt32 dwPropCount;

        [FieldOffset(16)]
        public UInt32 dwSalePropCount;

        [FieldOffset(20)]
        public Int32 nSaleMoney;

        [FieldOffset(24)]
        public Int64 nScore;

        [FieldOffset(32)]
        public Int64 nInsureScore;
    };

    public struct CMD_GP_UserPropUse
    {
        public UInt32 dwUserID;
        public UInt32 dwPropStatus;
        public UInt32 dwPropPos;
        public UInt32 dwPropID;
        public UInt32 dwPropCount;
    }

    /// <summary>
    /// The eight UInt32 fields take 0–31 and szOverDate 32–63. The two Int32 fields sit at 64 and
    /// 68, and szDefaultPara fills 72–103.
    /// </summary>
    public struct CMD_GP_UserPropUseGet
    {
        public UInt32 dwUserID;
        public UInt32 dwPropStatus;
        public UInt32 dwPropPos;
        public UInt32 dwPropID;
        public UInt32 dwPropCount;
        public UInt32 dwPropUseStatus;
        public UInt32 dwPropUsePos;
        public UInt32 dwPropUseCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] szOverDate;
        public Int32 nOverTimes;
        public Int32 nDefaultPara;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] szDefaultPara;
    }

    /// <summary>
    /// The array length of 16 equals MAX_VIP2_EXPERIENCE_CMD. nCount is stored separately from the
    /// array.
    /// </summary>
    public struct CMD_GP_Vip2_Experience_List
    {
        public Int32 nCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int32[] nExperience;
    }

    /// <summary>
    /// Two UInt16 fields at 0 and 2 precede the ten prop slots.
    /// </summary>
    public struct CMD_GP_VipMonthRewardConfig
    {
        public UInt16 wVipMonthLevel;
        public UInt16 wCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public GlobalDef.tagPropItemInfo[] PropItem;
    }

    /// <summary>
    /// Sequential layout gives offsets 0, 4, 8, 10, 12 and 16, 20 bytes in all with no padding.
    /// </summary>
    public struct CMD_GP_WebAddGold
    {
        public Int32 dwUserID;
        public Int32 nAddType;
        public UInt16 wKindID;
        public UInt16 wServerID;
        public Int32 nAddScore;
        public Int32 nAddDiamond;
    }

    public struct CMD_GP_WebAddProp
    {
        public Int32 dwUserID;
    }

    public struct CMD_GP_WebDeleteUser
    {
        public Int32 dwUserID;
    }

    /// <summary>
    /// Byte 1 is left empty so wKindID sits at 2, and bytes 6–7 so dwUserID sits at 8. Bytes 12–15
    /// keep the two Int64 values 8-aligned at 16 and 24, and the 128-byte description ends at 160.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8, Size = 160)]
    public struct CMD_GP_WebKillUser
    {
        [FieldOffset(0)]
        public Byte cbType;

        [FieldOffset(2)]
        public UInt16 wKindID;

        [FieldOffset(4)]
        public UInt16 wServerID;

        [FieldOffset(8)]
        public Int32 dwUserID;

        [FieldOffset(16)]
        public Int64 iUserLostScore;

        [FieldOffset(24)]
        public Int64 iSysKillScore;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        [FieldOffset(32)]
        public Byte[] szDescribe;
    };

    /// <summary>
    /// The content is 4 + 2 + 1 = 7 bytes, and sequential layout pads it to 8.
    /// </summary>
    public struct CMD_GP_WebMsgTaskCount
    {
        public Int32 dwUserID;
        public UInt16 wMessageCount;
        public Byte cbTaskCount;
    }

    /// <summary>
    /// Both server addresses are stored as 4-byte Int32 values after the two UInt16 IDs, 12 bytes
    /// in total.
    /// </summary>
    public struct CMD_GP_WebSwitchGameServerIP
    {
        public UInt16 wKindID;
        public UInt16 wServerID;
        public Int32 dwFromServerIP;
        public Int32 dwToServerIP;
    }

    public struct CMD_GP_WebUpdateGold
    {
        public Int32 dwUserID;
    }

    public struct CMD_PS_FriendAddResult
    {
        public Int32 lCode;
        public GlobalDef.tagProvingInfo ProvingInfo;
    }

    /// <summary>
    /// wType and wAllFlag come first at offsets 0 and 2, with the friend record after them.
    /// </summary>
    public struct CMD_PS_FriendProvingResult
    {
        public UInt16 wType;
        public UInt16 wAllFlag;
        public GlobalDef.tagFriendInfo FriendInfo;
    }
}
