// Stands in for the game's servers: starts the hall (TCP 9008), one room server per room
// of the server list, and the web API (HTTP 80), all on 127.0.0.1 and sharing one ServerState.
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public class GameServers
    {
        public readonly ServerState State = new ServerState();
        public readonly HallService Hall;
        public readonly List<RoomService> Rooms;
        public readonly WebService Web;

        public GameServers()
        {
            Hall = new HallService(State);
            Rooms = State.Rooms.Select(r => new RoomService(State, Hall, r)).ToList();
            Hall.Rooms = Rooms;
            Web = new WebService(State);
        }

        public GameServers Start()
        {
            Hall.Start();
            Rooms.ForEach(r => r.Start());
            Web.Start();
            return this;
        }

        /// <summary>
        /// For tests only: the payment of an order arrives. Nothing else ever marks an order paid.
        /// </summary>
        public bool MarkOrderPaid(string sOrderNum)
        {
            lock (State)
            {
                return State.MarkOrderPaid(sOrderNum);
            }
        }
    }
}
