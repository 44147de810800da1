// Stands in for the game's hall server: buying props from the system with diamonds (10/1061) or
// gold (10/1063), priced from the server's catalogue, and the one-click cannon unlock (1/60) that
// raises the cannon to a room's lowest value, both paid from the user's balance.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public static class HallShop
    {
        private const string TAG = "HallShop-> ";

        public static void Register(HallService hall, ServerState state)
        {
            hall.On(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_BUYSYS, (link, user, aBody) => OnBuy(state, link, user, aBody, false));
            hall.On(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_BUYSYS_BY_GOLD, (link, user, aBody) => OnBuy(state, link, user, aBody, true));
            hall.On(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_PHONE_REQ_QUICK_UNLOCK, (link, user, aBody) => OnQuickUnlock(state, link, user, aBody));
        }

        // Body: {dwUserID, dwBuyTypeCount} then dwBuyTypeCount tagPropBuySys. All items are paid
        // together or none is.
        private static void OnBuy(ServerState state, PacketLink link, UserRecord user, byte[] aBody, bool bGold)
        {
            int nHead = DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_UserPropBuySys));
            int nItem = DataConvert.GetStructSize(typeof(GlobalDef.tagPropBuySys));
            CMD_Plaza.CMD_GP_UserPropBuySys head = (CMD_Plaza.CMD_GP_UserPropBuySys)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_UserPropBuySys), false);
            List<KeyValuePair<PropDef, uint>> liBuy = new List<KeyValuePair<PropDef, uint>>();
            long lCost = 0;
            for (int i = 0; i < head.dwBuyTypeCount && nHead + (i + 1) * nItem <= aBody.Length; i++)
            {
                GlobalDef.tagPropBuySys buy = (GlobalDef.tagPropBuySys)DataConvert.BytesToStruct(aBody.Skip(nHead + i * nItem).ToArray(), typeof(GlobalDef.tagPropBuySys), false);
                PropDef prop = state.Props.FirstOrDefault(p => p.ID == buy.dwPropID);
                int nPrice = prop == null ? 0 : bGold ? prop.GoldPrice : prop.Price;
                if (nPrice <= 0 || buy.dwBuyCount == 0)
                {
                    SendPropError(link, "该道具不能购买！");
                    return;
                }
                liBuy.Add(new KeyValuePair<PropDef, uint>(prop, buy.dwBuyCount));
                lCost += (long)nPrice * buy.dwBuyCount;
            }
            if (liBuy.Count == 0)
            {
                SendPropError(link, "该道具不能购买！");
                return;
            }
            if ((bGold ? user.Gold : user.Diamond) < lCost)
            {
                SendPropError(link, bGold ? "鱼币不足，购买失败！" : "云钻不足，购买失败！");
                return;
            }
            HallService.AddProp(user, bGold ? (uint)GlobalDef.enUserProp.Gold : (uint)GlobalDef.enUserProp.Diamond, -lCost);
            List<byte> liReply = new List<byte>();
            foreach (KeyValuePair<PropDef, uint> buy in liBuy)
            {
                HallService.AddProp(user, buy.Key.ID, buy.Value);
                liReply.AddRange(DataConvert.StructToBytes(new GlobalDef.tagPropBuySysGet { dwBuyCount = buy.Value, UserPropItem = UserPropItem(user, buy.Key.ID) }));
            }
            Console.WriteLine(TAG + user.Accounts + " bought " + string.Join(",", liBuy.Select(b => b.Key.ID + "x" + b.Value)) + " for " + lCost + (bGold ? " gold" : " diamonds"));
            object result = bGold
                ? new CMD_Plaza.CMD_GP_UserPropBuySysByGoldGet { dwUserID = user.UserID, dwBuyTypeCount = (uint)liBuy.Count, nCostGold = lCost, nGold = user.Gold }
                : (object)new CMD_Plaza.CMD_GP_UserPropBuySysGet { dwUserID = user.UserID, dwBuyTypeCount = (uint)liBuy.Count, nCostDiamond = lCost, nDiamond = user.Diamond };
            link.Send(CMD_Plaza.MDM_GP_PROPS, bGold ? CMD_Plaza.SUB_GP_USERPROP_BUYSYS_BY_GOLD_GET : CMD_Plaza.SUB_GP_USERPROP_BUYSYS_GET, DataConvert.StructToBytes(result).Concat(liReply).ToArray());
        }

        // The price is what UIPanelQuickUnlock offers: the lock costs (each the price of the next
        // level) of the levels from the current cannon value up to the room's value, and their award.
        private static void OnQuickUnlock(ServerState state, PacketLink link, UserRecord user, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_PhoneReqUnlock request = (CMD_Plaza.CMD_GP_PhoneReqUnlock)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_PhoneReqUnlock), false);
            RoomConfig room = state.Rooms.FirstOrDefault(r => r.ServerID == request.wServerID);
            int nNow = state.GetLock(user.LockLevel).GunValue;
            LockLevel target = room == null ? null : state.LockLevels.FirstOrDefault(l => l.GunValue >= room.MatchDraw);
            if (target == null || target.Level <= user.LockLevel)
            {
                SendPropError(link, "无需解锁！");
                return;
            }
            List<LockLevel> liPaid = state.LockLevels.Where(l => l.GunValue >= nNow && l.GunValue < target.GunValue).ToList();
            int nCost = liPaid.Sum(l => l.Cost);
            int nAward = liPaid.Sum(l => l.Award);
            if (user.Diamond < nCost)
            {
                SendPropError(link, "云钻不足，解锁失败！");
                return;
            }
            user.Diamond -= nCost;
            user.Gold += nAward;
            user.LockLevel = target.Level;
            Console.WriteLine(TAG + user.Accounts + " unlocked cannon " + target.GunValue + " for " + nCost + " diamonds");
            link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_GUNLOCK_RESULT, new CMD_Plaza.CMD_GP_PhoneGetReqUnlock
            {
                lLockLevel = target.Level,
                lLockCost = nCost,
                lLockAward = nAward,
                dwAfterLevel = (uint)target.Level,
                lAfterDiamond = (int)user.Diamond,
                lAfterGold = (int)user.Gold,
            });
        }

        /// <summary>
        /// The bag entry of one prop as the client keeps it (dwPropCount = the count the user has now).
        /// </summary>
        public static GlobalDef.tagUserPropItem UserPropItem(UserRecord user, uint uPropID)
        {
            uint uCount;
            user.Props.TryGetValue(uPropID, out uCount);
            return new GlobalDef.tagUserPropItem
            {
                dwPropID = uPropID,
                dwPropCount = uCount,
                dwPropStatus = (uint)GlobalDef.enPropStatus.uNormal,
                szOverDate = HallService.Text(string.Empty, 32),
                szDefaultPara = HallService.Text(string.Empty, 32),
            };
        }

        /// <summary>
        /// The hall's refusal of a prop or money request (10/1999); the hall shows its text as a tip.
        /// </summary>
        public static void SendPropError(PacketLink link, string sMessage)
        {
            link.Send(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_PROP_ERROR, new CMD_Plaza.CMD_GP_PropError { lErrorCode = 1, szErrorDescribe = HallService.Text(sMessage, 128) });
        }
    }
}
