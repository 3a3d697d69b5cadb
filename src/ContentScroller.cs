using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using System;

/// <summary>
/// Horizontal card scroller: builds ListSize cards, tracks a wrapped selected index, and flips the
/// focused card between its front and its model side.
/// </summary>
public class ContentScroller : MonoBehaviour
{
    #region Public Fields

    /// <summary>
    /// The static instance
    /// </summary>
    public static ContentScroller INSTANCE = null;
    [Header("Links")]
    [Space(10)]
    /// <summary>
    /// The collectible card prefab
    /// </summary>
    public GameObject CollectibleCard;

    public GameObject ManagerObject;
    /// <summary>
    /// The card container
    /// </summary>
    public GameObject CardContainer;
    /// <summary>
    /// The background
    /// </summary>
    public CollectionBackgroundBehavior Background;
    /// <summary>
    /// The card transform
    /// </summary>
    public RectTransform CardTransform;
    /// <summary>
    /// The card image
    /// </summary>
    public Image CardImage;
    /// <summary>
    /// The card front
    /// </summary>
    public Sprite CardFront;
    /// <summary>
    /// The colors for big background
    /// </summary>
    public Color[] ColorsBack;
    /// <summary>
    /// The colors for small background
    /// </summary>
    public Color[] ColorsBackSmall;
    /// <summary>
    /// The toggle front
    /// </summary>
    public GameObject ToggleFront;
    /// <summary>
    /// The toggle back
    /// </summary>
    public GameObject ToggleBack;
    /// <summary>
    /// The toggle shadow
    /// </summary>
    public GameObject ToggleShadow;
    /// <summary>
    /// The color big
    /// </summary>
    public Image ColorBG;
    /// <summary>
    /// The color small
    /// </summary>
    public Image ColorSmall;
    /// <summary>
    /// Flipping card
    /// </summary>
    private bool _isBeingFlipped;
    /// <summary>
    /// Checks if card is face down
    /// </summary>
    public bool Flipped;
    /// <summary>
    /// Check if card is flippable
    /// </summary>
    public bool IsFlippable = false;
    /// <summary>
    /// Offset of item to middle
    /// </summary>
    private Vector3 _offset;
    /// <summary>
    /// Array containing datas for missing items
    /// </summary>
    public Sprite[] MissingSprites;
    /// <summary>
    /// The name card
    /// </summary>
    public Text NameCard;
    /// <summary>
    /// The identifier card
    /// </summary>
    public Text IDCard;
    /// <summary>
    /// The text card
    /// </summary>
    public Text TextCard;
    /// <summary>
    /// Position for models
    /// </summary>
    public Transform ParentModel;
    /// <summary>
    /// Array containing models
    /// </summary>
    public GameObject[] Models;
    /// <summary>
    /// The light
    /// </summary>
    public GameObject Light;
    [Header("Properties")]
    [Space(10)]
    /// <summary>
    /// The image scroll speed
    /// </summary>
    [Tooltip("Speed of the scroll view")]
    [Range(0.01f, 5.0f)]
    public float ImageScrollSpeed = 0.5f;
    /// <summary>
    /// The maximum scroll speed
    /// </summary>
    [Tooltip("Maximum velocity of the scroll view")]
    [Range(1f, 200f)]
    public float MaxScrollSpeed = 100; //in px/sec
    /// <summary>
    /// The velocity tresh hold
    /// </summary>
    [Tooltip("Under this velocity, scroll will begin to snap")]
    [Range(50, 500)]
    public float VelocityTreshHold = 2f; //in px/sec
    /// <summary>
    /// The image snap speed
    /// </summary>
    [Tooltip("Snap speed")]
    [Range(0.0f, 2f)]
    public float ImageSnapSpeed = 0.1f;
    /// <summary>
    /// The size of the queue
    /// </summary>
    [Tooltip("Number of items in the list")]
    [Range(1, 90)]
    public int ListSize = 6;
    /// <summary>
    /// The image offset
    /// </summary>
    [Tooltip("Distance between the collectibles. Change before play mode")]
    [Range(-200, 200)]
    public float ImageOffset = 150;

    /// <summary>
    /// When false, flipping back to the front leaves any child of ParentModel in place.
    /// </summary>
    public bool SpawnModels = true;

    #endregion //Public Fields

    #region Private Fields

    /// <summary>
    /// Currently focused transform
    /// </summary>
    private RectTransform _focusedObject;

    /// <summary>
    /// The scroll rect
    /// </summary>
    private ScrollRect _scrollRect;

    /// <summary>
    /// List containing all images
    /// </summary>
    public List<Image> ImageList;

    /// <summary>
    /// The ammount of images
    /// </summary>
    private int _ammountOfImages;

    /// <summary>
    /// Currently selected index
    /// </summary>
    private int _selectedIndexProperty;

    /// <summary>
    /// Check if scroller has finished initializing
    /// </summary>
    private bool _isInitialized = false;

    #endregion //Private Fields

    #region Properties

