/*
 * Filters the server list manager's game servers down to rooms whose server ID lies in 8000..8999
 * and whose lMatchDraw matches the requested cannon value.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 房间查询工具
/// </summary>
public class RoomSearch : MonoBehaviour
{
    /// <summary>
    /// 房间名称的“炮”枚举
    /// </summary>
    public enum EnMinPao
    {
        /// <summary>
        /// 全部
        /// </summary>
        Pao_All = 0,
        /// <summary>
        /// 1炮
        /// </summary>
        Pao_1 = 1,
        /// <summary>
        /// 30炮
        /// </summary>
        Pao_30 = 30,
        /// <summary>
        /// 200炮
        /// </summary>
        Pao_200 = 200,
        /// <summary>
        /// 500炮
        /// </summary>
        Pao_500 = 500,
    }

    public static List<GlobalDef.TagGameServer> GetRoom(EnMinPao enMinPao)
    {
        List<GlobalDef.TagGameServer> lst_rtn = new List<GlobalDef.TagGameServer>();
        int iPao = (int)enMinPao;

		var gameServers  = GlobalUnits.Instance().GetSeverListManager().GetGameServer();

		foreach(var listServer in gameServers.Values)
		{
			GlobalDef.TagGameServer temp = listServer.m_GameServer;
			Vector2 vRange = GetRoomIDRange();
			// Both bounds are inclusive, so IDs 8000 and 8999 qualify while 7999 and 9000 do not.
			if(temp.wServerID >= vRange.x && temp.wServerID <= vRange.y)
			{
				if (iPao == (int)EnMinPao.Pao_All)
				{
					lst_rtn.Add(temp);
				}
				else
				{
					// For any value other than Pao_All, lMatchDraw must equal the enum's number;
					// for example, Pao_30 keeps only servers with lMatchDraw 30. Pao_All keeps
					// every server in range.
					if (temp.lMatchDraw == iPao)
					{
						lst_rtn.Add(temp);
					}
				}
			}
		}

        return lst_rtn;
    }

	static Vector2 GetRoomIDRange()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer && Constant.s_nTargetVersion == 1)
		{
			return new Vector2(8000,8999);
		}
		else
		{
			return new Vector2(8000,8999);
		}
	}
}
