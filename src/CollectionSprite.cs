/*
 * Shows one collectible card in a scrolling collection and, when it is selected, loads its details
 * into the shared card view held by ContentScroller. ReloadSprite binds the slot to a one-based
 * index, runs Init on first use to read ownership, and loads the front sprite, name, description
 * and faction colours. Select marks the slot, fades out the previously focused slot, raises
 * OnFocusGained and runs the ChangeSprite coroutine. That coroutine moves the card view away,
 * waits for TargetPosition to report arrival, swaps in this card's data and moves the view back.
 * The static focus index, waiting flag and fading flag are shared by every instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CollectionSprite : MonoBehaviour {
    public delegate void FocusGained(int id);

    /// <summary>
    /// Zero-based index (IndexSprite - 1) of the focused card, shared by all instances and used to
    /// index ContentScroller.ImageList.
    /// </summary>
    public static int CurrentlyFocusedCollectible = 0;
    //Main Variables
    public Sprite CollectibleSprite;
    private Sprite _missingCollectible;
    public int IndexSprite;
    private int _faction;
    public bool IsFlipped =false;
    public bool IsFlipping=false;
    public Text CollectibleCount;
    public Text CollectibleName;
    public Text CollectibleDescription;
    public Image ViewSprite;
    public Image CardSprite;
    public float BorderOffset = 75f;
    public bool _isFocused = true;
    private RectTransform _thisRect;
    private Image _thisImage;
    public GameObject ShadowImage;
    public Color[] Colors;
    private string _indexString;
    private string _name;
    private string _description;
    private ApplicationData _thisApplicationData;
    private bool _isOwned;
    private bool _isInit;
    private static bool _waitingForTarget;
    private static bool _fading;

    public static event FocusGained OnFocusGained;

    private void Start()
    {
        _thisImage = GetComponent<Image>();
        // Starts transparent; FadeIn fades it in after a random 0.3 to 0.7 second delay, so the
        // cards in the grid appear staggered.
        CardSprite.GetComponent<CanvasRenderer>().SetAlpha(0);
        StartCoroutine(FadeIn()); 
        transform.name = (IndexSprite - 1).ToString();
    }

    public void ClearEvent()
    {
    }

    private void Init()
    {
        _isInit = true;
        // Colors is allocated here, so the writes to Colors[0] and Colors[1] in ReloadSprite
        // depend on Init having run first.
        Colors = new Color[2];
        _thisApplicationData = ApplicationData.Instance;
        // A collection count of 1 or more counts as owned; the lookup key is the zero-based index
        // as text.
        SetOwned(_thisApplicationData.GetCollectibleCount((IndexSprite - 1).ToString()) >= 1);
    }

    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(Random.Range(.3f, .7f));
        CardSprite.CrossFadeAlpha(1, 0.5f, false);
    }


    public void SetOwned(bool isOwned)
    {
        _isOwned = isOwned;
        if (isOwned)
            CardSprite.sprite = CollectibleSprite;
        else
            CardSprite.sprite = _missingCollectible;
    }

    public void ReloadSprite(int newIndex, bool visible)
    {
        IndexSprite = newIndex;
        if (!_isInit)
            Init();

        LanguageManager.CollectibleDetail detail = LanguageManager.CollectibleDetailList[(IndexSprite - 1).ToString()];

        _faction = detail.faction;
        // Pads to two digits for the resource path: index 7 gives Card07_Front and index 12 gives
        // Card12_Front.
        if (IndexSprite < 10)
            _indexString = "0" + IndexSprite;
        else
            _indexString = IndexSprite.ToString();

        CollectibleSprite = Resources.Load<Sprite>("Collectibles/Card" + _indexString + "_Front");

        _name = detail.name.ToUpper();
        _description = detail.description;
        Colors[0] = ContentScroller.INSTANCE.ColorsBack[detail.faction];
        Colors[1] = ContentScroller.INSTANCE.ColorsBackSmall[detail.faction];

        // An owned slot clears its number, name and shadow. An unowned slot shows the faction's
        // placeholder sprite with its number, name and shadow.
        if (_isOwned)
        {
            CardSprite.sprite = CollectibleSprite;

            CollectibleCount.text = string.Empty;
            CollectibleName.text = string.Empty;
            ShadowImage.SetActive(false);
        }
        else
        {
            _missingCollectible = ContentScroller.INSTANCE.MissingSprites[_faction];
            CardSprite.sprite = _missingCollectible;
            CollectibleCount.text = IndexSprite.ToString().ToUpper();
            CollectibleName.text = _name;
            ShadowImage.SetActive(true);
        }

        // Only the slot matching the scroller's current item shows its view sprite, at full fill.
        if (newIndex == ContentScroller.INSTANCE.Background.CurrentItem)
        {
            ViewSprite.enabled = true;
            ViewSprite.fillAmount = 1;
        }
        else
        {
            ViewSprite.enabled = false;
            ViewSprite.fillAmount = 0;
        }
    }

    public void Select(bool forced = false)
    {
        // An unforced selection is refused while this slot's view sprite is already shown or while
        // any slot is still fading, since _fading is static.
        if (!forced)
        {
            if (ViewSprite.enabled)
            {
                print("refused vs");
                return;
            }
            if (_fading)
            {
                print("refused fade");
                return;
            }
            ViewSprite.enabled = true;
            ViewSprite.fillAmount = 0;

            StartCoroutine(FadeViewSprite(true));
            _fading = true;
        }
        else
        {
            // A forced selection shows the full fill at once and clears the shared fading flag, so
            // later unforced selections are not blocked.
            ViewSprite.enabled = true;
            ViewSprite.fillAmount = 1;
            _fading = false;
        }

        if (CurrentlyFocusedCollectible > -1)
        {
            ContentScroller.INSTANCE.ImageList[CurrentlyFocusedCollectible].GetComponent<CollectionSprite>().DisableViewSprite();
        }

        // Stored zero-based, while OnFocusGained receives the one-based IndexSprite.
        CurrentlyFocusedCollectible = IndexSprite - 1;
        OnFocusGained(IndexSprite);

        StartCoroutine(ChangeSprite());
    }

    IEnumerator ChangeSprite()
    {
        // The ChangeSprite(string) overload clears _waitingForTarget when TargetPosition reports
        // the target reached, which ends the wait loop below.
        TargetPosition.TargetReached += ChangeSprite;
        _waitingForTarget = true;
        TargetPosition tp = ContentScroller.INSTANCE.CardTransform.GetComponent<TargetPosition>();
        // A loose arrival threshold of 700 ends the move-out early; it is tightened to 0.8 before
        // the move back.
        tp.MagnitudeToReach = 700f;
        tp.SendCallBack = true;
        tp.SetTarget(1500);
        ContentScroller.INSTANCE.Flipped = false;
        while (_waitingForTarget)
            yield return new WaitForEndOfFrame();

        tp.MagnitudeToReach = .8f;

        ContentScroller.INSTANCE.NameCard.text = _name;
        ContentScroller.INSTANCE.IDCard.text = _indexString;
        ContentScroller.INSTANCE.TextCard.text = _description;
        ContentScroller.INSTANCE.ColorBG.color = Colors[0];
        ContentScroller.INSTANCE.ColorSmall.color = Colors[1];
        ContentScroller.INSTANCE.NameCard.gameObject.SetActive(true);
        ContentScroller.INSTANCE.IDCard.gameObject.SetActive(true);

        // Unowned cards are marked not flippable and show the back and the shadow. CardFront is
        // not reassigned for them, so CardImage keeps whatever sprite CardFront already held.
        if (_isOwned)
        {
            ContentScroller.INSTANCE.CardFront = CollectibleSprite;
            ContentScroller.INSTANCE.IsFlippable = true;
            ContentScroller.INSTANCE.CardImage.color = Color.white;
            ContentScroller.INSTANCE.ToggleShadow.SetActive(false);
            ContentScroller.INSTANCE.TextCard.gameObject.SetActive(true);
            ContentScroller.INSTANCE.ToggleBack.SetActive(false);
            ContentScroller.INSTANCE.ToggleFront.SetActive(true);
        }
        else
        {
            ContentScroller.INSTANCE.IsFlippable = false;
            ContentScroller.INSTANCE.TextCard.gameObject.SetActive(false);
            ContentScroller.INSTANCE.ToggleShadow.SetActive(true);
            ContentScroller.INSTANCE.ToggleBack.SetActive(true);
            ContentScroller.INSTANCE.ToggleFront.SetActive(false);
        }


        ContentScroller.INSTANCE.CardImage.sprite = ContentScroller.INSTANCE.CardFront;
        // Moves the card view back in. The handler is removed only after this line or in
        // OnDestroy.
        tp.SetTarget(new Vector2(0, 100), new Vector3(-1500, 0), TargetPosition.TargetReachedAction.Nothing);
        TargetPosition.TargetReached -= ChangeSprite;
    }

    IEnumerator FadeViewSprite(bool fade)
    {
        if (fade)
        {
            // Each frame closes 15% of the gap to 1 (0, then 0.15, then 0.2775) until the fill
            // passes 0.99. It then snaps to 1 and releases _fading for the other slots.
            while (ViewSprite.fillAmount <= .99f)
            {
                ViewSprite.fillAmount = Mathf.Lerp(ViewSprite.fillAmount, 1, .15f);
                yield return new WaitForEndOfFrame();
            }
            ViewSprite.fillAmount = 1;
            _fading = false;
        }
        else
        {
            // Fading out closes 20% of the gap per frame until the fill drops below 0.01, then
            // hides the sprite.
            while (ViewSprite.fillAmount >= .01f)
            {
                ViewSprite.fillAmount = Mathf.Lerp(ViewSprite.fillAmount, 0, .2f);
                yield return new WaitForEndOfFrame();
            }
            ViewSprite.fillAmount = 0;
            ViewSprite.enabled = false;
        }
    }

    void ChangeSprite(string name)
    {
        _waitingForTarget = false;
    }

    void DisableViewSprite()
    {
        StartCoroutine(FadeViewSprite(false));
    }

    private void OnDestroy()
    {
        // A scene left while the card view moves stops ChangeSprite before it unsubscribes.
        TargetPosition.TargetReached -= ChangeSprite;
    }
}
