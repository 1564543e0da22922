/*
 * Drives AdsManager and Level through the host's press command. The tests check the printed ad
 * lines, the sprites placed on the two pictures tagged Canvas and the recorded circle positions. A
 * video is shown once after it is fetched, and the second request prints an interstitial.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AuthoringAndAdsTests : GameTest
{
    [Fact]
    public void VideoAdShowsTheFetchedVideoThenFallsBackToAnInterstitial()
    {
        Start();
        Assert.Contains("Heyzap video shown", Do("press AdsManager.ShowVideoAd"));
        Assert.Contains("Heyzap interstitial shown", Do("press AdsManager.ShowVideoAd"));
        Assert.Contains("Heyzap interstitial shown", Do("press AdsManager.ShowInterstitialAd"));
        Assert.Contains("Heyzap banner shown at top", Do("press AdsManager.StartBanner"));
        Assert.Contains("Heyzap banner hidden", Do("press AdsManager.HideBanner"));
    }

    [Fact]
    public void AddImagesPutsTheLevelPicturesOnTheCanvasesAgainAndAddCirclesPositionRecordsTheCircles()
    {
        Start("level 2", "level 2");
        SpriteRenderer[] canvases = GameObject.FindGameObjectsWithTag("Canvas").Select(c => c.GetComponent<SpriteRenderer>()).ToArray();
        Find<Level>().imagesCanvas.Add(canvases[1].gameObject); // one entry left from authoring
        for (int press = 0; press < 2; press++)
        {
            // The sprites are cleared before each press, so each pass shows that AddImages set
            // them again, including on the repeated press.
            canvases[0].sprite = canvases[1].sprite = null;
            Do("press Level.AddImages");
            Assert.Equal(new[] { "level2_left", "level2_right" }, canvases.Select(c => c.sprite.name));
        }

        Do("press Level.AddCirclesPosition");
        Level level = Find<Level>();
        // The recorded positions must equal the circles' x and y in list order.
        Assert.Equal(level.circles.Select(c => (c.transform.position.x, c.transform.position.y)), level.circlesPositions.Select(p => (p.x, p.y)));
    }
}
