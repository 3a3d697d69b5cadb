/*
 * Covers the AR scan scene, opened with camera permission allowed. The see and lose steps stand
 * for a card target being found and lost, and At checks a panel's anchored position. Holo rereads
 * the manager's material on each use, so it follows whichever scene is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class ScanTests : AppTest
{
    static Material Holo => Get<ARScanManager>("ARScanManager").HoloMat;

    [Fact]
    public void ScanAsksTheCameraAndStartsVuforia()
    {
        Start();
        // Starts is read first so the check asks for exactly one new start, whatever Start did.
        int starts = VuforiaRuntime.Instance.Starts;
        Do("press AppManager GoToCardScan", "allow", "wait 0.2");
        Assert.Equal(starts + 1, VuforiaRuntime.Instance.Starts);
        Do("wait 3");
        Assert.Equal("ar_scan_scene", Scene);
        Do("press ARScanManager LoadScene main_scene", "wait 3");
        Assert.Equal("main_scene", Scene);
        Assert.NotNull(Find("MenuObject"));
    }

    [Fact]
    public void ScannedCardIsUnlockedOnceThenShownAsAlreadyAdded()
    {
        OpenScan();
        Do("press ARScanManager PassTuto", "wait 2");
        At("Tuto", -2000, 0);
        At("CardCorners", 0, 0);

        // The first sighting of 07 unlocks it once, stored as "6", turns the hologram green and
        // leaves the fill bar mid-range.
        Do("see 07", "wait 1");
        Assert.Equal(1, ApplicationData.Instance.GetTotalCollected());
        Assert.Equal(1, ApplicationData.Instance.GetCollectibleCount("6"));
        Assert.Equal(Color.green, Holo.GetColor("_MainColor"));
        Assert.InRange(Get<Image>("FillCard").fillAmount, 0.3f, 0.7f);
        Assert.True(Logged("ID_of_scanned_card", "07"));
        Do("wait 8");
        Assert.Equal("Card07_Front", Get<Image>("CardImage").sprite.name);
        Assert.True(Logged("Card", "07"));
        Assert.True(Logged("ARTotal", ""));
        At("ScannedPanel", 0, 0);
        Assert.Equal(RenderMode.ScreenSpaceOverlay, Get<Canvas>("ARCanvas").renderMode);

        // A rescan keeps the total at 1, turns the hologram red and shows the already-added
        // button.
        Do("lose 07", "press ARScanManager ResumeScanning", "see 07", "wait 6");
        Assert.Equal(1, ApplicationData.Instance.GetTotalCollected());
        Assert.Equal(Color.red, Holo.GetColor("_MainColor"));
        At("AlreadyAddedButton", 0, 0);
        Assert.True(Get<CardTrackable>("07").GetComponentsInChildren<Collider>()[0].enabled);

        Do("press ARScanManager ResumeScanning", "press ARScanManager FadeOutCard", "wait 2");
        Assert.Equal(0f, Get<Image>("Card3D").canvasRenderer.GetAlpha());
        Assert.NotNull(Find("FillCard"));
        At("AlreadyAddedButton", -1500, 0);
    }

    [Fact]
    public void CloudRecognizerShowsAKnownCardsModel()
    {
        OpenScan();
        // With nothing seen the label stays empty; a known id fills it, and the unknown "0000"
        // leaves the previous name.
        Do("press Tempnative StartPlugin", "press Tempnative Onbuttonclick");
        Assert.Equal("", Text("RecognizedCard"));
        Do("see 1e927033fb4d4c55b04ed299bd994ae4", "press Tempnative Onbuttonclick");
        Assert.Equal("Card04_Padme", Text("RecognizedCard"));
        Do("see 0000", "press Tempnative Onbuttonclick");
        Assert.Equal("Card04_Padme", Text("RecognizedCard"));
    }
}
