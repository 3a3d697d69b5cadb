using UnityEngine;
using UnityPocketSphinx;




/// <summary>
/// This class will implement the PocketSphinx API because the Android Plugin is a different Script
/// This class implements the IPocketSphinxEvents
/// </summary>
public class AndroidVoiceManager : MonoBehaviour, IPocketSphinxEvents
{
    /// <summary>
    /// Both actions are invoked without a null check, so each needs a subscriber before
    /// initialisation finishes or a result arrives.
    /// </summary>
    public System.Action OnAndroidInitializedVoiceRecognition;
    public System.Action<string> OnAndroidKeyWordRecognized;

    private bool _toggle = false;

    [SerializeField]
    private GameObject _pocketSphinxPrefab;
    private const string _voiceCommands = "voicecommands";
    private PocketSphinx _pocketSphinx;

    private void SubscribeToPocketSphinxEvents()
    {
        // Keep this list identical to the one in UnsubscribeFromPocketSphinxEvents so that
        // OnDestroy removes every handler.
        EM_UnityPocketsphinx eventManager = _pocketSphinx.EventManager;

        eventManager.OnBeginningOfSpeech += OnBeginningOfSpeech;
        eventManager.OnEndOfSpeech += OnEndOfSpeech;
        eventManager.OnError += OnError;
        eventManager.OnInitializeFailed += OnInitializeFailed;
        eventManager.OnInitializeSuccess += OnInitializeSuccess;
        eventManager.OnPartialResult += OnPartialResult;
        eventManager.OnPocketSphinxError += OnPocketSphinxError;
        eventManager.OnResult += OnResult;
        eventManager.OnTimeout += OnTimeout;
    }

    private void UnsubscribeFromPocketSphinxEvents()
    {
        EM_UnityPocketsphinx eventManager = _pocketSphinx.EventManager;

        eventManager.OnBeginningOfSpeech -= OnBeginningOfSpeech;
        eventManager.OnEndOfSpeech -= OnEndOfSpeech;
        eventManager.OnError -= OnError;
        eventManager.OnInitializeFailed -= OnInitializeFailed;
        eventManager.OnInitializeSuccess -= OnInitializeSuccess;
        eventManager.OnPartialResult -= OnPartialResult;
        eventManager.OnPocketSphinxError -= OnPocketSphinxError;
        eventManager.OnResult -= OnResult;
        eventManager.OnTimeout -= OnTimeout;
    }

    /// <summary>
    /// Switch the SearchKey so the PoketSphinx can recognize new KeyWords
    /// </summary>
    /// <param name="searchKey"></param>
    private void SwitchSearch(string searchKey)
    {
        // The recognizer runs one search at a time, so it is stopped before listening again. The
        // second argument is the timeout passed to it: 10000 here, against 1000 on restart.
        _pocketSphinx.StopRecognizer();
        _pocketSphinx.StartListening(searchKey, 10000);
    }

    void Awake()
    {
        // Instantiate PocketSphinx, since it's a MonoBehaviour we instantiate it as a GameObject
        // It's done this way because PocketSphinx already existed as a GameObject.
        // This way we avoid editing prefab references and other things that may come later
        GameObject pocketSphinxGameObject = Instantiate(_pocketSphinxPrefab, transform);

        _pocketSphinx = pocketSphinxGameObject.GetComponent<PocketSphinx>();
        // The prefab must carry a PocketSphinx component, because subscribing right after this
        // uses it.
        if (_pocketSphinx == null)
        {
            Debug.LogError("[SpeechRecognizerDemo] No PocketSphinx component found. Did you assign the right prefab???");
        }
        SubscribeToPocketSphinxEvents();
    }

