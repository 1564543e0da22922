/*
 * Checks what a fresh start sets up and how the home screen reacts: the volume from the stored
 * music flag, ad startup, one labelled button per level with the first selected, choosing a level
 * with two clicks, and the camera size used for each screen resolution.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartKeepsGlobalsStartsAdsAndBuildsOneButtonPerLevel()
    {
        string printed = Start();

        Assert.Contains("volume 1", printed);
        Assert.Contains("Heyzap started", printed);
        Assert.Contains("Heyzap video fetched", printed);
        Home home = Find<Home>();
        Assert.Equal(new[] { "1", "2", "3" }, home.levelsList.Select(b => b.GetComponentInChildren<Text>().text));
        Assert.Equal(new[] { 1.2f, 1, 1 }, home.levelsList.Select(b => b.transform.localScale.x));
        Assert.Equal("level1_left", Preview);
    }

    [Fact]
    public void StoredMusicOffMutesAtStart()
    {
        PlayerPrefs.SetInt("music", 0);

        Assert.Contains("volume 0", Start());
    }

    [Fact]
    public void FirstClickSelectsALevelAndTheSecondPlaysIt()
    {
        // The first level 2 command only selects the level and shows its preview; the same command
        // again loads scene 1.
        Start("level 2");
        Home home = Find<Home>();
        Assert.Equal(new[] { 1, 1.2f, 1 }, home.levelsList.Select(b => b.transform.localScale.x));
        Assert.Equal("level2_left", Preview);

        Assert.Contains("scene 1 loaded", Do("level 2"));
        Assert.Equal("level2_left", Find<InGame>().image01.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("level2_right", Find<InGame>().image02.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Theory]
    [InlineData(1920, 1080, 5f)]
    [InlineData(1920, 1200, 5.5f)]
    [InlineData(1080, 720, 6f)]
    [InlineData(1024, 768, 6.8f)]
    public void CameraSizeFollowsTheScreen(int width, int height, float size)
    {
        // Narrower aspect ratios get a larger size: 16:9 gives 5, 16:10 gives 5.5, 3:2 gives 6 and
        // 4:3 gives 6.8.
        Assert.Contains("Main Camera at (0, 0, -10) scale 1 size " + size, StartAt(width, height, "show"));
    }
}
