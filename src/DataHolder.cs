using UnityEngine;

/// <summary>
/// Class managing data the player has about collectibles
/// </summary>
/// <seealso cref="UnityEngine.MonoBehaviour" />
public class DataHolder : MonoBehaviour
{
    #region Static Fields
    /// <summary>
    /// The instance
    /// </summary>
    public static DataHolder INSTANCE = null;

    #endregion

    #region MonoBehaviour Methods
    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start ()
    {
        if (INSTANCE == null)
        {
            INSTANCE = this;
            print("created");
        }
        else
        {
            // Destroy takes effect after this frame, so a duplicate returns here and leaves the
            // count alone.
            Destroy(gameObject);
            return;
        }
        // Only a start with no count saved yet sets it and catches the first collectible; later
        // starts keep the saved count.
        if (PlayerPrefs.GetInt("collectibles", 0) == 0)
        {
            PlayerPrefs.SetInt("collectibles", 0);
            ApplicationData.Instance.CollectibleCaught("19_KyloRen");
            AddCollectible(1);
        }
    }
	
	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void Update () {
	
	}

    #endregion

    #region Public Methods

    /// <summary>
    /// Adds the collectible.
    /// </summary>
    /// <param name="add">The add.</param>
    public void AddCollectible(int add)
    {
        // A missing key reads as 0.
        PlayerPrefs.SetInt("collectibles", PlayerPrefs.GetInt("collectibles", 0) + add);
        print("Current amount : " + PlayerPrefs.GetInt("collectibles"));
    }
    #endregion
}
