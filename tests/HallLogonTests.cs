using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Server;
using UnityEngine;
using Xunit;

/// <summary>
/// The hall logon's account check against the servers' stand-in, through the client's own
/// LoginConnectCtr, TCPSocket, socket cipher, GameFrame and the DataGameCache queue the game reads.
/// </summary>
[Collection("Server")]
public class HallLogonTests
{
    private readonly GameServers m_Servers;

    public HallLogonTests(ServerFixture fixture)
    {
        m_Servers = fixture.Servers;
        DataGameCache.Init(null, null, 1000, 500);
        if (MsgHallDeal.instance == null)
        {
            new GameObject("MsgHallDeal").AddComponent<MsgHallDeal>();
        }
    }

    // Logs in as LoginConnectCtr.UserLogin does and returns the hall packets up to the logon finish
    // or the logon error.
    private static List<DataGameCache.DataGame> Logon(int nSiteID, string sAccounts, string sPassword)
    {
        Constant.c_nSiteid = nSiteID;
        new GameObject("LoginConnectCtr").AddComponent<LoginConnectCtr>().UserLogin(DataStorage.EmLogonType.Y91, sAccounts, sPassword, true);
        return Read(d => d.cmd.wMainCmdID == GlobalDef.MDM_GP_LOGON && (d.cmd.wSubCmdID == GlobalDef.SUB_GP_LOGON_FINISH || d.cmd.wSubCmdID == GlobalDef.SUB_GP_LOGON_ERROR));
    }

    private static List<DataGameCache.DataGame> Read(Func<DataGameCache.DataGame, bool> last)
    {
        List<DataGameCache.DataGame> liRead = new List<DataGameCache.DataGame>();
        DateTime dtEnd = DateTime.Now.AddSeconds(10);
        while (DateTime.Now < dtEnd)
        {
            if (!DataGameCache.CanRead())
            {
                Thread.Sleep(10);
                continue;
            }
            DataGameCache.DataGame data = new DataGameCache.DataGame();
            DataGameCache.ReadData(ref data);
            liRead.Add(data);
            if (last(data))
            {
                return liRead;
            }
        }
        throw new TimeoutException("no reply from the server");
    }

    private static T Find<T>(List<DataGameCache.DataGame> liRead, ushort wMain, ushort wSub)
    {
        DataGameCache.DataGame data = liRead.Single(d => d.cmd.wMainCmdID == wMain && d.cmd.wSubCmdID == wSub);
        return (T)DataConvert.BytesToStruct(data.bData, typeof(T), false);
    }

    /// <summary>
    /// The hall checks the password of a known account (a wrong one gets the server's message) and
    /// creates an unknown account only for a channel build's sign-in.
    /// </summary>
    [Fact]
    public void HallLogonChecksThePasswordAndCreatesOnlyChannelAccounts()
    {
        lock (m_Servers.State)
        {
            m_Servers.State.CreateUser("reg_user2", MD5Help.GetMD5Code1("right2"), "渔夫二号");
        }
        List<DataGameCache.DataGame> liRead = Logon(688, "reg_user2", "wrong2");
        Assert.DoesNotContain(liRead, d => d.cmd.wMainCmdID == GlobalDef.MDM_GP_LOGON && d.cmd.wSubCmdID == GlobalDef.SUB_GP_LOGON_SUCCESS);
        CMD_Plaza.CMD_GP_LogonError error = Find<CMD_Plaza.CMD_GP_LogonError>(liRead, GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_LOGON_ERROR);
        Assert.Equal("密码错误，请重新输入！", DataConvert.ByteToString(error.szErrorDescribe, true));

        List<DataGameCache.DataGame> liOwn = Logon(688, "device_abc", "dev-pass");
        Assert.Contains(liOwn, d => d.cmd.wMainCmdID == GlobalDef.MDM_GP_LOGON && d.cmd.wSubCmdID == GlobalDef.SUB_GP_LOGON_ERROR);
        List<DataGameCache.DataGame> liChannel = Logon(5, "device_abc", "dev-pass");
        Assert.Contains(liChannel, d => d.cmd.wMainCmdID == GlobalDef.MDM_GP_LOGON && d.cmd.wSubCmdID == GlobalDef.SUB_GP_LOGON_SUCCESS);
        Assert.True(m_Servers.State.PasswordMatches(m_Servers.State.FindAccount("device_abc"), MD5Help.GetMD5Code1("dev-pass")));
    }
}
