// Stands in for the fishing-room server's chat (600 -> 500 to the table), the share reward
// (300 -> 400, once per user) and the mora small game: offered after a big catch (160), opened
// (223 -> 161, 162, 163), played inning by inning (224 -> 164, then 163 or 165) and given up
// (225 -> 165); an inning not played in time is punched by the server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Server
{
    public partial class RoomService
    {
        public RoomSocial Social;
    }

    public partial class RoomSeat
    {
        public uint MoraOfferUntil;             // RoomService.Now until the offered mora can be opened, 0 = none
        public int MoraInning = -1;             // the inning being played, -1 = no game
        public uint MoraInningStart;            // RoomService.Now when the inning began, 0 = punched
        public int MoraWins;
        public int MoraGold;
    }

    public class RoomSocial
    {
        private const int c_nMoraOfferSeconds = 60;
        private const int c_nMoraInningSeconds = 10;
        private const int c_nMoraResultMs = 2000;       // an inning's result shows this long before the next
        private const int c_nMoraBigFish = 20;          // a catch of this multiple or more offers the mora

        private readonly RoomService m_Room;
        private readonly ServerState m_State;
        private readonly Random m_Random = new Random();

        public RoomSocial(RoomService room, ServerState state)
        {
            m_Room = room;
            m_State = state;
            room.OnGame(CMD_GameScene.SUB_C_CHAT, OnChat);
            room.OnGame(CMD_GameScene.SUB_C_GETSHAREREWARD, OnShareReward);
            room.OnGame(CMD_GameScene.SUB_C_SMALL_GAME_OPEN, OnOpenSmallGame);
            room.OnGame(CMD_GameScene.SUB_C_MORA_INNING, OnMoraPunch);
            room.OnGame(CMD_GameScene.SUB_C_MORA_GIVE_UP, (link, seat, aBody) => EndMora(link, seat));
            room.Caught += (link, seat, liFish) =>
            {
                if (liFish.Any(f => f.Price >= c_nMoraBigFish))
                {
                    OfferMora(seat);
                }
            };
        }

        private void OnChat(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_GameScene.CMD_C_Chat chat = (CMD_GameScene.CMD_C_Chat)DataConvert.BytesToStruct(aBody, typeof(CMD_GameScene.CMD_C_Chat), true);
            CMD_GameScene.CMD_S_Chat shown = new CMD_GameScene.CMD_S_Chat { chair_id_ = seat.Chair, emoticon_id_ = chat.emoticon_id_, phrases_id_ = chat.phrases_id_ };
            m_Room.SendTable(seat, GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Chat, shown);
        }

        // The share reward (ServerState.ShareReward) is given once per user, in the hall or here.
        private void OnShareReward(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            bool bGiven = HallDaily.GiveShareReward(m_State, link.User);
            List<KeyValuePair<uint, uint>> liReward = bGiven ? m_State.ShareReward : new List<KeyValuePair<uint, uint>>();
            CMD_GameScene.CMD_S_ShareRewardResult result = new CMD_GameScene.CMD_S_ShareRewardResult { lCode = bGiven ? 0 : 1, wCount = (ushort)liReward.Count, PropItem = HallDaily.Items(liReward) };
            link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_ShareRewardResult, result);
        }

        #region mora
        /// <summary>
        /// Offers the seat a mora game it may open within c_nMoraOfferSeconds (the button of 160).
        /// </summary>
        public void OfferMora(RoomSeat seat)
        {
            if (seat.MoraInning >= 0 || seat.MoraOfferUntil > RoomService.Now)
            {
                return;
            }
            seat.MoraOfferUntil = RoomService.Now + c_nMoraOfferSeconds * 1000u;
            CMD_GameScene.CMD_S_Send_Small_Game offer = new CMD_GameScene.CMD_S_Send_Small_Game { chair_id_ = seat.Chair, type_ = CMD_GameScene.SMALL_GAME_TYPE_MORA, over_time_ = c_nMoraOfferSeconds };
            m_Room.Table(seat)[seat.Chair].Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Small_Game, offer);
        }

        // The reward of inning i, in gold: grows with the inning and with the room's cannon.
        private int[] MoraRewards()
        {
            return Enumerable.Range(1, CMD_GameScene.SMALL_GAME_MORA_INNINGS).Select(i => i * 500 * m_Room.Config.MatchDraw).ToArray();
        }

        private void OnOpenSmallGame(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_GameScene.CMD_C_Open_Small_Game open = (CMD_GameScene.CMD_C_Open_Small_Game)DataConvert.BytesToStruct(aBody, typeof(CMD_GameScene.CMD_C_Open_Small_Game), true);
            bool bOffered = open.type_ == CMD_GameScene.SMALL_GAME_TYPE_MORA && seat.MoraInning < 0 && seat.MoraOfferUntil > RoomService.Now;
            CMD_GameScene.CMD_S_Small_Game_Open_Result result = new CMD_GameScene.CMD_S_Small_Game_Open_Result { chair_id_ = seat.Chair, type_ = open.type_, code_ = (ushort)(bOffered ? 0 : 1), failed_info_ = RoomProps.Text(bOffered ? string.Empty : "小游戏已结束！") };
            link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Small_Game_Open_Result, result);
            if (!bOffered)
            {
                return;
            }
            seat.MoraOfferUntil = 0;
            seat.MoraWins = 0;
            seat.MoraGold = 0;
            CMD_GameScene.CMD_S_Mora_Start start = new CMD_GameScene.CMD_S_Mora_Start { chair_id_ = seat.Chair, innings_count_ = CMD_GameScene.SMALL_GAME_MORA_INNINGS, innings_time_ = c_nMoraInningSeconds, reward_gold_ = MoraRewards() };
            link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Mora_Start, start);
            StartInning(link, seat, 0);
        }

        private void StartInning(PacketLink link, RoomSeat seat, int nInning)
        {
            seat.MoraInning = nInning;
            uint uStart = seat.MoraInningStart = Math.Max(1u, RoomService.Now);
            link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Mora_Inning, new CMD_GameScene.CMD_S_Mora_Inning { chair_id_ = seat.Chair, inning_id_ = nInning });
            After((c_nMoraInningSeconds + 1) * 1000, link, seat, () => seat.MoraInningStart == uStart, () => Punch(link, seat, (byte)m_Random.Next(3), 1));
        }

        // Runs acDo later under the state lock, if the user still sits there and bStill() holds.
        private void After(int nMs, PacketLink link, RoomSeat seat, Func<bool> bStill, Action acDo)
        {
            Task.Delay(nMs).ContinueWith(t =>
            {
                lock (m_State)
                {
                    if (link.Seat == seat && bStill())
                    {
                        acDo();
                    }
                }
            });
        }

        private void OnMoraPunch(PacketLink link, RoomSeat seat, byte[] aBody)
        {
            CMD_GameScene.CMD_C_Mora_Inning punch = (CMD_GameScene.CMD_C_Mora_Inning)DataConvert.BytesToStruct(aBody, typeof(CMD_GameScene.CMD_C_Mora_Inning), true);
            if (seat.MoraInning >= 0 && seat.MoraInningStart != 0 && punch.inning_id_ == seat.MoraInning && punch.player_punch_ <= CMD_GameScene.MORA_BU)
            {
                Punch(link, seat, punch.player_punch_, 0);
            }
        }

        // Scissors 0 lose to rock 1, rock to paper 2, paper to scissors: a punch wins over the one
        // just below it (mod 3).
        private void Punch(PacketLink link, RoomSeat seat, byte byPlayer, byte bySystem)
        {
            byte byFish = (byte)m_Random.Next(3);
            byte byWin = byPlayer == byFish ? CMD_GameScene.MORA_RESULT_TIE : byPlayer == (byFish + 1) % 3 ? CMD_GameScene.MORA_RESULT_WIN : CMD_GameScene.MORA_RESULT_LOSE;
            int nGold = byWin == CMD_GameScene.MORA_RESULT_WIN ? MoraRewards()[seat.MoraInning] : 0;
            seat.MoraGold += nGold;
            seat.MoraWins += byWin == CMD_GameScene.MORA_RESULT_WIN ? 1 : 0;
            seat.MoraInningStart = 0;
            CMD_GameScene.CMD_S_Mora_Inning_Result result = new CMD_GameScene.CMD_S_Mora_Inning_Result { chair_id_ = seat.Chair, inning_id_ = seat.MoraInning, system_aoto_ = bySystem, fish_punch_ = byFish, player_punch_ = byPlayer, win_ = byWin, win_gold_ = nGold, win_gold_total_ = seat.MoraGold };
            link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Mora_Inning_Result, result);
            int nInning = seat.MoraInning;
            After(c_nMoraResultMs, link, seat, () => seat.MoraInning == nInning, () =>
            {
                if (nInning + 1 < CMD_GameScene.SMALL_GAME_MORA_INNINGS)
                {
                    StartInning(link, seat, nInning + 1);
                }
                else
                {
                    EndMora(link, seat);
                }
            });
        }

        // The game ends (all innings played, or given up): the gold won goes to the user.
        private void EndMora(PacketLink link, RoomSeat seat)
        {
            if (seat.MoraInning < 0)
            {
                return;
            }
            CMD_GameScene.CMD_S_Mora_End end = new CMD_GameScene.CMD_S_Mora_End { chair_id_ = seat.Chair, play_inning_count_ = seat.MoraInning + (seat.MoraInningStart == 0 ? 1 : 0), win_inning_count_ = seat.MoraWins, win_gold_ = seat.MoraGold };
            link.User.Gold += seat.MoraGold;
            seat.MoraInning = -1;
            seat.MoraInningStart = 0;
            link.Send(GlobalDef.MDM_GF_GAME, GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Mora_End, end);
        }
        #endregion
    }
}
