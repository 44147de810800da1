using System;
using System.Runtime.InteropServices;

/// <summary>
/// Shared protocol definitions: packet header, the user, server-list, prop, mail, friend and red
/// packet structs, and the command numbers the dispatchers switch on. A name that CMD_Plaza,
/// CMD_Game, CMD_GameScene or GlobalFrame already defines takes the number from there.
/// </summary>
public class GlobalDef
{
    #region Packet header

    /// <summary>
    /// Four bytes: version, check code and size. With CMD_Command it makes the 8-byte CMD_Head.
    /// </summary>
    public struct CMD_Info
    {
        public byte cbVersion;                  //version
        public byte cbCheckCode;                //check code
        /// <summary>
        /// Because the count includes the 8-byte CMD_Head, a payload is at most 65535 - 8 = 65527
        /// bytes.
        /// </summary>
        public ushort wPacketSize;              //packet size (header included)
    }

    /// <summary>
    /// Two ushorts (4 bytes). The main and sub id together select the handler.
    /// </summary>
    public struct CMD_Command
    {
        public ushort wMainCmdID;               //main command
        public ushort wSubCmdID;                //sub command
    }

    /// <summary>
    /// Field order sets the marshalled layout: CmdInfo takes bytes 0-3 and CommandInfo bytes 4-7.
    /// </summary>
    public struct CMD_Head
    {
        public CMD_Info CmdInfo;
        public CMD_Command CommandInfo;
    }

    #endregion

    #region Constants

    /// <summary>
    /// 0xFFFF is ushort.MaxValue, so real table, chair and team numbers stay below 65535.
    /// </summary>
    public const ushort INVALID_TABLE = 0xFFFF;
    public const ushort INVALID_CHAIR = 0xFFFF;
    public const ushort INVALID_TEAM = 0xFFFF;

    public const int LEN_PASSWORD = 33;

    //User status
    public const byte US_NULL = 0x00;
    public const byte US_FREE = 0x01;
    public const byte US_PLAYING = 0x05;

    //Socket event: event code SOCKET_STATUS_MESSAGE, result = the link code
    public const int SOCKET_STATUS_MESSAGE = 0;
    /// <summary>
    /// Socket events carry the SocketModule link code as their result, so these three follow that
    /// enum's values.
    /// </summary>
    public const int GAME_SOCKET_EVENT_CONNECTING = (int)SocketModule.EnLinkCode.Suc;
    public const int GAME_SOCKET_EVENT_CONNECT = (int)SocketModule.EnLinkCode.Fail;
    public const int GAME_SOCKET_EVENT_SHUT = (int)SocketModule.EnLinkCode.Interrupt;

    //Message types
    public const ushort SMT_POP = 0x0100;
    public const ushort SMT_CLOSE_GAME = 0x0200;
    public const ushort SMT_CLOSE_ROOM = CMD_Game.SMT_CLOSE_ROOM;

    //Prop ids of gold and diamonds
    public const uint PROP_INGOT = (uint)enUserProp.Gold;
    public const uint PROP_DIAMOND = (uint)enUserProp.Diamond;

    #endregion

    #region Room commands

    /// <summary>
    /// Repeats four of the constants below by value.
    /// </summary>
    public static class MainCmdID
    {
        public const ushort MDM_GR_LOGON = CMD_Game.MDM_GR_LOGON;
        public const ushort MDM_GR_USER = CMD_Game.MDM_GR_USER;
        public const ushort MDM_GF_GAME = GlobalFrame.MDM_GF_GAME;
        public const ushort MDM_GF_FRAME = GlobalFrame.MDM_GF_FRAME;
    }

    public const ushort MDM_GR_LOGON = CMD_Game.MDM_GR_LOGON;
    public const ushort MDM_GR_USER = CMD_Game.MDM_GR_USER;
    public const ushort MDM_GR_INFO = CMD_Game.MDM_GR_INFO;
    public const ushort MDM_GR_STATUS = CMD_Game.MDM_GR_STATUS;
    public const ushort MDM_GR_SYSTEM = CMD_Game.MDM_GR_SYSTEM;
    public const ushort MDM_GR_SERVER_INFO = CMD_Game.MDM_GR_SERVER_INFO;
    public const ushort MDM_GF_GAME = GlobalFrame.MDM_GF_GAME;
    public const ushort MDM_GF_FRAME = GlobalFrame.MDM_GF_FRAME;
    /// <summary>
    /// Main ids 200-203 are defined only here, not in CMD_Game or GlobalFrame.
    /// </summary>
    public const ushort MDM_GF_GAME_READY = 200;
    public const ushort MDM_GR_MOB_GAME = 201;
    public const ushort MDM_C_ACTIVITIES = 202;
    public const ushort MDM_GR_WX = 203;

    public const ushort SUB_GR_LOGON_USERID = CMD_Game.SUB_GR_LOGON_USERID;
    public const ushort SUB_GR_LOGON_SUCCESS = CMD_Game.SUB_GR_LOGON_SUCCESS;
    public const ushort SUB_GR_LOGON_ERROR = CMD_Game.SUB_GR_LOGON_ERROR;
    public const ushort SUB_GR_LOGON_FINISH = CMD_Game.SUB_GR_LOGON_FINISH;

