// Stands in for the hall server's mail: gifts to friends become mails (free gold
// once a day per friend, torpedoes from the bag within the day's allowance), and a mail is read, its
// items taken once, deleted one by one or all together.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public static class HallMail
    {
        public static void Register(HallService hall, ServerState state)
        {
            hall.On(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_SEND, (link, user, aBody) => OnSend(state, hall, link, user, aBody));
            hall.On(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_READ, (link, user, aBody) => OnRead(link, user, aBody, false));
            hall.On(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_GETPROP, (link, user, aBody) => OnRead(link, user, aBody, true));
            hall.On(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_DELETE, (link, user, aBody) => OnDelete(link, user, aBody));
            hall.On(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_DELETE_ALL, (link, user, aBody) =>
            {
                user.Mails.Clear();
                link.Send(GlobalDef.MDM_GP_MAIL, GlobalDef.MDM_MAIL_DELETE_ALL_GET, BitConverter.GetBytes(user.UserID));
            });
        }

        public static void SendError(PacketLink link, ushort wMain, ushort wSub, string sText)
        {
            byte[] aText = DataConvert.StringToByte(sText);
            link.Send(wMain, wSub, new CMD_Plaza.CMD_GP_ErrorMSG { lCode = 1, lLength = aText.Length, szDescribe = HallService.Text(sText, 1024) });
        }

        /// <summary>
        /// Puts a mail in the user's box and, when the user is online, pushes it.
        /// </summary>
        public static void Deliver(ServerState state, HallService hall, UserRecord to, ushort wType, string sTitle, string sContent, List<KeyValuePair<uint, uint>> liItems)
        {
            MailRecord mail = new MailRecord { ID = state.NewMailID(), Type = wType, SendTime = DateTimeOffset.Now.ToUnixTimeSeconds(), Title = sTitle, Content = sContent, Items = liItems };
            to.Mails.Add(mail);
            hall.Online(to.UserID)?.Send(GlobalDef.MDM_GP_MAIL, GlobalDef.MDM_MAIL_RECEIVE_RESULT, HallService.MailInfo(mail));
        }

        // dwRecvUserID is the friend's game id; the result names the friend by user id.
        private static void OnSend(ServerState state, HallService hall, PacketLink link, UserRecord user, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_UserMailSend send = (CMD_Plaza.CMD_GP_UserMailSend)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_UserMailSend), false);
            UserRecord friend = state.FindGameID(send.dwRecvUserID);
            GlobalDef.tagPropItemInfo item = send.PropItem[0];
            string sRefusal = null;
            if (friend == null || !user.Friends.Contains(friend.UserID))
            {
                sRefusal = "对方不是您的好友！";
            }
            else if (send.wType == CMD_Plaza.CMD_GP_SEND_USER_MAIL_ITEM_COUNT_DEFAULT)
            {
                DateTime dtSent;
                if (user.GoldSentDay.TryGetValue(friend.UserID, out dtSent) && dtSent == DateTime.Today)
                {
                    sRefusal = "今天已经给这位好友赠送过鱼币了！";
                }
                else
                {
                    user.GoldSentDay[friend.UserID] = DateTime.Today;
                    item = new GlobalDef.tagPropItemInfo { dwPropID = (uint)GlobalDef.enUserProp.Gold, dwCount = ServerState.c_uFreeGold };
                    Deliver(state, hall, friend, send.wType, "好友赠送", "好友" + user.NickName + "赠送给您" + item.dwCount + "鱼币。", new List<KeyValuePair<uint, uint>> { new KeyValuePair<uint, uint>(item.dwPropID, item.dwCount) });
                }
            }
            else if (send.wType == CMD_Plaza.CMD_GP_SEND_USER_MAIL_ITEM_COUNT_YULEI && HallBag.TakeGift(state, user, item.dwPropID, item.dwCount))
            {
                PropDef prop = state.Props.Find(p => p.ID == item.dwPropID);
                Deliver(state, hall, friend, send.wType, "好友赠礼", "好友" + user.NickName + "赠送给您" + item.dwCount + "个" + prop.Name + "。", new List<KeyValuePair<uint, uint>> { new KeyValuePair<uint, uint>(item.dwPropID, item.dwCount) });
            }
            else
            {
                sRefusal = "道具数量或当日剩余可赠送数量不足！";
            }
            if (sRefusal != null)
            {
                SendError(link, GlobalDef.MDM_GP_MAIL, GlobalDef.MDM_MAIL_ERRORMSG_RESULT, sRefusal);
                return;
            }
            Console.WriteLine("HallMail-> " + user.Accounts + " sent " + item.dwCount + " of prop " + item.dwPropID + " to " + friend.Accounts);
            link.Send(GlobalDef.MDM_GP_MAIL, GlobalDef.MDM_MAIL_SEND_RESULT, new CMD_Plaza.CMD_GP_SendUserMailSendResult
            {
                dwRecvUserID = friend.UserID,
                wType = send.wType,
                wItemCount = 1,
                PropItem = new[] { item },
            });
        }

        // Read sets the read flag; take (bTake) gives the mail's items once and sets both flags.
        private static void OnRead(PacketLink link, UserRecord user, byte[] aBody, bool bTake)
        {
            CMD_Plaza.CMD_GP_UserMailRead read = (CMD_Plaza.CMD_GP_UserMailRead)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_UserMailRead), false);
            MailRecord mail = user.Mails.Find(m => m.ID == read.dwID);
            if (mail == null)
            {
                SendError(link, GlobalDef.MDM_GP_MAIL, GlobalDef.MDM_MAIL_ERRORMSG_RESULT, "邮件不存在！");
                return;
            }
            ushort wFlag = (ushort)GlobalDef.emMailFlag.IS_READ;
            if (bTake)
            {
                if ((mail.ReadGetFlag & (ushort)GlobalDef.emMailFlag.IS_GETPROP) != 0 || mail.Items.Count == 0)
                {
                    SendError(link, GlobalDef.MDM_GP_MAIL, GlobalDef.MDM_MAIL_ERRORMSG_RESULT, "该邮件的附件已领取！");
                    return;
                }
                mail.Items.ForEach(p => HallService.AddProp(user, p.Key, p.Value));
                wFlag |= (ushort)GlobalDef.emMailFlag.IS_GETPROP;
                Console.WriteLine("HallMail-> " + user.Accounts + " took mail " + mail.ID + ": " + string.Join(",", mail.Items.Select(p => p.Key + "x" + p.Value)));
            }
            mail.ReadGetFlag |= wFlag;
            link.Send(GlobalDef.MDM_GP_MAIL, bTake ? GlobalDef.MDM_MAIL_GETPROP_GET : GlobalDef.MDM_MAIL_READ_GET, new CMD_Plaza.CMD_GP_UserMailReadResult { dwID = mail.ID, wReadGetFlag = mail.ReadGetFlag });
        }

        private static void OnDelete(PacketLink link, UserRecord user, byte[] aBody)
        {
            CMD_Plaza.CMD_GP_UserMailRead delete = (CMD_Plaza.CMD_GP_UserMailRead)DataConvert.BytesToStruct(aBody, typeof(CMD_Plaza.CMD_GP_UserMailRead), false);
            if (user.Mails.RemoveAll(m => m.ID == delete.dwID) == 0)
            {
                SendError(link, GlobalDef.MDM_GP_MAIL, GlobalDef.MDM_MAIL_ERRORMSG_RESULT, "邮件不存在！");
                return;
            }
            link.Send(GlobalDef.MDM_GP_MAIL, GlobalDef.MDM_MAIL_DELETE_GET, new CMD_Plaza.CMD_GP_UserMailDeleteResult { wItemCount = 1, UserMailRead = new[] { delete } });
        }
    }
}
