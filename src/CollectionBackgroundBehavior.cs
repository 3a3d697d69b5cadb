/*
 * Turns its RectTransform toward the current item and slides a RawImage window, one eighth of the
 * texture wide, toward the section holding the selected item. Start subscribes SelectItem to the
 * static CollectionSprite.OnFocusGained event, and DeleteEvents removes it. SelectItem only sets
 * goals, and Update eases toward them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectionBackgroundBehavior : MonoBehaviour
{
    [Range(0f, 1f)]
    public float LerpSpeed = 0.1f;
    public int CurrentItem = 0;

    public int _currentPart = -10;
    private float _lerpedValue;
    private float SecondLerp;
    private RectTransform RT;

    public List<int> Sections;

    public RawImage BackGroundImage;

    float _currentUV;
    float _goalUV;


    // Start is called before the first frame update
    void Start()
    {
        RT = GetComponent<RectTransform>();
        foreach (int item in Sections)
        {
        }
        _goalUV = _currentUV;
        _currentPart = 1;
        CollectionSprite.OnFocusGained += SelectItem;

    }


    // Update is called once per frame
    void Update()
    {
        _lerpedValue = Mathf.Lerp(_lerpedValue, CurrentItem, LerpSpeed);
        // The z angle is (item - 45) / 2, e.g. item 45 gives 0 degrees and item 47 gives 1 degree.
        RT.localEulerAngles = new Vector3(0, 0, (_lerpedValue - 45) / 2);

        // SelectItem resets SecondLerp to 0, so after each selection the UV starts moving slowly
        // and speeds up toward LerpSpeed.
        SecondLerp = Mathf.Lerp(SecondLerp, LerpSpeed, 0.01f);

        _currentUV = Mathf.Lerp(_currentUV, _goalUV, SecondLerp);
        BackGroundImage.uvRect = new Rect(_currentUV, 0, 0.125f, 1);
    }

    public void Setup(int currentItem, int totalItems)
    {
        CurrentItem = currentItem;
        _lerpedValue = CurrentItem;


    }

    public void SelectItem(int item)
    {
        CurrentItem = item;

        ApplicationData.LastUnlockedShell = item - 1;

        int _goalPart = 0;
        int _index = 0;
        // The index counts the leading bounds that are at or below item. For Sections {10, 20,
        // 30}, item 15 gives 1, and an item past every bound gives the list's count.
        foreach (int i in Sections)
        {
            if (item < i)
            {
                _goalPart = i;
                break;
            }
            _index++;
        }
        _goalPart = _index;
        // For a jump of more than three sections, the current UV moves one full texture width.
        // E.g. from part 1 to 7 it becomes about 1.125 and eases down to 0.875.
        if (_goalPart - _currentPart > 3)
        {
            _currentUV += 1;
        }
        else if (_goalPart - _currentPart < -3)
        {
            _currentUV -= 1;
        }

        if (_goalPart != _currentPart)
        {
            _currentPart = _goalPart;
            _goalUV = _currentPart * 0.125f;
        }
        SecondLerp = 0;

    }

    public void DeleteEvents()
    {
        CollectionSprite.OnFocusGained -= SelectItem;
    }
}