    public const ushort SUB_GR_USER_SITDOWN_REQ = CMD_Game.SUB_GR_USER_SIT_REQ;
    public const ushort SUB_GR_USER_STANDUP_REQ = CMD_Game.SUB_GR_USER_STANDUP_REQ;
    public const ushort SUB_GR_USER_LEFT_GAME_REQ = CMD_Game.SUB_GR_USER_LEFT_GAME_REQ;
    public const ushort SUB_GR_USER_ENTER = CMD_Game.SUB_GR_USER_COME;
    public const ushort SUB_GR_USER_STATUS = CMD_Game.SUB_GR_USER_STATUS;
    public const ushort SUB_GR_USER_SCORE = CMD_Game.SUB_GR_USER_SCORE;
    public const ushort SUB_GR_ONLINE_REWARD_RESULT = CMD_Game.SUB_GR_GET_ONLINEREWARD_RESULT;
    /// <summary>
    /// Numbers from 900 up are local and repeat across regions: 900 is also SUB_GP_UPDATE_NOTIFY
    /// and MDM_GF_Send_Cannon_Energy. A switch must not mix sub ids from different regions.
    /// </summary>
    public const ushort SUB_GR_USER_SEND_YULEI = 900;
    public const ushort SUB_GF_UNLOCK_CHANGE = 901;
    public const ushort SUB_GF_CANNON_SWITCH = 902;
    public const ushort MDM_C_BENEFIT_INFO = 903;
    public const ushort MDM_C_CHAT_INFO = 904;
    public const ushort SUB_GF_UPGRADE_FOR_COST = 905;
    public const ushort SUB_GR_USER_CHAIR_REQ = 906;

    public const ushort SUB_GR_SERVER_INFO = CMD_Game.SUB_GR_SERVER_INFO;
    public const ushort SUB_GR_COLUMN_INFO = CMD_Game.SUB_GR_COLUMN_INFO;
    public const ushort SUB_GR_CONFIG_FINISH = CMD_Game.SUB_GR_CONFIG_FINISH;
    public const ushort SUB_GR_ONLINE_REWARD_CONFIG = CMD_Game.SUB_GR_ONLINEREWARDCONFIG;
    public const ushort SUB_GR_SPECIAL_ACCOUNT = 907;

    public const ushort SUB_GR_TABLE_INFO = CMD_Game.SUB_GR_TABLE_INFO;
    public const ushort SUB_GR_TABLE_STATUS = CMD_Game.SUB_GR_TABLE_STATUS;

    public const ushort SUB_GR_MESSAGE = CMD_Game.SUB_GR_MESSAGE;

    public const ushort SUB_GF_INFO = GlobalFrame.SUB_GF_INFO;
    public const ushort SUB_GF_USER_READY = GlobalFrame.SUB_GF_USER_READY;
    public const ushort SUB_GF_OPTION = GlobalFrame.SUB_GF_OPTION;
    public const ushort SUB_GF_SCENE = GlobalFrame.SUB_GF_SCENE;
    public const ushort SUB_GF_USER_CHAT = GlobalFrame.SUB_GF_USER_CHAT;
    public const ushort SUB_GF_MESSAGE = GlobalFrame.SUB_GF_MESSAGE;

    #endregion

    #region Hall commands

    public const ushort MDM_GP_LOGON = CMD_Plaza.MDM_GP_LOGON;
    public const ushort MDM_GP_SERVER_LIST = CMD_Plaza.MDM_GP_SERVER_LIST;
    public const ushort MDM_GP_SYSTEM = CMD_Plaza.MDM_GP_SYSTEM;
    public const ushort MDM_GP_USER = CMD_Plaza.MDM_GP_USER;
    public const ushort MDM_GP_PROTECT_ACCOUNT = CMD_Plaza.MDM_GP_PROTECT_ACCOUNT;
    public const ushort MDM_GP_BANK = CMD_Plaza.MDM_GP_BANK;
    public const ushort MDM_GP_PROP = CMD_Plaza.MDM_GP_PROPS;
    public const ushort MDM_GP_FRIEND = CMD_Plaza.MDM_GP_FRIEND;
    public const ushort MDM_GP_MAIL = CMD_Plaza.MDM_GP_MAIL;
    public const ushort MDM_C_REDPACKET = CMD_Plaza.MDM_GP_REDPACKETS;

    //Logon
    public const ushort SUB_GP_LOGON_SUCCESS = CMD_Plaza.SUB_GP_LOGON_SUCCESS;
    public const ushort SUB_GP_LOGON_ERROR = CMD_Plaza.SUB_GP_LOGON_ERROR;
    public const ushort SUB_GP_LOGON_FINISH = CMD_Plaza.SUB_GP_LOGON_FINISH;
    public const ushort SUB_GP_SIGNIN_RESULT = CMD_Plaza.SUB_GP_PHONE_GET_QIANDAOCONFIG;
    public const ushort SUB_GP_PHONE_GET_QIANDAO = CMD_Plaza.SUB_GP_PHONE_GET_QIANDAO;
    public const ushort SUB_GP_VIP_PLUS = CMD_Plaza.SUB_GP_PHONE_GET_VIP_PLUS_CONFIG;
    public const ushort SUB_GP_START_VIP_PLUS = CMD_Plaza.SUB_GP_PHONE_GET_VIP_PLUS_CONFIG_START;
    public const ushort SUB_GP_GUNLOCK_CONFIG = CMD_Plaza.SUB_GP_PHONE_GET_GUNLOCK_CONFIG;
    public const ushort SUB_GP_GUNLOCK_RESULT = CMD_Plaza.SUB_GP_PHONE_GET_QUICK_UNLOCK;
    public const ushort SUB_GP_GET_FISH_PARAM_RESULT = CMD_Plaza.SUB_GP_FISH_PARAM_RESULT;
    public const ushort SUB_GP_GET_SEND_YULEI_RESULT = CMD_Plaza.SUB_GP_FISH_SEND_YULEI_RESULT;
    public const ushort SUB_GP_GET_DIAMOND_GOLD_LIST_RESULT = CMD_Plaza.SUB_GP_DIAMOND_GOLD_EXCHAGE_LIST_RESULT;
    public const ushort SUB_GP_GET_DIAMOND_GOLD_CS_RESULT = CMD_Plaza.SUB_GP_DIAMOND_GOLD_EXCHAGE_RESULT;
    public const ushort SUB_GP_GET_VIP2_EXPERIENCE_LIST_RESULT = CMD_Plaza.SUB_GP_VIP2_EXPERIENCE_LIST_RESULT;
    public const ushort SUB_GP_GET_VIP_MONTH_REWARD_CONFIG_RESULT = CMD_Plaza.SUB_GP_VIPMONTHREWARDCONFIG;
    public const ushort SUB_GP_GET_VIP_MONTH_REWARD_RESULT_RESULT = CMD_Plaza.SUB_GP_GETVIPMONTHREWARD_RESULT;
    public const ushort SUB_GP_GET_SHARE_REWARD_CONFIG_RESULT = CMD_Plaza.SUB_GP_SHAREREWARDCONFIG;
    public const ushort SUB_GP_GET_SHARE_REWARD_RESULT_RESULT = CMD_Plaza.SUB_GP_GETSHAREREWARD_RESULT;
    public const ushort SUB_GP_UPDATE_NOTIFY = 900;

