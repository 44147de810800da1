// Stands in for the hall server's bag: the user's props, pushed with the logon and on
// request, selling props to the system for gold, and giving props to another user by game id within
// the day's allowance (torpedoes only, by VIP level), which the logon pushes too.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    /// <summary>
    /// Register hooks the hall's logon event to push the bag and the torpedo allowance, and sends
    /// three props sub-commands to their handlers. On the first check of a new day, Allowance
    /// clears the user's given-today counts. It then returns the prop's per-VIP count times the VIP
    /// level, less what was already given: a count of 2 at VIP 3 with 4 given leaves 2. TakeGift
    /// checks the count, the stock and the allowance before it takes anything. OnGive finds the
    /// receiver by game id and refuses a user giving to themselves. Sold props pay the sale price
    /// times the count: 50 × 3 gives 150 gold.
    /// </summary>
    public static class HallBag
    {
        public static void Register(HallService hall, ServerState state)
        {
            hall.LoggedOn += (link, user) =>
            {
                SendBag(link, user);
                SendAllowance(state, link, user);
            };
            hall.On(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_MANAGER_LOADUSERPROPLIST, (link, user, aBody) => SendBag(link, user));
            hall.On(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_SALESYS, (link, user, aBody) => OnSell(state, link, user, aBody));
            hall.On(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_LARGESS, (link, user, aBody) => OnGive(state, hall, link, user, aBody));
        }

        public static void SendBag(PacketLink link, UserRecord user)
        {
            List<KeyValuePair<uint, uint>> liOwned = user.Props.Where(p => p.Value > 0).ToList();
            link.Send(GlobalDef.MDM_GP_PROP, GlobalDef.SUB_GP_QUERY_BAG_OK, new CMD_Plaza.CMD_GP_UserPropInfo { dwUserID = user.UserID, dwItemCount = (uint)liOwned.Count });
            if (liOwned.Count > 0)
            {
                link.Send(GlobalDef.MDM_GP_PROP, GlobalDef.SUB_GP_GET_USER_PROP_ITEM, liOwned.SelectMany(p => DataConvert.StructToBytes(new CMD_Plaza.CMD_GP_GetUserPropItem { dwUserID = user.UserID, UserPropItem = HallShop.UserPropItem(user, p.Key) })).ToArray());
            }
        }

        /// <summary>
        /// How many of a torpedo the user may still give today: the VIP level times the per-level
        /// count; other props none.
        /// </summary>
        public static uint Allowance(ServerState state, UserRecord user, uint uPropID)
        {
            if (user.GivenDay != DateTime.Today)
            {
                user.GivenDay = DateTime.Today;
                user.GivenToday.Clear();
            }
            uint uPerVip, uGiven;
            state.TorpedoGivePerVip.TryGetValue(uPropID, out uPerVip);
            user.GivenToday.TryGetValue(uPropID, out uGiven);
            return (uint)Math.Max(0, uPerVip * state.GetVipLevel(user) - uGiven);
        }

        /// <summary>
        /// Takes props the user gives away off the bag and the day's allowance; false (nothing taken)
        /// when the user has too few or the allowance is short.
        /// </summary>
        public static bool TakeGift(ServerState state, UserRecord user, uint uPropID, uint uCount)
        {
            uint uHave;
            user.Props.TryGetValue(uPropID, out uHave);
            if (uCount == 0 || uCount > uHave || uCount > Allowance(state, user, uPropID))
            {
                return false;
            }
            HallService.AddProp(user, uPropID, -uCount);
            uint uGiven;
            user.GivenToday.TryGetValue(uPropID, out uGiven);
            user.GivenToday[uPropID] = uGiven + uCount;
            return true;
        }

        private static void SendAllowance(ServerState state, PacketLink link, UserRecord user)
        {
            link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_GET_SEND_YULEI_RESULT, new CMD_Plaza.CMD_GP_Fish_Send_Yulei_Result
            {
                dwUserID = user.UserID,
                nCanSendYuLeiCount = Util.YuLeiLevelList.Take(5).Select(id => Allowance(state, user, (uint)id)).ToArray(),
                szDescribe = HallService.Text(string.Empty, 128),
            });
        }

        private static void OnSell(ServerState state, PacketLink link, UserRecord user, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_UserPropSaleSys sale = (CMD_Plaza.CMD_GP_UserPropSaleSys)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_UserPropSaleSys), false);
            PropDef prop = state.Props.Find(p => p.ID == sale.dwPropID);
            uint uHave;
            user.Props.TryGetValue(sale.dwPropID, out uHave);
            if (prop == null || prop.SalePrice <= 0 || sale.dwPropCount == 0 || sale.dwPropCount > uHave)
            {
                HallShop.SendPropError(link, "道具数量不足，无法出售！");
                return;
            }
            int nMoney = prop.SalePrice * (int)sale.dwPropCount;
            HallService.AddProp(user, prop.ID, -sale.dwPropCount);
            user.Gold += nMoney;
            Console.WriteLine("HallBag-> " + user.Accounts + " sold " + sale.dwPropCount + " of prop " + prop.ID + " for " + nMoney);
            link.Send(GlobalDef.MDM_GP_PROP, GlobalDef.MDM_USER_PROP_SALESSYS_GET, new CMD_Plaza.CMD_GP_UserPropSaleSysGet
            {
                dwUserID = user.UserID,
                dwPropStatus = sale.dwPropStatus,
                dwPropID = prop.ID,
                dwPropCount = user.Props[prop.ID],
                dwSalePropCount = sale.dwPropCount,
                nSaleMoney = nMoney,
                nScore = user.Gold,
            });
        }

        // dwToUserID is the game id the giver typed; the result names the receiver by user id.
        private static void OnGive(ServerState state, HallService hall, PacketLink link, UserRecord user, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_UserPropLargess gift = (CMD_Plaza.CMD_GP_UserPropLargess)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_UserPropLargess), false);
            UserRecord receiver = state.FindGameID(gift.dwToUserID);
            if (receiver == null || receiver == user)
            {
                HallShop.SendPropError(link, "受赠玩家不存在，请检查ID！");
                return;
            }
            if (!TakeGift(state, user, gift.dwPropID, gift.dwLargessPropCount))
            {
                HallShop.SendPropError(link, "道具数量或当日剩余可赠送数量不足！");
                return;
            }
            HallService.AddProp(receiver, gift.dwPropID, gift.dwLargessPropCount);
            Console.WriteLine("HallBag-> " + user.Accounts + " gave " + gift.dwLargessPropCount + " of prop " + gift.dwPropID + " to " + receiver.Accounts);
            CMD_Plaza.CMD_GP_UserPropLargessGet result = new CMD_Plaza.CMD_GP_UserPropLargessGet
            {
                dwUserID = user.UserID,
                dwPropID = gift.dwPropID,
                dwPropStatus = gift.dwPropStatus,
                dwLargessPropCount = gift.dwLargessPropCount,
                dwPropCount = user.Props[gift.dwPropID],
                dwToUserID = receiver.UserID,
                dwToPropStatus = gift.dwToPropStatus,
                dwToPropCount = receiver.Props[gift.dwPropID],
            };
            link.Send(GlobalDef.MDM_GP_PROP, GlobalDef.MDM_USER_PROP_LARGESS_GET, result);
            hall.Online(receiver.UserID)?.Send(GlobalDef.MDM_GP_PROP, GlobalDef.MDM_USER_PROP_LARGESS_GET, result);
        }
    }
}
