/*
 * Defines the binary message contract for the game's network traffic: numeric limits and sentinel
 * values, type codes for birds, paths and small games, sub-command identifiers in a SUB_S_ group
 * and a SUB_C_ group, and one struct per message body. The structs carry no behaviour. Their field
 * order, field types, StructLayout attributes and MarshalAs sizes together fix each byte layout,
 * so a struct converted with the interop marshaller matches the bytes only while every field stays
 * exactly as declared. Several inline array lengths are taken from constants declared here, so
 * changing such a constant also resizes every struct that uses it.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using DG.Tweening;
using System.Reflection.Emit;

/// <summary>
/// Holds only constants, static fields and nested struct types, with no instance members. Callers
/// use it purely as a namespace, for example CMD_GameScene.SUB_S_CATCH_BIRD or
/// CMD_GameScene.CMD_S_Catch_Bird.
/// </summary>
public class CMD_GameScene {
	/// <summary>
	/// Serves as the SizeConst of CMD_S_StatusFree.role_objects. Changing it changes how many
	/// Role_Net_Object records are laid out inline, and so changes the size of that whole message.
	/// </summary>
	public const ushort GAME_PLAYER = 4;									//游戏人数
	/// <summary>
	/// 0xFF is 255, the largest byte value, but it is declared as uint. A byte field compared with
	/// it is widened to uint first, so the comparison still matches when the field holds 255.
	/// </summary>
	public const uint INVALID_BYTE = 0xFF;									//无效数值
	/// <summary>
	/// 0xFFFF is 65535, the largest ushort value. INVALID_TABLE and INVALID_CHAIR below share this
	/// value. A ushort chair_id_ of 65535 therefore compares equal to INVALID_CHAIR after it is
	/// widened to uint.
	/// </summary>
	public const uint INVALID_WORD = 0xFFFF;								//无效数值
	/// <summary>
	/// 0xFFFFFFFF is the largest uint value, so a uint field such as a bird or bullet id can hold
	/// it exactly.
	/// </summary>
	public const uint INVALID_DWORD = 0xFFFFFFFF;							//无效数值
	public const uint INVALID_TABLE = 0xFFFF;								//无效桌子
	public const uint INVALID_CHAIR = 0xFFFF;								//无效椅子
	public const ushort MAX_DIFFERENCE = 2000;								//最大差异时间
	/// <summary>
	/// Serves as the SizeConst of CMD_S_Bird_End.bird_id. That array is ushort, so 1024 slots take
	/// 2048 bytes of the message whatever bird_count_ says.
	/// </summary>
	public const ushort MAX_BIRD_IN_MANAGER = 1024;							//最大鱼数量
	public const ushort MAX_BULLET_IN_MANAGER = 1024;						//最大子弹数量
	public const int MaxBulletCount = 40;									//子弹最大数量
	/// <summary>
	/// Sizes three arrays. CMD_S_Catch_Bird_Group.catch_bird and CMD_S_Yu_Lei_Result.bird_id_ each
	/// get 128 slots. CMD_S_Send_Circle_Bird_Group.bird_ids gets MAX_BIRD_CATCH/4 = 128/4 = 32
	/// slots, because integer division of constants is done at compile time.
	/// </summary>
	public const ushort MAX_BIRD_CATCH = 128;								//最大一次捕获鱼数
	public const ushort MAX_SCENE_TYPE = 15;								//最大场景类型
	public const ushort MAX_BIRD_TYPE = 58;									//最大鱼类型
	public const ushort MAX_CANNON_TYPE = 57;								//最大炮管类型
	public const ushort MAX_UNLOCK_CANNON_LEVEL = 7;						//最大解锁炮管类型
	public const ushort MAX_SMALL_PATH = 30;								//最大小鱼路径
	public const ushort MAX_BIG_PATH = 30;									//最大大鱼路径
	public const ushort MAX_HUGE_PATH = 10;									//最大巨鱼路径
	public const ushort MAX_SPECIAL_PATH = 24;								//最大特殊鱼路径
	public const ushort MAX_SCENE_PATH = 26;								//最大场景鱼路径
	public const ushort MAX_BIG_BOSS_PATH = 25;								//大鱼boss路径
	public const ushort MAX_HUGE_BOSS_PATH = 4;								//巨鱼boss路径
	public const ushort MAX_DRAGON_PATH = 4;								//巨鱼boss路径
	public const ushort MAX_DIANMAN_PATH = 9;								//点满鱼boss路径
	public const ushort MAX_SHIRENYU_PATH = 1;								//虱人鱼路径
	public const ushort MAX_BOSS_PATH = 9;									//boss路径
	public const ushort MAX_MIX_GROUP_PATH = 10;							//混合鱼群路径
	/// <summary>
	/// The PATH_TYPE_ values run from 0 to 11 with no gaps or repeats. They can therefore index a
	/// twelve-entry table directly. A new path type needs the next free number to keep that
	/// property.
	/// </summary>
	public const ushort PATH_TYPE_SMALL = 0;								//小鱼路径
	public const ushort PATH_TYPE_BIG = 1;									//大鱼路径
	public const ushort PATH_TYPE_HUGE = 2;									//巨鱼路径
	public const ushort PATH_TYPE_SPECIAL = 3;								//特殊路径
	public const ushort PATH_TYPE_SCENE = 4;								//场景路径
	public const ushort PATH_TYPE_BIG_BOSS = 5;								//大boss路径
	public const ushort PATH_TYPE_HUGE_BOSS = 6;							//巨boss路径
	public const ushort PATH_TYPE_DRAGON = 7;								//巨鱼boss路径
	public const ushort PATH_TYPE_DIANMAN = 8;								//点满鱼路径
	public const ushort PATH_TYPE_SHIRENYU = 9;								//虱人鱼路径
	public const ushort PATH_TYPE_BOSS = 10;								//boss路径
	public const ushort PATH_TYPE_MIX_GROUP = 11;							//混合鱼群路径
	/// <summary>
	/// Declared as int, while the bullet counts in CMD_C_Buy_Bullet, CMD_C_Buy_Full_Bullet and
	/// CMD_S_Buy_Bullet_Success are long. Comparing a count against this value widens the int to
	/// long.
	/// </summary>
	public const int MAX_BUY_BULLET = 10000000;								//最大子弹数
	public const ushort MAX_YU_LEI_TYPE = 5;								//最大雷的种类数量
	/// <summary>
	/// Doubled to give the SizeConst of CMD_S_Drop_Diamond_Item.drop_item_: 4 * 2 = 8 ushort slots.
	/// </summary>
	public const ushort MAX_DROP_ITEM_TYPE = 4;								//最大掉落物品种类数量
	/// <summary>
	/// Halved to give the SizeConst of CMD_S_Drop_YuLei.drop_gold_: 8 / 2 = 4 uint slots.
	/// </summary>
	public const ushort MAX_YU_LEI_PRICE_TYPE = 8;							//最大雷鱼价钱种类数量
	public const ushort MAX_FREEZE_COUNT = 60;								//最大冰冻数
	public const ushort MAX_ITEM_LEVEL = 4;									//物品等级数量
	public const ushort FREEZE_END_TIME = 10;								//冰冻持续时间
	public const ushort LOCKING_FISH_END_TIME = 20;							//锁定持续时间
	public const ushort POWER_BULLET_END_TIME = 20;							//子弹威力提升持续时间
	public const ushort CALL_BOSS_END_TIME = 3;								//BOSS召唤持续时间
	public const ushort MULTI_FIRE_END_TIME = 10;							//多重发射持续时间
	public const ushort YU_LEI_END_TIME = 15;								//开雷时间
	public const ushort FAST_END_TIME = 20;									//急速模式持续时间
	public const ushort TIME_STANDUP = 60;									//站起请求时间

	//特殊鱼类型
	public const ushort SHUIMU_BIRD_TYPE = 199;								//水母鱼类型
	public const ushort KISS_BIRD_TYPE = 20;								//魔力唇鱼类型
	public const ushort TIRTLE_BIRD_TYPE = 26;								//乌龟类型
	public const ushort FEIYU_BIRD_TYPE = 8;								//飞鱼类型

	/// <summary>
	/// The four group constants are distinct byte values, so one byte is enough to tell them apart.
	/// GROUP_SAME_COUNT is a plain count and is kept separate from these codes.
	/// </summary>
	public const Byte GROUP_FISH_TWO = 0x63;								//鱼群类型
	public const Byte GROUP_FISH_THREE = 0x62;								//鱼群类型
	public const Byte GROUP_FISH_FOUR = 0x61;								//鱼群类型
	public const Byte GROUP_FISH_SAME_FOUR = 0x60;							//鱼群类型
	public const Byte GROUP_SAME_COUNT = 4;									//鱼群组个数


	/// <summary>
	/// These type codes are ushort constants, but the type_ fields of the path, line, circle and
	/// mix-group messages are bytes. Every code declared here, including 199 above, fits in a byte,
	/// so comparing a received type_ against them works after widening.
	/// </summary>
	public const ushort YU_LEI_BIRD_TYPE = 80;		//炸弹鱼类型
	public const ushort DIAN_MAN_TYPE = 81;			//点满鱼类型
	public const ushort XUAN_FENG_BIRD_RADIUS = 200;//旋风鱼半径
	public const ushort JI_DONG_XIE_TYPE = 82;		//西瓜虫类型
	public const ushort XUAN_FENG_BIRD_TYPE = 83;	//旋风鱼类型

	public const ushort ZHUAN_PAN_BIRD_TYPE = 85;	//佛螺盘
	public const ushort XIAO_CHOU_YU_WANG_TYPE = 86;//丑八鱼王
	public const ushort BIAN_YU_WANG_TYPE = 87;		//蝙蝠鱼王

	public const ushort BOSS_JUCHISHA_BIRD_TYPE = 60;	//居斥鲨BOSS
	public const ushort BOSS_HUJING_BIRD_TYPE = 61;		//护镜兽BOSS
	public const ushort BOSS_LANJING_BIRD_TYPE = 62;	//蓝镜兽BOSS
	public const ushort BOSS_MEIRENYU_BIRD_TYPE = 63;	//魅人鱼BOSS
	public const ushort BOSS_SHIRENYU_BIRD_TYPE = 64;	//虱人鱼BOSS
	public const ushort BOSS_EYU_BIRD_TYPE = 78;		//饿鱼BOSS
	public const ushort BOSS_DRAGON_BIRD_TYPE = 79;		//飞龙BOSS
	public const ushort MaxSmallBirdType = 4;			//最大小鱼类型
	public const ushort NET_RADIUS = 25;				//个网的范围
	public const ushort MaxChairID = 5;					//最大椅子号

	/// <summary>
	/// Fixed-size snapshot of the table state. Its inline arrays alone reserve GAME_PLAYER role
	/// records, 32 bytes of scene name, three 128-byte scene tables and a 2048-byte buffer. Every
	/// instance therefore has the same marshalled size, whatever the contents.
	/// </summary>
	public struct CMD_S_StatusFree
    {
		public byte		scene_;									//场景索引
		public int		cell_score_;							//炮弹倍数
		public int		fire_interval_;							//射击间隔
		public int		fast_fire_interval_;					//急速射击间隔
		public int		buy_bullet_unit_;						//购买子弹单位
		public int		match_;									//是否比赛
		public int		match_start_;							//比赛是否开始
		public byte		allow_cannon_level_;					//炮管等级权限
		public byte 	is_shunwang;
		public int 		challenge_times;						//挑战时间
		public int 		middle_cannon_level;					//中级炮
		public int 		high_cannon_level;						//高级
		/// <summary>
		/// Always exactly GAME_PLAYER (4) elements. When marshalling out of managed code, an array
		/// of any other length makes the marshaller throw rather than truncate or pad it.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = GAME_PLAYER)]
		public Role_Net_Object[]  role_objects;					//玩家信息
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] scene_name;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public byte[] scene_bigbird;   //大鱼场景
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public byte[] scene_hugebird;  //巨鱼场景
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public byte[] scene_chestbird; //宝箱
		public byte		bullet_ball_;							//是否需要消耗炮弹
		public uint		server_time_;							//当前服务器时间
		public ushort	room_up_cannon_;						//房间加成炮管
		public ushort	room_down_cannon_;						//房间减成炮管
		public int      use_prop_tip_elapse_;					//提示使用道具总时间
		public int 		tip_last_elapse_;						//提示剩余时间
		/// <summary>
		/// info_size_ is carried next to pBuffer, but the buffer itself always occupies its full
		/// 2048 bytes in the layout. The size value does not change the struct's length.
		/// </summary>
		public int		info_size_;								//数据大小
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
		public byte[]   pBuffer;								//数据内容
	}

	public struct CMD_S_StatusFree_Freeze_Bird {
		public uint bird_id_;			//冰冻的鱼id
		public uint time_;				//冰冻鱼的时间
		public float freeze_left_time_;	//冰冻鱼的剩余时间
	}

	/// <summary>
	/// Laid out inline, once per element of CMD_S_StatusFree.role_objects. Adding, removing or
	/// retyping a field here therefore shifts every later byte of that message four times over.
	/// </summary>
	public struct Role_Net_Object {
		public ushort chair_id_;		//椅子号
		public uint catch_gold_;		//捕获金币
		public ushort cannon_type_;		//炮管类型
		public byte energy_connon_;		//是否是能量炮
		public float energy_elapse_;	//能量炮剩余时间
		public uint catch_fish_;		//捕获鱼数量
		public float locking_elapse_;	//锁定剩余时间
		public float locking_slow_;		//锁定减速时间
		public float multi_elapse_;		//多重剩余时间
		public float fast_elapse_;		//急速剩余时间
		public ushort freeze_level_;	//冰冻等级
		public ushort locking_level_;	//锁定等级
		public ushort power_level_;		//威力等级
		public ushort call_boss_level_;	//boss召唤等级
		public ushort multi_fire_level_;//多重火力等级
		public ushort cannon_value_;	//炮的倍率
		public ushort cannon_level_;	//炮管等级
		public ushort unlock_cannon_type_;	//当前解锁的炮的类型
		public uint diamond_;			//钻石数量
		public byte pochan_;			//是否破产
		public uint vip_plus_;			//vip加成炮管
	}

	/// <summary>
	/// nickname is a raw fixed 33-byte field. Any text must be encoded into, and decoded from,
	/// exactly this many bytes by the caller.
	/// </summary>
	public struct CMD_S_GAME_MASTE {		//游戏公告
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
		public byte[] nickname;
	}

	/// <summary>
	/// With sequential layout and default packing, the long lscore_ is aligned to offset 8. Six
	/// padding bytes follow chair_id_, which gives the struct a 16-byte marshalled size.
	/// </summary>
	public struct CMD_S_Account {
		public ushort chair_id_;		//椅子号
		public long lscore_;				//财富数目
	}

	public struct CMD_S_Level_Up_Score {
		public ushort chair_id_;		//椅子号
		public ushort level_;			//炮管类型
		public ushort energy_count_;	//能量数量
		public ushort focus_count_;		//聚焦数量
		public uint daimond_count_;		//钻石数量
		public uint user_level_;		//用户等级
	}

	/// <summary>
	/// Size = 8 equals the single long field, so the marshalled form is exactly the eight bytes of
	/// count_ with no padding.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8, Size = 8)]
	public struct CMD_C_Buy_Bullet {
		public long	count_;												//子弹数量
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8, Size = 8)]
	public struct CMD_C_Buy_Full_Bullet {
		public long	count_;												//子弹数量
	}

	/// <summary>
	/// Offsets are set explicitly: count_ takes bytes 0–7, score_ bytes 8–15 and chair_id_ bytes
	/// 16–17. Bytes 18–23 are padding up to Size = 24. Moving an offset would read values from the
	/// wrong bytes.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8, Size = 24)]
	public struct CMD_S_Buy_Bullet_Success {
		[FieldOffset(0)]
		public long	count_;												//子弹数量
		[FieldOffset(8)]
		public long	score_;												//分值
		[FieldOffset(16)]
		public ushort	chair_id_;											//椅子号
	}

	public struct CMD_S_Buy_Bullet_Failed {
		public ushort	chair_id_;											//椅子号
		public ushort		reason_;											//失败原因
	}

	/// <summary>
	/// wChairID takes bytes 0–1. Bytes 2–3 are left as a gap, so nAddDiamond starts on a four-byte
	/// boundary at 4. The two longs then follow at 8 and 16, and the total is 24 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8, Size = 24)]
	public struct CMD_S_System_Add_Success {
		[FieldOffset(0)]
		public  ushort wChairID;                                    // 椅子号
		[FieldOffset(4)]
        public  int nAddDiamond;                              // 增加数量
		[FieldOffset(8)]
        public  long iAddScore;                              // 增加数量
		[FieldOffset(16)]
        public  long iScore;								// 分数
    }

	public struct CMD_S_Fire_Failed {
		public ushort	chair_id_;											//椅子号
		public ushort		reason_;											//失败原因
	}

	/// <summary>
	/// Single-catch result. The group form below instead carries many Catch_Bird pairs with one
	/// shared chair and cannon header.
	/// </summary>
	public struct CMD_S_Catch_Bird {
		public ushort chair_id_;	//椅子号
		public ushort cannon_type_;	//炮管类型
		public uint catch_gold_;	//捕获的金币
		public uint bird_id_;		//鱼的ID
		public ushort item_type;	//物品类型
		public ushort item_count;	//物品数量
		public ushort cannon_level_;//炮等级
		
	}

	/// <summary>
	/// Eight bytes per entry, a gold amount and a bird id. It is used inline as the element type of
	/// CMD_S_Catch_Bird_Group.catch_bird.
	/// </summary>
	public struct Catch_Bird {
		public uint catch_gold_;	//捕获的金币
		public uint bird_id_;		//鱼的ID
	}

	/// <summary>
	/// count_ is a byte and catch_bird always holds MAX_BIRD_CATCH (128) entries. A byte can count
	/// up to 255, so count_ alone does not bound the array.
	/// </summary>
	public struct CMD_S_Catch_Bird_Group {
		public byte	count_;												//捕获数量
		public byte	chair_id_;											//椅子号
		public ushort	cannon_type_;										//炮管类型
		public ushort    cannon_level_;										//炮管等级
		public uint		vip_plus_;											//vip加成
		public ushort   special_bird_type_;									//特殊鱼类型
		public uint		special_bird_id_;									//特殊鱼标识
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_BIRD_CATCH)]
		public Catch_Bird[] catch_bird;									//捕获的鱼
	}

	public struct CMD_S_Change_Cannon {
		public ushort chair_id_;											//椅子号
		public ushort	cannon_type_;										//炮管类型
	}

	/// <summary>
	/// add_cannon_ and decrease_cannon_ are single bytes sent together with the requested
	/// cannon_type_ in one request.
	/// </summary>
	public struct CMD_C_Change_Cannon {
		public ushort	cannon_type_;										//炮管类型
		public Byte		add_cannon_;										//加炮管
		public Byte		decrease_cannon_;									//减少炮管
	}

	/// <summary>
	/// Three floats, 12 bytes. It is embedded by value in bullet, bird, boss, mine and
	/// energy-cannon messages, so changing it resizes all of them.
	/// </summary>
	public struct Point {
		public float x;
		public float y;
		public float z;
	}
	/// <summary>
	/// Two floats, 8 bytes.
	/// </summary>
	public struct Point2D {
		public float x;
		public float y;
	}

	public struct CMD_C_Fire {
		public float rote_;													//开炮角度
		public uint time_;													//发射时间（客户端时间）
		public int locking_bird_id_;										//锁定鱼的ID
	}

	public struct CMD_C_Fire_Single {
		public float rote_;													//开炮角度
		public uint locking_bird_id_;										//锁定鱼的ID
	}

	/// <summary>
	/// Marshalled layout: cannon_rote_ at 0, count_ at 4, padding to 8, time_ at 8, then five
	/// 8-byte CMD_C_Fire_Single entries from 12, for 52 bytes in all. A default instance leaves
	/// fire_single_ null, so callers must assign a five-element array before marshalling.
	/// </summary>
	public struct CMD_C_Group_Fire {
		public float cannon_rote_;											// 旋转角度
		public Byte		count_;												//发射数量
		public uint		time_;												//当前时间
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public CMD_C_Fire_Single[] fire_single_;							//单个发射的内容
	}

	//组合子弹类型
	public struct CMD_S_Single_Bullet {
		public uint id_;													//子弹ID
		public Byte	scened_;												//是否已经运行
		public float rotation_;												//旋转值
		public Point position_;												//位置
		public uint locking_bird_id_;										//锁定鱼的ID
	}
	/// <summary>
	/// group_bullet_ is fixed at five entries, the same length as CMD_C_Group_Fire.fire_single_.
	/// count_ is carried separately as a byte.
	/// </summary>
	public struct CMD_S_Send_Group_Bullet {
		public float		cannon_rote_;										// 旋转角度
		public Byte			count_;												//发射数量
		public ushort		cannon_type_;										//炮管类型
		public ushort 		chair_id_;											// 椅子id
		public ushort		cannon_level_;										// 炮管等级id
		public uint			time_;												//发射时间
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public CMD_S_Single_Bullet[]	group_bullet_;							//单个发射的内容
	}

	/// <summary>
	/// Each bullet field is repeated here per message, while the grouped form puts cannon_type_,
	/// chair_id_, cannon_level_ and time_ once in the header and keeps only id, rotation, position
	/// and lock target per bullet.
	/// </summary>
	public struct CMD_S_Send_Bullet {
		public uint	id_;													//子弹ID
		public Byte	scened_;												//是否已经运行
		public float rotation_;												//旋转值
		public Point position_;												//位置
		public ushort	cannon_type_;										//炮管类型（代表了运行方式和子弹类型）
		public ushort chair_id_;											// 椅子id
		public ushort	cannon_level_;										// 炮管等级
		public uint	time_;													//发射时间
		public float cannon_rotation_;										//炮管旋转值
		public int locking_bird_id_;										//锁定鱼的ID
		public ushort power_times_;											//威力加成倍数
		public uint vip_plus_;												//vip倍率加成
	}

	/// <summary>
	/// Describes one bird placed by a centre point and a starting angle instead of a path id. The
	/// group form below shares one centre across many ids.
	/// </summary>
	public struct CMD_S_Send_Circle_Bird {
		public uint id_;													//鱼标识
		public Byte	type_;													//鱼类型
		public float circle_angle_;											//开始的角度
		public Point circle_point_;											//圆心位置
		public float elapsed_;												//延迟解析时间
		public uint time_;													//发射时间
	}

	/// <summary>
	/// Carries one bird_type_ and one centre point for all of its ids. This differs from the line
	/// group, where each entry has its own type.
	/// </summary>
	public struct CMD_S_Send_Circle_Bird_Group {		//圆型鱼群
		public Point circle_point_;											//圆心位置
		public Byte	bird_type_;												//鱼类型
		/// <summary>
		/// MAX_BIRD_CATCH/4 evaluates to 32, so exactly 32 uint ids are laid out inline.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_BIRD_CATCH/4)]
		public uint[] bird_ids;											//鱼标识
		public float elapsed_;												//延迟解析时间
		public uint time_;													//发射时间
	}

	public struct CMD_S_Send_Line_Bird {
		public uint id_;													//鱼标识
		public Byte	type_;													//鱼类型
		public uint position_;												//位置
		public float elapsed_;												//延迟解析时间
		public uint time_;													//发射时间
	}

	/// <summary>
	/// Sequential layout gives a 12-byte header (count_, elapsed_, time_) followed by 200 Line_Bird
	/// entries of 12 bytes each, 2412 bytes in all. count_ is an int carried beside the fixed
	/// 200-entry array.
	/// </summary>
	public struct CMD_S_Send_Line_Bird_Group {
		public int count_;													//数量
		public float elapsed_;												//延迟解析时间
		public uint time_;													//发射时间
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
		public Line_Bird[] line_birds;
		/// <summary>
		/// uint id_ at 0, byte type_ at 4, three padding bytes, uint position_ at 8: 12 bytes per
		/// entry under natural alignment.
		/// </summary>
		public struct Line_Bird {
			public uint id_;												//鱼标识
			public Byte	type_;												//鱼类型
			public uint position_;											//位置
		}
	}

	/// <summary>
	/// success_ is a single byte. back_info_ is a fixed 128-byte block that the caller has to
	/// decode.
	/// </summary>
	public struct CMD_S_AutoFire {
		public byte			success_;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public byte[]		back_info_;
	}

	/// <summary>
	/// Two bytes of count followed by 1024 ushort ids gives 2050 bytes. Ids here are ushort, while
	/// most other messages carry bird ids as uint.
	/// </summary>
	public struct CMD_S_Bird_End {
		public ushort		bird_count_;										//数量
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_BIRD_IN_MANAGER)]
		public ushort[]		bird_id;											//鱼标标识数组
	}

	/// <summary>
	/// Paired with CMD_S_TimeCheck: the request carries a client time, and the reply returns
	/// client_time_ together with server_time_ in one message.
	/// </summary>
	public struct CMD_C_TimeCheck {
		public ushort chair_id_;											//椅子号
		public int time_;													//客户端时间
	}

	public struct CMD_S_TimeCheck {
		public ushort chair_id_;											//椅子号
		public uint	client_time_;											//客户端时间
		public uint	server_time_;											//服务器时间
	}

	public struct CMD_S_OrderTimeCheck {
		public ushort chair_id_;											//椅子号
	}

	public struct CMD_S_Bullet_Collision {
		public ushort	bullet_id_;											//碰撞子弹ID
	}

	/// <summary>
	/// match_ and match_is_shunwang are bytes, with the int challenge_times between them.
	/// Sequential alignment therefore puts padding after match_.
	/// </summary>
	public struct CMD_S_Game_Start {
		public byte		match_;												//比赛时间
		public int      challenge_times;                                    // 挑战时间
		public byte		match_is_shunwang;
	}

	/// <summary>
	/// The three ushort fields fill bytes 0–5. Bytes 6–7 are unused so that mission_reward_ sits at
	/// offset 8, and Size = 16 ends right after it.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8, Size = 16)]
	public struct CMD_S_Send_Mission {
		[FieldOffset(0)]
		public ushort mission_bird_type_;									//任务的鱼类型
		[FieldOffset(2)]
		public ushort mission_bird_count_;									//任务的鱼数量
		[FieldOffset(4)]
		public ushort mission_time_;										//任务的时间
		[FieldOffset(8)]
		public long mission_reward_;										//任务的奖励
	}

	/// <summary>
	/// chair_id_ takes bytes 0–1, bytes 2–7 are gap, and mission_reward_ fills 8–15 for the fixed
	/// 16-byte size.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8, Size = 16)]
	public struct CMD_S_Compulete_Mission {
		[FieldOffset(0)]
		public ushort chair_id_;											//椅子号
		[FieldOffset(8)]
		public long mission_reward_;										//任务的奖励
	}

	public struct CMD_S_Unlock_Cannon {
		public ushort chair_id_;											//椅子号
		public ushort cannon_type_;											//炮管类型
		public uint reward_gold_;											//奖励的金币
		public uint diamond_cost_;											//消耗的钻石
	}


	public struct CMD_C_Cannon_Level {
		public ushort level_;												//炮管等级
	}

	/// <summary>
	/// Layout is chair_id_ at 0 followed by six gap bytes, then the two longs at 8 and 16, matching
	/// Size = 24.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8, Size = 24)]
	public struct CMD_S_Re_Cha {
		[FieldOffset(0)]
		public ushort chair_id_;											//椅子号
		[FieldOffset(8)]
		public long lScore;													//玩家分数
		[FieldOffset(16)]
		public long lCatchFish;												//捕获数量
	}
	public struct CMD_C_ReCha {
		public ushort chair_id_;											//椅子号
	}

	public struct CMD_C_Account {
		public ushort chair_id_;											//椅子号
	}

	/// <summary>
	/// PropItem always has 10 slots of GlobalDef.tagPropItemInfo, and wCount is carried separately.
	/// The struct's total size therefore also depends on the layout of that type.
	/// </summary>
	public struct CMD_S_ShareRewardResult
	{
		public int		lCode;
		public ushort	wCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public GlobalDef.tagPropItemInfo[] PropItem; 
	}

	/// <summary>
	/// Within the SUB_S_ group every value is distinct. None of them (100–165, 400, 500, 501, 999)
	/// coincides with a SUB_C_ value, so one number alone identifies its constant.
	/// </summary>
	public const ushort SUB_S_CHANGE_SCENE					= 100;				//改变场景
	public const ushort SUB_S_BUY_BULLET_SUCCESS			= 101;				//购买子弹成功
	public const ushort SUB_S_BUY_BULLET_FAILED				= 102;				//购买子弹失败
	public const ushort SUB_S_SYSTEM_ADD_SUCCESS			= 103;				//系统给与
	public const ushort SUB_S_FIRE_FAILED					= 104;				//发射失败
	public const ushort SUB_S_CATCH_BIRD					= 105;				//捕获鱼
	public const ushort SUB_S_CHANGE_CANNON					= 106;				//改变炮管类型
	public const ushort SUB_S_SEND_PATH_BIRD				= 107;				//发送鱼（带有路径）
	public const ushort SUB_S_AUTO_FIRE						= 108;				//自动发射
	public const ushort SUB_S_SEND_BULLET					= 109;				//发送子弹
	public const ushort SUB_S_ACCOUNT						= 110;				//发送财富
	public const ushort SUB_S_TIME_CHECK					= 111;				//发送时间标识
	public const ushort SUB_S_ORDER_TIME_CHECK				= 112;				//发送时间标识
	public const ushort SUB_S_CATCH_BIRD_GROUP				= 113;				//捕获鱼
	public const ushort SUB_S_ENERGY_CONNON					= 114;				//能量炮开启
	public const ushort SUB_S_BULLET_COLLISION				= 115;				//子弹碰撞
	public const ushort SUB_S_GAME_START					= 116;				//游戏开始
	public const ushort SUB_S_JINGUBANG_BIRD				= 117;				//发射鱼干
	public const ushort SUB_S_SEND_CIRCLE_BIRD				= 118;				//发射圆型鱼
	public const ushort SUB_S_SEND_CIRCLE_BIRD_GROUP		= 119;				//发射圆型鱼群
	public const ushort SUB_S_SEND_LINE_BIRD				= 120;				//发射直线的鱼
	public const ushort SUB_S_SEND_LINE_BIRD_GROUP			= 121;				//发射直线类型的鱼
	public const ushort SUB_S_BIRD_END					    = 122;				//鱼结束
	public const ushort SUB_S_CANNON_LEVEL					= 123;				//炮管等级
	public const ushort SUB_S_USER_END					    = 124;				//用户退出
	public const ushort SUB_S_RECHA					        = 125;				//回连
	public const ushort SUB_S_GAME_MASTE					= 126;				//跑马灯信息
	public const ushort SUB_S_SEND_HUGE_DRAGON_BIRD			= 127;				//发射巨龙
	public const ushort SUB_S_FREEZE_FISH					= 128;				//冰冻消息
	public const ushort SUB_S_LCOKING_BIRD					= 129;				//锁定消息
	public const ushort SUB_S_MULTI_FIRE					= 130;				//多重火力
	public const ushort SUB_S_POWER_BULLET					= 131;				//威力炮弹
	public const ushort SUB_S_CALL_BOSS						= 132;				//发射boss
	public const ushort SUB_S_ITEM_FAILED					= 133;				//使用道具失败
	public const ushort SUB_S_SEND_MISSION					= 134;				//接收任务
	public const ushort SUB_S_COMPULETE_MISSION				= 135;				//完成任务
	public const ushort SUB_S_UNLOCK_CANNON					= 136;				//解锁炮
	public const ushort SUB_S_LEVEL_UP_SCORE				= 137;				//升级
	public const ushort SUB_S_SEND_GROUP_BULLET				= 138;				//发射
	public const ushort SUB_S_DROP_DIAMOND_ITEM				= 139;				//随机掉落钻石
	public const ushort SUB_S_SEND_PATH_MIX_GROUP_BIRD		= 141;				//混合鱼群
	public const ushort SUB_S_RELIEF_GOLD					= 142;				//救济金
	public const ushort SUB_S_ADD_RELIEF_GOLD				= 143;				//补充救济金
	public const ushort SUB_S_YULEI_FAILED					= 144;				//雷的申请失败
	public const ushort SUB_S_USE_YULEI						= 145;				//使用雷
	public const ushort SUB_S_DROP_YULEI					= 146;				//掉落雷
	public const ushort SUB_S_USE_YULEI_RESULT				= 147;				//雷计算结果
	public const ushort SUB_S_SCENE_COMING					= 148;				//鱼类到来的时间（倒计时）
	public const ushort SUB_S_USE_HAOJIAO					= 149;				//使用号角
	public const ushort SUB_S_SEND_PATH_SHAPE_BIRD			= 150;				//循环筑路
	public const ushort SUB_S_YULEI_SUCCES					= 151;				//雷申请成功
	public const ushort SUB_S_STATUSFREE_FREEZE_BIRD		= 152;				//断线重连发送冰冻鱼
	public const ushort SUB_S_CANNCLE_POCHAN				= 153;				//破产请求
	public const ushort SUB_S_HAOJIAO_FAILED				= 154;				//号角失败
	public const ushort SUB_S_FAST							= 155;				//使用急速模式
	public const ushort SUB_S_SIT_DOWN						= 156;				//坐下
	public const ushort SUB_S_CHANGE_VIP_PLUS				= 157;				//升级VIP
	public const ushort SUB_S_CHANGE_ROOM					= 158;				//炮过大房间分离
	public const ushort SUB_S_DROP_RED_STAR					= 159;				//掉落超级宝箱
	public const ushort SUB_S_SMALL_GAME					= 160;				//开启小游戏
	public const ushort SUB_S_SMALL_GAME_OPEN_RESULT		= 161;				//解锁小游戏
	public const ushort SUB_S_MORA_START					= 162;				//猜拳开始
	public const ushort SUB_S_MORA_INNING					= 163;				//开始一局
	public const ushort SUB_S_MORA_INNING_RESULT			= 164;				//猜拳结果
	public const ushort SUB_S_MORA_END						= 165;				//活动结束
	public const ushort SUB_S_GETSHAREREWARD_RESULT			= 400;				//审核分享领奖结果
	public const ushort SUB_S_CHAT							= 500;				//聊天
	public const ushort SUB_S_CHAT_FAIL						= 501;				//聊天失败提示
	public const ushort SUB_S_SEND_COMBINE_BIRD_GROUP		= 999;				//组合鱼群

	/// <summary>
	/// SUB_C_ values (200–225, 240, 300, 600) are distinct from one another and from every SUB_S_
	/// value. A new command needs a number unused in both groups to keep that property.
	/// </summary>
	public const ushort SUB_C_BUY_BULLET					= 200;				//购买子弹
	public const ushort SUB_C_FIRE							= 201;				//发射炮弹
	public const ushort SUB_C_CHANGE_CANNON					= 202;				//改变炮管
	public const ushort SUB_C_ACCOUNT						= 203;				//结算财富
	public const ushort SUB_C_TIME_CHECK					= 204;				//时间校验
	public const ushort SUB_C_CANNON_LEVEL					= 205;				//炮管等级
	public const ushort SUB_C_RE_CHA						= 206;				//回连
	public const ushort SUB_C_BUY_FULL_BULLET				= 207;				//购买满子弹
	public const ushort SUB_C_FREEZE_FISH					= 208;				//冰冻
	public const ushort SUB_C_LOCKING_FISH					= 209;				//锁定
	public const ushort SUB_C_POWER_BULLET					= 210;				//威力炮弹
	public const ushort SUB_C_CALL_BOSS						= 211;				//召唤BOSS
	public const ushort SUB_C_MULTI_FIRE					= 212;				//多重火力
	public const ushort SUB_C_UNLOCK_CANNON					= 213;				//解锁炮
	public const ushort SUB_C_FIRE_GROUP					= 214;				//组合发射
	public const ushort SUB_C_APPLY_RELIEFGOLD				= 215;				//申请救济金
	public const ushort SUB_C_YULEI							= 216;				//使用雷
	public const ushort SUB_C_USE_HAOJIAO					= 217;				//使用号角
	public const ushort SUB_C_YULEI_APPLY					= 218;				//申请雷
	public const ushort SUB_C_USE_FAST						= 219;				//使用急速模式
	public const ushort SUB_C_AUTO_FIRE						= 220;				//自动发射
	public const ushort SUB_C_SIT_DOWN						= 221;				//坐下
	public const ushort SUB_C_CHANGE_VIP_PLUS				= 222;				//改变VIP加成
	public const ushort SUB_C_SMALL_GAME_OPEN				= 223;				//开启小游戏
	public const ushort SUB_C_MORA_INNING					= 224;				//猜拳
	public const ushort SUB_C_MORA_GIVE_UP					= 225;				//放弃猜拳
	public const ushort SUB_C_GAME_MASTE					= 240;				//跑马灯信息
	public const ushort SUB_C_GETSHAREREWARD				= 300;				//分享领奖
	public const ushort SUB_C_CHAT							= 600;				//聊天

	/// <summary>
	/// Byte-sized status codes 0 and 100. They are declared as Byte rather than ushort like the
	/// sub-command ids.
	/// </summary>
	public const Byte GS_FREE								= 0;				//空闲状态
	public const Byte GS_PLAYING							= 100;				//游戏状态

	/// <summary>
	/// Also embedded by value up to 200 times in CMD_S_Send_Path_Shape_Bird. Any field change here
	/// multiplies into that message's size.
	/// </summary>
	public struct CMD_S_Send_Path_Bird {
		public uint id_;							//鱼标识
		public byte type_;							//鱼类型
		public byte item_;							//物品
		public byte is_call_bird_;					//是否是BOSS召唤的鱼
		public ushort path_id_;						//运动轨迹
		public byte	path_type_;						//运动类型
		public float path_delay_;					//运动延迟
		public Point path_offset_;					//运动偏移
		public float elapsed_;						//延迟解析时间
		public uint time_;							//发射时间
		public ushort group_id_;					// 鱼群ID
	}

	public struct CMD_S_Send_Huge_Dragon_Bird {
		public uint id_;							//鱼标识
		public Byte type_;							//鱼类型
		public Byte path_type_;						//鱼类型
		public uint position_;						//位置
		public float elapsed_;						//延迟解析时间
		public uint time_;							//发射时间
	}

	public struct CMD_S_Send_Combine_Bird_Group {		//组合成阵型(鱼腹)
		public ushort shape_id_;								//阵法形态
		public float elapsed_;												//延迟解析时间
		public uint time_;													//发射时间
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
		public uint[] bird_ids_;												//鱼标识
	}

	/// <summary>
	/// Carries the same path fields as CMD_S_Send_Path_Bird plus the byte fields head_, child_ and
	/// child_count_. The order differs: item_ follows is_call_bird_ here, so the two structs are
	/// not byte-compatible.
	/// </summary>
	public struct CMD_S_Send_Path_Mix_Group_Bird{									//混合鱼群

		public uint id_;							//鱼标识
		public byte type_;							//鱼类型
		public byte head_;							//鱼组头
		public byte child_;							//鱼组头
		public byte child_count_;					//鱼组数量
		public byte is_call_bird_;					//是否是BOSS召唤的鱼
		public byte item_;							//物品
		public ushort path_id_;						//运动轨迹
		public byte	path_type_;						//运动类型
		public float path_delay_;					//运动延迟
		public Point path_offset_;					//运动偏移
		public float elapsed_;						//延迟解析时间
		public uint time_;							//发射时间
	}

	/// <summary>
	/// Byte constants. CMD_S_Send_Small_Game.type_ and CMD_C_Open_Small_Game.type_ are ushort, so
	/// these values are widened when compared with or assigned to them.
	/// </summary>
	public const Byte SMALL_GAME_TYPE_MORA					= 1;				//猜拳小游戏
	public const Byte SMALL_GAME_TYPE_PIPIXIA				= 2;				//啵啵虾小游戏

	/// <summary>
	/// Equals the literal SizeConst of CMD_S_Mora_Start.reward_gold_ (5). That size is written as a
	/// literal rather than taken from this constant.
	/// </summary>
	public const int SMALL_GAME_MORA_INNINGS				= 5;				//猜拳对局总数

	/// <summary>
	/// Three distinct byte values 0–2, matching the byte win_ field of CMD_S_Mora_Inning_Result.
	/// </summary>
	public const Byte MORA_RESULT_TIE						= 0;				//猜拳结果-和
	public const Byte MORA_RESULT_WIN						= 1;				//猜拳结果-赢
	public const Byte MORA_RESULT_LOSE						= 2;				//猜拳结果-输

	public struct CMD_S_Send_Small_Game {												//发送小游戏
		public ushort chair_id_;												//椅子号
		public ushort type_;													//小游戏类型
		public int over_time_;													//结束时间
	}

	public struct CMD_C_Open_Small_Game {												//开启小游戏
		public ushort type_;													//小游戏类型
	}

	/// <summary>
	/// Three distinct byte values 0–2, matching the byte player_punch_ and fish_punch_ fields of
	/// the mora request and result messages.
	/// </summary>
	public const Byte MORA_JIANDAO		= 0;												//猜拳结果-剪刀
	public const Byte MORA_SHITOU		= 1;												//猜拳结果-石头
	public const Byte MORA_BU			= 2;												//猜拳结果-布

	/// <summary>
	/// Each of the item-activation messages below carries chair_id_ and cost_daimond_, plus a float
	/// remaining-time field.
	/// </summary>
	public struct CMD_S_Freeze_Fish {						//冰冻开启
		public ushort chair_id_;							//椅子号
		public float last_time_;							//剩余时间
		public uint time_;									//冰冻时间
		public ushort cost_daimond_;						//消耗钻石
	}

	public struct CMD_C_Freeze_Fish {						//冰冻鱼
		public uint time_;									//冰冻时间
	}

	public struct CMD_S_Locking_Fish {						//锁定开启
		public ushort chair_id_;							//椅子号
		public ushort cost_daimond_;						//消耗钻石
		public float last_time_;							//剩余时间
		public float slow_;									//降速时间
		public Byte locking_sucess_;						//锁定成功
	}

	public struct CMD_S_Multi_Fire {						//多重火力开启
		public int multi_count_;							//火力数
		public ushort chair_id_;							//椅子号
		public ushort multi_level_;							//等级
		public float last_time_;							//剩余时间
		public ushort cost_daimond_;						//消耗钻石   
	}

	public struct CMD_S_Power_Bullet {						//威力炮弹开启
		public ushort chair_id_;							//椅子号
		public ushort power_level_;							//等级
		public float power_times_;							//倍数
		public float last_time_;							//剩余时间
		public ushort cost_daimond_;						//消耗钻石   
	}

	public struct CMD_S_Call_Boss {							//召唤BOSS
		public ushort chair_id_;							//椅子号
		public ushort call_level_;							//等级
		public float last_time_;							//剩余时间
		public float show_bird_time_;						//鱼的等待时间
		public uint time_;									//召唤时间
		public Point show_pt_;								//位置
		public ushort cost_daimond_;						//消耗钻石   
	}

	public struct CMD_C_Call_Boss {							//发射BOSS
		public uint time_;									//召唤时间
	}

	/// <summary>
	/// failed_info_ is a fixed 128-byte block, the same width used by the other failure messages in
	/// this class.
	/// </summary>
	public struct CMD_S_Item_FAILED {
		public Byte item_type_;									//道具类型
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public byte[] failed_info_;								//错误信息
	}

	public struct CMD_S_Scene_Coming {
		public uint bird_type_;											//类型
		public uint time_;												//召唤时间
	}

	/// <summary>
	/// remove_bird_count_ is a ushort, while bird_id_ always holds MAX_BIRD_CATCH (128) uint slots.
	/// </summary>
	public struct CMD_S_Yu_Lei_Result {
		public ushort chair_id_;															//椅子号
		public ushort remove_bird_count_;													//移除的鱼数量
		public uint catch_gold_;															//捕获的金币数量
		public uint yulei_type_;															//雷类型
		public uint yulei_count_;															//雷数量
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_BIRD_CATCH)]
		public uint[] bird_id_;																//鱼标识
	}

	public struct CMD_S_Use_Hao_Jiao {
		public ushort chair_id_;															//椅子号
		public ushort cost_daimond_;														//消耗钻石
	}

	/// <summary>
	/// Six ushort counts laid out inline, 12 bytes in all.
	/// </summary>
	public struct Drop_YuLei {
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public ushort[] drop_yulei_count_;													//掉落火炸弹数量
	}

	public struct CMD_S_Drop_Diamond_Item {

		public ushort chair_id_;											//椅子号
		public uint bird_id_;												//鱼的ID
		public ushort drop_diamond_count_;									//钻石数量
		/// <summary>
		/// MAX_DROP_ITEM_TYPE*2 gives 8 ushort slots.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_DROP_ITEM_TYPE*2)]
		public ushort[] drop_item_;											//附加物品
	} 

	public struct CMD_S_Drop_YuLei {
		/// <summary>
		/// 24 ushort counts (48 bytes), followed by MAX_YU_LEI_PRICE_TYPE/2 = 4 uint prices (16
		/// bytes), then bird_id_.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
		public ushort[] drop_yulei_count_;									//掉落火炸弹数量
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_YU_LEI_PRICE_TYPE/2)]
		public uint[] drop_gold_;											//参考价钱
		public uint bird_id_;												//出发源的BOSS
	}

	public struct CMD_S_Drop_Red_Star {											//掉落超级宝箱
		public ushort chair_id_;											//椅子号
		public uint bird_id_;												//鱼的ID
		public ushort drop_count_;											//掉落数量
		public ushort total_count_;											//消除鱼钩数量
	}

	public struct CMD_S_Small_Game_Open_Result {								//开启小游戏结果
		public ushort chair_id_;											//椅子号
		public ushort type_;												//小游戏类型
		public ushort code_;												//小游戏结果
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public byte[] failed_info_;											//错误信息
	}

	public struct CMD_S_Mora_Start {											//猜拳小游戏开启
		public ushort chair_id_;											//椅子号
		public int innings_count_;											//总局数
		public int innings_time_;											//每局时间
		/// <summary>
		/// reward_gold_ holds five ints, the same count as SMALL_GAME_MORA_INNINGS.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]				//每局奖励
		public int[] reward_gold_;
	}
	public struct CMD_S_Mora_Inning {											//通知下一局开始
		public ushort chair_id_;											//椅子号
		public int inning_id_;												//局数
	}
	public struct CMD_C_Mora_Inning {											//请求猜拳
		public int inning_id_;												//局数
		public Byte player_punch_;											//用户随机出的
	}
	/// <summary>
	/// system_aoto_, fish_punch_, player_punch_ and win_ are consecutive bytes between two ints, so
	/// sequential alignment inserts padding before win_gold_.
	/// </summary>
	public struct CMD_S_Mora_Inning_Result {									//返回猜拳结果
		public ushort chair_id_;											//椅子号
		public int inning_id_;												//局数
		public Byte system_aoto_;											//0用户出、1系统代出
		public Byte fish_punch_;											//鱼出的
		public Byte player_punch_;											//用户出的
		public Byte win_;													//是否赢了
		public int win_gold_;												//赢了多少
		public int win_gold_total_;											//一共赢了多少
	}

	public struct CMD_S_Mora_End {												//猜拳结束
		public ushort chair_id_;											//椅子号
		public int play_inning_count_;										//一共玩了多少局
		public int win_inning_count_;										//一共赢了多少局
		public int win_gold_;												//一共赢了多少金币
	}

	public struct CMD_S_Relief_Gold {										//申请到救济金
		public ushort chair_id_;											//椅子号
		public uint relief_gold_;											//赠送金额
		public float last_time_;											//救济金的时间
	}

	public struct CMD_S_Add_Relief_Gold {									//加救济金
		public ushort chair_id_;											//椅子号
		public uint relief_gold_;											//赠送金额
	}

	public struct CMD_S_YuLei_Failed {
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public byte[] failed_info_;											//错误信息
	}

	public struct CMD_S_Need_Change_Room {										//需要切换房间
		public ushort chair_id_;											//椅子号
		public Byte change_type_gold_;										//0切换到初级炮	1切换到中级炮弹倍数小于等于2000或者切换到高级炮弹倍数10000
	}

	/// <summary>
	/// The request form CMD_C_Use_Yu_Lei sends hit_pt_, type, count and time, and this reply
	/// returns them with chair, cost and CD_time_.
	/// </summary>
	public struct CMD_S_Use_Yu_Lei {
		public ushort chair_id_;											//椅子号
		public ushort cost_daimond_;										//消耗钻石
		public uint yulei_type_;											//雷类型
		public uint yulei_count_;											//雷数量
		public float CD_time_;												//CD时间
		public Point hit_pt_;												//着弹点
		public uint time_;													//准备使用人的时间
	}

	public struct CMD_C_Use_Yu_Lei {
		public Point hit_pt_;												//着弹点
		public uint yulei_type_;											//雷类型
		public uint yulei_count_;											//雷数量
		public uint time_;													//预备开雷的时间
	}

	public struct CMD_S_YuLei_Succes {
		public ushort chair_id_;											//椅子号
		public ushort yulei_type_;											//雷类型
		public uint yulei_count_;											//雷数量
	}

	public struct CMD_C_Yu_Lei_Apply {										//申请用雷
		public uint yulei_type_;											//雷类型
		public uint yulei_count_;											//雷数量
	}

	public struct CMD_S_Hao_Jiao_FAILED {
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public byte[] failed_info_;											//错误信息
	}

	/// <summary>
	/// bird_id is fixed at 150 ushort slots, independent of MAX_BIRD_IN_MANAGER. bird_count_ is
	/// carried separately.
	/// </summary>
	public struct CMD_S_Change_Scene {
		public byte				scene_;									//场景索引
		public ushort			bird_count_;							//待拷贝的数目
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 150)]
		public ushort[] 		bird_id;								//鱼标示数组
	}


	/// <summary>
	/// count_ is a uint beside a fixed array of 200 CMD_S_Send_Path_Bird records that are always
	/// laid out in full.
	/// </summary>
	public struct CMD_S_Send_Path_Shape_Bird {						//写地图  
		public uint count_;											//数量
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
		public CMD_S_Send_Path_Bird[]	path_bird_;					//数组
	}

	public struct CMD_S_Cannon_Level {
		public ushort chair_id_;											//椅子号
		public ushort level_;												//炮管类型
	}

	public struct CMD_S_User_End {
		public ushort chair_id_;											//椅子号
	}

	public struct CMD_S_Canncle_Pochan {
		public ushort chair_id_;											//椅子号
	}

	/// <summary>
	/// Gives a seated player's starting gold, cannon, diamonds and vip value in one message, using
	/// the same field types as the matching members of Role_Net_Object.
	/// </summary>
	public struct CMD_S_Sit_Down {
		public ushort chair_id_;											//椅子号
		public uint user_gold_;												//用户金币
		public ushort cannon_type_;											//炮管类型
		public ushort cannon_level_;										//炮管等级
		public uint diamond_;												//钻石数量
		public uint vip_plus_;												//vip加成
	}

	/// <summary>
	/// level_ is a uint in this request, while the CMD_S_Vip_Plus reply carries level_ as a ushort.
	/// </summary>
	public struct CMD_C_Cannon_Vip_Plus {
		public uint level_;													//炮vip等级
	}

	public struct CMD_S_Vip_Plus {
		public ushort chair_id_;											//椅子号
		public ushort level_;												//vip等级
	}

	public struct CMD_S_Fast {
		public ushort chair_id_;											//椅子号
		public float last_time_;											//剩余时间
		public ushort cost_daimond_;										//消耗钻石
	}

	/// <summary>
	/// Two uint ids. The server form adds chair_id_ in front, which shifts both ids by the aligned
	/// ushort.
	/// </summary>
	public struct CMD_C_Chat {
		public uint emoticon_id_;
		public uint phrases_id_;
	}
	public struct CMD_S_Chat {
		public ushort chair_id_;
		public uint emoticon_id_;
		public uint phrases_id_;
	}

	/// <summary>
	/// energy_cannon_ is a byte flag placed between two ushorts, followed by the 12-byte Point
	/// pt_brid_.
	/// </summary>
	public struct CMD_S_Change_Energy_Connon {
		public ushort chair_id_;											//椅子号
		public byte energy_cannon_;											//能量炮
		public ushort energy_cannon_type_;									//炮管类型
		public Point pt_brid_;												//能量炮的鱼的坐标
	}

	public struct CMD_S_Chat_Fail {
		public ushort		failed_code_;									//失败错误码 0成功。1防止刷屏。2防止过度消耗金币
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public byte[] failed_info_;											//错误信息
	}


	/// <summary>
	/// message is a raw fixed 128-byte field, wider than the 33-byte nickname in CMD_S_GAME_MASTE.
	/// </summary>
	public struct CMD_C_GAME_MASTE {
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public byte[] message;
	}

	/// <summary>
	/// These are mutable static fields, not const. They can be reassigned at run time and cannot
	/// appear in attribute arguments or switch case labels, unlike the constants above.
	/// </summary>
	public static ushort AUTO_ITEM_FAST_VIP		= 1;						//自动使用魔法	vip
	public static ushort AUTO_ITEM_FOCUS_VIP	= 2;						//自动使用锁定	vip
	public static ushort AUTO_ITEM_ENERGY_VIP	= 3;						//自动能量炮
}