    //Room list
    public const ushort SUB_GP_LIST_TYPE = CMD_Plaza.SUB_GP_LIST_TYPE;
    public const ushort SUB_GP_LIST_KIND = CMD_Plaza.SUB_GP_LIST_KIND;
    public const ushort SUB_GP_LIST_SERVER = CMD_Plaza.SUB_GP_LIST_SERVER;
    public const ushort SUB_GP_LIST_FINISH = CMD_Plaza.SUB_GP_LIST_FINISH;
    public const ushort SUB_GP_LIST_CONFIG = CMD_Plaza.SUB_GP_LIST_CONFIG;
    public const ushort SUB_GP_PHONE_ONLINE_COUNT_INFO = CMD_Plaza.SUB_GP_LIST_SERVER_COUNTUPDATE;
    public const ushort SUB_GP_LIST_UPDATE_KINDVER = CMD_Plaza.SUB_GP_LIST_UPDATE_KINDVER;
    public const ushort SUB_GP_LIST_NODE = 901;
    public const ushort SUB_GP_SERVER_FINISH = 902;

    //System
    public const ushort SUB_GP_VERSION = CMD_Plaza.SUB_GP_VERSION;
    public const ushort SUB_GP_SYSTEM_MESSAGE = CMD_Plaza.SUB_SP_SYSTEM_MSG;
    public const ushort SUB_GP_SKIN = 903;

    //User
    public const ushort SUB_GP_TOP_GET = CMD_Plaza.SUB_GP_TOP_GET;
    public const ushort SUB_GP_GET_VIP_REWARD_RESULT = CMD_Plaza.SUB_GP_GET_VIP_REWARD_RESULT;
    public const ushort SUB_GP_GET_FISH_LEVEL_RESULT = CMD_Plaza.SUB_GP_GET_FISHGAMELEVELLIST;
    public const ushort SUB_GP_ACT_EVERYDAY_LOGON_REWARD = CMD_Plaza.SUB_GP_GET_EVERYDAYLOGONREWARD;
    public const ushort SUB_GP_USER_UPLOAD_FACE_SUCCESS = 904;
    public const ushort SUB_GP_USER_UPLOAD_FACE_FAILURE = 905;
    public const ushort SUB_GP_UPDATE_FACEID_SUCCESS = 906;
    public const ushort SUB_GP_UPDATE_FACEID_FAILURE = 907;
    public const ushort SUB_GP_USER_PROP = 908;
    public const ushort SUB_GP_USER_INSURE_INFO = 909;
    public const ushort SUB_GP_USER_GROUP_INFO = 910;
    public const ushort SUB_GP_RELIEF_AWAKE = 911;
    public const ushort SUB_GP_QRCODE_REWARD = 912;
    public const ushort SUB_GP_BIND_INFO = 913;
    public const ushort SUB_GP_BIND_TIP = 914;
    public const ushort SUB_GP_GET_ALM_MESSAGE = 915;

    //Security questions
    public const ushort SUB_GP_PHONE_VERIFY_PASS = 916;
    public const ushort SUB_GP_PHONE_BIND_SUCCESS = 917;
    public const ushort SUB_GP_PHONE_BIND_FAILURE = 918;

    //Bank
    public const ushort SUB_GP_BANK_PHONE_STORAGE_RESUL = CMD_Plaza.SUB_GP_BANK_STORAGE_GET_RESULT;
    public const ushort SUB_GP_BANK_USERINFO_RESUL = 919;

