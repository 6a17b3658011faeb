using System.Net;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    static MenuTests()
    {
        AdService.Serve("http://+:8090/", AppContext.BaseDirectory);
        // Set before any test runs, so the shared client in WWW sends even absolute URLs to the
        // local service.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:8090");
        SceneManager.scenes["Menu"] = Program.Menu;
    }

    static string Play(bool launch, params string[] lines)
    {
        var output = new StringWriter();
        // Output is redirected before loading, so messages printed while the scene starts are part
        // of the result.
        Console.SetOut(output);
        if (launch)
        {
            SceneManager.LoadScene("Menu");
            PlayerLoop.Play("");
        }
        // Each line is one PlayerLoop.Play call, which runs 60 frames, one second at the stub's
        // fixed frame time.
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
        // Two more one-second lines run; the scene change is expected in these, not in the first
        // two seconds after the click.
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
        Assert.Contains("Container 0,10 0x0", Play(true, "mouse 2", "show"));
        Assert.Contains("Container 0,0 0x0", Play(false, "mouse 0", "show"));
    }

    [Fact]
    public void AdShowsAdmobintersInterstitial()
    {
        var output = Play(true, "Ad");
        Assert.Contains("BannerView.LoadAd YOUR_BANNER_AD_UNIT_ID Banner Top", output);
        Assert.Contains("InterstitialAd.Show YOUR_INTERSTITIAL_AD_UNIT_ID", output);
    }

    [Fact]
    public void GridShowsEachAppAndOpensItsStorePage()
    {
        var output = Play(true, "show");
        // Each entry splits on '|' into name and position, label text and the icon's sprite
        // suffix; the sixth cell expects no sprite.
        string[] buttons = { "0 -460,0|Sky Hopper| sprite 64x64", "1 -230,0|Brick Rally| sprite 96x96", "2 0,0|Moon Miner| sprite 128x128", "3 230,0|Tank Duel| sprite 48x72", "4 460,0|Fish Frenzy| sprite 80x40", "5 -460,-300|Road Rush|" };
        foreach (var button in buttons)
        {
            var parts = button.Split('|');
            Assert.Contains($"      {parts[0]} 200x400\n        Background 0,0 0x0\n        Label 0,0 0x0 \"{parts[1]}\"\n        Icon 0,0 0x0{parts[2]}", output);
        }
        Assert.Contains("Poor Connection", output);
        // Typing "3" clicks the fourth cell, which must print exactly one OpenURL line.
        var opened = Assert.Single(Play(false, "3").Split('\n'), line => line.Contains("OpenURL"));
        Assert.Equal("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.tankduel", opened);
    }

    [Fact]
    public void FirstLaunchReportsTheInstallOnce()
    {
        // Deleting the prefs file makes the next launch a first launch; the second launch then
        // reads the file the first one wrote.
        File.Delete("PlayerPrefs.txt");
        // Expects a line holding only digits, then the Count++ line.
        Assert.Matches("\n\\d+\nCount\\+\\+\n", Play(true));
        var output = Play(true);
        Assert.Contains("Already installed", output);
        Assert.DoesNotContain("Count++", output);
    }
}
