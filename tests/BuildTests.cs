using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuildTests
{
    private static string TextOf(string name)
    {
        return Engine.Find(name).GetComponent<Text>().text;
    }

    [Fact]
    public void LoginScreenShowsItsLocalizedTexts()
    {
        TestGame.Start();

        Assert.Equal("Facebook Login", TextOf("FBButtonText"));
        Assert.Equal("Guest Login", TextOf("TuButtonText"));
        Assert.Equal("Log in with Facebook to keep your chips safe.", TextOf("fbLoginTipText"));
        Assert.Equal("First Facebook login: get 5,000 chips!", TextOf("fbLoginAwardText"));
        Assert.Equal(ApplicationManager.AppVersion(), TextOf("versionText"));
    }
}