    //Props
    public const ushort SUB_GP_PROP_INFO = CMD_Plaza.SUB_GP_PROPINFO;
    public const ushort SUB_GP_PROP_TYPE_ITEM = CMD_Plaza.SUB_GP_PROPTYPELIST;
    public const ushort SUB_GP_PROP_ITEM = CMD_Plaza.SUB_GP_PROPITEMLIST;
    public const ushort SUB_GP_PROP_ITEM_FINISH = CMD_Plaza.SUB_GP_PROPSENDEND;
    public const ushort SUB_GP_QUERY_BAG_OK = CMD_Plaza.SUB_GP_USERPROPINFO;
    public const ushort SUB_GP_GET_USER_PROP_ITEM = CMD_Plaza.SUB_GP_GETUSERPROPLIST;
    public const ushort SUB_GP_CLEAR_USER_PROP_ITEM = 920;
    /// <summary>
    /// The MDM_USER_PROP_* names hold CMD_Plaza sub ids (SUB_GP_USERPROP_*), not main ids.
    /// </summary>
    public const ushort MDM_USER_PROP_LARGESS_GET = CMD_Plaza.SUB_GP_USERPROP_LARGESS_GET;
    public const ushort MDM_USER_PROP_SALESSYS_GET = CMD_Plaza.SUB_GP_USERPROP_SALESYS_GET;
    public const ushort MDM_USER_PROP_USE_GET = CMD_Plaza.SUB_GP_USERPROP_USE_GET;
    public const ushort MDM_USER_PROP_COST_GET = CMD_Plaza.SUB_GP_USERPROP_COST_GET;
    public const ushort MDM_USER_PROP_BUYSYS_GET = CMD_Plaza.SUB_GP_USERPROP_BUYSYS_GET;
    public const ushort MDM_USER_PROP_BUYSYS_BYGOLD_GET = CMD_Plaza.SUB_GP_USERPROP_BUYSYS_BY_GOLD_GET;
    public const ushort MDM_USER_PROP_ADD_GET = CMD_Plaza.SUB_GP_USERPROP_ADD_GET;
    public const ushort MDM_USER_PROP_ERROR = CMD_Plaza.SUB_GP_PROP_ERROR;

    //Friends
    public const ushort MDM_FRIEND_LIST_GET = CMD_Plaza.SUB_GP_FRIEND_LIST;
    public const ushort MDM_FRIEND_ADD_GET = CMD_Plaza.SUB_GP_FRIEND_ADD;
    public const ushort MDM_FRIEND_DELETE_GET = CMD_Plaza.SUB_GP_FRIEND_DELETE;
    public const ushort MDM_FRIEND_LIKES_GET = CMD_Plaza.SUB_GP_FRIEND_LIKES;
    public const ushort MDM_FRIEND_MSG_GET = CMD_Plaza.SUB_GP_SEND_FRIEND_MSG;
    public const ushort MDM_FRIEND_SEARCH_GET = CMD_Plaza.SUB_GP_SEARCH_FRIEND;
    public const ushort MDM_FRIEND_RAND_OK = CMD_Plaza.SUB_GP_RAND_FRIEND;
    public const ushort MDM_FRIEND_PROVING_LIST_GET = CMD_Plaza.SUB_GP_FRIEND_PROVING_LIST;
    public const ushort MDM_FRIEND_PROVING_RESULT = CMD_Plaza.SUB_GP_FRIEND_PROVING;
    public const ushort MDM_FRIEND_PROVING_CONTENT = CMD_Plaza.SUB_GP_PROVING_CONTENT_LIST;
    public const ushort MDM_FRIEND_PROVING_IGNORE = CMD_Plaza.SUB_GP_FRIEND_PROVING_IGNORE;
    public const ushort MDM_ERRORMSG_RESULT = CMD_Plaza.SUB_GP_ERROR_MSG;

    //Mail
    public const ushort MDM_MAIL_LIST_GET = CMD_Plaza.SUB_GP_MAIL_LIST;
    public const ushort MDM_MAIL_SEND_RESULT = CMD_Plaza.SUB_GP_MAIL_SEND;
    public const ushort MDM_MAIL_READ_GET = CMD_Plaza.SUB_GP_MAIL_READ;
    public const ushort MDM_MAIL_GETPROP_GET = CMD_Plaza.SUB_GP_MAIL_GETPROP;
    public const ushort MDM_MAIL_DELETE_GET = CMD_Plaza.SUB_GP_MAIL_DELETE;
    public const ushort MDM_MAIL_DELETE_ALL_GET = CMD_Plaza.SUB_GP_MAIL_DELETE_ALL;
    public const ushort MDM_MAIL_RECEIVE_RESULT = CMD_Plaza.SUB_GP_MAIL_RECV;
    public const ushort MDM_MAIL_ERRORMSG_RESULT = CMD_Plaza.SUB_GP_MAIL_ERROR_MSG;

    //Red packets
    public const ushort MDM_REDPACKETS_LIST = CMD_Plaza.SUB_GP_REDPACKETS_LIST;
    public const ushort MDM_REDPACKETS_UNLOCK_RESULT = CMD_Plaza.SUB_GP_REDPACKETS_UNLOCK;
    public const ushort MDM_REDPACKETS_OPEN_RESULT = CMD_Plaza.SUB_GP_REDPACKETS_OPEN;
    public const ushort MDM_REDPACKETS_GET_RESULT = CMD_Plaza.SUB_GP_REDPACKETS_GET;
    public const ushort SUB_GP_PHONE_REDPACKETS_DIAMONDLOCK_RESULT = CMD_Plaza.SUB_GP_REDPACKETS_DIAMOND_UNLOCK;
    public const ushort MDM_REDPACKETS_LEVELCONFIG_RESULT = CMD_Plaza.SUB_GP_REDPACKETS_SHOWLEVEL_CONFIG;

    #endregion

    #region Game commands

