/*
 * Drives the in-game scene with command scripts: each test starts at a level, then taps circles,
 * misses, presses InGame buttons or waits, and asserts on returned output, on Level, InGame and
 * CheckPressed objects and on PlayerPrefs. It covers finds and stars, hearts lost to misses,
 * winning and loading the next level, ads alternating between restarts, the rating prompt schedule
 * and hints.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    static InGame InGame => Find<InGame>();

    static Level Level => Find<Level>();

    static string LeftPicture => InGame.image01.GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>
    /// Tap commands for all five circles in index order; taking the first four stops one find short
    /// of a win.
    /// </summary>
    static readonly string[] FindAll = Enumerable.Range(0, 5).Select(i => TapCircle(i)).ToArray();

    static GameObject[] Hints => Object.FindObjectsOfType(typeof(ParticleSystem)).Cast<ParticleSystem>().Select(p => p.gameObject).Where(go => go.name == "Hint").ToArray();

    [Fact]
    public void AStartShowsTheLevelCountsItAndAlternatesAds()
    {
        // After the first start of level 1 the rate counter reads 10 and an interstitial shows;
        // the two retries then alternate a rewarded video and an interstitial, leaving the ad key
        // at 0.
        string printed = Start("level 1");
        Assert.Equal("level1_left", LeftPicture);
        Assert.Equal("level1_right", InGame.image02.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(10, PlayerPrefs.GetInt("rate"));
        Assert.Contains("Heyzap banner shown at top", printed);
        Assert.Contains("UnityPlayerActivity.showInterstitialStatic", printed);

        Assert.Contains("UnityPlayerActivity.ShowVideoRewardAdMobStatic", Do("press InGame.Retry"));
        Assert.Contains("UnityPlayerActivity.showInterstitialStatic", Do("press InGame.Retry"));
        Assert.Equal(0, PlayerPrefs.GetInt("ad", 1));
    }

    [Fact]
    public void AFindRevealsBothCirclesWithRisingPitchAndLightsTheNextStar()
    {
        Start("level 1");
        var stars = Find<CheckPressed>().stars.Select(s => s.GetComponent<SpriteRenderer>()).ToArray();

        // Tapping one side of a difference reveals both the circle and its copy; the first find
        // lights star 1 to full alpha while the others stay at 0.3.
        string printed = Do(TapCircle(0));
        Assert.True(Level.circles[0].GetComponent<SpriteRenderer>().enabled && Level.circlesCopy[0].GetComponent<SpriteRenderer>().enabled);
        Assert.Contains("Circle 1 copy animation plays", printed);
        Assert.Contains("Circle 1 sound plays (pitch 1)", printed);
        Assert.Contains("Star 1 sparkle particles play", printed);
        Assert.Equal(new[] { 1, 0.3f, 0.3f, 0.3f, 0.3f }, stars.Select(s => s.color.a));

        // Tapping the copy of an already found circle prints nothing at all; the next find plays
        // at pitch 1.03, one step above the first.
        Assert.Equal("", Do(TapCircle(0, copy: true)));
        printed = Do(TapCircle(1, copy: true));
        Assert.Contains("Circle 2 animation plays", printed);
        Assert.Contains("Circle 2 sound plays (pitch 1.03)", printed);
        Assert.Equal(1, stars[1].color.a);
    }

    [Fact]
    public void MissesCostHeartsFromTheLastAndTheThirdLoses()
    {
        Start("level 1", Miss);
        var hearts = Find<CheckPressed>().hearts.Select(h => h.GetComponent<SpriteRenderer>()).ToArray();
        Assert.Equal(new[] { true, true, false }, hearts.Select(h => h.enabled));
        Assert.Equal("(-6, -2.5, -2)", Named("Error mark").transform.position.ToString());

        // Two more misses switch off every heart and print the loss; the lost panel fades in but
        // becomes active only after a further second.
        string printed = Do(Miss, Miss);
        Assert.Equal(new[] { false, false, false }, hearts.Select(h => h.enabled));
        Assert.Contains("Lost", printed);
        Assert.Contains("CheckPressed sound plays", printed);
        Assert.Contains("Panel animation Panel_fade_in", printed);
        Assert.False(InGame.lostGO.activeSelf);
        Do("wait 1");
        Assert.True(InGame.lostGO.activeSelf);
    }

    [Fact]
    public void TheFifthFindStoresTheLevelAndLoadsTheNext()
    {
        Start("level 1");
        // Four finds must not win. The fifth plus 3 seconds stores the level key as 1 and plays
        // the win, yet scene 1 loads only after another 0.25 seconds.
        Assert.DoesNotContain("Won", Do(FindAll.Take(4).ToArray()));
        string printed = Do(FindAll[4], "wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("1"));
        Assert.Contains("Heyzap banner hidden", printed);
        Assert.Contains("Won animation plays", printed);
        Assert.Contains("Won sound plays", printed);
        Assert.DoesNotContain("scene 1 loaded", printed);

        Assert.Contains("scene 1 loaded", Do("wait 0.25"));
        Assert.Equal("level2_left", LeftPicture);
    }

    [Fact]
    public void WinningTheLastLevelGoesHomeWithItPassed()
    {
        Start("level 3", "level 3");
        Do(FindAll.Append("wait 4").ToArray());

        Assert.True(Ticks[2]);
    }

    [Fact]
    public void TheSixthStartAsksForARatingAndBlocksTapsUntilClosed()
    {
        // The start plus four retries make five starts; this sixth start shows the rate panel's
        // first phase instead of any banner or ad, and a tap then does not register.
        Start("level 1", "press InGame.Retry", "press InGame.Retry", "press InGame.Retry", "press InGame.Retry");
        string printed = Do("press InGame.Retry");
        Assert.DoesNotContain("Heyzap banner", printed);
        Assert.DoesNotContain("UnityPlayerActivity", printed);
        Assert.True(InGame.ratePanel.activeSelf && InGame.fase1Rate.activeSelf);
        Do(TapCircle(0));
        Assert.False(Level.hasBeenAchieved[0]);

        Do("press InGame.RateYesEnjoying", "wait 1");
        Assert.True(InGame.fase2Rate.activeSelf);
        Assert.Contains("open URL", Do("press InGame.RateTheGame", "wait 1"));
        Assert.True(InGame.fase3Rate.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("hasRated"));
        Do("press InGame.RateNo", "wait 1");
        Assert.False(InGame.ratePanel.activeSelf);
        Do(TapCircle(0));
        Assert.True(Level.hasBeenAchieved[0]);
    }

    [Fact]
    public void AfterThePromptEveryFifteenthStartAsksUntilRated()
    {
        // With the counter at 0, the start plus thirteen retries make fourteen starts without a
        // prompt, and the fifteenth shows it. Reset to 14 with hasRated set, the next start stays
        // quiet, so having rated stops the prompt.
        PlayerPrefs.SetInt("rate", 0);
        Start("level 1");
        Do(Enumerable.Repeat("press InGame.Retry", 13).ToArray());
        Assert.False(InGame.ratePanel.activeSelf);
        Do("press InGame.Retry");
        Assert.True(InGame.ratePanel.activeSelf);

        PlayerPrefs.SetInt("rate", 14);
        PlayerPrefs.SetInt("hasRated", 1);
        Do("press InGame.Retry");
        Assert.False(InGame.ratePanel.activeSelf);
    }

    [Fact]
    public void AHintMarksTheFirstDifferenceNotFoundOneAtATime()
    {
        Start("level 1", TapCircle(0), "press InGame.Hint", "press InGame.Hint");
        GameObject first = Hints.Single();
        Assert.Equal(Level.circles[1].transform, first.transform.parent);

        // After a second the first hint is destroyed, so Unity's overloaded bool reports it false;
        // a new press again marks circle 1, the first difference not yet found.
        Do("wait 1", "press InGame.Hint");
        Assert.False(first);
        Assert.Equal(Level.circles[1].transform, Hints.Single().transform.parent);
    }

    [Fact]
    public void NextLevelRetryAndHome()
    {
        Start("level 1", "press InGame.nextLevel");
        Assert.Equal("level2_left", LeftPicture);
        Assert.Contains("scene 1 loaded", Do("press InGame.Retry"));
        Assert.Equal("level2_left", LeftPicture);

        string printed = Do("press InGame.GoToHome");
        Assert.Contains("Heyzap banner hidden", printed);
        Assert.Contains("scene 0 loaded", printed);
    }
}
