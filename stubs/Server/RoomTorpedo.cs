// Stands in for the fishing-room server's torpedoes: apply (218 -> 151, refused with 144) and throw
// (216 -> 145 + 147). The throw is paid from the bag, or with diamonds when the bag has too few,
// and catches every fish of the table within the blast around the hit point.
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public partial class RoomSeat
    {
        public uint TorpedoType;                // applied for (218), not thrown yet (216); 0 = none
        public uint TorpedoCount;
    }

    public class RoomTorpedo
    {
        private const float c_fBlastRadius = 200f;      // wire pixels

        private readonly RoomService m_Room;
        private readonly ServerState m_State;

        public RoomTorpedo(RoomService room, ServerState state)
        {
            m_Room = room;
            m_State = state;
            room.OnGame(CMD_GameScene.SUB_C_YULEI_APPLY, OnApply);
            room.OnGame(CMD_GameScene.SUB_C_YULEI, OnThrow);
        }

        private void Refuse(PacketLink link, string sError)
        {
            link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_YuLei_Failed, new CMD_GameScene.CMD_S_YuLei_Failed { failed_info_ = RoomProps.Text(sError) });
        }

        private void OnApply(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_GameScene.CMD_C_Yu_Lei_Apply apply = (CMD_GameScene.CMD_C_Yu_Lei_Apply)DataConvert.BytesToStruct(aBody, typeof(CMD_GameScene.CMD_C_Yu_Lei_Apply), true);
            if (!Util.YuLeiList.Contains((int)apply.yulei_type_) || apply.yulei_count_ == 0)
            {
                Refuse(link, "没有这种鱼雷！");
                return;
            }
            if (RoomProps.Pay(m_State, link.User, apply.yulei_type_, apply.yulei_count_, false) < 0)
            {
                Refuse(link, "您的鱼雷不足" + apply.yulei_count_ + "个，云钻也不足！");
                return;
            }
            seat.TorpedoType = apply.yulei_type_;
            seat.TorpedoCount = apply.yulei_count_;
            CMD_GameScene.CMD_S_YuLei_Succes success = new CMD_GameScene.CMD_S_YuLei_Succes { chair_id_ = seat.Chair, yulei_type_ = (ushort)apply.yulei_type_, yulei_count_ = apply.yulei_count_ };
            m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_YuLei_Succes, success);
        }

        // The torpedoes applied for explode at the hit point (wire pixels). Each fish in the blast is
        // caught for its multiple of one percent of the torpedoes' gold worth, on top of the worth.
        private void OnThrow(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_GameScene.CMD_C_Use_Yu_Lei use = (CMD_GameScene.CMD_C_Use_Yu_Lei)DataConvert.BytesToStruct(aBody, typeof(CMD_GameScene.CMD_C_Use_Yu_Lei), true);
            uint uType = seat.TorpedoType;
            uint uCount = seat.TorpedoCount;
            seat.TorpedoType = 0;
            int nCost = uType == 0 ? -1 : RoomProps.Pay(m_State, link.User, uType, uCount);
            if (nCost < 0)
            {
                Refuse(link, "请先选择鱼雷！");
                return;
            }
            CMD_GameScene.CMD_S_Use_Yu_Lei thrown = new CMD_GameScene.CMD_S_Use_Yu_Lei { chair_id_ = seat.Chair, cost_daimond_ = (ushort)nCost, yulei_type_ = uType, yulei_count_ = uCount, hit_pt_ = use.hit_pt_, time_ = RoomService.Now };
            m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Use_Yu_Lei, thrown);

            uint uNow = RoomService.Now;
            UnityEngine.Vector2 v2Hit = new UnityEngine.Vector2(use.hit_pt_.x, use.hit_pt_.y);
            List<SwimFish> liHit = m_Room.Fish.Alive(seat).Where(f => f.OnScreen(uNow) && (f.PositionAt(uNow) - v2Hit).magnitude <= c_fBlastRadius).Take(CMD_GameScene.MAX_BIRD_CATCH).ToList();
            long lWorth = (long)m_State.Props.First(p => p.ID == uType).GoldPrice * uCount;
            long lGold = lWorth + liHit.Sum(f => (long)f.Price) * lWorth / 100;
            liHit.ForEach(f => m_Room.Fish.Remove(seat, f.Id));
            link.User.Gold += lGold;
            uint[] aIds = new uint[CMD_GameScene.MAX_BIRD_CATCH];
            liHit.Select(f => f.Id).ToArray().CopyTo(aIds, 0);
            CMD_GameScene.CMD_S_Yu_Lei_Result result = new CMD_GameScene.CMD_S_Yu_Lei_Result { chair_id_ = seat.Chair, remove_bird_count_ = (ushort)liHit.Count, catch_gold_ = (uint)lGold, yulei_type_ = uType, yulei_count_ = uCount, bird_id_ = aIds };
            m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Use_Yu_Lei_Result, result);
        }
    }
}