    /// <summary>
    /// Game messages (main MDM_GF_GAME) by the names MsgGameDeal switches on.
    /// </summary>
    public static class SUBJECT_TO_CLIENT_MESSAGE
    {
        /// <summary>
        /// Despite the MDM_ prefix, each of these is a CMD_GameScene sub id.
        /// </summary>
        public const ushort MDM_GF_Scene = CMD_GameScene.SUB_S_CHANGE_SCENE;
        public const ushort MDM_GF_Buy_Bullet_Success = CMD_GameScene.SUB_S_BUY_BULLET_SUCCESS;
        public const ushort MDM_GF_Buy_Bullet_Failed = CMD_GameScene.SUB_S_BUY_BULLET_FAILED;
        public const ushort MDM_GF_System_Add_Success = CMD_GameScene.SUB_S_SYSTEM_ADD_SUCCESS;
        public const ushort MDM_GF_Fire_Failed = CMD_GameScene.SUB_S_FIRE_FAILED;
        public const ushort MDM_GF_Catch_Bird_Setle = CMD_GameScene.SUB_S_CATCH_BIRD;
        public const ushort MDM_GF_Change_Cannon = CMD_GameScene.SUB_S_CHANGE_CANNON;
        public const ushort MDM_GF_Send_Path_Bird = CMD_GameScene.SUB_S_SEND_PATH_BIRD;
        public const ushort MDM_GF_AutoFire = CMD_GameScene.SUB_S_AUTO_FIRE;
        public const ushort MDM_GF_Send_Bullet = CMD_GameScene.SUB_S_SEND_BULLET;
        public const ushort MDM_GF_TimeCheck = CMD_GameScene.SUB_S_TIME_CHECK;
        public const ushort MDM_GF_OrderTimeCheck = CMD_GameScene.SUB_S_ORDER_TIME_CHECK;
        public const ushort MDM_GF_Catch_Bird_Group = CMD_GameScene.SUB_S_CATCH_BIRD_GROUP;
        public const ushort MDM_GF_Change_Energy_Connon = CMD_GameScene.SUB_S_ENERGY_CONNON;
        public const ushort MDM_GF_Cannon_Level = CMD_GameScene.SUB_S_CANNON_LEVEL;
        public const ushort MDM_GF_Send_Huge_Dragon_Bird = CMD_GameScene.SUB_S_SEND_HUGE_DRAGON_BIRD;
        public const ushort MDM_GF_Freeze_Fish = CMD_GameScene.SUB_S_FREEZE_FISH;
        public const ushort MDM_GF_Locking_Fish = CMD_GameScene.SUB_S_LCOKING_BIRD;
        public const ushort MDM_GF_Multi_Fire = CMD_GameScene.SUB_S_MULTI_FIRE;
        public const ushort MDM_GF_Power_Bullet = CMD_GameScene.SUB_S_POWER_BULLET;
        public const ushort MDM_GF_Call_Boss = CMD_GameScene.SUB_S_CALL_BOSS;
        public const ushort MDM_GF_Item_FAILED = CMD_GameScene.SUB_S_ITEM_FAILED;
        public const ushort MDM_GF_Send_Mission = CMD_GameScene.SUB_S_SEND_MISSION;
        public const ushort MDM_GF_Compulete_Mission = CMD_GameScene.SUB_S_COMPULETE_MISSION;
        public const ushort MDM_GF_Unlock_Cannon = CMD_GameScene.SUB_S_UNLOCK_CANNON;
        public const ushort MDM_GF_LEVEL_UP_SCORE = CMD_GameScene.SUB_S_LEVEL_UP_SCORE;
        public const ushort MDM_GF_Send_Group_Bullet = CMD_GameScene.SUB_S_SEND_GROUP_BULLET;
        public const ushort MDM_GF_Drop_Diamond_Item = CMD_GameScene.SUB_S_DROP_DIAMOND_ITEM;
        public const ushort MDM_GF_Send_Path_Mix_Group_Bird = CMD_GameScene.SUB_S_SEND_PATH_MIX_GROUP_BIRD;
        public const ushort MDM_GF_Relief_Gold = CMD_GameScene.SUB_S_RELIEF_GOLD;
        public const ushort MDM_GF_Add_Relief_Gold = CMD_GameScene.SUB_S_ADD_RELIEF_GOLD;
        public const ushort MDM_GF_YuLei_Failed = CMD_GameScene.SUB_S_YULEI_FAILED;
        public const ushort MDM_GF_Use_Yu_Lei = CMD_GameScene.SUB_S_USE_YULEI;
        public const ushort MDM_GF_Drop_YuLei = CMD_GameScene.SUB_S_DROP_YULEI;
        public const ushort MDM_GF_Use_Yu_Lei_Result = CMD_GameScene.SUB_S_USE_YULEI_RESULT;
        public const ushort MDM_GF_Scene_Coming = CMD_GameScene.SUB_S_SCENE_COMING;
        public const ushort MDM_GF_Use_Hao_Jiao = CMD_GameScene.SUB_S_USE_HAOJIAO;
        public const ushort MDM_GF_YuLei_Succes = CMD_GameScene.SUB_S_YULEI_SUCCES;
        public const ushort MDM_GF_StatusFree_Freeze_Bird = CMD_GameScene.SUB_S_STATUSFREE_FREEZE_BIRD;
        public const ushort MDM_GF_Canncle_Pochan = CMD_GameScene.SUB_S_CANNCLE_POCHAN;
        public const ushort MDM_GF_Hao_Jiao_FAILED = CMD_GameScene.SUB_S_HAOJIAO_FAILED;
        public const ushort MDM_GF_Fast = CMD_GameScene.SUB_S_FAST;
        public const ushort MDM_GF_SIT_DOWN = CMD_GameScene.SUB_S_SIT_DOWN;
        public const ushort MDM_GF_Vip_Plus = CMD_GameScene.SUB_S_CHANGE_VIP_PLUS;
        public const ushort MDM_GF_Need_Change_Room = CMD_GameScene.SUB_S_CHANGE_ROOM;
        public const ushort MDM_GF_Drop_Red_Star = CMD_GameScene.SUB_S_DROP_RED_STAR;
        public const ushort MDM_GF_Small_Game = CMD_GameScene.SUB_S_SMALL_GAME;
        public const ushort MDM_GF_Small_Game_Open_Result = CMD_GameScene.SUB_S_SMALL_GAME_OPEN_RESULT;
        public const ushort MDM_GF_Mora_Start = CMD_GameScene.SUB_S_MORA_START;
        public const ushort MDM_GF_Mora_Inning = CMD_GameScene.SUB_S_MORA_INNING;
        public const ushort MDM_GF_Mora_Inning_Result = CMD_GameScene.SUB_S_MORA_INNING_RESULT;
        public const ushort MDM_GF_Mora_End = CMD_GameScene.SUB_S_MORA_END;
        public const ushort MDM_GF_ShareRewardResult = CMD_GameScene.SUB_S_GETSHAREREWARD_RESULT;
        public const ushort MDM_GF_Chat = CMD_GameScene.SUB_S_CHAT;
        public const ushort MDM_GF_CREATE_GROUP_BIRD = CMD_GameScene.SUB_S_SEND_COMBINE_BIRD_GROUP;
        /// <summary>
        /// From 900 on, the numbers are defined only in this file.
        /// </summary>
        public const ushort MDM_GF_Send_Cannon_Energy = 900;
        public const ushort MDM_GF_Set_Auto_Fire = 901;
        public const ushort MDM_GF_Use_Prop_AUTOFIRE = 902;
        public const ushort MDM_GF_Invite = 903;
        public const ushort MDM_GF_Buy_Cannon_Level = 904;
        public const ushort MDM_GF_Update_Cannon = 905;
        public const ushort MDM_GF_ShareReward = 906;
        public const ushort MDM_GF_Chain_Shoot_Bird_Group = 907;
        public const ushort MDM_GF_Base_Bird = 908;
        public const ushort MDM_GF_Spring_Bird = 909;
        public const ushort MDM_GF_Power_Bullet_Bird_On = 910;
        public const ushort MDM_GF_Power_Bullet_Bird_Off = 911;
        public const ushort MDM_GF_LockTime = 912;
        public const ushort MDM_GF_CLEAR_SCREEN = 913;
    }

