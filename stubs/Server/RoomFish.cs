// Stands in for the fishing-room server's fish: each table's fish, spawned on the client's own path and
// formation files (src/StreamingAssets: path_*, shape_<id>, the GameCfg prices, the fish prefabs' hit
// boxes) and kept where the clients' FishMove shows them (0.065 s per path point); single fish (107),
// mixed groups (141), formations (999), the boss and group warnings (148), the tides (100), the fish
// still frozen for a client that joins (152), and the time check (204 -> 111) the clients place fish
// and bullets by.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using TellenoMobileClientPlatformAPI;
using UnityEngine;

namespace Server
{
    public partial class RoomSeat
    {
        public bool FishSent;                   // the table's fish went to this client (its first time check)
    }

    public partial class RoomService
    {
        public RoomFish Fish;

        /// <summary>
        /// The server's clock: what every CMD_S_*.time_ carries (ms, as Environment.TickCount).
        /// </summary>
        public static uint Now
        {
            get { return (uint)Environment.TickCount; }
        }

        /// <summary>
        /// Raised when a seated link goes, before its chair is cleared.
        /// </summary>
        public event Action<PacketLink, RoomSeat> Left;

        /// <summary>
        /// The seat of a user at one of this room's tables, or null.
        /// </summary>
        public RoomSeat SeatOf(uint uUserID)
        {
            lock (m_State)
            {
                PacketLink link = m_liTables.SelectMany(t => t).FirstOrDefault(l => l != null && l.User != null && l.User.UserID == uUserID);
                return link == null ? null : (RoomSeat)link.Seat;
            }
        }

        private void RegisterFish()
        {
            Fish = new RoomFish(this, m_State);
            OnGame(CMD_GameScene.SUB_C_TIME_CHECK, Fish.OnTimeCheck);
        }
    }

    /// <summary>
    /// The fish files of the client, read once: paths by "type_id", shapes by id, prices and hit boxes
    /// by fish type.
    /// </summary>
    public static class FishFiles
    {
        public static readonly Dictionary<string, List<PathPointItem>> Paths = new Dictionary<string, List<PathPointItem>>();
        public static readonly Dictionary<int, Shape> Shapes = new Dictionary<int, Shape>();
        public static readonly Dictionary<int, int> Prices = new Dictionary<int, int>();
        public static readonly Dictionary<int, Vector2> Sizes = new Dictionary<int, Vector2>();        // pixels

        static FishFiles()
        {
            foreach (string sDir in Directory.GetDirectories(Path.Combine(Application.dataPath, "StreamingAssets")))
            {
                string sBundle = Path.GetFileName(sDir);
                foreach (string sFile in Directory.GetFiles(sDir))
                {
                    string sName = Path.GetFileNameWithoutExtension(sFile);
                    string sText = File.ReadAllText(sFile);
                    if (sBundle.Contains("path_") && sFile.EndsWith(".txt"))
                    {
                        Paths[sName] = sName.StartsWith((ushort)BirdName.SHIREN + "_") ? ReadTextAsset.ReadShiRenYuPath(sText) : ReadTextAsset.ReadPath(sText);
                    }
                    else if (sName.StartsWith("shape_"))
                    {
                        Shapes[int.Parse(sName.Substring(6))] = new Shape(int.Parse(sName.Substring(6)), sText);
                    }
                    else if (sName == "GameCfg")
                    {
                        foreach (Match m in Regex.Matches(sText, @"BirdPrice(\d+)=(\d+)"))
                        {
                            Prices[int.Parse(m.Groups[1].Value)] = int.Parse(m.Groups[2].Value);
                        }
                    }
                    else if (sName.StartsWith("Fish") && sFile.EndsWith(".prefab"))
                    {
                        Match m = Regex.Match(sText, @"^\. :.*BoxCollider\{size=([\d.]+),([\d.]+)", RegexOptions.Multiline);
                        Sizes[int.Parse(sName.Substring(4))] = m.Success ? new Vector2(float.Parse(m.Groups[1].Value) * 10, float.Parse(m.Groups[2].Value) * 10) : new Vector2(50, 50);
                    }
                }
            }
        }

