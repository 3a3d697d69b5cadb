/*
 * Turns a collectible's focused and owned flags into a focus state and a grey value. These are
 * recomputed once in Start and again whenever either property actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeFocusColor : MonoBehaviour
{
    #region PRIVATE_VARIABLES
    /// <summary>
    /// Writing these public fields directly skips UpdateImage; only the property setters below
    /// refresh the image.
    /// </summary>
    public bool _isFocused;
    public bool _isOwned = false;
    public bool IsFocused
    {
        private get { return _isFocused; }
        set
        {
            if (_isFocused != value)
            {
                _isFocused = value;
                UpdateImage();
            }
        }
    }
    public bool IsOwned
    {
        get { return _isOwned; }
        set
        {
            if (_isOwned != value)
            {
                _isOwned = value;
                UpdateImage();
            }
        }
    }
    #endregion
    #region PUBLIC_VARIABLES

    public Material FocusMaterial;
    #endregion
    #region MONOBEHAVIOUR_METHODS

    // Use this for initialization
    void Start()
    {
        // Applies flags set in the inspector, since those never pass through the property setters.
        UpdateImage();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion
    #region PRIVATE_METHODS

    void UpdateImage()
    {
        if(IsFocused && IsOwned)
        {
            SetFocus(true);
            SetImageGreyValue(.01f);
        }
        else if (IsFocused && !IsOwned)
        {
            SetFocus(true);
            // A card that is focused but not owned gets 1.01 when the active scene is named
            // CameraScene and 1 in any other scene.
            if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("CameraScene"))
                SetImageGreyValue(1.01f);
            else
                SetImageGreyValue(1f);
        }
        else if(!IsFocused && IsOwned)
        {
            SetFocus(false);
            SetImageGreyValue(.02f);
        }
        else
        {
            SetFocus(false);
            SetImageGreyValue(.7f);
        }
    }
    void SetFocus(bool isFocused)
    {
    }
    void SetImageGreyValue(float value)
    {
    }
    #endregion
}