    /// <summary>
    /// Gets the current index value according to index property
    /// </summary>
    private int _selectedIndex
    {
        get { return _selectedIndexProperty; }
        // C# % keeps the sign of the left operand, so the size is added back before a second
        // modulo to land in 0..count-1; with 10 images, -1 becomes 9 and 10 becomes 0. While
        // _ammountOfImages is still 0 this setter throws DivideByZeroException.
        set { _selectedIndexProperty = (value % _ammountOfImages + _ammountOfImages) % _ammountOfImages; }
    }
    #endregion

    #region MonoBehaviour Methods
    /// <summary>
    /// On Start methods for Unity, executes before any Update methods
    /// </summary>
    void Start()
    {
        _scrollRect = GetComponent<ScrollRect>();

        //Checks when last unlocked shell was, and scrolls to appropriate position
        if (ApplicationData.LastUnlockedShell > -1)
        {
            print("Last unlocked shell : " + ApplicationData.LastUnlockedShell);
            // Background takes the one-based number, matching ReloadSprite(index + 1) in
            // CreateList, while the scroller index stays zero-based.
            Background.SelectItem(ApplicationData.LastUnlockedShell + 1);
            // The float cast avoids integer division; shell 3 with ListSize 6 gives 0.5 instead of
            // 0.
            _scrollRect.horizontalNormalizedPosition = (float) ApplicationData.LastUnlockedShell/ ListSize;
        }
        else
        {
            //Scrolls to the first item
            Background.SelectItem(0);
            _scrollRect.horizontalNormalizedPosition = 0;
        }
        // Cards are built on later frames, so _isInitialized stays false until CreateList has
        // finished.
        StartCoroutine(CreateImageDict());
        INSTANCE = this;
    }
    #endregion

    #region Public Methods

    #endregion

    #region Private Methods

    /// <summary>
    /// Creates Image dictionary, we need to wait for 0.1s to let the app load what it needs
    /// </summary>
    private IEnumerator CreateImageDict()
    {
        // The count is read only after this delay, so LanguageManager.CollectibleDetailList must
        // be filled by then.
        yield return new WaitForSeconds(0.1f);
        _ammountOfImages = LanguageManager.CollectibleDetailList.Count;
        // CreateList wraps indices by _ammountOfImages, so the count has to be set before it
        // starts.
        StartCoroutine(CreateList());
    }