    public static class EScene
    {
        public const int EScene_Hall = GameScene.c_iSceneHallID;
        public const int EScene_Game = GameScene.c_iSceneGameID;
    }

    public static class EStatus
    {
        public const byte EStatus_Free = CMD_GameScene.GS_FREE;
        public const byte EStatus_Play = CMD_GameScene.GS_PLAYING;
    }

    #endregion

    #region Enums

    //Prop ids: 0 gold, 1 diamonds, 2 red packet money
    public enum enUserProp
    {
        /// <summary>
        /// The order is the prop id: Gold is 0, Diamond 1 and RedPackage 2. PROP_INGOT and
        /// PROP_DIAMOND depend on it.
        /// </summary>
        Gold,
        Diamond,
        RedPackage,
    }

    public enum enPropStatus
    {
        uNormal = 1,
    }

    public enum PROPSTATUS
    {
    }

    public enum enPropPos
    {
        uService,
    }

    //Mail read/get flag bits: 0 unread, not got; 1 read, not got; 2 unread, got; 3 read, got
    public enum emMailFlag
    {
        /// <summary>
        /// Test each bit with &amp;. Flag 3 is IS_READ | IS_GETPROP, so comparing with == misses
        /// combined states.
        /// </summary>
        IS_READ = 1,
        IS_GETPROP = 2,
    }

    public enum enRedPacketsType
    {
        enRP_Type_Normal,
        enRP_Type_Free,
        enRP_Type_Boss,
        enRP_Type_Gold,
    }

    public enum EnRedPacketsStatus
    {
        eRed_Can_Unlock,
        eRed_Unlocking,
        eRed_Is_CanOpen,
        eRed_Empty,
    }

    public enum enRedPacketsStatus
    {
        /// <summary>
        /// Takes the value of eRed_Unlocking, which is 1. The two enums stay in step only while
        /// EnRedPacketsStatus keeps its order.
        /// </summary>
        enRP_Status_Unlock = (int)EnRedPacketsStatus.eRed_Unlocking,
    }

    #endregion

    #region Global arrays

    /// <summary>
    /// Byte map of the socket cipher; g_RecvByteMap is its inverse.
    /// </summary>
    public static readonly byte[] g_SendByteMap = MakeSendByteMap();
    /// <summary>
    /// Static initializers run in text order, so g_SendByteMap must stay above this line. Otherwise
    /// the argument would still be null here.
    /// </summary>
    public static readonly byte[] g_RecvByteMap = MakeRecvByteMap(g_SendByteMap);

    /// <summary>
    /// One bit per online reward slot (17 slots, 0x1FFFF for all).
    /// </summary>
    public static readonly uint[] g_dwOnlineRewardType = MakeBits<uint>(17, 0);

    /// <summary>
    /// One-time VIP reward bit per VIP level; level 0 has none.
    /// </summary>
    public static readonly int[] g_dwVipOneTimeReward = MakeBits<int>(CMD_Plaza.MAX_VIP2_EXPERIENCE_CMD, 1);