    // Use this for initialization
    void Start()
    {
        // The French model and dictionary must cover the phrases VoiceRecognizer matches on.
        _pocketSphinx.SetAcousticModelPath("fr-fr-ptm");
        _pocketSphinx.SetDictionaryPath("fr.dict");
        _pocketSphinx.SetKeywordThreshold(1E-20f);

        // Set the search phrases & keywords
        _pocketSphinx.AddGrammarSearchPath(_voiceCommands, "voicecommands.gram");

        // Setup recognizer to listen to the keywords and search phrase
        _pocketSphinx.SetupRecognizer();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // Handles the case where the prefab had no PocketSphinx component.
        if (_pocketSphinx != null)
        {
            UnsubscribeFromPocketSphinxEvents();
            _pocketSphinx.DestroyRecognizer();
        }
    }
    #region Event Handlers


    /// <summary>
    /// We get called here if a speech recognition hypothesis is available
    /// </summary>
    /// <param name="hypothesis">The recognized keyword</param>
    public void OnPartialResult(string hypothesis)
    {
        // Partial and final results are both forwarded, so one utterance can arrive more than
        // once. VoiceRecognizer's cooldown drops the repeats.
        OnAndroidKeyWordRecognized(hypothesis);
    }


    /// <summary>
    /// The speech recognizer recognized some words in the spoken speech
    /// </summary>
    /// <param name="hypothesis">The recognized keyword</param>
    public void OnResult(string hypothesis)
    {
        OnAndroidKeyWordRecognized(hypothesis);
    }

    /// <summary>
    /// Speech began
    /// </summary>
    public void OnBeginningOfSpeech()
    {
    }

    /// <summary>
    /// Speech ended
    /// </summary>
    public void OnEndOfSpeech()
    {
        // End of speech and timeout both restart listening, which keeps recognition running
        // continuously until StopRecognizer is called.
        RestartSpeechRecognition();
    }

    /// <summary>
    /// An error ocurred
    /// </summary>
    /// <param name="error"></param>
    public void OnError(string error)
    {
        Debug.LogError("[SpeechRecognizerDemo] An error ocurred at OnError()");
        Debug.LogError("[SpeechRecognizerDemo] error = " + error);
    }

    /// <summary>
    /// The speech recognizer timed out
    /// </summary>
    public void OnTimeout()
    {
        Debug.Log("[SpeechRecognizerDemo] Speech Recognition timed out");
        RestartSpeechRecognition();
    }

    public void OnInitializeSuccess()
    {
        OnAndroidInitializedVoiceRecognition();
    }

    private void RestartSpeechRecognition()
    {
        _pocketSphinx.StopRecognizer();
        // The short 1000 timeout makes the loop cycle quickly through OnTimeout.
        _pocketSphinx.StartListening(_voiceCommands, 1000);
    }

    /// <summary>
    /// Switches speech recognition on and off
    /// </summary>
    public void ToggleReco()
    {
        // _toggle starts false, so the first call turns recognition on. ToggleReco(bool) does not
        // update _toggle.
        if (_toggle == false)
        {
            RestartSpeechRecognition();
            // We now listen for the keywords

            print("Start reco");
        }
        else
        {
            _pocketSphinx.StopRecognizer();
            print("Stop reco");
        }
        _toggle = !_toggle;
    }


    /// <summary>
    /// Switches speech recognition on or off
    /// </summary>
    public void ToggleReco(bool toggle)
    {
        if (toggle)
        {
            RestartSpeechRecognition();
            // We now listen for the keywords
            print("Start reco");
        }
        else
        {
            _pocketSphinx.StopRecognizer();
            print("Stop reco");
        }
    }

    #endregion

    #region Error Handlers

    public void OnInitializeFailed(string error)
    {
        Debug.LogError("[SpeechRecognizerDemo] An error ocurred on Initialization PocketSphinx.");
        Debug.LogError("[SpeechRecognizerDemo] error = " + error);
    }

    public void OnPocketSphinxError(string error)
    {
        Debug.LogError("[SpeechRecognizerDemo] An error ocurred on OnPocketSphinxError().");
        Debug.LogError("[SpeechRecognizerDemo] error = " + error);
    }

    #endregion
}
