/*
 * Drives the main menu through the AppTest helpers. Start boots the app, Do runs scripted steps
 * such as presses, waits and permission answers, and Find, Get, Text and Logged read back objects,
 * labels and logged events. Waits within one test add up, so each assertion is tied to an elapsed
 * time. PlayerPrefs keys and system memory are set before Start, and presses change state between
 * steps.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Vuforia;
using Xunit;
using Permissions = be.renroro.requestpermission.PermissionGranter;

public class MenuTests : AppTest
{
    [Fact]
    public void SplashLoadsStringsCountsTheCardsAndOpensTheMenu()
    {
        PlayerPrefs.SetInt("totalcollect", 3);
        // With wholeSplash the full splash plays, and the preset totalcollect of 3 later shows as
        // the owned count "3" beside "/60".
        Start(wholeSplash: true);
        Assert.Null(Find("MenuObject"));
        // At 2.3 s the logo is mid-fade, so its alpha must lie strictly between 0.01 and 0.99.
        Do("wait 2.3");
        Assert.True(Get<Image>("SplashTormeliaLogo").enabled);
        Assert.InRange(Get<Image>("SplashTormeliaLogo").canvasRenderer.GetAlpha(), 0.01f, 0.99f);
        // By 6.8 s the first splash target is gone; by 8.8 s the card counts show while the menu
        // is still absent.
        Do("wait 4.5");
        Assert.Null(Find("TargetSplash01"));
        Assert.NotNull(Find("CollectionSplash"));
        Do("wait 2");
        Assert.Equal("3", Text("OwnedCardsText"));
        Assert.Equal("/60", Text("TotalCardsText"));
        Assert.Null(Find("MenuObject"));
        // At 12.3 s the menu labels exist while the splash object still does; the splash is gone
        // by 18.3 s.
        Do("wait 3.5");
        Assert.Equal("AR", Text("Menu_AR"));
        Assert.Equal("Collection", Text("Menu_Collection"));
        Assert.NotNull(Find("SplashObject"));
        Do("wait 6");
        Assert.Null(Find("SplashObject"));
    }

    [Fact]
    public void AccelerateTimerShortensTheSplash()
    {
        Start();
        Assert.NotNull(Find("MenuObject"));
    }

    /// <summary>
    /// 2500 is the inclusive limit: at 2500 LowQuality is saved as 1 and the level drops to 0,
    /// while at 2501 it is saved as 0 and the preset level 2 stays.
    /// </summary>
    [Theory]
    [InlineData(2500, 1, 0)]
    [InlineData(2501, 0, 2)]
    public void SmallPhonesGetTheLowestQuality(int memory, int lowQuality, int level)
    {
        SystemInfo.systemMemorySize = memory;
        QualitySettings.SetQualityLevel(2);
        Start();
        Assert.Equal(lowQuality, PlayerPrefs.GetInt("LowQuality", -1));
        Assert.Equal(level, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void SpinRevealsACardThenTheButtonWorksAgain()
    {
        Start();
        Do("press AppManager StartGame", "wait 3");
        Assert.True(Logged("AppGame", ""));
        Assert.Null(Find("MenuObject"));
        Assert.False(Get<ParticleSystem>("ParticleSparkle").isPlaying);
        Assert.False(Get<ParticleSystem>("ParticleSparkle2").isPlaying);

        // Half a second in, the card is mid-turn and the spin button is locked; ten seconds later
        // it unlocks.
        Do("press CardGameObject Spin", "wait 0.5");
        Assert.True(Logged("SpinCard", ""));
        Assert.False(Get<Button>("ButtonSpin").interactable);
        Assert.NotEqual(0f, Get<RectTransform>("CardTransform").localEulerAngles.y);
        Do("wait 10");
        Assert.True(Get<Button>("ButtonSpin").interactable);
        Assert.True(Find("CardCourage") != null ^ Find("CardPower") != null);
        // The bar ends on the revealed card's side: Courage high, Power low.
        Assert.Equal(Find("CardCourage") != null ? 1f : 0f, Get<Image>("FillCard").fillAmount, 1);

        Do("press AppManager StopGame", "wait 3");
        Assert.NotNull(Find("MenuObject"));
        Assert.Null(Find("CardGameObject"));
        Assert.True(Get<ParticleSystem>("ParticleSparkle2").isPlaying);
    }

    [Fact]
    public void CollectionOpensOnlyWithTheCamera()
    {
        Start();
        Do("press AppManager GoToCollection");
        // Asking holds the code of the permission being requested, here the camera.
        Assert.Equal((int)SynapsePlugin.AndroidPermission.CAMERA, Permissions.Asking);
        Do("deny", "wait 3");
        Assert.Equal("main_scene", Scene);
        Assert.Equal(0f, Get<RectTransform>("MainMenuTarget03").anchoredPosition.x);

        // Once allowed, the target has slid right past x 100 within one second, and the scene
        // changes by three.
        Do("press AppManager GoToCollection", "allow", "wait 1");
        Assert.True(Get<RectTransform>("MainMenuTarget03").anchoredPosition.x > 100);
        Do("wait 2");
        Assert.Equal("collection_scene", Scene);

        // Back in main_scene, a permission granted before counts as granted.
        Do("press CollectionManager LoadScene main_scene", "wait 3", "press AppManager GoToCollection");
        Assert.Null(Permissions.Asking);
        Do("wait 3");
        Assert.Equal("collection_scene", Scene);
    }

    [Fact]
    public void FourthDeleteWipesTheCards()
    {
        Start();
        ApplicationData.Instance.SetCardUnlocked("7");
        // Three presses leave card "7" in place; the fourth clears it, and its zero-based key "6"
        // then reads 0.
        Do("press AppManager DebugDeleteCards", "press AppManager DebugDeleteCards", "press AppManager DebugDeleteCards");
        Assert.Equal(1, ApplicationData.Instance.GetTotalCollected());
        Do("press AppManager DebugDeleteCards");
        Assert.Equal(0, ApplicationData.Instance.GetTotalCollected());
        Assert.Equal(0, ApplicationData.Instance.GetCollectibleCount("6"));
    }

    [Fact]
    public void OpenURLOpensTheLink()
    {
        Start();
        Do("press AppManager OpenURL https://example.org/cards");
        Assert.Equal("https://example.org/cards", Application.openedURL);
    }

    [Fact]
    public void CaughtCollectibleIsCountedAndReported()
    {
        Start();
        // Start alone records one caught collectible: the 19_kyloren key and the collectibles
        // total are both 1, and the single event carries the mixed-case name 19_KyloRen.
        Assert.Equal(1, PlayerPrefs.GetInt("19_kyloren"));
        Assert.Equal(1, PlayerPrefs.GetInt("collectibles"));
        var sent = Assert.Single(Analytics.Sent);
        Assert.Equal("Collectible Caught", sent.name);
        Assert.Equal("19_KyloRen", sent.parameters["SmurfName"]);

        // The saved count outlives a return to the menu.
        Do("press DataHolder AddCollectible 2", "press AppManager GoToCardScan", "allow", "wait 3");
        Do("press ARScanManager LoadScene main_scene", "wait 3");
        Assert.Equal(3, PlayerPrefs.GetInt("collectibles"));
        Assert.Single(Analytics.Sent);
    }
}
