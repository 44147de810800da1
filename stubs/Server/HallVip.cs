// Stands in for the hall server's VIP rewards: the one-time gold and diamonds of a
// VIP tier the user has reached, once per tier.
using System;

namespace Server
{
    public static class HallVip
    {
        public static void Register(HallService hall, ServerState state)
        {
            hall.On(CMD_Plaza.MDM_GP_USER, CMD_Plaza.SUB_GP_GET_VIP_REWARD, (link, user, aBody) => OnGetVipReward(state, link, user, aBody));
        }

        // A tier not reached, or taken before, gets a result with no reward (the client grants nothing).
        private static void OnGetVipReward(ServerState state, PacketLink link, UserRecord user, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_GetVipReward request = (CMD_Plaza.CMD_GP_GetVipReward)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_GetVipReward), false);
            int nLevel = (int)request.dwVipLevel;
            CMD_Plaza.CMD_GP_GetVipReward_Result result = new CMD_Plaza.CMD_GP_GetVipReward_Result { dwVipLevel = request.dwVipLevel };
            VipTier tier = state.VipTiers.Find(t => t.Level == nLevel);
            if (tier != null && nLevel > 0 && nLevel <= state.GetVipLevel(user) && nLevel < GlobalDef.g_dwVipOneTimeReward.Length
                && (user.VipRewardFlags & GlobalDef.g_dwVipOneTimeReward[nLevel]) == 0)
            {
                user.VipRewardFlags |= GlobalDef.g_dwVipOneTimeReward[nLevel];
                user.Gold += tier.Gold;
                user.Diamond += tier.Diamond;
                result.lRewardGold = tier.Gold;
                result.lRewardDiamond = tier.Diamond;
            }
            Console.WriteLine("HallVip-> " + user.Accounts + " VIP " + nLevel + " reward: " + result.lRewardGold + " gold, " + result.lRewardDiamond + " diamonds");
            link.Send(GlobalDef.MDM_GP_USER, GlobalDef.SUB_GP_GET_VIP_REWARD_RESULT, result);
        }
    }
}
