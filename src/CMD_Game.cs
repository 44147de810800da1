/*
 * Declares numeric codes and nested fixed-layout structs whose byte images, as written or read by
 * the Marshal class, define a binary message format. Nothing here runs; the code is all values and
 * types. Struct shape comes from one of two sources. Most structs use default sequential layout,
 * where fields are aligned to their own size, and MarshalAs ByValArray fields are inlined at a
 * fixed length. The others use explicit FieldOffset values with a fixed Size. Text appears only as
 * fixed-length byte arrays, so converting to or from strings is left to the code that fills or
 * reads them.
 */
using System.Runtime.InteropServices;

/// <summary>
/// There are no methods or state to keep in order, so a change to a value, a field type or a
/// field's position changes the marshalled layout directly.
/// </summary>
public class CMD_Game
{
	/// <summary>
	/// Values repeat across groups. For example, 1 is used by MDM_GR_LOGON, SUB_GR_LOGON_ACCOUNTS
	/// and SUB_GR_USER_SIT_REQ, and 100 by several SUB_ constants. A value is therefore only
	/// distinct together with the group it is read under.
	/// </summary>
	public const ushort MDM_GR_LOGON = 1;
	public const ushort SUB_GR_LOGON_ACCOUNTS = 1;
	public const ushort SUB_GR_LOGON_USERID = 2;
	public const ushort SUB_GR_LOGON_LEAVE = 3;
	public const ushort SUB_GR_LOGON_SUCCESS = 100;
	public const ushort SUB_GR_LOGON_ERROR = 101;
	public const ushort SUB_GR_LOGON_FINISH = 102;
	public const ushort MDM_GR_GAMETASK = 6;
	public const ushort SUB_GR_GAMETASK_INFO = 200;
	public const ushort MDM_GR_USER = 2;
	public const ushort SUB_GR_USER_SIT_REQ = 1;
	public const ushort SUB_GR_USER_LOOKON_REQ = 2;
	public const ushort SUB_GR_USER_STANDUP_REQ = 3;
	public const ushort SUB_GR_USER_LEFT_GAME_REQ = 4;
	public const ushort SUB_GR_MATCH_USER_SIT_REQ = 5;
	public const ushort SUB_GR_MATCH_USER_REDAY = 6;
	public const ushort SUB_GR_MATCH_CURRENT_TIME = 7;
	public const ushort SUB_GR_USER_COME = 100;
	public const ushort SUB_GR_USER_STATUS = 101;
	public const ushort SUB_GR_USER_SCORE = 102;
	public const ushort SUB_GR_SIT_FAILED = 103;
	public const ushort SUB_GR_USER_RIGHT = 104;
	public const ushort SUB_GR_MEMBER_ORDER = 105;
	public const ushort SUB_GR_NO_SIGN = 106;
	public const ushort SUB_GR_USER_SIGN = 107;
	public const ushort SUB_GR_USER_ALEXA = 108;
	public const ushort SUB_GR_USER_CHANGE_TABLE = 109;
	public const ushort SUB_GR_USER_TASK_DESCRIBE = 110;
	public const ushort SUB_GR_PROMOTION_RESULT = 111;
	public const ushort SUB_GR_WAIT_PROMOTION = 112;
	public const ushort SUB_GR_UESR_EXIT_MATCH = 113;
	public const ushort SUB_GR_UPDATA_MATCH_COUNT = 114;
	public const ushort SUB_GR_START_MATCH_TIME = 115;
	public const ushort SUB_GR_UPDATE_USER_INFO = 116;
	public const ushort SUB_GR_ONLINEREWARDGLODTIME_RESULT = 130;
	public const ushort SUB_GR_GET_ONLINEREWARD = 131;
	public const ushort SUB_GR_GET_ONLINEREWARD_RESULT = 132;
	public const ushort SUB_GR_USER_CHAT = 200;
	public const ushort SUB_GR_USER_WISPER = 201;
	public const ushort SUB_GR_USER_RULE = 202;
	public const ushort SUB_GR_USER_BUGLE_MESSAGE = 203;
	public const ushort SUB_GR_USER_SMALL_MESSAGE = 204;
	public const ushort SUB_GR_CONFIG_SUC = 205;
	public const ushort SUB_GR_USER_INVITE = 300;
	public const ushort SUB_GR_USER_INVITE_REQ = 301;
	public const ushort SUB_GR_USER_WAIT_MARKING = 302;
	public const ushort SUB_GR_USER_SIT_MARKING = 303;
	public const ushort MDM_GR_INFO = 3;
	public const ushort SUB_GR_SERVER_INFO = 100;
	public const ushort SUB_GR_ORDER_INFO = 101;
	public const ushort SUB_GR_MEMBER_INFO = 102;
	public const ushort SUB_GR_COLUMN_INFO = 103;
	public const ushort SUB_GR_CONFIG_FINISH = 104;
	public const ushort SUB_GR_MATCH_INFO = 105;
	public const ushort SUB_GR_SERVER_INFO_EX = 106;
	public const ushort SUB_GR_GAME_LEVEL = 107;
	public const ushort SUB_GR_ONLINEREWARDCONFIG = 108;
	public const ushort MDM_GR_STATUS = 4;
	public const ushort SUB_GR_TABLE_INFO = 100;
	public const ushort SUB_GR_TABLE_STATUS = 101;
	/// <summary>
	/// These are numbered 1 to 7 in sequence rather than as powers of two, so each is a single
	/// choice, not a flag to combine.
	/// </summary>
	public const ushort OSF_ROOM_CHAT = 1;
	public const ushort OSF_GAME_CHAT = 2;
	public const ushort OSF_ROOM_WISPER = 3;
	public const ushort OSF_ENTER_GAME = 4;
	public const ushort OSF_ENTER_ROOM = 5;
	public const ushort OSF_SHALL_CLOSE = 6;
	public const ushort OSF_LOOK_GAME = 7;
	public const ushort MDM_GR_SYSTEM = 10;
	public const ushort SUB_GR_MESSAGE = 100;
	/// <summary>
	/// Every SMT_ value is a distinct power of two, so they can be OR-ed into one ushort and tested
	/// with &amp;. For example, SMT_INFO | SMT_EJECT is 3, and SMT_SIGN_MATCH at 32768 is the top
	/// bit of the 16-bit range.
	/// </summary>
	public const ushort SMT_INFO = 1;
	public const ushort SMT_EJECT = 2;
	public const ushort SMT_GLOBAL = 4;
	public const ushort SMT_CLOSE_ROOM = 4096;
	public const ushort SMT_CLOSE_PLAZA = 8192;
	public const ushort SMT_INTERMIT_LINE = 16384;
	public const ushort SMT_SIGN_MATCH = 32768;
	public const ushort SMT_SIGN_MATCH_TIME = 8;
	public const ushort SMT_USER_RIGHT_EFFICACY = 16;
	public const ushort MDM_GR_SERVER_INFO = 11;
	public const ushort SUB_GR_ONLINE_COUNT_INFO = 100;
	public const ushort MDM_GR_BANK_INFO = 44;
	public const ushort MDM_GR_BANK_MESSAGE = 101;
	public const ushort MDM_GR_BANK_SPREADER = 102;
	public const ushort MDM_GR_BANK_STORAGERESULT = 103;
	public const ushort MDM_GR_BANK_CHANGEERESULT = 104;
	public const ushort MDM_GR_BANK_AMENDPASSWORDRESULT = 105;
	public const ushort MDM_GR_MATCH_INFO = 300;
	public const ushort SUB_GR_MATCH_APPLY = 1;
	public const ushort SUB_GR_MATCH_PRIZE_INFO = 2;
	public const ushort SUB_GR_UPDATE_MATCH_SORT = 3;
	public const ushort SUB_GR_UPDATE_MATCH_TIME = 4;
	public const ushort SUB_GR_MATCH_CLIENT_START = 5;
	public const ushort SUB_GR_MATCH_SET_REQ = 6;
	public const ushort SUB_GR_MATCH_CLIENT_SUCCESS = 7;
	public const ushort SUB_GR_MATCH_GAME_END = 8;
	public const ushort SUB_GR_MATCH_RE_CHA = 9;
	public const ushort SUB_GR_UPDATE_USER_SORT = 10;
	public const ushort SUB_GR_MATCH_PRIZE_INFO_FINISH = 11;
	public const ushort SUB_GR_SERVERONLINECOUNT = 12;
	public const ushort SUB_GR_MATCH_RE_ENTER_ROOM = 13;
	public const ushort SUB_GR_MATCH_TOP10 = 14;
	/// <summary>
	/// Unlike the entries above, these are instance fields, not const. Reading them needs a
	/// CMD_Game instance, they can be reassigned at runtime, and they cannot be used as switch case
	/// labels.
	/// </summary>
	public ushort MDM_GR_MANAGER = 5;
	public ushort SUB_GR_SEND_WARNING = 1;
	public ushort SUB_GR_SEND_MESSAGE = 2;
	public ushort SUB_GR_LOOK_USER_IP = 3;
	public ushort SUB_GR_KILL_USER = 4;
	public ushort SUB_GR_LIMIT_ACCOUNS = 5;
	public ushort SUB_GR_SET_USER_RIGHT = 6;
	public ushort SUB_GR_OPTION_SERVER = 7;
	public ushort SUB_GR_SEND_ALLSERVER_MESSAGE = 8;
	public ushort SUB_GR_ALLUSER_STANDUP = 9;
	public ushort SUB_GR_RESTARTANDROID = 10;
	public ushort SUB_GR_LOOK_USER_WINLOST = 11;
	public ushort SUB_GR_LOOK_SYS_WINLOST = 12;
	public ushort SUB_GR_SET_SYS_WINLOSTSCOCE = 13;
	public ushort SUB_GR_CLEARE_SYS_WINLOSTSCOCE = 14;
	public ushort MDM_GR_PROPS = 20;
	public ushort SUB_GR_USERPROP_UPDATE = 2001;

