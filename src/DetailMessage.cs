using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using Vuforia;

/// <seealso cref="UnityEngine.MonoBehaviour" />
public class DetailMessage : MonoBehaviour
{
    #region Structs
    /// <summary>
    /// Struct allowing to store and fetch datas about every collectible
    /// </summary>
    struct CollectibleDetail
    {
        public string name { get; set; }
        public string info { get; set; }
        public int id { get; set; }
        public int faction { get; set; }
        public int hasVideo { get; set; }
    }
    #endregion

    #region Static Fields
    /// <summary>
    /// Static dict containing datas about all collectibles
    /// </summary>
   private static Dictionary<string, CollectibleDetail> _collectibleDetailList;
    #endregion

    #region Private Fields
    /// <summary>
    /// The title text
    /// </summary>
    [SerializeField]
    private Text _titleText;

    /// <summary>
    /// The information text
    /// </summary>
    [SerializeField]
    private Text _infoText;
    /// <summary>
    /// Should text being faded out
    /// </summary>
    private bool _fadingTextOut = false;
    #endregion

    #region Properties
    /// <summary>
    /// The singleton reference
    /// </summary>
    public static DetailMessage INSTANCE;

    /// <summary>
    /// Gets the name of the collectible list.
    /// </summary>
    public List<string> CollectibleNameList
    {
        // Returns a new copy of the keys on every call. It throws until LoadDetailText has filled
        // the static dictionary.
        get { return new List<string>(_collectibleDetailList.Keys); }
    }
    #endregion

    #region MonoBehaviour mehods
    private void Awake()
    {
        // Runs before the duplicate check. The static dictionary makes calls after the first one
        // return early.
        LoadDetailText(LanguageManager.CurrentLanguage);
        if (INSTANCE == null)
        {
            INSTANCE = this;
        }
        else
        {
            // Destroys only this component; its GameObject stays.
            Destroy(this);
        }
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
	void Start ()
	{
	    
	}

    /// <summary>
    /// Called when [enable].
    /// </summary>
    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
	void Update ()
    {
        //Refreshing the canvas
        if (Input.GetKeyDown(KeyCode.R))
        {
            StartCoroutine(RefreshCanvas());
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Clears the detail text.
    /// </summary>
    private void ClearDetailText()
    {
    }

    /// <summary>
    /// Sets the detail text.
    /// </summary>
    /// <param name="name">The name.</param>
    public void SetDetailText(string name)
    {
        if (ApplicationData.Instance.GetCollectibleCount(name) <= 0)
        {
            return;
        }

        // Stops every coroutine on this behaviour, including a running RefreshCanvas. Unowned
        // names return above without stopping them.
        StopAllCoroutines();
    }

    /// <summary>
    /// Loads the detail text.
    /// </summary>
    private void LoadDetailText(string selectedLanguage)
    {
        // The argument is overwritten, so the English file is loaded whatever language is passed.
        selectedLanguage = "English";
        // The dictionary is static and loads once per run. Later calls do nothing, even for
        // another language.
        if (_collectibleDetailList != null)
        {
            return;
        }
        _collectibleDetailList = new  Dictionary<string, CollectibleDetail>() ;

        TextAsset collectibleXmlFile = Resources.Load("Localization/CollectibleDetails/" + selectedLanguage) as TextAsset;
        XmlDocument document = new XmlDocument();
        document.LoadXml(collectibleXmlFile.text);
        XmlNodeList collectibleList = document.GetElementsByTagName("collectible");
        foreach (XmlNode item in collectibleList)
        {
            try
            {
                int factionId;
                // An unknown faction leaves factionId at 0.
                ApplicationData.Instance.FactionId.TryGetValue(item.Attributes["faction"].Value.ToLower(), out factionId);
                
                // Keys are lowercased ids. A duplicate id makes Add throw, and a non-numeric id
                // fails in Int32.Parse. Both are caught below, so the entry is skipped and the
                // first one kept.
                _collectibleDetailList.Add(item.Attributes["id"].Value.ToLower(),
                    new CollectibleDetail()
                    {
                        name = item.Attributes["id"].Value,
                        id = Int32.Parse(item.Attributes["id"].Value),
                        faction = factionId
                    });
            }
            catch (Exception e)
            {
                // One bad entry is logged and skipped; the loop goes on.
                Debug.Log("Error parsing xml : " + e);
            }
        }
        Debug.Log("Loaded collectibles : " + selectedLanguage);
    }
    #endregion

    #region Coroutines


    /// <summary>
    /// Fades the detail texts in.
    /// </summary>
    private IEnumerator RefreshCanvas()
    {
        // Fades both texts to full alpha over 0.6 s; passing false means the fade follows
        // Time.timeScale.
        _infoText.CrossFadeAlpha(1f, 0.6f, false);
        _titleText.CrossFadeAlpha(1f, 0.6f, false);
        _fadingTextOut = false;
        yield return new WaitForEndOfFrame();
    }
    #endregion
}