        public static List<string> PathsOfType(int nPathType)
        {
            return Paths.Keys.Where(k => k.StartsWith(nPathType + "_")).OrderBy(k => k).ToList();
        }
    }

    /// <summary>
    /// One fish of a table, where the clients show it: on its path from SpawnMs + Delay on, one path
    /// point per 0.065 s, the offset added, held while the table is frozen.
    /// </summary>
    public class SwimFish
    {
        public const float c_fPointTime = Constant.c_fTimeDelta;

        public uint Id;
        public byte Type;
        public int Price;                       // GameCfg BirdPrice, the multiple of a catch
        public int Damage;                      // hits taken; caught at Price
        public byte PathType;
        public ushort PathId;
        public float Delay;                     // seconds from SpawnMs to the first path point
        public CMD_GameScene.Point Offset;      // pixels, y down (as CMD_S_Send_Path_Bird.path_offset_)
        public ushort GroupId;
        public byte Head, Child, ChildCount;    // a mixed group's parts (types 96-99)
        public uint SpawnMs;
        public uint HoldUntil;                  // frozen until then
        public uint HeldMs;                     // all the time it has been frozen
        public Vector2 Size;                    // hit box, pixels
        public List<PathPointItem> Path;

        // Seconds along the path at that server time (negative while the start delay runs).
        public float PathTime(uint uMs)
        {
            uint uSwum = (int)(uMs - HoldUntil) > 0 ? uMs : HoldUntil;
            return (int)(uSwum - HeldMs - SpawnMs) / 1000f - Delay;
        }

        public bool Swimming(uint uMs)
        {
            float fTime = PathTime(uMs);
            return fTime >= 0 && fTime / c_fPointTime < Path.Count - 1;
        }

        public bool Ended(uint uMs)
        {
            return PathTime(uMs) / c_fPointTime >= Path.Count - 1;
        }

        /// <summary>
        /// Wire pixels (1280x738, y down): the frame of CMD_S_Send_Bullet.position_.
        /// </summary>
        public Vector2 PositionAt(uint uMs)
        {
            float fIndex = Mathf.Clamp(PathTime(uMs) / c_fPointTime, 0, Path.Count - 1);
            int i = Math.Min((int)fIndex, Path.Count - 2);
            Vector3 v3World = Vector3.Lerp(Path[i].v3Point, Path[i + 1].v3Point, fIndex - i);
            return new Vector2((v3World.x + Offset.x * 0.1f) * 10, 738 - (v3World.y - Offset.y * 0.1f) * 10);
        }

        public bool OnScreen(uint uMs)
        {
            Vector2 v2Pos = PositionAt(uMs);
            return Swimming(uMs) && v2Pos.x >= 0 && v2Pos.x <= 1280 && v2Pos.y >= 0 && v2Pos.y <= 738;
        }

        // Does a box of that size at that point touch the fish's hit box?
        public bool Touches(uint uMs, Vector2 v2Point, float fWidth, float fHeight)
        {
            Vector2 v2Pos = PositionAt(uMs);
            return Swimming(uMs) && Math.Abs(v2Pos.x - v2Point.x) <= (Size.x + fWidth) / 2 && Math.Abs(v2Pos.y - v2Point.y) <= (Size.y + fHeight) / 2;
        }
    }

    /// <summary>
    /// The fish of every table of one room, and the spawner that keeps them coming.
    /// </summary>
    public class RoomFish
    {
        private const string TAG = "RoomFish-> ";
        private static readonly byte[] s_aSmallTypes = { 1, 2, 3, 4 };
        private static readonly byte[] s_aBigTypes = { 6, 10, 15 };
        private static readonly byte[] s_aHugeTypes = { 60, 81, 83 };
        private const byte c_byBossType = (byte)CMD_GameScene.BOSS_JUCHISHA_BIRD_TYPE;
        private const int c_nMaxFish = 40;
        private const uint c_uWarning = 3000;           // a warning comes that long before its fish

