// Stands in for the hall server's rankings: the users sorted by experience, gold,
// torpedoes owned, money paid or diamonds, answered ten at a time from the asked start.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public static class HallRank
    {
        private const int c_nPage = 10;                 // CMD_GP_TopInfoList.TopInfo slots

        public static void Register(HallService hall, ServerState state)
        {
            hall.On(CMD_Plaza.MDM_GP_USER, CMD_Plaza.SUB_GP_TOP_GET, (link, user, aBody) => OnTopGet(state, link, aBody));
        }

        // The score a ranking sorts by; the experience ranking sorts by level first and shows the
        // experience within the level.
        private static long Score(ServerState state, CMD_Plaza.enTopType emType, UserRecord user)
        {
            switch (emType)
            {
                case CMD_Plaza.enTopType.enTop_Exp: return user.Experience;
                case CMD_Plaza.enTopType.enTop_Gold: return user.Gold;
                case CMD_Plaza.enTopType.enTop_Warhead: return Util.YuLeiLevelList.Sum(id => (long)user.Props.GetValueOrDefault((uint)id));
                case CMD_Plaza.enTopType.enTop_Pay: return user.VipExperience;
                default: return user.Diamond;
            }
        }

        private static void OnTopGet(ServerState state, PacketLink link, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_GetTopInfoList request = (CMD_Plaza.CMD_GP_GetTopInfoList)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_GetTopInfoList), false);
            CMD_Plaza.enTopType emType = (CMD_Plaza.enTopType)request.wType;
            List<CMD_Plaza.tagTopInfo> liTop = state.Users.Values
                .OrderByDescending(u => emType == CMD_Plaza.enTopType.enTop_Exp ? u.Level : 0).ThenByDescending(u => Score(state, emType, u)).ThenBy(u => u.UserID)
                .Skip(request.wStartIndex).Take(c_nPage)
                .Select(u => new CMD_Plaza.tagTopInfo
                {
                    dwGameID = u.GameID,
                    wFaceID = u.FaceID,
                    wVipOrder = (ushort)state.GetVipLevel(u),
                    nGameLevel = u.Level,
                    nScore = Score(state, emType, u),
                    szNickname = HallService.Text(u.NickName, 32),
                }).ToList();
            link.Send(GlobalDef.MDM_GP_USER, GlobalDef.SUB_GP_TOP_GET, new CMD_Plaza.CMD_GP_TopInfoList
            {
                wType = request.wType,
                wStartIndex = request.wStartIndex,
                wCount = (ushort)liTop.Count,
                TopInfo = liTop.ToArray(),
            });
        }
    }
}
