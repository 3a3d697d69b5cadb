/*
 * Tests of the card collection scene, opened through the AppTest helpers, mostly after unlocking a
 * card in ApplicationData.Instance. They check which card the scroller shows, the detail texts and
 * colours, card flipping, the background section for each item and the loading panel on leaving.
 * Slot reads the Image on the first child of a slot object, and Scroller reads the
 * ContentScroller. Two tests set LastUnlockedShell or ListSize between loads or frames, so the
 * order of those steps matters. The last test only checks how missing strings are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectionTests : AppTest
{
    /// <summary>
    /// Slots are named by zero-based index: with card 07 unlocked, its front sprite sits in
    /// Slot("6"), while Slot("0") shows Missing0.
    /// </summary>
    static Image Slot(string name) => Find(name).transform.GetChild(0).GetComponent<Image>();
    static ContentScroller Scroller => Get<ContentScroller>("ContentScroller");

    [Fact]
    public void BrowsingFocusesTheLastUnlockedCardAndSwapsTheView()
    {
        ApplicationData.Instance.SetCardUnlocked("07");
        OpenCollection();
        Assert.Equal(60, Find("CardContainer").transform.childCount);
        Assert.Equal("Card07_Front", Slot("6").sprite.name);
        Assert.Equal("Missing0", Slot("0").sprite.name);
        Assert.Equal("1", Text("CollectibleCount"));
        Assert.Equal("01", Text("CollectibleName"));
        Assert.Equal("JARJARBINKS", Text("NameCard"));
        Assert.Equal("07", Text("IDCard"));
        Assert.Equal("Card 07 of the collection.", Text("TextCard"));
        // ColorBG follows the selected card: ColorsBack[0] for card 07 here, and ColorsBack[1]
        // after card 13 is selected below.
        Assert.Equal(Scroller.ColorsBack[0], Get<Image>("ColorBG").color);
        Assert.Equal("1", Text("OwnedCollectibles"));
        Assert.Equal("/60", Text("TotalCollectibles"));
        Assert.Equal(1f, Find("0").transform.localScale.x, 3);
        Assert.True(Find("1").transform.localScale.x < 0.9f);
        Assert.Equal(1f, Get<ScrollRect>("DetailList").verticalNormalizedPosition);

        // Slot 12 holds card 13 under the zero-based naming. Its details replace 07's after the 3
        // s wait, and it has no TextCard.
        Do("press 12 Select", "wait 3");
        Assert.Equal("BOBAFETT", Text("NameCard"));
        Assert.Equal("13", Text("IDCard"));
        Assert.Null(Find("TextCard"));
        Assert.NotNull(Find("ToggleShadow"));
        Assert.Equal(Scroller.ColorsBack[1], Get<Image>("ColorBG").color);
        // Worked numbers for card 13: the texture offset is 0.125, and the z angle is (13 - 45) /
        // 2 + 360 = 344, checked to whole degrees. The +360 is needed because localEulerAngles is
        // wrapped into [0, 360).
        Assert.Equal(0.125f, Get<RawImage>("Background").uvRect.x, 2);
        Assert.Equal((13 - 45) / 2f + 360, Find("Background").transform.localEulerAngles.z, 0);
        // The alpha minus 1 is compared to one decimal, so slot 6's alpha must lie within about
        // 0.05 of 1.
        Assert.Equal(0f, Slot("6").canvasRenderer.GetAlpha() - 1, 1);
    }

    [Fact]
    public void OnlyAnOwnedCardFlips()
    {
        ApplicationData.Instance.SetCardUnlocked("07");
        OpenCollection();
        // Each flip is given 1.2 s. Two flips return to the front, showing the owned card's front
        // sprite.
        Do("press ContentScroller FlipCard", "wait 1.2");
        Assert.True(Scroller.Flipped);
        Assert.NotNull(Find("ToggleBack"));
        Assert.Null(Find("ToggleFront"));
        Do("press ContentScroller FlipCard", "wait 1.2");
        Assert.False(Scroller.Flipped);
        Assert.NotNull(Find("ToggleFront"));
        Assert.Equal("Card07_Front", Get<Image>("CardImage").sprite.name);

        // Only 07 is unlocked, so card 13 is not owned. FlipCard therefore leaves Flipped false
        // and CardTransform's y angle at 0.
        Do("press 12 Select", "wait 3", "press ContentScroller FlipCard", "wait 1.2");
        Assert.False(Scroller.Flipped);
        Assert.Equal(0f, Get<RectTransform>("CardTransform").localEulerAngles.y);
    }

    [Fact]
    public void AShellPastTheListWrapsToItsStart()
    {
        OpenCollection();
        // Worked example: a shell of 61 lies past the 60 cards, and after the scene is left and
        // re-entered, so the value is read on load, card 02 is shown.
        ApplicationData.LastUnlockedShell = 61;
        Do("press CollectionManager LoadScene main_scene", "wait 3", "press AppManager GoToCollection", "wait 3");
        Assert.Equal("02", Text("IDCard"));
    }

    [Fact]
    public void AShellPastAShortListFocusesASlotOfTheList()
    {
        ApplicationData.Instance.SetCardUnlocked("08");
        Start();
        Do("press AppManager GoToCollection", "allow");
        while (Scene != "collection_scene") Engine.Frame();
        Scroller.ListSize = 6;
        Do("wait 3");
        Assert.Equal(6, Find("CardContainer").transform.childCount);
        Assert.Equal("02", Text("IDCard"));
    }

    [Fact]
    public void BackgroundSectionFollowsTheCardsFaction()
    {
        OpenCollection();
        var background = Get<CollectionBackgroundBehavior>("Background");
        // Worked examples: item 10 gives section 0, 11 gives 1 and 60 gives 7. Selecting 60 also
        // sets LastUnlockedShell to 59, one less than the item.
        background.SelectItem(10);
        Assert.Equal(0, background._currentPart);
        background.SelectItem(11);
        Assert.Equal(1, background._currentPart);
        background.SelectItem(60);
        Assert.Equal(7, background._currentPart);
        Assert.Equal(59, ApplicationData.LastUnlockedShell);
    }

    [Fact]
    public void LeavingColoursTheLoadingPanelThenOpensTheMenu()
    {
        OpenCollection();
        Do("press CollectionManager LoadScene main_scene");
        // The loading image takes the colour (254, 198, 9) out of 255 at once, before any wait,
        // and no TextLoading exists. Half a second later the panel's y is under 2000, and after 2
        // s more main_scene shows the menu rather than the splash.
        Assert.Equal(new Color(254f / 255f, 198f / 255f, 9f / 255f), Get<Image>("LoadingImage01").color);
        Assert.Null(Find("TextLoading"));
        Do("wait 0.5");
        Assert.True(Get<RectTransform>("LoadingPannel").anchoredPosition.y < 2000);
        Do("wait 2");
        Assert.Equal("main_scene", Scene);
        Assert.NotNull(Find("MenuObject"));
        Assert.Null(Find("SplashObject"));
    }

    [Fact]
    public void DetailsLoadAndKeyRFadesTheTextsIn()
    {
        ApplicationData.Instance.SetCardUnlocked("07");
        OpenCollection();
        // DetailMessage.INSTANCE holds one name per collectible, 60 in all. Key R starts a fade of
        // the title, so 0.3 s in its alpha lies between 0.2 and 0.8. After SetDetailText 6, both
        // texts end at full alpha.
        Assert.Equal(60, DetailMessage.INSTANCE.CollectibleNameList.Count);
        Do("key R", "wait 0.3");
        Assert.InRange(Get<Text>("DetailTitle").canvasRenderer.GetAlpha(), 0.2f, 0.8f);
        Do("press DetailMessage SetDetailText 6", "wait 0.5");
        Assert.Equal(1f, Get<Text>("DetailTitle").canvasRenderer.GetAlpha());
        Assert.Equal(1f, Get<Text>("DetailInfo").canvasRenderer.GetAlpha());
    }

    [Fact]
    public void MissingStringShowsMissing()
    {
        Start();
        // An unknown key such as menu_nothing comes back as NMISSING, in the same form as the
        // known key menu_ar's NAR.
        Assert.Equal("NAR", LanguageManager.Instance.GetString("menu_ar"));
        Assert.Equal("NMISSING", LanguageManager.Instance.GetString("menu_nothing"));
    }
}