        private const uint c_uTidePeriod = 180000;      // ms between tides
        private const int c_nScenes = 4;                // backgrounds BackGround0..3

        private class TableFish
        {
            public RoomSeat Seat;                       // any seat of the table (RoomService.Table takes its index)
            public readonly Dictionary<uint, SwimFish> Fish = new Dictionary<uint, SwimFish>();
            public readonly List<KeyValuePair<uint, Action>> Later = new List<KeyValuePair<uint, Action>>();
            public byte Scene;
            public uint NextSpawn;
            public uint NextTide;
            public ushort NextGroup = 1;
        }

        private readonly RoomService m_Room;
        private readonly ServerState m_State;
        private readonly Dictionary<int, TableFish> m_dtyTables = new Dictionary<int, TableFish>();
        private readonly System.Random m_Random = new System.Random();
        private readonly Timer m_Timer;
        private uint m_uNextID = 1;

        public RoomFish(RoomService room, ServerState state)
        {
            m_Room = room;
            m_State = state;
            m_Timer = new Timer(_ => Tick(), null, 50, 50);
        }

        #region for the other room handlers
        public IEnumerable<SwimFish> Alive(RoomSeat seat)
        {
            uint uNow = RoomService.Now;
            return Table(seat).Fish.Values.Where(f => f.Swimming(uNow)).ToList();
        }

        // All the table's fish, those still to start included.
        public List<SwimFish> Listed(RoomSeat seat)
        {
            return Table(seat).Fish.Values.ToList();
        }

        public SwimFish Find(RoomSeat seat, uint uID)
        {
            SwimFish fish;
            return Table(seat).Fish.TryGetValue(uID, out fish) ? fish : null;
        }

        public bool Remove(RoomSeat seat, uint uID)
        {
            return Table(seat).Fish.Remove(uID);
        }

        /// <summary>
        /// Every fish of the table stops for that time, as the clients' OneFish.OpenFishFrozen does.
        /// </summary>
        public void Freeze(RoomSeat seat, float fSeconds)
        {
            uint uNow = RoomService.Now;
            uint uUntil = uNow + (uint)(fSeconds * 1000);
            foreach (SwimFish fish in Table(seat).Fish.Values)
            {
                fish.HeldMs += uUntil - ((int)(fish.HoldUntil - uNow) > 0 ? fish.HoldUntil : uNow);
                fish.HoldUntil = uUntil;
            }
        }

        /// <summary>
        /// The boss warning now, the fish on a huge path after it.
        /// </summary>
        public void SpawnBoss(RoomSeat seat, byte byType)
        {
            TableFish table = Table(seat);
            Send(table, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Scene_Coming, new CMD_GameScene.CMD_S_Scene_Coming { bird_type_ = byType, time_ = RoomService.Now });
            table.Later.Add(new KeyValuePair<uint, Action>(RoomService.Now + c_uWarning, () => Spawn(seat, byType, CMD_GameScene.PATH_TYPE_HUGE, RandomPath(CMD_GameScene.PATH_TYPE_HUGE))));
        }

        /// <summary>
        /// One fish on path "<pathType>_<pathId>" (107), starting after fDelay seconds.
        /// </summary>
        public SwimFish Spawn(RoomSeat seat, byte byType, int nPathType, ushort wPathId, float fDelay = 0, ushort wGroup = 0, float fOffsetY = 0)
        {
            TableFish table = Table(seat);
            SwimFish fish = Add(table, byType, nPathType, wPathId, fDelay, new CMD_GameScene.Point { y = fOffsetY });
            fish.GroupId = wGroup;
            Send(table, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Path_Bird, PathBird(fish));
            return fish;
        }

