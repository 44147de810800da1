// Stands in for the hall server's friends: search by game id, random suggestions, a
// request to add that the other user sees (pushed when online, listed with the logon) and accepts or
// ignores, and deleting a friend; both sides are told.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public static class HallFriend
    {
        private const int c_nRandCount = 8;             // UIPanelAddFriend shows at most 8

        public static void Register(HallService hall, ServerState state)
        {
            hall.LoggedOn += (link, user) => SendRequests(state, link, user);
            hall.On(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_FRIEND_PROVING_LIST, (link, user, aBody) => SendRequests(state, link, user));
            hall.On(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_SEARCH_FRIEND, (link, user, aBody) => OnSearch(state, link, user, aBody));
            hall.On(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_RAND_FRIEND, (link, user, aBody) => OnRandom(state, hall, link, user));
            hall.On(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_FRIEND_ADD, (link, user, aBody) => OnAdd(state, hall, link, user, aBody));
            hall.On(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_FRIEND_PROVING, (link, user, aBody) => OnProving(state, hall, link, user, aBody));
            hall.On(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_FRIEND_DELETE, (link, user, aBody) => OnDelete(state, hall, link, user, aBody));
        }

        /// <summary>
        /// A user as another one sees it in the friend list: dwSendCount is the free gold sent today.
        /// </summary>
        public static GlobalDef.tagFriendInfo Info(ServerState state, UserRecord viewer, UserRecord user)
        {
            GlobalDef.tagFriendInfo info = HallService.FriendInfo(user);
            info.wVipLevel = (ushort)state.GetVipLevel(user);
            DateTime dtSent;
            info.dwSendCount = viewer.GoldSentDay.TryGetValue(user.UserID, out dtSent) && dtSent == DateTime.Today ? 1u : 0u;
            return info;
        }

        private static GlobalDef.tagProvingInfo Proving(ServerState state, UserRecord from, UserRecord to)
        {
            string sText;
            to.RequestTexts.TryGetValue(from.UserID, out sText);
            return new GlobalDef.tagProvingInfo
            {
                dwUserID = from.UserID,
                dwAddUserID = to.UserID,
                dwGameID = from.GameID,
                wFaceID = from.FaceID,
                wVipLevel = (ushort)state.GetVipLevel(from),
                szNickname = HallService.Text(from.NickName, 32),
                szProvingString = HallService.Text(sText ?? string.Empty, CMD_Plaza.CMD_GP_ProvingContentList.CHAT_MESSAGE_LENGTH),
            };
        }

        private static void SendError(PacketLink link, string sText)
        {
            HallMail.SendError(link, GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_ERRORMSG_RESULT, sText);
        }

        private static void SendRequests(ServerState state, PacketLink link, UserRecord user)
        {
            List<UserRecord> liFrom = user.Requests.Select(state.FindUser).Where(u => u != null).Take(20).ToList();
            link.Send(GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_FRIEND_PROVING_LIST_GET, new CMD_Plaza.CMD_GP_FriendProvingList
            {
                dwCount = (uint)liFrom.Count,
                ProvingInfo = liFrom.Select(u => Proving(state, u, user)).ToArray(),
            });
        }

        private static void OnSearch(ServerState state, PacketLink link, UserRecord user, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_FriendSearch search = (CMD_Plaza.CMD_GP_FriendSearch)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_FriendSearch), false);
            UserRecord found = state.FindGameID(search.dwGameID);
            if (found == null)
            {
                SendError(link, "没有找到ID为" + search.dwGameID + "的玩家！");
                return;
            }
            link.Send(GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_FRIEND_SEARCH_GET, new CMD_Plaza.CMD_GP_FriendSearchResult { FriendInfo = Info(state, user, found) });
        }

        // Other users who are not friends yet, those online first, in random order.
        private static void OnRandom(ServerState state, HallService hall, PacketLink link, UserRecord user)
        {
            Random random = new Random();
            List<UserRecord> liUsers = state.Users.Values.Where(u => u != user && !user.Friends.Contains(u.UserID))
                .OrderBy(u => hall.Online(u.UserID) == null).ThenBy(u => random.Next()).Take(c_nRandCount).ToList();
            link.Send(GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_FRIEND_RAND_OK, new CMD_Plaza.CMD_GP_RandFriendList
            {
                wCount = (ushort)liUsers.Count,
                FriendInfo = liUsers.Select(u => Info(state, user, u)).ToArray(),
            });
        }

        // dwFriendID is the other user's game id.
        private static void OnAdd(ServerState state, HallService hall, PacketLink link, UserRecord user, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_FriendAdd add = (CMD_Plaza.CMD_GP_FriendAdd)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_FriendAdd), false);
            UserRecord other = state.FindGameID(add.dwFriendID);
            string sRefusal = other == null ? "该玩家不存在！" : other == user ? "不能添加自己为好友！"
                : user.Friends.Contains(other.UserID) ? "对方已经是您的好友了！" : other.Requests.Contains(user.UserID) ? "已经发送过好友申请，请等待对方验证！" : null;
            if (sRefusal != null)
            {
                SendError(link, sRefusal);
                return;
            }
            other.Requests.Add(user.UserID);
            other.RequestTexts[user.UserID] = DataConvert.ByteToString(add.szProvingString, true);
            Console.WriteLine("HallFriend-> " + user.Accounts + " asks " + other.Accounts + " to be friends");
            link.Send(GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_FRIEND_ADD_GET, new CMD_Plaza.CMD_PS_FriendAddResult { lCode = 0 });
            hall.Online(other.UserID)?.Send(GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_FRIEND_ADD_GET, new CMD_Plaza.CMD_PS_FriendAddResult { lCode = 0, ProvingInfo = Proving(state, user, other) });
        }

        // wType 2 accepts, 3 ignores; wAllFlag 1 answers the request of user id dwFriendID, 2 all requests.
        private static void OnProving(ServerState state, HallService hall, PacketLink link, UserRecord user, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_FriendProving proving = (CMD_Plaza.CMD_GP_FriendProving)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_FriendProving), false);
            List<uint> liFrom = proving.wAllFlag == 2 ? user.Requests.ToList() : user.Requests.Where(id => id == proving.dwFriendID).ToList();
            if (liFrom.Count == 0)
            {
                SendError(link, "该好友申请已不存在！");
                return;
            }
            foreach (uint uFrom in liFrom)
            {
                user.Requests.Remove(uFrom);
                user.RequestTexts.Remove(uFrom);
                UserRecord from = state.FindUser(uFrom);
                if (from == null)
                {
                    continue;
                }
                if (proving.wType == 2 && !user.Friends.Contains(uFrom))
                {
                    user.Friends.Add(uFrom);
                    from.Friends.Add(user.UserID);
                    from.Requests.Remove(user.UserID);
                    hall.Online(uFrom)?.Send(GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_FRIEND_PROVING_RESULT, new CMD_Plaza.CMD_PS_FriendProvingResult { wType = 2, wAllFlag = 1, FriendInfo = Info(state, from, user) });
                }
                Console.WriteLine("HallFriend-> " + user.Accounts + (proving.wType == 2 ? " accepts " : " ignores ") + from.Accounts);
                link.Send(GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_FRIEND_PROVING_RESULT, new CMD_Plaza.CMD_PS_FriendProvingResult { wType = proving.wType, wAllFlag = proving.wAllFlag, FriendInfo = Info(state, user, from) });
            }
        }

        // dwFriendID is the friend's game id; both lists lose each other.
        private static void OnDelete(ServerState state, HallService hall, PacketLink link, UserRecord user, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_FriendDelete delete = (CMD_Plaza.CMD_GP_FriendDelete)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_FriendDelete), false);
            UserRecord friend = state.FindGameID(delete.dwFriendID);
            if (friend == null || !user.Friends.Remove(friend.UserID))
            {
                SendError(link, "对方不是您的好友！");
                return;
            }
            friend.Friends.Remove(user.UserID);
            Console.WriteLine("HallFriend-> " + user.Accounts + " deletes " + friend.Accounts);
            link.Send(GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_FRIEND_DELETE_GET, delete);
            hall.Online(friend.UserID)?.Send(GlobalDef.MDM_GP_FRIEND, GlobalDef.MDM_FRIEND_DELETE_GET, new CMD_Plaza.CMD_GP_FriendDelete { dwFriendID = user.GameID });
        }
    }
}