    private static byte[] MakeSendByteMap()
    {
        // A fixed permutation: i -> (i * 167 + 13) mod 256, 167 being odd.
        byte[] map = new byte[256];
        for (int i = 0; i < 256; i++)
        {
            // The byte cast keeps the low 8 bits, which is the mod 256. For example 0 -> 13, 1 ->
            // 180, and 2 -> 347 mod 256 = 91.
            map[i] = (byte)(i * 167 + 13);
        }
        return map;
    }

    private static byte[] MakeRecvByteMap(byte[] sendMap)
    {
        byte[] map = new byte[256];
        for (int i = 0; i < 256; i++)
        {
            // Every byte appears once in sendMap, so each slot is written exactly once. map[180] =
            // 1 undoes 1 -> 180.
            map[sendMap[i]] = (byte)i;
        }
        return map;
    }

    /// <summary>
    /// Returns nCount entries, and the entries below nFirstBit stay default(T), which is 0.
    /// </summary>
    private static T[] MakeBits<T>(int nCount, int nFirstBit)
    {
        T[] bits = new T[nCount];
        for (int i = nFirstBit; i < nCount; i++)
        {
            // C# masks a uint shift count to 5 bits, so beyond 32 entries the bits repeat. With T
            // as int, 1u << 31 is above int.MaxValue, and ChangeType throws OverflowException.
            bits[i] = (T)Convert.ChangeType(1u << (i - nFirstBit), typeof(T));
        }
        return bits;
    }

    #endregion

    #region User

    /// <summary>
    /// A room user as the client keeps it (not sent on the wire).
    /// </summary>
    public struct TagUserData
    {
        public uint dwUserID;
        public uint dwGameID;
        public uint dwGroupID;
        public uint dwUserRight;
        public ushort wFaceID;
        public uint dwCustomFaceVer;
        public byte cbGender;
        public byte cbMemberOrder;
        public byte cbMasterOrder;
        public ushort wTableID;
        public ushort wChairID;
        public ushort wTeamID;
        public byte cbUserStatus;
        public byte cbUserStatusEx;
        public ushort wSortID;
        public long lScore;
        public long lGameGold;
        public long lInsureScore;
        public long lDiamond;
        public int lWinCount;
        public int lLostCount;
        public int lDrawCount;
        public int lFleeCount;
        public int lExperience;
        public int lLoveliness;
        public int lGoldEgg;
        public int lMatchProve;
        public uint dwLevelScore;
        public int nMissionID;
        public int lGameLevel;
        public int lGunLockLevel;
        public int nVipMonth;
        public int nVipOrder;
        public double dVipEndTime;
        public long lLevelUpValue;
        public int lGetReliefGoldTimes;
        public int lMaxGetReliefGoldTimes;
        public int nVip2;
        public long nVip2Experience;
        public byte[] szNickName;
        public byte[] szUnderWrite;
        public byte[] szGroupName;
    }

    public struct tagUserStatus
    {
        public ushort wTableID;
        public ushort wChairID;
        public ushort wTeamID;
        public byte cbUserStatus;
        public byte cbUserStatusEx;
    }

    /// <summary>
    /// Score part of CMD_GR_UserScore (at most 104 bytes).
    /// </summary>
    public struct tagUserScore
    {
        public long lScore;
        public long lGameGold;
        public long lInsureScore;
        public int lGoldEgg;
        public int lMatchProve;
        public uint dwLevelScore;
        public int lWinCount;
        public int lLostCount;
        public int lDrawCount;
        public int lFleeCount;
        public int lExperience;
        public ushort wSortID;
    }

    public struct tagUserScoreInfo
    {
        public long lScore;
        public long lGameGold;
        public long lInsureScore;
        public long nDiamond;
        public int lWinCount;
        public int lLostCount;
        public int lDrawCount;
        public int lFleeCount;
        public int lExperience;
    }

    /// <summary>
    /// Head of the user-enter message; the descriptors (nickname ...) follow it.
    /// </summary>
    public struct TagUserInfoHead
    {
        public uint dwUserID;
        public uint dwGameID;
        public uint dwGroupID;
        public uint dwUserRight;
        public uint dwCustomFaceVer;
        public ushort wFaceID;
        public byte cbGender;
        public byte cbMemberOrder;
        public byte cbMasterOrder;
        public byte cbUserStatus;
        public ushort wTableID;
        public ushort wChairID;
        /// <summary>
        /// The nested struct's fields sit inline at this point in the marshalled layout.
        /// </summary>
        public tagUserScoreInfo UserScoreInfo;
        public int nMissionID;
        public int lGameLevel;
        public int lGunLockLevel;
        public int lVipMonth;
        public int lVipOrder;
        public double dVipEndTime;
        public long lLevelUpValue;
        public int lGetReliefGoldTimes;
        public int lMaxGetReliefGoldTimes;
        public int nVip2;
        public long nVip2Experience;
    }

    #endregion

    #region Room list

    public struct TagGameType
    {
        public ushort wTypeID;
    }

    public struct TagGameKind
    {
        public ushort wKindID;
        public uint dwMaxVersion;
    }

    public struct TagGameServer
    {
        public ushort wSortID;
        public ushort wKindID;
        public ushort wServerID;
        public ushort wServerPort;
        public ushort wMaxConnect;
        //server address by SIM operator: 0 default, 1, 2 (high byte = last part, 127.0.0.1 = 0x0100007F)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] dwServerAddr;
        public uint dwOnLineCount;
        public uint dwMatchJoinCount;
        public uint dwAttributeEx;
        public int lMatchDraw;
        public int lMatchDraw2;
        public int lMatchDraw3;
        public int lLessScore;
        public int lMaxScore;
        /// <summary>
        /// Marshalled as a fixed 32-byte block.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szServerName;
    }

