using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    static MenuTests()
    {
        SceneManager.scenes["Menu"] = Program.Menu;
    }

    static string Play(bool launch, params string[] lines)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        if (launch)
        {
            SceneManager.LoadScene("Menu");
            PlayerLoop.Play("");
        }
        Array.ForEach(lines, PlayerLoop.Play);
        return output.ToString();
    }

    [Fact]
    public void PrivacyOpensThePolicy()
    {
        Assert.Contains("Application.OpenURL http://privacy.example/2018/02/privacy-policy.html", Play(true, "Privacy"));
    }

    [Fact]
    public void StartLoadsMainMenuAfterThreeSecondsWithTheInterstitial()
    {
        Assert.DoesNotContain("MainMenu", Play(true, "Start", ""));
        var output = Play(false, "", "");
        Assert.Contains("SceneManager.LoadScene MainMenu", output);
        Assert.Contains("InterstitialAd.Show ADMOB_INTERSTITIAL_UNIT_ID", output);
    }

    [Fact]
    public void YesQuitsOnlyOnceExitOpenedThePanel()
    {
        Assert.DoesNotContain("Quit", Play(true, "Yes"));
        Assert.Contains("Application.Quit", Play(false, "Exit", "Yes"));
    }

    [Fact]
    public void NoLoadsScene2WithTheInterstitial()
    {
        var output = Play(true, "Exit", "No");
        Assert.Contains("SceneManager.LoadScene scene2", output);
        Assert.Contains("InterstitialAd.Show ADMOB_INTERSTITIAL_UNIT_ID", output);
    }

    [Fact]
    public void MiddleMouseScrollsTheContainerUpAndLeftMouseBack()
    {
        Assert.Contains("Container 0,0.16666667 0x0", Play(true, "mouse 2", "show"));
        Assert.Contains("Container 0,0 0x0", Play(false, "mouse 0", "show"));
    }

    [Fact]
    public void AdShowsAdmobintersInterstitial()
    {
        Assert.Contains("InterstitialAd.Show YOUR_INTERSTITIAL_AD_UNIT_ID", Play(true, "Ad"));
    }
}
