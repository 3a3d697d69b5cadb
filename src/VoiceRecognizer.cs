/*
 * Turns spoken phrases from the Android voice manager into VoiceCommand events, with a cooldown
 * between accepted commands. Start creates the Android manager from its prefab and subscribes to
 * its initialization and keyword callbacks. Each heard phrase is lowercased and matched against
 * fixed French phrases; a match raises OnKeyWordRecognized, shows the matching notification and
 * restarts the cooldown. Update counts the cooldown down only while an AR model is active, then
 * slides the cooldown notification back into place.
 */
using UnityEngine;
using UnityEngine.UI;

public class VoiceRecognizer : MonoBehaviour
{

    public System.Action OnInitializedVoiceRecognition;

    public enum VoiceCommand
    {
        left,
        right,
        front,
        back,
        hello,
        attack
    }

    /// <summary>
    /// Static and invoked directly on a match, so a listener must be attached before any command is
    /// recognized.
    /// </summary>
    public static System.Action<VoiceCommand> OnKeyWordRecognized = null;

    [SerializeField]
    private GameObject AndroidVoiceManager;
    [SerializeField]
    private GameObject iOSVoiceManager;

    private AndroidVoiceManager _androidVoiceManager;
    private IOSVoiceManager _iOSVoiceManager;

    [SerializeField]
    private Text _debugText;

    public static VoiceRecognizer INSTANCE;

    public GameObject RecoIcon;
    /// <summary>
    /// Needs at least six entries: 0 right, 1 left, 2 front, 3 back, 4 attack and 5 the cooldown
    /// indicator, which needs a TargetPosition.
    /// </summary>
    public GameObject[] RecoNotification;
    public const float Cooldown = 3f;
    private float _currentCooldown;

    public void Start()
    {
        _androidVoiceManager = Instantiate(AndroidVoiceManager).GetComponent<AndroidVoiceManager>();
        _androidVoiceManager.OnAndroidInitializedVoiceRecognition += InitializedVoiceReco;
        _androidVoiceManager.OnAndroidKeyWordRecognized += KeyWordIsRecognized;
        INSTANCE = this;
        // Starting at the full cooldown means phrases are ignored until three seconds of
        // active-model time have passed.
        _currentCooldown = Cooldown;
    }

    private void Update()
    {
        if (ARManager.ModelActive)
        {
            // The timer is paused while no model is active, so the time left carries over.
            if (_currentCooldown > 0f)
            {
                _currentCooldown -= Time.deltaTime;
                if (_currentCooldown <= 0f)
                {
                    // When the wait runs out, the indicator slides back to x = 0 from wherever it
                    // is.
                    RecoNotification[5].GetComponent<TargetPosition>().SetTarget(0f);
                }
            }
        }
    }

    private void InitializedVoiceReco()
    {
        if (OnInitializedVoiceRecognition != null)
        {
            OnInitializedVoiceRecognition();
        }
    }

    private void KeyWordIsRecognized(string KeyWord)
    {
        if (_currentCooldown <= 0f)
        {
            VoiceCommand recoCommand = VoiceCommand.left;
            string trackingWord = string.Empty;

            // Lowercasing lets the checks below use lowercase phrases whatever case the recognizer
            // returns.
            Debug.Log("Recognized a keyword: " + KeyWord.ToLower());
            _debugText.text = KeyWord.ToLower();
            KeyWord = KeyWord.ToLower();

            bool foundacommand = false;

            // Phrases are tested in this order and the first one contained in the text wins; a
            // phrase holding both "va a gauche" and "va a droite" counts as left.
            if (KeyWord.Contains("va a gauche"))
            {
                recoCommand = VoiceCommand.left;
                OnKeyWordRecognized(recoCommand);
                RecoNotification[1].SetActive(true);
                foundacommand = true;
                trackingWord = "gauche";
            }

            else if (KeyWord.Contains("va a droite"))
            {
                recoCommand = VoiceCommand.right;
                OnKeyWordRecognized(recoCommand);
                RecoNotification[0].SetActive(true);

                foundacommand = true;
                trackingWord = "droite";
            }

            else if (KeyWord.Contains("va en arrière"))
            {
                recoCommand = VoiceCommand.back;
                OnKeyWordRecognized(recoCommand);
                RecoNotification[3].SetActive(true);

                foundacommand = true;
                trackingWord = "arriere";
            }

            else if (KeyWord.Contains("va en avant"))
            {
                recoCommand = VoiceCommand.front;
                OnKeyWordRecognized(recoCommand);
                RecoNotification[2].SetActive(true);
                foundacommand = true;
                trackingWord = "avant";
            }

            else if (KeyWord.Contains("mode attaque") && ARManager.ModelName == "BattleDroid")
            {
                recoCommand = VoiceCommand.attack;
                OnKeyWordRecognized(recoCommand);
                RecoNotification[4].SetActive(true);
                foundacommand = true;
                trackingWord = "attaque";
            }

            // Only a match slides the indicator off to x = 1000, restarts the three-second
            // cooldown and records the short tracking word; unmatched phrases cost nothing.
            if (foundacommand)
            {
                RecoNotification[5].GetComponent<TargetPosition>().SetTarget(1000f);
                _currentCooldown = Cooldown;
                FirebaseEvents.Instance.VoiceCommandsUsed(trackingWord);
            }
        }
        else
        {
            Debug.Log("Recognized a keyword but cooldown still up");
        }
    }

    public void Toggle()
    {
        // Flips the Android manager's own on/off state and leaves RecoIcon as it is.
        _androidVoiceManager.ToggleReco();
    }

    /// <summary>
    /// Shows or hides the icon and turns recognition on or off with it.
    /// </summary>
    public void Toggle(bool toggle)
    {
        RecoIcon.SetActive(toggle);
        _androidVoiceManager.ToggleReco(toggle);
    }
}