    public struct TagGameServiceOptionEx
    {
    }

    public struct tagOnlineRewardInfo
    {
        public uint dwPropID;
        public uint dwCount;
        public uint dwOnlineTime;               //seconds
        public ushort wType;                    //0 time online, 1 time of day
    }

    #endregion

    #region Props

    public struct tagPropInfo
    {
        public uint dwPropVersion;              //prop config version
    }

    public struct tagPropType
    {
        public uint dwTypeID;
    }

    /// <summary>
    /// The five text blocks take 32 + 16 + 256 + 32 + 32 = 368 bytes after the numeric fields.
    /// </summary>
    public struct tagPropItem
    {
        public uint dwSortID;
        public uint dwPropID;
        public byte cbCanBuySys;
        public byte cbCanBuySysByGold;
        public byte cbCanSaleSys;
        public byte cbCanLargess;
        public byte cbVIPUse;
        public byte cbCanOverDate;
        public int nVIPLevel;
        public int nBuySysDiamond;
        public int nBuySysByGold;
        public int nBuySysCountMin;
        public int nSaleSysMoney;
        public int nOverTimes;
        public int nDefaultPara;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] szUnitName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] szDescribe;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szOverDate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szDefaultPara;
    }

    public struct tagUserPropItem
    {
        public uint dwPropID;
        public uint dwPropCount;
        public uint dwPropStatus;
        public uint dwPropPos;
        /// <summary>
        /// With default sequential marshalling nOverTimes is aligned to 4, so 3 padding bytes
        /// follow cbCanOverDate (offsets 16 and 20).
        /// </summary>
        public byte cbCanOverDate;
        public int nOverTimes;
        public int nDefaultPara;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szOverDate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szDefaultPara;
    }

    public struct tagPropItemInfo
    {
        public uint dwPropID;
        public uint dwCount;
    }

    public struct tagPropBuySys
    {
        public uint dwPropID;
        public uint dwBuyCount;
        public uint dwPropStatus;
        /// <summary>
        /// With default sequential marshalling the long is aligned to 8, so it starts at offset 16
        /// after 4 padding bytes, not at 12.
        /// </summary>
        public long nCostDiamond;
    }

    public struct tagPropBuySysGet
    {
        public uint dwBuyCount;
        public tagUserPropItem UserPropItem;
    }

    public struct tagUserPropAddGet
    {
        public uint dwAddCount;
        public tagUserPropItem UserPropItem;
    }

    public struct tagUserPropCost
    {
    }

    public struct tagLockInfo
    {
        public int lLockLevel;
        public int lGunValue;
        public int lLockCost;
        public int lLockAward;
    }

    public struct tagReliefGoldInfo
    {
    }

    public struct tagVIPDescribeInfo
    {
        public uint nVipLevel;
        public uint nVipPlus;
        public uint nAwardOneTimeGold;
        public uint nAwardOneTimeDiamond;
        /// <summary>
        /// szTeQuanDescribe holds ten 128-byte blocks (1280 bytes). Block k starts at byte 128 * k,
        /// so the third starts at 256.
        /// </summary>
        public uint nTeQuanCount;
        //128 bytes each
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128 * 10)]
        public byte[] szTeQuanDescribe;
        /// <summary>
        /// Five 128-byte blocks, 640 bytes in all, laid out the same way.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128 * 5)]
        public byte[] szSendYuLeiDescribe;
    }

    #endregion

    #region Friends, mail, red packets

    public struct tagFriendInfo
    {
        public uint dwUserID;
        public uint dwGameID;
        public ushort wFaceID;
        public ushort wVipLevel;
        public uint dwSendCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szNickname;
    }

    public struct tagProvingInfo
    {
        public uint dwUserID;
        public uint dwAddUserID;
        public uint dwGameID;
        public ushort wFaceID;
        public ushort wVipLevel;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szNickname;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
        public byte[] szProvingString;
    }

    public struct tagMailInfo
    {
        public uint dwID;
        public ushort wType;
        public ushort wItemCount;
        public ushort wReadGetFlag;
        public long iSendTime;
        /// <summary>
        /// Fixed at four slots of two uints each, 32 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public tagPropItemInfo[] PropItem;
        //title 21 bytes, text 256 bytes
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 277)]
        public byte[] szMailTitleContant;
    }

    public struct tagRedPacketsInfo
    {
        public uint dwID;
        public ushort wType;
        public ushort wStatus;
        public ushort wSlotID;
        public ushort wRedLevel;
        public uint dwStartUnLockTime;
        public uint dwUnLockTime;
    }

    public struct tagRedPacketsConfig
    {
    }

    public struct tagRedPacketsRewardConfig
    {
    }

    public struct tagRedPacketsShowLevelItem
    {
        public ushort wType;
        public ushort wShowUnLockLevel;
    }

    public struct tagRedPacketsShowLevelConfig
    {
        /// <summary>
        /// Three items of two ushorts each, 12 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public tagRedPacketsShowLevelItem[] LevelConfig;
    }

    #endregion

    public struct CMD_GF_UserChat
    {
        /// <summary>
        /// szChatMessage is a fixed 512-byte block, so a chat text longer than 512 bytes does not
        /// fit.
        /// </summary>
        public ushort wChatLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] szChatMessage;
    }
}
