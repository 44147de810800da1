using Tests;
using Xunit;

/// <summary>
/// The start: the player loads the login scene from its description and runs the game's own code in it
/// with the build settings taken from the environment.
/// </summary>
public class PlayerTests
{
    /// <summary>
    /// A non-channel build shows the account login button and the version the build carries; the
    /// channel build shows only the channel login button.
    /// </summary>
    [Fact]
    public void LoginSceneComesUpWithTheBuildSettings()
    {
        using (PlayerSession player = new PlayerSession(("PLAYER_QUDAO", "0"), ("PLAYER_VERSION", "2.3.4")))
        {
            player.WaitForLogin();
            string shown = player.Command("show UILogin");
            Assert.Contains("TextVersion : Text{text=v2.3.4}", shown);
            Assert.Contains("Btn91YLogin :", shown);
            Assert.DoesNotContain("BtnQuDaoLogin :", shown);
        }
        using (PlayerSession player = new PlayerSession())
        {
            player.Command("wait 0.5");
            string shown = player.Command("show UILogin/LoginBtns");
            Assert.Contains("BtnQuDaoLogin :", shown);
            Assert.DoesNotContain("Btn91YLogin :", shown);
        }
    }
}
