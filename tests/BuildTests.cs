/*
 * Starts the test game and checks that the login screen shows its localized English button, tip
 * and award texts, and that the version text equals ApplicationManager.AppVersion().
 */
using Xunit;

public class BuildTests
{
    [Fact]
    public void LoginScreenShowsItsLocalizedTexts()
    {
        TestGame.Start();

        Assert.Equal("Facebook Login", TestGame.TextOf("FBButtonText"));
        Assert.Equal("Guest Login", TestGame.TextOf("TuButtonText"));
        Assert.Equal("Log in with Facebook to keep your chips safe.", TestGame.TextOf("fbLoginTipText"));
        Assert.Equal("First Facebook login: get 5,000 chips!", TestGame.TextOf("fbLoginAwardText"));
        Assert.Equal(ApplicationManager.AppVersion(), TestGame.TextOf("versionText"));
    }
}