        /// <summary>
        /// A composite fish (96 four alike, 97 head + 4, 98 head + 3, 99 head + 2) on a big path (141).
        /// </summary>
        public SwimFish SpawnMix(RoomSeat seat, byte byType, byte byHead, byte byChild)
        {
            TableFish table = Table(seat);
            byte byChildren = (byte)(byType == 96 ? 3 : 100 - byType + 1);
            SwimFish fish = Add(table, byType, CMD_GameScene.PATH_TYPE_BIG, RandomPath(CMD_GameScene.PATH_TYPE_BIG), 0, new CMD_GameScene.Point());
            fish.Head = byHead;
            fish.Child = byChild;
            fish.ChildCount = byChildren;
            Send(table, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Path_Mix_Group_Bird, MixBird(fish));
            return fish;
        }

        /// <summary>
        /// The formation shape_<id> (999): one fish per shape point on its scene path, the group
        /// warning before it.
        /// </summary>
        public List<SwimFish> Formation(RoomSeat seat, int nShapeID)
        {
            TableFish table = Table(seat);
            Shape shape = FishFiles.Shapes[nShapeID];
            List<SwimFish> liFish = shape.liShapePoint.Select(p => Add(table, (byte)p.iType, CMD_GameScene.PATH_TYPE_SCENE, (ushort)p.iPathID, p.fDelay, new CMD_GameScene.Point { x = p.v3PosPix.x, y = p.v3PosPix.y, z = p.v3PosPix.z })).ToList();
            CMD_GameScene.CMD_S_Send_Combine_Bird_Group group = new CMD_GameScene.CMD_S_Send_Combine_Bird_Group
            {
                shape_id_ = (ushort)nShapeID,
                time_ = RoomService.Now,
                bird_ids_ = liFish.Select(f => f.Id).ToArray(),
            };
            Send(table, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_CREATE_GROUP_BIRD, group);
            return liFish;
        }

        /// <summary>
        /// The fish tide: every client's fish hurry off (100), the next background comes with the next
        /// snapshot, and a formation follows the group warning.
        /// </summary>
        public void Tide(RoomSeat seat)
        {
            TableFish table = Table(seat);
            uint uNow = RoomService.Now;
            table.Scene = (byte)((table.Scene + 1) % c_nScenes);
            CMD_GameScene.CMD_S_Change_Scene change = new CMD_GameScene.CMD_S_Change_Scene
            {
                scene_ = table.Scene,
                bird_count_ = (ushort)Math.Min(150, table.Fish.Count),
                bird_id = table.Fish.Keys.Take(150).Select(id => (ushort)id).ToArray(),
            };
            table.Fish.Clear();
            table.Later.Clear();
            Send(table, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Scene, change);
            int nShape = FishFiles.Shapes.Keys.ElementAt(m_Random.Next(FishFiles.Shapes.Count));
            table.Later.Add(new KeyValuePair<uint, Action>(uNow + 2000, () => Send(table, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Scene_Coming, new CMD_GameScene.CMD_S_Scene_Coming { time_ = RoomService.Now })));
            table.Later.Add(new KeyValuePair<uint, Action>(uNow + 2000 + c_uWarning, () => Formation(seat, nShape)));
            table.NextSpawn = uNow + 2000 + c_uWarning + (uint)(FishFiles.Shapes[nShape].fSceneDuration * 500);
            table.NextTide = uNow + c_uTidePeriod;
        }

        public byte Scene(RoomSeat seat)
        {
            return Table(seat).Scene;
        }
        #endregion

