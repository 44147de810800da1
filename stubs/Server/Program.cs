// Stands in for the game's servers: `dotnet run --project stubs/Server` starts the hall, the rooms
// and the web API on 127.0.0.1 and runs until killed.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace Server
{
    public static class Program
    {
        private const string c_sHostsLine = "127.0.0.1 logon.game.example mb.game.example mbtest.game.example login-server.example ioslogin.gameportal.example logon.gameserver.example login.gameserver.example";

        public static void Main()
        {
            // The game names its servers by host name; point them at this machine when missing.
            if (!File.ReadAllText("/etc/hosts").Contains("logon.game.example"))
            {
                File.AppendAllText("/etc/hosts", c_sHostsLine + Environment.NewLine);
            }
            GameServers servers = new GameServers().Start();
            Console.WriteLine("hall 127.0.0.1:" + HallService.c_nPort + ", rooms " + string.Join(", ", servers.State.Rooms.Select(r => r.ServerID + ":" + r.Port)) + ", web http://127.0.0.1:80/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
