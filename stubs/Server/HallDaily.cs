// Stands in for the hall server's daily rewards: the sign-in of days 1..7
// in a row, the month card's reward once a day while the card lasts, the one-time share reward, and
// their configurations, pushed with the logon.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    /// <summary>
    /// Register pushes the sign-in, month-card and share-reward configurations on logon, and sends
    /// four logon sub-commands to their handlers. DayFlag keeps the run going only when the last
    /// sign-in was yesterday: SignDays 3 gives day 4, SignDays 7 gives day 1 (7 % 7 + 1), and a gap
    /// starts again at 1. Sign-in gold is that day's SignGold times the VIP multiplier; a VIP level
    /// past the end of the table uses its last entry. The month-card reward is paid once a day
    /// while MonthCardEnd is still in the future, and the share reward once per user.
    /// </summary>
    public static class HallDaily
    {
        public static void Register(HallService hall, ServerState state)
        {
            hall.LoggedOn += (link, user) =>
            {
                SendSignConfig(state, link);
                link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_GET_VIP_MONTH_REWARD_CONFIG_RESULT, new CMD_Plaza.CMD_GP_VipMonthRewardConfig
                {
                    wVipMonthLevel = 1,                     // the nVipMonth of an active card
                    wCount = (ushort)state.MonthCardDaily.Count,
                    PropItem = Items(state.MonthCardDaily),
                });
                link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_GET_SHARE_REWARD_CONFIG_RESULT, new CMD_Plaza.CMD_GP_ShareRewardConfig
                {
                    wCount = (ushort)state.ShareReward.Count,
                    PropItem = Items(state.ShareReward),
                });
            };
            hall.On(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_PHONE_REQ_QIANDAOCONFIG, (link, user, aBody) => SendSignConfig(state, link));
            hall.On(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_PHONE_REQ_QIANDAO, (link, user, aBody) => OnSign(state, link, user));
            hall.On(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_GETVIPMONTHREWARD, (link, user, aBody) => OnMonthReward(state, link, user));
            hall.On(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_GETSHAREREWARD, (link, user, aBody) => OnShareReward(state, link, user));
        }

        /// <summary>
        /// The day of the row the user signs in today (1..7, after 7 again 1), 0 when signed today.
        /// </summary>
        public static uint DayFlag(UserRecord user)
        {
            if (user.LastSign.Date == DateTime.Today)
            {
                return 0;
            }
            return user.LastSign.Date == DateTime.Today.AddDays(-1) ? (uint)(user.SignDays % 7 + 1) : 1u;
        }

        public static bool MonthRewardDue(UserRecord user)
        {
            return user.MonthCardEnd > DateTime.Now && user.LastMonthReward.Date != DateTime.Today;
        }

        public static GlobalDef.tagPropItemInfo[] Items(List<KeyValuePair<uint, uint>> liItems)
        {
            return liItems.Select(p => new GlobalDef.tagPropItemInfo { dwPropID = p.Key, dwCount = p.Value }).ToArray();
        }

        private static void SendSignConfig(ServerState state, PacketLink link)
        {
            link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_SIGNIN_RESULT, new CMD_Plaza.CMD_GP_PhoneGetQianDaoConfig
            {
                nCount = (uint)state.SignGold.Length,
                nDay = Enumerable.Range(1, state.SignGold.Length).Select(d => (uint)d).ToArray(),
                nSendGold = state.SignGold,
            });
        }

        // Signed today already: a result with no day and no gold.
        private static void OnSign(ServerState state, PacketLink link, UserRecord user)
        {
            CMD_Plaza.CMD_GP_PhoneGetQianDao result = new CMD_Plaza.CMD_GP_PhoneGetQianDao { dwUserID = user.UserID };
            uint uDay = DayFlag(user);
            if (uDay > 0)
            {
                user.SignDays = (int)uDay;
                user.LastSign = DateTime.Today;
                result.nDay = uDay;
                result.nSendGold = state.SignGold[uDay - 1] * state.SignTimesByVip[Math.Min(state.GetVipLevel(user), state.SignTimesByVip.Length - 1)];
                user.Gold += result.nSendGold;
            }
            Console.WriteLine("HallDaily-> " + user.Accounts + " sign-in day " + result.nDay + ": " + result.nSendGold + " gold");
            link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_PHONE_GET_QIANDAO, result);
        }

        private static void OnMonthReward(ServerState state, PacketLink link, UserRecord user)
        {
            string sRefusal = user.MonthCardEnd <= DateTime.Now ? "您还没有月卡！" : MonthRewardDue(user) ? null : "今日的月卡奖励已领取！";
            if (sRefusal == null)
            {
                user.LastMonthReward = DateTime.Today;
                state.MonthCardDaily.ForEach(p => HallService.AddProp(user, p.Key, p.Value));
            }
            byte[] aText = DataConvert.StringToByte(sRefusal ?? string.Empty);
            link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_GET_VIP_MONTH_REWARD_RESULT_RESULT, new CMD_Plaza.CMD_GP_GetVipMonthRewardResult
            {
                lCode = sRefusal == null ? 0 : 1,
                wLength = (ushort)aText.Length,
                szDescribe = HallService.Text(sRefusal ?? string.Empty, 1024),
            });
        }

        /// <summary>
        /// The share reward, given once per user (claimed in the hall or in a room): false when it was
        /// taken before.
        /// </summary>
        public static bool GiveShareReward(ServerState state, UserRecord user)
        {
            if (user.Shared)
            {
                return false;
            }
            user.Shared = true;
            state.ShareReward.ForEach(p => HallService.AddProp(user, p.Key, p.Value));
            return true;
        }

        // Later claims get a non-zero code.
        private static void OnShareReward(ServerState state, PacketLink link, UserRecord user)
        {
            bool bGive = GiveShareReward(state, user);
            Console.WriteLine("HallDaily-> " + user.Accounts + " share reward " + (bGive ? "given" : "refused"));
            link.Send(GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_GET_SHARE_REWARD_RESULT_RESULT, new CMD_Plaza.CMD_GP_GetShareRewardResult { lCode = bGive ? 0 : 1 });
        }
    }
}
