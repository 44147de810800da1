using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Server;
using UnityEngine;
using Xunit;

/// <summary>
/// Logging in to the hall and entering a room against the servers' stand-in, through the client's
/// own LoginConnectCtr / RoomConnectCtr, TCPSocket, socket cipher, GameFrame / RoomView and the
/// DataGameCache queue the game reads.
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

    // The form WebInterface.MakeNormalRegist posts.
    internal static string Register(string sAccounts, string sNickName, string sPassword)
    {
        string sMd5 = MD5Help.GetMD5Code1(sPassword);
        Dictionary<string, string> form = new Dictionary<string, string>
        {
            { "action", "Registerpt" }, { "accounts", sAccounts }, { "nickname", sNickName }, { "password", sMd5 },
            { "unionid", "164" }, { "siteid", "688" }, { "version", "1.0" }, { "machineid", "dev-1" },
            { "sign", MD5Help.GetMD5Code1(sAccounts + "dev-1" + sNickName + sMd5 + "688" + "164" + "1.0" + ServerState.c_sSignKey) },
        };
        using (HttpClient http = new HttpClient())
        {
            return http.PostAsync("http://mb.game.example/do_prop.aspx?", new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }
    }

    [Fact]
    public void RegisteredWebAccountLogsOnWithItsStateAndRooms()
    {
        Assert.Contains("10000", Register("reg_user1", "注册渔夫", "secret1"));
        List<DataGameCache.DataGame> liRead = Logon(688, "reg_user1", "secret1");

        UserRecord user = m_Servers.State.FindAccount("reg_user1");
        DataGameCache.DataGame success = liRead.Single(d => d.cmd.wMainCmdID == GlobalDef.MDM_GP_LOGON && d.cmd.wSubCmdID == GlobalDef.SUB_GP_LOGON_SUCCESS);
        CMD_Plaza.CMD_GP_PhoneLogonSuccess head = (CMD_Plaza.CMD_GP_PhoneLogonSuccess)DataConvert.BytesToStruct(success.bData, typeof(CMD_Plaza.CMD_GP_PhoneLogonSuccess), true);
        Assert.Equal(user.GameID, head.dwGameID);
        Assert.Equal(user.Gold, head.lGameGold);
        int nHead = DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_PhoneLogonSuccess));
        CRecvPacketHelper describe = new CRecvPacketHelper(success.bData.Skip(nHead).ToArray(), success.uSize - nHead);
        GlobalField.tagDataDescribe item = new GlobalField.tagDataDescribe();
        Dictionary<ushort, string> dtyText = new Dictionary<ushort, string>();
        for (byte[] aData = describe.GetData(ref item); item.wDataDescribe != GlobalField.DTP_NULL; aData = describe.GetData(ref item))
        {
            dtyText[item.wDataDescribe] = DataConvert.ByteToString(aData, true);
        }
        Assert.Equal("注册渔夫", dtyText[GlobalField.DTP_USER_NICKNAME]);

        DataGameCache.DataGame list = liRead.Single(d => d.cmd.wMainCmdID == GlobalDef.MDM_GP_SERVER_LIST && d.cmd.wSubCmdID == GlobalDef.SUB_GP_LIST_SERVER);
        int nSize = DataConvert.GetStructSize(typeof(GlobalDef.TagGameServer));
        List<GlobalDef.TagGameServer> liRooms = Enumerable.Range(0, list.uSize / nSize)
            .Select(i => (GlobalDef.TagGameServer)DataConvert.BytesToStruct(list.bData.Skip(i * nSize).ToArray(), typeof(GlobalDef.TagGameServer), true)).ToList();
        Assert.Equal(new[] { 1, 30, 200, 500 }, liRooms.Select(r => r.lMatchDraw));
        Assert.All(liRooms, r => Assert.Equal("127.0.0.1", DataConvert.GetIPforUint(r.dwServerAddr[0])));
        Assert.Equal(user.UserID, Find<CMD_Plaza.CMD_GP_Fish_Param_Result>(liRead, GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_GET_FISH_PARAM_RESULT).dwUserID);
    }

    [Fact]
    public void WrongPasswordGetsTheServersRefusal()
    {
        Register("reg_user2", "渔夫二号", "right2");
        List<DataGameCache.DataGame> liRead = Logon(688, "reg_user2", "wrong2");

        Assert.DoesNotContain(liRead, d => d.cmd.wMainCmdID == GlobalDef.MDM_GP_LOGON && d.cmd.wSubCmdID == GlobalDef.SUB_GP_LOGON_SUCCESS);
        CMD_Plaza.CMD_GP_LogonError error = Find<CMD_Plaza.CMD_GP_LogonError>(liRead, GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_LOGON_ERROR);
        Assert.Equal("密码错误，请重新输入！", DataConvert.ByteToString(error.szErrorDescribe, true));
    }

    [Fact]
    public void UnknownAccountIsCreatedOnlyForAChannelBuild()
    {
        List<DataGameCache.DataGame> liOwn = Logon(688, "device_abc", "dev-pass");
        Assert.Contains(liOwn, d => d.cmd.wMainCmdID == GlobalDef.MDM_GP_LOGON && d.cmd.wSubCmdID == GlobalDef.SUB_GP_LOGON_ERROR);

        List<DataGameCache.DataGame> liChannel = Logon(5, "device_abc", "dev-pass");
        Assert.Contains(liChannel, d => d.cmd.wMainCmdID == GlobalDef.MDM_GP_LOGON && d.cmd.wSubCmdID == GlobalDef.SUB_GP_LOGON_SUCCESS);
        Assert.True(m_Servers.State.PasswordMatches(m_Servers.State.FindAccount("device_abc"), MD5Help.GetMD5Code1("dev-pass")));
    }

    [Fact]
    public void RoomLogonSeatsTheHallUser()
    {
        Register("reg_user3", "渔夫三号", "room3");
        List<DataGameCache.DataGame> liRead = Logon(688, "reg_user3", "room3");
        GlobalUnits.s_gUserData.dwUserID = Find<CMD_Plaza.CMD_GP_PhoneLogonSuccess>(liRead, GlobalDef.MDM_GP_LOGON, GlobalDef.SUB_GP_LOGON_SUCCESS).dwUserID;
        GlobalDef.TagGameServer room = Find<GlobalDef.TagGameServer>(liRead, GlobalDef.MDM_GP_SERVER_LIST, GlobalDef.SUB_GP_LIST_SERVER);

        new GameObject("RoomConnectCtr").AddComponent<RoomConnectCtr>().Connect(room);
        List<DataGameCache.DataGame> liRoom = Read(d => d.uType == DataGameCache.EnDataType.Room && d.cmd.wMainCmdID == GlobalDef.MDM_GR_LOGON && d.cmd.wSubCmdID != GlobalDef.SUB_GR_LOGON_SUCCESS);

        Assert.Equal(GlobalDef.SUB_GR_LOGON_FINISH, liRoom.Last().cmd.wSubCmdID);
        GlobalDef.TagUserInfoHead self = Find<GlobalDef.TagUserInfoHead>(liRoom, GlobalDef.MDM_GR_USER, GlobalDef.SUB_GR_USER_ENTER);
        Assert.Equal(GlobalUnits.s_gUserData.dwUserID, self.dwUserID);
        Assert.True(self.wTableID != GlobalDef.INVALID_TABLE && self.wChairID < CMD_GameScene.GAME_PLAYER);
        GlobalUnits.Instance().CloseRoomLoginSocket();
    }
}
