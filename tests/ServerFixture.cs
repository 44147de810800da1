using Server;
using Xunit;

/// <summary>
/// The servers' stand-in (hall 9008, rooms, web 80), started once in-process for the whole test
/// run and shared by every test that names the "Server" collection. Its state lives for the run,
/// so each test uses its own account names.
/// </summary>
public class ServerFixture
{
    private static readonly object s_Lock = new object();
    private static GameServers s_Servers;

    public GameServers Servers
    {
        get
        {
            lock (s_Lock)
            {
                return s_Servers ?? (s_Servers = new GameServers().Start());
            }
        }
    }

    public ServerFixture()
    {
        _ = Servers;
    }
}

[CollectionDefinition("Server")]
public class ServerCollection : ICollectionFixture<ServerFixture>
{
}
