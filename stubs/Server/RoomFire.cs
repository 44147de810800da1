// Stands in for the fishing-room server's shots and catches: a shot (201) costs its seat the cannon's
// gun value times the VIP multiplier (and the power bullet's times); the table sees the bullet (109),
// or the shooter the refusal (104) when the gold is short. The server flies each bullet as the
// clients' UIBullet does (900 px/s from the seat's cannon at the fire angle, bouncing at the screen's
// edges, or homing on the locked fish) against its own fish positions; where it opens its net the fish
// take a hit, and a fish is caught when its hits reach its price (113): gold = price * gun value * VIP
// multiplier * power. A caught lightning fish (81) takes the cheap fish on screen with it, a whirlwind
// (83) the fish around it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Server
{
    public partial class RoomSeat
    {
        public ushort VipLevel;                 // key of the VIP tiers: the multiplier chosen (222)
        public ushort PowerTimes = 1;           // the power bullet's times while it lasts (210)
        public uint PowerUntil;                 // RoomService.Now when the power bullet ends

        public ushort PowerTimesNow(uint uNow)
        {
            return (int)(PowerUntil - uNow) > 0 ? PowerTimes : (ushort)1;
        }
    }

    public class CaughtFish
    {
        public uint Id;
        public byte Type;
        public int Price;
        public long Gold;
    }

    public partial class RoomService
    {
        private const float c_fBulletSpeed = 900;       // UIBullet.m_fSpeed, pixels per second
        private const float c_fBulletSize = 30;         // the bullets' box
        private const float c_fNetSize = 100;           // the nets' capsule (radius 50)
        private const float c_fFlightStep = 1 / 60f;
        private const float c_fMaxFlight = 20;
        private const int c_nLightningMaxPrice = 10;    // what a lightning fish takes with it
        private const int c_nLightningCount = 10;

        // The cannons in wire pixels (y down). Chairs 0 and 1 see the table turned about its centre,
        // with themselves at the bottom right and left: the client adds half a turn to their angles.
        public static readonly Vector2[] Cannons = { new Vector2(320, 39), new Vector2(960, 39), new Vector2(960, 699), new Vector2(320, 699) };

        private class PendingHit
        {
            public uint Due;
            public PacketLink Link;
            public RoomSeat Seat;
            public Vector2 Point;
            public ushort Gun, Model, Vip, Power;
        }

        private readonly List<PendingHit> m_liHits = new List<PendingHit>();
        private uint m_uNextBullet = 1;

        /// <summary>
        /// After a catch went to the table: the shooter, its seat and what it caught.
        /// </summary>
        public event Action<PacketLink, RoomSeat, List<CaughtFish>> Caught;

        /// <summary>
        /// After every shot: true when it was paid, false when refused for the gold.
        /// </summary>
        public event Action<PacketLink, RoomSeat, bool> Fired;

        private void RegisterFire()
        {
            OnGame(CMD_GameScene.SUB_C_FIRE, OnFire);
        }

        public int VipPlus(int nVipLevel)
        {
            VipTier tier = m_State.VipTiers.FirstOrDefault(t => t.Level == nVipLevel);
            return tier == null ? 1 : tier.Plus;
        }

        private void OnFire(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_GameScene.CMD_C_Fire fire = (CMD_GameScene.CMD_C_Fire)DataConvert.BytesToStruct(aBody, typeof(CMD_GameScene.CMD_C_Fire), true);
            uint uNow = Now;
            ushort wPower = seat.PowerTimesNow(uNow);
            ushort wGun = (ushort)m_State.LockLevels[seat.CannonType].GunValue;
            long lCost = (long)wGun * VipPlus(seat.VipLevel) * wPower;
            if (link.User.Gold < lCost)
            {
                link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Fire_Failed, new CMD_GameScene.CMD_S_Fire_Failed { chair_id_ = seat.Chair, reason_ = 1 });
                Fired?.Invoke(link, seat, false);
                return;
            }
            link.User.Gold -= lCost;
            // The client stamps the shot with its estimate of our clock; a stamp from the future or
            // older than the clients' own 2 s limit is taken as now.
            uint uStart = uNow - fire.time_ < 2000 ? fire.time_ : uNow;
            Vector2 v2Cannon = Cannons[seat.Chair];
            CMD_GameScene.CMD_S_Send_Bullet bullet = new CMD_GameScene.CMD_S_Send_Bullet
            {
                id_ = m_uNextBullet++,
                rotation_ = fire.rote_,
                position_ = new CMD_GameScene.Point { x = v2Cannon.x, y = v2Cannon.y },
                cannon_type_ = wGun,
                chair_id_ = seat.Chair,
                cannon_level_ = seat.CannonModel,
                time_ = uStart,
                cannon_rotation_ = fire.rote_,
                locking_bird_id_ = fire.locking_bird_id_,
                power_times_ = wPower,
                vip_plus_ = seat.VipLevel,
            };
            SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Bullet, bullet);
            // Homing only while the seat's lock prop lasts (RoomProps).
            PendingHit hit = Fly(seat, v2Cannon, fire.rote_, uStart, (int)(seat.LockUntil - uNow) > 0 ? fire.locking_bird_id_ : -1);
            if (hit != null)
            {
                hit.Link = link;
                hit.Seat = seat;
                hit.Gun = wGun;
                hit.Model = seat.CannonModel;
                hit.Vip = seat.VipLevel;
                hit.Power = wPower;
                m_liHits.Add(hit);
            }
            Fired?.Invoke(link, seat, true);
        }

        // Where and when the bullet opens its net: on the first fish its box touches, or on the
        // locked fish it homes on (until that fish is gone); null if it meets none in time.
        private PendingHit Fly(RoomSeat seat, Vector2 v2Pos, float fAngle, uint uStart, int nLockID)
        {
            Vector2 v2Dir = new Vector2(Mathf.Sin(fAngle), -Mathf.Cos(fAngle));
            float fStep = c_fBulletSpeed * c_fFlightStep;
            SwimFish target = nLockID >= 0 ? Fish.Find(seat, (uint)nLockID) : null;
            List<SwimFish> liFish = Fish.Listed(seat);
            for (float t = c_fFlightStep; t <= c_fMaxFlight; t += c_fFlightStep)
            {
                uint uMs = uStart + (uint)(t * 1000);
                if (target != null && !target.Swimming(uMs))
                {
                    target = null;
                }
                if (target != null)
                {
                    Vector2 v2To = target.PositionAt(uMs) - v2Pos;
                    if (v2To.magnitude <= fStep)
                    {
                        return new PendingHit { Due = uMs, Point = target.PositionAt(uMs) };
                    }
                    v2Dir = v2To / v2To.magnitude;
                }
                Vector2 v2Next = v2Pos + v2Dir * fStep;
                if (v2Next.y < 0 || v2Next.y > 738)
                {
                    v2Dir.y = -v2Dir.y;
                    v2Next = v2Pos;
                }
                if (v2Next.x < 0 || v2Next.x > 1280)
                {
                    v2Dir.x = -v2Dir.x;
                    v2Next = v2Pos;
                }
                v2Pos = v2Next;
                if (target == null && liFish.Any(f => f.Touches(uMs, v2Pos, c_fBulletSize, c_fBulletSize)))
                {
                    return new PendingHit { Due = uMs, Point = v2Pos };
                }
            }
            return null;
        }

        /// <summary>
        /// The nets whose time has come: every fish in the net takes the shot's power as hits.
        /// </summary>
        public void ResolveHits(uint uNow)
        {
            foreach (PendingHit hit in m_liHits.Where(h => (int)(uNow - h.Due) >= 0).ToList())
            {
                m_liHits.Remove(hit);
                if (hit.Link.Seat != hit.Seat)
                {
                    continue;       // the shooter has gone
                }
                List<SwimFish> liTable = Fish.Listed(hit.Seat);
                List<SwimFish> liCaught = new List<SwimFish>();
                foreach (SwimFish fish in liTable.Where(f => f.Touches(hit.Due, hit.Point, c_fNetSize, c_fNetSize)))
                {
                    fish.Damage += hit.Power;
                    if (fish.Damage >= fish.Price)
                    {
                        liCaught.Add(fish);
                    }
                }
                if (liCaught.Count > 0)
                {
                    SendCatch(hit, liCaught, liTable);
                }
            }
        }

        private void SendCatch(PendingHit hit, List<SwimFish> liCaught, List<SwimFish> liTable)
        {
            SwimFish special = liCaught.FirstOrDefault(f => f.Type == CMD_GameScene.DIAN_MAN_TYPE || f.Type == CMD_GameScene.XUAN_FENG_BIRD_TYPE);
            if (special != null)
            {
                Vector2 v2Centre = special.PositionAt(hit.Due);
                IEnumerable<SwimFish> others = liTable.Where(f => !liCaught.Contains(f) && f.OnScreen(hit.Due));
                others = special.Type == CMD_GameScene.DIAN_MAN_TYPE
                    ? others.Where(f => f.Price <= c_nLightningMaxPrice).Take(c_nLightningCount)
                    : others.Where(f => (f.PositionAt(hit.Due) - v2Centre).magnitude <= CMD_GameScene.XUAN_FENG_BIRD_RADIUS);
                liCaught.AddRange(others.ToList());
            }
            liCaught = liCaught.Take(CMD_GameScene.MAX_BIRD_CATCH).ToList();
            int nPlus = VipPlus(hit.Vip);
            List<CaughtFish> liGot = liCaught.Select(f => new CaughtFish { Id = f.Id, Type = f.Type, Price = f.Price, Gold = (long)f.Price * hit.Gun * nPlus * hit.Power }).ToList();
            CMD_GameScene.CMD_S_Catch_Bird_Group group = new CMD_GameScene.CMD_S_Catch_Bird_Group
            {
                count_ = (byte)liGot.Count,
                chair_id_ = (byte)hit.Seat.Chair,
                cannon_type_ = hit.Gun,
                cannon_level_ = hit.Model,
                vip_plus_ = hit.Vip,
                special_bird_type_ = special == null ? (ushort)0 : special.Type,
                special_bird_id_ = special == null ? 0 : special.Id,
                catch_bird = liGot.Select(c => new CMD_GameScene.Catch_Bird { catch_gold_ = (uint)c.Gold, bird_id_ = c.Id }).ToArray(),
            };
            foreach (CaughtFish got in liGot)
            {
                Fish.Remove(hit.Seat, got.Id);
            }
            hit.Link.User.Gold += liGot.Sum(c => c.Gold);
            Console.WriteLine(TAG + Config.ServerID + " " + hit.Link.User.Accounts + " caught " + string.Join(",", liGot.Select(c => c.Type + ":" + c.Gold)) + ", gold " + hit.Link.User.Gold);
            SendTable(hit.Seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Catch_Bird_Group, group);
            Caught?.Invoke(hit.Link, hit.Seat, liGot);
        }
    }
}
