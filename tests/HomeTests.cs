/*
 * Checks the home screen through scripted sessions: each test seeds PlayerPrefs where needed,
 * starts the game with commands, runs more commands, and asserts on the returned text, on Home's
 * components and on stored preferences. Together the tests cover the music toggle, language
 * switching with its scene reload, the games, rate and debug panels, outgoing links, and how
 * passed levels decide ticks, button scales and the preselected level.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : GameTest
{
    static Sprite MusicIcon => Find<Home>().musicButton.GetComponent<Image>().sprite;

    /// <summary>
    /// Horizontal scale of each level button in list order; the selected button reads 1.2 and the
    /// rest read 1, as the assertions expect.
    /// </summary>
    static float[] Scales => Find<Home>().levelsList.Select(b => b.transform.localScale.x).ToArray();

    [Fact]
    public void ChangeVolumeSwapsTheIconMutesAndStoresMusic()
    {
        // One press from the default state turns music off. The GetInt defaults here, 1 and then
        // 0, are the opposite of the expected values, so each assertion fails if the key was never
        // written.
        Start("press Home.changeVolume");
        Assert.Equal(Find<Home>().musicOff, MusicIcon);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("music", 1));

        Do("press Home.changeVolume");
        Assert.Equal(Find<Home>().musicOn, MusicIcon);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("music", 0));
    }

    [Fact]
    public void AnUnknownStoredMusicValueIsLeftAsItIs()
    {
        // Two is neither the on nor the off value, so the press should neither print a volume
        // change nor overwrite the key.
        PlayerPrefs.SetInt("music", 2);
        Start();

        Assert.DoesNotContain("volume", Do("press Home.changeVolume"));
        Assert.Equal(2, PlayerPrefs.GetInt("music", 1));
    }

    [Theory]
    [InlineData("ChangeToEnglish", "Play")]
    [InlineData("ChangeToSpanish", "Jugar")]
    [InlineData("ChangeToGerman", "Spielen")]
    [InlineData("ChangeToFrench", "Jouer")]
    [InlineData("ChangeToItalian", "Gioca")]
    [InlineData("ChangeToJapanese", "プレイ")]
    [InlineData("ChangeToRusian", "Играть")]
    [InlineData("ChangeToChinese", "开始")]
    [InlineData("ChangeToVietnamese", "Chơi")]
    public void ALanguageLoadsIntoTheKeptGlobalsAndHomeReloads(string handler, string play)
    {
        Start("level 2");
        Globals globals = Find<Globals>();

        Assert.Contains("scene 0 loaded", Do("press Home." + handler));
        // Exactly one Globals must remain after the reload, and it must be the object found before
        // it, so a second copy from the new scene fails this.
        Assert.Equal(new Object[] { globals }, Object.FindObjectsOfType(typeof(Globals)));
        var texts = globals.GetComponent<LocalizationManager>().localizedText;
        Assert.Equal(new[] { "play", "hint", "retry", "home", "rate", "yes", "no", "lost" }, texts.Keys);
        Assert.Equal(play, texts["play"]);
        Assert.Equal(3, globals.images01.Count);
        Assert.Equal(3, Find<Home>().levelsList.Count);
        Assert.Equal("level1_left", Preview);
    }

    [Fact]
    public void GamesRateAndDebugPanelsOpenAndClose()
    {
        Start();
        Home home = Find<Home>();

        // After the press and 1.25 seconds the fade has been printed but the panel is still
        // inactive; it becomes active only after 0.25 more, 1.5 seconds in all.
        Assert.Contains("Panel animation Panel_fade_in", Do("press Home.OpenGamesPanel", "wait 1.25"));
        Assert.False(home.gamePanel.activeSelf);
        Do("wait 0.25");
        Assert.True(home.gamePanel.activeSelf);
        Assert.Contains("Panel animation plays", Do("press Home.Return"));
        Assert.False(home.gamePanel.activeSelf);

        Assert.Contains("Rate panel sound plays", Do("press Home.OpenRatePanel", "wait 1.5"));
        Assert.True(home.ratePanel.activeSelf);

        Do("press Home.OpenPanelDebug");
        Assert.True(home.panelDebug.activeSelf);
        Do("press Home.ClosePanelDebug");
        Assert.False(home.panelDebug.activeSelf);
    }

    [Fact]
    public void RateTheGameOpensTheStoreAndTheLinksOpen()
    {
        Assert.Contains("open URL \"market://details?id=", Start("press Home.RateTheGame"));
        Assert.Equal(1, PlayerPrefs.GetInt("hasRated"));

        // Each of the three presses should print an open URL line with an empty quoted address, so
        // the combined output holds exactly three matches.
        Assert.Equal(3, Regex.Matches(Do("press Home.NoAdsGame", "press Home.Game01", "press Home.Game02"), "open URL \"\"").Count);
    }

    [Fact]
    public void EveryLevelPassedCompletesTheGameAndAsksForARatingOnce()
    {
        foreach (string level in new[] { "1", "2", "3" })
            PlayerPrefs.SetInt(level, 1);

        string printed = Start("wait 1.5");
        Assert.Contains("Game completed", printed);
        Assert.Contains("Rate panel sound plays", printed);
        Assert.Equal(1, PlayerPrefs.GetInt("hasRated2"));
        Assert.Equal(new[] { true, true, true }, Ticks);
        Assert.Equal(new[] { 1, 1, 1.2f }, Scales);

        // The second start keeps hasRated2 from the first, so completion still prints but the
        // rating prompt is not asked again.
        printed = Start("wait 1.5");
        Assert.Contains("Game completed", printed);
        Assert.DoesNotContain("Rate panel sound plays", printed);
    }

    [Fact]
    public void TheLevelAfterTheLastPassedIsPreselected()
    {
        PlayerPrefs.SetInt("1", 1);
        PlayerPrefs.SetInt("2", 1);

        Assert.DoesNotContain("Game completed", Start());
        Assert.Equal(new[] { true, true, false }, Ticks);
        Assert.False(Find<Home>().levelsList[0].GetComponentInChildren<Text>().enabled);
        Assert.Equal(new[] { 1, 1, 1.2f }, Scales);
        Assert.Equal("level3_left", Preview);
    }
}