	/// <summary>
	/// Without a StructLayout attribute, a struct gets sequential layout with 8-byte packing, and a
	/// ByValArray field marshals inline as exactly SizeConst elements, so its array should be
	/// allocated to that length first. Here lCode follows 128 bytes of text at offset 128, for 132
	/// bytes in total.
	/// </summary>
	public struct CMD_GR_AmendPassWordResult
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=128)]
		public byte[] szDescribe;
		public int lCode;
	}

	/// <summary>
	/// Three 32-byte names, two ushorts and a 1024-byte message give 1124 bytes with no padding.
	/// </summary>
	public struct CMD_GR_BugleMessage
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
		public byte[] szNickname;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
		public byte[] szRecNickname1;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
		public byte[] szRecNickname2;
		public ushort wType;
		public ushort wChatLength;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1024)]
		public byte[] szChatMessage;
	}

	/// <summary>
	/// The two longs sit at 0 and 8, dwToUserID at 16, wChairID at 20 and bCheck at 22. The size
	/// rounds up to 24 so that arrays of this struct keep the longs 8-byte aligned.
	/// </summary>
	public struct CMD_GR_ChangeGold
	{
		public long iChangeGold;
		public long iRevenueScore;
		public uint dwToUserID;
		public ushort wChairID;
		public byte bCheck;
	}

	public struct CMD_GR_ChangeInfo
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=128)]
		public byte[] szDescribe;
		public int lCode;
		public uint dwOutCount;
		public uint dwInCount;
		/// <summary>
		/// dwSwapScore needs 8-byte alignment, so after dwInCount ends at 140 it moves to 144. The
		/// private pad after it is only part of the layout and pushes the following arrays further
		/// in.
		/// </summary>
		public long dwSwapScore;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=312)]
		private byte[] dwSwapScorePad;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1280)]
		public byte[] szSourcNikeName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1280)]
		public byte[] szTargetNikeName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=800)]
		public byte[] szDateTime;
	}

	public struct CMD_GR_ChangeResult
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=128)]
		public byte[] szDescribe;
		public int lCode;
	}

	public struct CMD_GR_Change_GoldRedPackets_PrizeInfo
	{
		public uint dwUserID;
		public ushort wType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
		public byte[] szPropRewardList;
	}

	/// <summary>
	/// Each tagColumnItem marshals as 20 bytes: two ushorts plus a 16-byte name. The array is
	/// therefore always 32 × 20 = 640 bytes after the 2-byte wColumnCount, whatever count is
	/// stored, for 642 bytes in total.
	/// </summary>
	public struct CMD_GR_ColumnInfo
	{
		public ushort wColumnCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
		public CMD_Game.tagColumnItem[] ColumnItem;
	}

	public struct CMD_GR_ConfigSuc
	{
		public uint dwUserID;
	}

	public struct CMD_GR_GET_ONLINEREWARD
	{
		public uint uOnlineRewardType;
	}

	public struct CMD_GR_GameTaskStr
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=256)]
		public byte[] szPlayCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=256)]
		public byte[] szWinCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
		public byte[] szFightFinishState;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
		public byte[] szWinFinishState;
	}

	public struct CMD_GR_GetOneLineReward
	{
		public uint dwSubFlag;
		public uint dwVIPplus;
	}

	public struct CMD_GR_KillUser
	{
		public uint dwTargetUserID;
	}

	public struct CMD_GR_LimitAccounts
	{
		public uint dwTargetUserID;
	}

	/// <summary>
	/// This struct is private, so only code inside CMD_Game can use it.
	/// </summary>
	private struct CMD_GR_LogonByAccounts
	{
		public uint dwPlazaVersion;
		public uint dwProcessVersion;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
		public byte[] szAccounts;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public byte[] szPassWord;
	}

	/// <summary>
	/// bAndroid takes one byte, then three padding bytes put dwPlazaVersion at offset 4. The two
	/// 33-byte arrays start at 24 and 57, and the total rounds from 90 up to 92.
	/// </summary>
	public struct CMD_GR_LogonByUserID
	{
		public byte bAndroid;
		public uint dwPlazaVersion;
		public uint dwProcessVersion;
		public uint uChannelID;
		public uint uSiteID;
		public uint dwUserID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public byte[] szPassWord;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public byte[] szValidate;
	}

	/// <summary>
	/// The int and the two ushorts take 8 bytes, so szErrorDescribe starts at 8 and the struct is
	/// 136 bytes.
	/// </summary>
	public struct CMD_GR_LogonError
	{
		public int lErrorCode;
		public ushort wLockedKindID;
		public ushort wLockedServerID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=128)]
		public byte[] szErrorDescribe;
	}

	/// <summary>
	/// wOnLineRewardGlodTime at offset 4 is followed by two padding bytes, so lGetReliefGoldTimes
	/// begins at 8 and the struct is 24 bytes.
	/// </summary>
	public struct CMD_GR_LogonSuccess
	{
		public uint dwUserID;
		public ushort wOnLineRewardGlodTime;
		public int lGetReliefGoldTimes;
		public int lMaxGetReliefGoldTimes;
		public uint dwOnlineRewardFlag;
		public uint dwToDayOnlineTime;
	}

	public struct CMD_GR_LookUserIP
	{
		public uint dwTargetUserID;
	}

	public struct CMD_GR_MatchApply
	{
		public uint dwUserID;
		public ushort wTeamID;
		public ushort wType;
	}

	/// <summary>
	/// The explicit offsets reproduce natural alignment. Bytes 4 to 7 stay unused so
	/// lMatchStartTime lands on 8, and Size 24 leaves four trailing bytes after dwUserID at 16. To
	/// move a field, change its FieldOffset; its position in the source does not matter.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack=8, Size=24)]
	public struct CMD_GR_MatchClientStart
	{
		[FieldOffset(0)]
		public ushort wKindID;
		[FieldOffset(2)]
		public ushort wServerID;
		[FieldOffset(8)]
		public long lMatchStartTime;
		[FieldOffset(0x10)]
		public uint dwUserID;
	}

	/// <summary>
	/// wPlayerLimit at 8 is followed by two padding bytes, which put dwStartConditions at 12 in a
	/// 16-byte struct.
	/// </summary>
	public struct CMD_GR_MatchInfo
	{
		public int lMatchGold;
		public int lMatchProve;
		public ushort wPlayerLimit;
		public uint dwStartConditions;
	}

	public struct CMD_GR_MatchReEnterRoom
	{
		public uint dwUserID;
		public uint dwServerIP;
		public ushort wServerPort;
	}

	/// <summary>
	/// The offsets run through 48 bytes: ushort counters from 4 to 15, lMaxScore at 16, single
	/// bytes at 20 and 21, nGameTime at 24, lBestScore at 32 and nRestCount at 40.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack=8, Size=48)]
	public struct CMD_GR_MatchSort
	{
		[FieldOffset(0)]
		public uint dwUserID;
		[FieldOffset(4)]
		public ushort wTeamID;
		[FieldOffset(6)]
		public ushort wSortID;
		[FieldOffset(8)]
		public ushort wPlayerCount;
		[FieldOffset(10)]
		public ushort wRiseCount;
		[FieldOffset(12)]
		public ushort wSignPlayerCount;
		[FieldOffset(14)]
		public ushort wTableCount;
		[FieldOffset(0x10)]
		public int lMaxScore;
		[FieldOffset(20)]
		public byte bGameEnd;
		[FieldOffset(0x15)]
		public byte bLastTime;
		[FieldOffset(0x18)]
		public int nGameTime;
		/// <summary>
		/// bIsShunWang and bUserEnd share offset 0x1c, so they name the same byte, and writing
		/// either one changes what the other reads.
		/// </summary>
		[FieldOffset(0x1c)]
		public byte bIsShunWang;
		[FieldOffset(0x1c)]
		public byte bUserEnd;
		[FieldOffset(0x20)]
		public long lBestScore;
		[FieldOffset(40)]
		public int nRestCount;
	}

	/// <summary>
	/// The first 16 bytes use the same offsets as CMD_GR_MatchClientStart, and tMatchEndTime fills
	/// bytes 16 to 23.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack=8, Size=24)]
	public struct CMD_GR_MatchTime
	{
		[FieldOffset(0)]
		public ushort wKindID;
		[FieldOffset(2)]
		public ushort wServerID;
		[FieldOffset(8)]
		public long tMatchStartTime;
		[FieldOffset(0x10)]
		public long tMatchEndTime;
	}

	/// <summary>
	/// Item is only a nested type declaration, not a field, so a marshalled CMD_GR_MatchTop10 is
	/// just the four ushorts, 8 bytes. Because Item is private, it can be used only inside this
	/// struct.
	/// </summary>
	public struct CMD_GR_MatchTop10
	{
		public ushort wTeamID;
		public ushort nCount;
		public ushort nPlayerSortID;
		public ushort nPlayerCount;

		private struct Item
		{
			public long nScore;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst=0x20)]
			public byte[] szNick;
		}
	}

	public struct CMD_GR_Match_Result
	{
		public ushort wPromtionMarking;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=0x200)]
		public byte[] szDescribe;
	}

	public struct CMD_GR_MemberOrder
	{
		public uint dwUserID;
		public byte cbMemberOrder;
	}

	/// <summary>
	/// The two ushorts take 4 bytes and szContent is always 1024 bytes inline, whatever
	/// wMessageLength holds, for 1028 bytes in total.
	/// </summary>
	public struct CMD_GR_Message
	{
		public ushort wMessageType;
		public ushort wMessageLength;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=0x400)]
		public byte[] szContent;
	}

	public struct CMD_GR_OptionServer
	{
		public byte cbOptionFlags;
		public byte cbOptionValue;
	}

	/// <summary>
	/// tagOrderItem contains an int, so the array aligns to 4 and starts at offset 4 after two
	/// padding bytes. 128 items of 36 bytes give 4608 bytes, for 4612 in total.
	/// </summary>
	public struct CMD_GR_OrderInfo
	{
		public ushort wOrderCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=128)]
		public CMD_Game.tagOrderItem[] OrderItem;
	}

	/// <summary>
	/// Four uints and six ushorts fill 28 bytes without gaps, so the two 64-byte arrays start at 28
	/// and 92, for 156 bytes.
	/// </summary>
	public struct CMD_GR_RedPacketsAdd
	{
		public uint dwUserID;
		public uint dwRewardID;
		public uint dwConfigID;
		public uint dwClientIP;
		public ushort wType;
		public ushort wKindID;
		public ushort wRoomID;
		public ushort wSlotID;
		public ushort wRedLevel;
		public ushort wLastFlag;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
		public byte[] szMobileCode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
		public byte[] szPropRewardList;
	}

	/// <summary>
	/// A ushort followed by 16 inline ushorts gives 34 bytes.
	/// </summary>
	public struct CMD_GR_ScoreInfo
	{
		public ushort wDescribeCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public ushort[] wDataDescribe;
	}

	/// <summary>
	/// The field types and order are the same as in CMD_GR_SendMessage, so both structs produce
	/// byte images of the same shape.
	/// </summary>
	public struct CMD_GR_SendAllServerMessage
	{
		public byte cbGame;
		public byte cbRoom;
		public byte cbPop;
		public ushort wChatLength;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=0x400)]
		public byte[] szSystemMessage;
	}

	/// <summary>
	/// The three single bytes leave offset 3 as padding, so wChatLength sits at 4 and the 1024-byte
	/// array starts at 6, for 1030 bytes.
	/// </summary>
	public struct CMD_GR_SendMessage
	{
		public byte cbGame;
		public byte cbRoom;
		public byte cbPop;
		public ushort wChatLength;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=0x400)]
		public byte[] szSystemMessage;
	}

	/// <summary>
	/// wChatLength at 0 is followed by two padding bytes so that dwTargetUserID falls on 4, and the
	/// message starts at 8.
	/// </summary>
	public struct CMD_GR_SendWarning
	{
		public ushort wChatLength;
		public uint dwTargetUserID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=0x400)]
		public byte[] szWarningMessage;
	}

	/// <summary>
	/// Mixed field sizes leave gaps: dwVideoAddr moves to 8, and cbHideUserInfo at 14 is padded so
	/// wMatchType sits at 16. The 22 bytes of fields round up to 24 because the widest field is 4
	/// bytes.
	/// </summary>
	public struct CMD_GR_ServerInfo
	{
		public ushort wKindID;
		public ushort wTableCount;
		public ushort wChairCount;
		public uint dwVideoAddr;
		public ushort wGameGenre;
		public byte cbHideUserInfo;
		public ushort wMatchType;
		public byte cbFrameType;
		public ushort wInviteVIPLevel;
	}

	public struct CMD_GR_ServerOnLineCount
	{
		public uint dwOnLineCount;
		public uint dwJoinMatchCount;
	}

	public struct CMD_GR_SetUserRight
	{
		public uint dwTargetUserID;
		public byte cbGameRight;
		public byte cbAccountsRight;
		public byte cbLimitRoomChat;
		public byte cbLimitGameChat;
		public byte cbLimitPlayGame;
		public byte cbLimitSendWisper;
		public byte cbLimitLookonGame;
	}

	public struct CMD_GR_SitFailed
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=256)]
		public byte[] szFailedDescribe;
	}

	/// <summary>
	/// Each private pad widens the slot of the value before it: 4 + 156 = 160 bytes for dwTaskState
	/// and for TaskProgress, and 8 + 312 = 320 for dwMeed. dwMeed also needs 8-byte alignment,
	/// which moves it from 1572 to 1576.
	/// </summary>
	public struct CMD_GR_SpreaderInfo
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=128)]
		public byte[] szDescribe;
		public int lCode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1280)]
		public byte[] szSpreaderMeNikeName;
		public int dwTaskState;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=156)]
		private byte[] dwTaskStatePad;
		public long dwMeed;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=312)]
		private byte[] dwMeedPad;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1280)]
		public byte[] szDateTime;
		public uint TaskProgress;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=156)]
		private byte[] TaskProgressPad;
		public uint dwCount;
	}

	public struct CMD_GR_StartMatchTime
	{
		public ushort wStartMatchTime;
	}

	public struct CMD_GR_StorageResult
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=128)]
		public byte[] szDescribe;
		public int lCode;
	}

	[StructLayout(LayoutKind.Explicit, Pack=8, Size=0x10)]
	public struct CMD_GR_SysMaxWinLostScore
	{
		[FieldOffset(0)]
		public long m_iMaxWinScore;
		[FieldOffset(8)]
		public long m_iMaxLostScore;
	}

	/// <summary>
	/// 512 two-byte tagTableStatus entries follow wTableCount directly, for 1026 bytes. The whole
	/// array is marshalled even when wTableCount is smaller.
	/// </summary>
	public struct CMD_GR_TableInfo
	{
		public ushort wTableCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=512)]
		public CMD_Game.tagTableStatus[] TableStatus;
	}

	public struct CMD_GR_TableStatus
	{
		public ushort wTableID;
		public byte bTableLock;
		public byte bPlayStatus;
	}

	public struct CMD_GR_USER_EXIT_MATCH
	{
		public uint dwUserID;
	}

	/// <summary>
	/// szUserName marshals as 33 inline bytes, from 0 to 32. Bytes 33 to 39 stay unused, so
	/// lMobileNumber starts 8-aligned at 40.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack=8, Size=56)]
	public struct CMD_GR_USER_SIGN_INFO
	{
		[FieldOffset(0), MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public byte[] szUserName;
		[FieldOffset(40)]
		public long lMobileNumber;
		[FieldOffset(48)]
		public long lQQNumber;
	}

	public struct CMD_GR_UpdataSignCount
	{
		public ushort wSignCount;
	}

	/// <summary>
	/// dwUserID is declared as ushort, so it occupies only two bytes at offset 0. lGameGold sits at
	/// 8 and wMatchProve at 16, and the rest of the 24 bytes is empty.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack=8, Size=24)]
	public struct CMD_GR_UpdateUserInfo
	{
		[FieldOffset(0)]
		public ushort dwUserID;
		[FieldOffset(2)]
		public ushort wGoldEgg;
		[FieldOffset(8)]
		public long lGameGold;
		[FieldOffset(0x10)]
		public ushort wMatchProve;
	}

	/// <summary>
	/// The offsets skip bytes 4 to 7 and 18 to 19 so that lScore and dwUserID stay aligned.
	/// wWaitMarking at 24 is followed by six unused bytes up to Size 0x20.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack=8, Size=0x20)]
	public struct CMD_GR_UserAlexaInfo
	{
		[FieldOffset(0)]
		public ushort wMatchAlexa;
		[FieldOffset(2)]
		public ushort wMatchPalyerSum;
		[FieldOffset(8)]
		public long lScore;
		[FieldOffset(0x10)]
		public ushort wGoldEgg;
		[FieldOffset(20)]
		public uint dwUserID;
		[FieldOffset(0x18)]
		public ushort wWaitMarking;
	}

	public struct CMD_GR_UserChangeTable
	{
		public uint dwUserID;
	}

	public struct CMD_GR_UserInvite
	{
		public ushort wTableID;
		public uint dwUserID;
	}

	/// <summary>
	/// The ushort is followed by two padding bytes, so dwUserID sits at 4 and the struct is 8
	/// bytes, the same shape as CMD_GR_UserInvite.
	/// </summary>
	public struct CMD_GR_UserInviteReq
	{
		public ushort wTableID;
		public uint dwUserID;
	}

	public struct CMD_GR_UserPropUpdate
	{
		public uint dwUserID;
	}

	public struct CMD_GR_UserRight
	{
		public uint dwUserID;
		public uint dwUserRight;
	}

	/// <summary>
	/// Eight one-byte flags fill offsets 0 to 7 and the two ushorts fill 8 to 11. Bytes 12 to 15
	/// are skipped so that lMaxScore is 8-aligned at 16. szPassword spans 32 to 64, and Size 0x48
	/// pads the struct to 72 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack=8, Size=0x48)]
	public struct CMD_GR_UserRule
	{
		[FieldOffset(0)]
		public byte bPassword;
		[FieldOffset(1)]
		public byte bLimitWin;
		[FieldOffset(2)]
		public byte bLimitFlee;
		[FieldOffset(3)]
		public byte bLimitScore;
		[FieldOffset(4)]
		public byte bCheckSameIP;
		[FieldOffset(5)]
		public byte bLimitDetest;
		[FieldOffset(6)]
		public byte bForbidInvite;
		[FieldOffset(7)]
		public byte bIsSaveConfig;
		[FieldOffset(8)]
		public ushort wWinRate;
		[FieldOffset(10)]
		public ushort wFleeRate;
		[FieldOffset(0x10)]
		public long lMaxScore;
		[FieldOffset(0x18)]
		public long lLessScore;
		[FieldOffset(0x20), MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public byte[] szPassword;
	}

	/// <summary>
	/// Size 0x70 sets a minimum of 112 bytes, leaving 104 bytes from offset 8 for UserScore. The
	/// actual total also depends on how GlobalDef.tagUserScore marshals.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack=8, Size=0x70)]
	public struct CMD_GR_UserScore
	{
		[FieldOffset(0)]
		public int lLoveliness;
		[FieldOffset(4)]
		public uint dwUserID;
		[FieldOffset(8)]
		public GlobalDef.tagUserScore UserScore;
	}

	/// <summary>
	/// Every field has 1- or 2-byte alignment, so there is no padding: 2 + 2 + 1 + 33 = 38 bytes.
	/// </summary>
	public struct CMD_GR_UserSitReq
	{
		public ushort wTableID;
		public ushort wChairID;
		public byte cbPassLen;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public byte[] szTablePass;
	}

	public struct CMD_GR_UserSort
	{
		public uint dwUserID;
		public ushort wSortID;
	}

	public struct CMD_GR_UserStatus
	{
		public uint dwUserID;
		public ushort wTableID;
		public ushort wChairID;
		public byte cbUserStatus;
		public byte cbUserStatusEx;
		public ushort wTeamID;
	}

	public struct CMD_GR_UserWaitMarking
	{
		public uint dwUserID;
		public uint wWaitMarking;
	}

	/// <summary>
	/// The implicit values run from 0 for enMatchInvalid to 11 for enReStartGame in declaration
	/// order, so inserting a member renumbers every member after it. The enum is private to
	/// CMD_Game.
	/// </summary>
	private enum enMatchApplyType
	{
		enMatchInvalid,
		enMatchApply,
		enMatchExit,
		enMatchApplyOK,
		enMatchExitOK,
		enMatchExitFail,
		enMatchApplyFail,
		enMatchCondition,
		enMatchPlayerFull,
		enMatchPlaying,
		enDataBase,
		enReStartGame
	}

	public struct tagColumnItem
	{
		public ushort wColumnWidth;
		public ushort wDataDescribe;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public byte[] szColumnName;
	}

	/// <summary>
	/// A ushort followed by a uint leaves two padding bytes, so dwOnLineCount sits at 4 and each
	/// item is 8 bytes.
	/// </summary>
	public struct tagOnLineCountInfo
	{
		public ushort wKindID;
		public uint dwOnLineCount;
	}

	public struct tagOrderItem
	{
		public int lScore;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public ushort[] wOrderDescribe;
	}

	public struct tagTableStatus
	{
		public byte bTableLock;
		public byte bPlayStatus;
	}
}