        // 204: the client's clock against ours (111); the first one also brings it the table's fish,
        // and those still frozen (152).
        public void OnTimeCheck(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_GameScene.CMD_C_TimeCheck check = (CMD_GameScene.CMD_C_TimeCheck)DataConvert.BytesToStruct(aBody, typeof(CMD_GameScene.CMD_C_TimeCheck), true);
            link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_TimeCheck, new CMD_GameScene.CMD_S_TimeCheck { chair_id_ = seat.Chair, client_time_ = (uint)check.time_, server_time_ = RoomService.Now });
            if (seat.FishSent)
            {
                return;
            }
            seat.FishSent = true;
            uint uNow = RoomService.Now;
            foreach (SwimFish fish in Table(seat).Fish.Values.Where(f => !f.Ended(uNow)))
            {
                if (fish.ChildCount > 0)
                {
                    link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Path_Mix_Group_Bird, MixBird(fish));
                }
                else
                {
                    link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Path_Bird, PathBird(fish));
                }
                if ((int)(fish.HoldUntil - uNow) > 0)
                {
                    link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_StatusFree_Freeze_Bird, new CMD_GameScene.CMD_S_StatusFree_Freeze_Bird { bird_id_ = fish.Id, time_ = uNow, freeze_left_time_ = (fish.HoldUntil - uNow) / 1000f });
                }
            }
        }

        private TableFish Table(RoomSeat seat)
        {
            TableFish table;
            if (!m_dtyTables.TryGetValue(seat.Table, out table))
            {
                uint uNow = RoomService.Now;
                table = new TableFish { Seat = seat, NextSpawn = uNow, NextTide = uNow + c_uTidePeriod };
                m_dtyTables[seat.Table] = table;
                // A table that opens has fish at once: some already on their way.
                for (int i = 0; i < 8; i++)
                {
                    SwimFish fish = Add(table, s_aSmallTypes[m_Random.Next(s_aSmallTypes.Length)], CMD_GameScene.PATH_TYPE_SMALL, RandomPath(CMD_GameScene.PATH_TYPE_SMALL), 0, new CMD_GameScene.Point());
                    fish.SpawnMs -= (uint)(m_Random.NextDouble() * (fish.Path.Count - 1) * SwimFish.c_fPointTime * 1000);
                }
            }
            return table;
        }

        private SwimFish Add(TableFish table, byte byType, int nPathType, ushort wPathId, float fDelay, CMD_GameScene.Point offset)
        {
            Vector2 v2Size;
            SwimFish fish = new SwimFish
            {
                Id = m_uNextID++,
                Type = byType,
                Price = Price(byType),
                PathType = (byte)nPathType,
                PathId = wPathId,
                Delay = fDelay,
                Offset = offset,
                SpawnMs = RoomService.Now,
                Size = FishFiles.Sizes.TryGetValue(byType, out v2Size) ? v2Size : new Vector2(50, 50),
                Path = FishFiles.Paths[nPathType + "_" + wPathId],
            };
            fish.HoldUntil = fish.SpawnMs;
            table.Fish[fish.Id] = fish;
            return fish;
        }

        private static int Price(byte byType)
        {
            int nPrice;
            return FishFiles.Prices.TryGetValue(byType, out nPrice) ? nPrice : 1;
        }

        private ushort RandomPath(int nPathType)
        {
            List<string> liPaths = FishFiles.PathsOfType(nPathType);
            return ushort.Parse(liPaths[m_Random.Next(liPaths.Count)].Substring(2));
        }

        private static float Elapsed(SwimFish fish, uint uNow)
        {
            return fish.PathTime(uNow) + fish.Delay;
        }

        private static CMD_GameScene.CMD_S_Send_Path_Bird PathBird(SwimFish fish)
        {
            uint uNow = RoomService.Now;
            return new CMD_GameScene.CMD_S_Send_Path_Bird
            {
                id_ = fish.Id,
                type_ = fish.Type,
                path_id_ = fish.PathId,
                path_type_ = fish.PathType,
                path_delay_ = fish.Delay,
                path_offset_ = fish.Offset,
                elapsed_ = Elapsed(fish, uNow),
                time_ = uNow,
                group_id_ = fish.GroupId,
            };
        }

        private static CMD_GameScene.CMD_S_Send_Path_Mix_Group_Bird MixBird(SwimFish fish)
        {
            uint uNow = RoomService.Now;
            return new CMD_GameScene.CMD_S_Send_Path_Mix_Group_Bird
            {
                id_ = fish.Id,
                type_ = fish.Type,
                head_ = fish.Head,
                child_ = fish.Child,
                child_count_ = fish.ChildCount,
                path_id_ = fish.PathId,
                path_type_ = fish.PathType,
                elapsed_ = Elapsed(fish, uNow),
                time_ = uNow,
            };
        }

        // To the clients of the table that have its fish already (the others get them with their first time check).
        private void Send(TableFish table, ushort wSub, object data)
        {
            byte[] aBody = DataConvert.StructToBytes(data);
            foreach (PacketLink link in m_Room.Table(table.Seat).Where(l => l != null && ((RoomSeat)l.Seat).FishSent))
            {
                link.Send(GlobalDef.MDM_GF_GAME, wSub, aBody);
            }
        }

        private void Tick()
        {
            lock (m_State)
            {
                try
                {
                    TickTables();
                }
                catch (Exception e)
                {
                    Console.WriteLine(TAG + e);
                }
            }
        }

        private void TickTables()
        {
            uint uNow = RoomService.Now;
            foreach (KeyValuePair<int, TableFish> pair in m_dtyTables.ToList())
            {
                TableFish table = pair.Value;
                if (m_Room.Table(table.Seat).All(l => l == null))
                {
                    m_dtyTables.Remove(pair.Key);
                    continue;
                }
                foreach (SwimFish fish in table.Fish.Values.Where(f => f.Ended(uNow)).ToList())
                {
                    table.Fish.Remove(fish.Id);
                }
                foreach (KeyValuePair<uint, Action> later in table.Later.Where(l => (int)(uNow - l.Key) >= 0).ToList())
                {
                    table.Later.Remove(later);
                    later.Value();
                }
                if ((int)(uNow - table.NextTide) >= 0)
                {
                    Tide(table.Seat);
                }
                else if ((int)(uNow - table.NextSpawn) >= 0 && table.Fish.Count < c_nMaxFish)
                {
                    SpawnSome(table);
                    table.NextSpawn = uNow + (uint)m_Random.Next(800, 1600);
                }
            }
            m_Room.ResolveHits(uNow);
        }

        // Mostly a small group on one small path, sometimes a big fish, a mixed group or a huge one.
        private void SpawnSome(TableFish table)
        {
            int nRoll = m_Random.Next(100);
            if (nRoll < 70)
            {
                byte byType = s_aSmallTypes[m_Random.Next(s_aSmallTypes.Length)];
                ushort wPath = RandomPath(CMD_GameScene.PATH_TYPE_SMALL);
                ushort wGroup = table.NextGroup++;
                for (int i = m_Random.Next(1, 5); i > 0; i--)
                {
                    Spawn(table.Seat, byType, CMD_GameScene.PATH_TYPE_SMALL, wPath, i * 0.6f, wGroup, m_Random.Next(-30, 30));
                }
            }
            else if (nRoll < 90)
            {
                Spawn(table.Seat, s_aBigTypes[m_Random.Next(s_aBigTypes.Length)], CMD_GameScene.PATH_TYPE_BIG, RandomPath(CMD_GameScene.PATH_TYPE_BIG));
            }
            else if (nRoll < 96)
            {
                byte byType = (byte)m_Random.Next(96, 100);
                byte byChild = s_aSmallTypes[m_Random.Next(s_aSmallTypes.Length)];
                SpawnMix(table.Seat, byType, byType == 96 ? byChild : s_aBigTypes[m_Random.Next(s_aBigTypes.Length)], byChild);
            }
            else
            {
                byte byType = s_aHugeTypes[m_Random.Next(s_aHugeTypes.Length)];
                if (byType == c_byBossType)
                {
                    SpawnBoss(table.Seat, byType);
                }
                else
                {
                    Spawn(table.Seat, byType, CMD_GameScene.PATH_TYPE_HUGE, RandomPath(CMD_GameScene.PATH_TYPE_HUGE));
                }
            }
        }
    }
}
