// Stands in for the game's servers: `dotnet run --project stubs/Server` starts the hall, the rooms
// and the web API on 127.0.0.1 and runs until killed.
using System;
using System.Linq;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main()
        {
            GameServers servers = new GameServers().Start();
            Console.WriteLine("hall 127.0.0.1:" + HallService.c_nPort + ", rooms " + string.Join(", ", servers.Rooms.Select(r => r.Config.ServerID + ":" + r.Config.Port)) + ", web http://127.0.0.1:80/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
