using System;
using System.IO;
using System.Text.RegularExpressions;
using Tests;
using Xunit;

/// <summary>
/// The login screen's own panels as a player uses them: the saved accounts and the settings kept in
/// the local prefs, the notice, customer service and the exit dialog.
/// </summary>
[Collection("Server")]
public class LoginScreenTests
{
    private const string c_sLogin = "UILogin/Panel91YLogin/PanelContent/";
    private const string c_sPublic = "UIPublicMain/CanvasPublic/";

    public LoginScreenTests(ServerFixture fixture)
    {
    }

    /// <summary>
    /// An account typed on the account panel and the music switched off stay across restarts; a
    /// deleted account is gone at the next start.
    /// </summary>
    [Fact]
    public void SavedAccountAndMusicSwitchAreKeptAcrossRestarts()
    {
        string sData = Path.Combine(Path.GetTempPath(), "hall-prefs-" + Guid.NewGuid().ToString("N"));
        Regex reMusicOff = new Regex(@"ButtonMusic : Button\n\s+ImageOff");
        try
        {
            using (PlayerSession player = PlayerSession.AtLogin("0", sData))
            {
                HallEntryAndShopTests.LoginTyped(player, "hallsaved1", "secret1");
                player.Command("click UILogin/btnSet");
                Assert.DoesNotMatch(reMusicOff, player.Command("show " + c_sPublic + "PanelGameSet"));
                player.Command("click " + c_sPublic + "PanelGameSet/PanelContent/ButtonMusic");
                Assert.Matches(reMusicOff, player.Command("show " + c_sPublic + "PanelGameSet"));
            }
            using (PlayerSession player = PlayerSession.AtLogin("0", sData))
            {
                player.Command("click UILogin/btnSet");
                Assert.Matches(reMusicOff, player.Command("show " + c_sPublic + "PanelGameSet"));
                player.Command("click UILogin/LoginBtns/Btn91YLogin");
                string shown = player.Command("show UILogin/Panel91YLogin");
                Assert.Contains("TextAccount : Text{text=hallsaved1}", shown);
                Assert.Contains("InputFieldPwd : InputField{text=secret1}", shown);
                player.Command("click " + c_sLogin + "PanelAccountList/Item0/ButtonDel");
                player.Command("wait 0.2");
                Assert.DoesNotContain("hallsaved1", player.Command("show UILogin/Panel91YLogin"));
            }
            using (PlayerSession player = PlayerSession.AtLogin("0", sData))
            {
                player.Command("click UILogin/LoginBtns/Btn91YLogin");
                Assert.DoesNotContain("UILoginItemAccount", player.Command("show UILogin/Panel91YLogin"));
            }
        }
        finally
        {
            Directory.Delete(sData, true);
        }
    }

    /// <summary>
    /// The day's first start shows the notice, which closes; customer service opens from the login
    /// screen; the exit dialog's cancel stays and its sure quits the game.
    /// </summary>
    [Fact]
    public void LoginScreenShowsTheNoticeOpensTheServiceAndItsExitDialogCancelsOrQuits()
    {
        using (PlayerSession player = PlayerSession.AtLogin("0"))
        {
            player.WaitShown("UILogin", "PanelLoginNotice :");
            player.Command("click UILogin/PanelLoginNotice/PanelContent/ButtonExit");
            player.Command("wait 0.5");
            Assert.DoesNotContain("PanelLoginNotice :", player.Command("show UILogin"));

            player.Command("click UILogin/btnKeFu");
            player.Command("click " + c_sPublic + "PanelTip/PanelContent/ButtonYes");
            player.WaitFor("QiYu customer service opened: 快乐渔夫 / 登录界面");

            player.Command("click UILogin/btnExit");
            player.Command("click " + c_sPublic + "PanelTipExit/PanelContent/ButtonCancel");
            player.Command("wait 0.5");
            Assert.DoesNotContain("PanelTipExit :", player.Command("show UIPublicMain/CanvasPublic"));
            player.Command("click UILogin/btnExit");
            player.Command("click " + c_sPublic + "PanelTipExit/PanelContent/ButtonSure");
            player.WaitFor(@"^\[player\] quit$");
        }
    }
}