    /// <summary>
    /// Creates the list of Images that will be displayed
    /// </summary>
    private IEnumerator CreateList()
    {
        ImageList = new List<Image>(ListSize);
        for (int i = 0; i < ListSize; i++)
        {
            // Wraps when ListSize exceeds the number of collectibles; with 4 collectibles, slot 5
            // shows index 1 again. A count of 0 throws here.
            int index = (_ammountOfImages + i) % _ammountOfImages;
            GameObject collectibleCard = Instantiate(CollectibleCard, CardContainer.transform);
            //Populates ImageList
            ImageList.Add(collectibleCard.GetComponent<Image>());
            //Position the newly created GameObject
            collectibleCard.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                i * (CollectibleCard.GetComponent<RectTransform>().sizeDelta.x + ImageOffset), 0);
            //Fill the newly created GameOBject with the right values
            collectibleCard.GetComponent<CollectionSprite>().ReloadSprite(index + 1, true);
            // Yields at i = 0, 3, 6 and so on, spreading the instantiation over several frames.
            if (i%3 == 0)
            {
                yield return null;
            }
        }
        if (ApplicationData.LastUnlockedShell > -1)
        {
            // Goes through the wrapping setter, so a shell number past the collectible count wraps
            // around.
            _selectedIndex = ApplicationData.LastUnlockedShell;
        }
        else
        {
            _selectedIndex = 0;
        }
        // The list holds ListSize slots, which can be fewer than the collectibles, so the slot is
        // found by wrapping the index by the list's size too.
        _focusedObject = ImageList[_selectedIndex % ListSize].rectTransform;
        _focusedObject.GetComponent<CollectionSprite>().ViewSprite.enabled = false;
        _focusedObject.GetComponent<CollectionSprite>().ViewSprite.fillAmount = 1;
        // The field is static, so it keeps its value between scenes; it is reset to -1 before the
        // focused card is selected.
        CollectionSprite.CurrentlyFocusedCollectible = -1;
        _focusedObject.GetComponent<CollectionSprite>().Select(true);
        // Set last, so UpdateImageList ignores scroll events until the focused card is set up.
        _isInitialized = true;
    }

    /// <summary>
    /// Updates the image list when the ScrollRect is changed
    /// </summary>
    /// <param name="value"></param>
    public void UpdateImageList(Vector2 value)
    {
        if (!_isInitialized)
        {
            return;
        }
    }

    /// <summary>
    /// Updates the images.
    /// </summary>
    private void UpdateAllImages(float velocity)
    {
        foreach (var image in ImageList)
        {
            // The int cast truncates, so a speed of 0.9 moves nothing and -1.7 moves one pixel
            // left.
            image.rectTransform.anchoredPosition += Vector2.right * (int)velocity;
            UpdateImage(image);
        }
    }

    public void UpdateCardScroll(Vector2 move)
    {
    }

    /// <summary>
    /// Takes in a rawImage, updates its position and data if needed
    /// </summary>
    /// <param name="rawImage">The raw image.</param>
    private void UpdateImage(Image rawImage)
    {
        RectTransform imageTransform = rawImage.rectTransform;
        // ListSize / 2 is integer division, so 5 and 4 both give 2. A 300 px card, offset 150 and
        // ListSize 6 give (300 + 150) * 3 = 1350.
        float listOffset = (imageTransform.sizeDelta.x + ImageOffset) * (ListSize / 2);
        // Distance past the half-list edge; with listOffset 1350 and x = 1800 this is 450.
        float mod = Mathf.Abs(Mathf.Abs(imageTransform.anchoredPosition.x) - listOffset);
        //Case where the element is before the first position on the left
        if (imageTransform.anchoredPosition.x >= listOffset + imageTransform.sizeDelta.x + ImageOffset)
        {
            // The setter wraps this, so stepping below 0 gives the last index.
            _selectedIndex -= 1;
            imageTransform.anchoredPosition = new Vector2(mod - listOffset, 0);
        }
        //Case where the element is after the last position on the right
        else if (imageTransform.anchoredPosition.x <= -listOffset - imageTransform.sizeDelta.x - ImageOffset)
        {
            _selectedIndex += 1;
            imageTransform.anchoredPosition = new Vector2(listOffset - mod, 0);
        }
    }

    /// <summary>
    /// Updates the edge images for infinite loop
    /// </summary>
    /// <param name="rawImage">The raw image.</param>
    /// <param name="index">The index.</param>
    private void UpdateEdgeImage(Image rawImage, int index)
    {
        // Adding the count first keeps index -1 at the last id. The GameObject name is set to that
        // id string.
        int currentId = ((index + _ammountOfImages) % _ammountOfImages);
        rawImage.name = (currentId).ToString();
        bool isOwned = ApplicationData.Instance.GetCollectibleCount(currentId.ToString()) > 0;
        rawImage.GetComponent<CollectionSprite>().SetOwned(isOwned);
        // The first sibling is drawn first, so this card sits behind the other cards.
        rawImage.transform.SetAsFirstSibling();
    }

    /// <summary>
    ///  Adss velocity ton the inner scrolllrect
    /// </summary>
    /// <param name="velocity">The velocity.</param>
    public void AddVelocity(float velocity)
    {
        // Replaces the current velocity instead of adding to it, and zeroes the vertical part.
        _scrollRect.velocity = new Vector2(velocity, 0);
    }

    /// <summary>
    /// Deletes the events.
    /// </summary>
    public void DeleteEvents()
    {
        foreach (var image in ImageList)
        {
            image.GetComponent<CollectionSprite>().ClearEvent();
        }
    }

    /// <summary>
    /// Flips the card.
    /// </summary>
    public void FlipCard()
    {
        // Ignores calls during a running flip. IsFlippable starts false, so some other code must
        // enable it.
        if (!_isBeingFlipped && IsFlippable)
        {
            _isBeingFlipped = true;
            StartCoroutine(FlipCardCR());
        }
    }

    /// <summary>
    /// Coroutine for card flip animation
    /// </summary>
    private IEnumerator FlipCardCR()
    {
        // Angle eases from 0 to 180 over one second of scaled time.
        AnimationCurve animCurve = AnimationCurve.EaseInOut(0, 0, 1, 180);
        bool spriteChanged = false;
        float timeAnim = 0;
        float curveValue = 0;
        float correctedValue = 0;
        while (timeAnim < 1)
        {
            timeAnim += Time.deltaTime;
            curveValue = animCurve.Evaluate(timeAnim);
            correctedValue = curveValue;
            // Past 90 degrees the card is edge-on, so the faces swap here. Using 180 - value keeps
            // the new face from showing mirrored; a curve value of 120 gives 60 degrees.
            if (curveValue >= 90)
            {
                correctedValue = 180 - curveValue;
                // The swap happens only once per flip, however many frames stay above 90.
                if (!spriteChanged)
                {
                    spriteChanged = true;
                    if (!Flipped)
                    {
                        ToggleBack.SetActive(true);
                        ToggleFront.SetActive(false);
                    }
                    else
                    {
                        if (SpawnModels)
                        {
                            if (ParentModel.childCount > 0)
                            {
                                // Only the first child is destroyed, and only when turning back to
                                // the front.
                                Destroy(ParentModel.GetChild(0).gameObject);
                            }
                        }
                        ToggleBack.SetActive(false);
                        ToggleFront.SetActive(true);
                        CardImage.sprite = CardFront;
                    }
                    Flipped = !Flipped;
                }
            }
            else
            {
                // The first half turns from 0 to -90 and the second half from +90 back to 0. Both
                // edge-on poses look the same, so the jump does not show.
                correctedValue = -correctedValue;
            }
            CardTransform.localEulerAngles = new Vector3(0, correctedValue, 0);
            // One animation step per rendered frame.
            yield return new WaitForEndOfFrame();
        }
        // Cleared only after the loop, so FlipCard accepts a new flip once the turn has ended.
        _isBeingFlipped = false;
    }
    #endregion //Private Methods
}
