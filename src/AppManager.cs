/*
 * Runs the main menu scene: a timed splash sequence when arriving from the intro scene, the card
 * game overlay, and the exits to the collection, AR and scan scenes. Each exit first awaits
 * Android permissions through CheckPermissionAndWait, which waits on the SynapsePlugin callback,
 * then slides menu targets away and sets _waitingForLoadingPannel. The static
 * TargetPosition.TargetReached event clears that flag through LoadingPannelDone, and only then do
 * the waiting coroutines remove both static subscriptions and load a scene. Permission results
 * live in shared fields, so checks run one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;
using UnityEngine.UI;

public class AppManager : MonoBehaviour {

    public delegate void StopAllTargets();
    public static event StopAllTargets StopAll;

    public static AppManager INSTANCE = null;
    public TargetPosition CollectionSplash;
    public TargetPosition TargetSplash01;
    public TargetPosition TargetSplash02;
    public Image SplashTormeliaLogo;

    public TargetPosition HeaderGame;
    public CardsOwnedManager CardsAnimation;
    public GameObject SplashObject;
    public GameObject MenuObject;
    public GameObject CardGameObject;

    public TargetPosition[] MainMenuTargets;

    /// <summary>
    /// Set by PermissionAnswered: permissionAnswered ends the wait and permissionGranted holds the
    /// answer.
    /// </summary>
    bool permissionAnswered;
    bool permissionGranted;

    /// <summary>
    /// Set before a slide starts and cleared by any TargetReached event; StartGameCR,
    /// WaitAndLoadCollection and WaitAndLoadScene poll it each frame.
    /// </summary>
    bool _waitingForLoadingPannel;

    public RectTransform CollectionPanel;

    public ParticleSystem ParticleSparkle;
    public ParticleSystem ParticleSparkle2;

    /// <summary>
    /// Counts DebugDeleteCards calls toward the fourth.
    /// </summary>
    int DeleteStack;

    [Range(0.001f, 0.2f)]
    public float TargetsLerp = 0.1f;

    /// <summary>
    /// Seconds left on the collection splash; AccelerateTimer subtracts from it to end the splash
    /// sooner.
    /// </summary>
    public float CurrentTimer = 3f;

    bool _disableMenu = true;

    Coroutine _startGameCR;

    void Start()
    {
        SplashObject.SetActive(true);

        // Acts only when the scene differs from the recorded one: from "intro" the splash plays,
        // from any other scene the menu shows at once and the splash is destroyed. The active
        // scene is then recorded for the next comparison.
        if (GlobalManager.CurrentScene != SceneManager.GetActiveScene().name)
        {
            print("Coming from " + GlobalManager.CurrentScene + " to " + SceneManager.GetActiveScene().name);
            if (GlobalManager.CurrentScene == "intro")
            {
                StartCoroutine(SplashSequence());
            }
            else
            {
                MenuObject.SetActive(true);
                Destroy(SplashObject);
            }
            GlobalManager.CurrentScene = SceneManager.GetActiveScene().name;
        }

        // Both events are static, so these handlers must be removed before leaving the scene, as
        // the load coroutines do.
        SynapsePlugin.PermissionRequestCallback += PermissionAnswered;
        TargetPosition.TargetReached += LoadingPannelDone;

        foreach (TargetPosition t in MainMenuTargets)
        {
            MainMenuTargets[4].SendCallBack = false;
            t.LerpSpeed = TargetsLerp;
        }

        print("------------------------ " + SystemInfo.systemMemorySize);

        // systemMemorySize is in megabytes, so devices with about 2.5 GB or less get quality level
        // 0, and the choice is stored under "LowQuality".
        if(SystemInfo.systemMemorySize <= 2500)
        {
            PlayerPrefs.SetInt("LowQuality", 1);
            QualitySettings.SetQualityLevel(0);
        }
        else
        {
            PlayerPrefs.SetInt("LowQuality", 0);
        }

        Application.targetFrameRate = 60;
    }

    void Update()
    {
    }

	public void AccelerateTimer(float decay)
	{
		CurrentTimer -= decay;
	}

    IEnumerator SplashSequence()
    {
		GetComponent<LocalizationSelector> ().InitializeLocalization ();

        // Timeline: after 2 s the logo fades in over 1 s while the first splash slides out, 3.5 s
        // later the second slides out and fades, and 0.5 s after that the collection splash
        // starts.
        yield return new WaitForSeconds(2f);

        SplashTormeliaLogo.enabled = true;
        SplashTormeliaLogo.canvasRenderer.SetAlpha(0.0f);
        SplashTormeliaLogo.CrossFadeAlpha(1.0f, 1.0f, true);

        TargetSplash01.SetTargetAndDestroy(new Vector2(-1080, 0));
        TargetSplash02.SetTarget(new Vector2(0, 0), new Vector3(1080, 0), TargetPosition.TargetReachedAction.Nothing);

        yield return new WaitForSeconds(3.5f);

        TargetSplash02.SetTarget(new Vector2(-1080, 0), TargetPosition.TargetReachedAction.Destroy);
        TargetSplash02.transform.GetChild(0).GetComponent<Image>().CrossFadeAlpha(0.0f, 1.0f, true);
        TargetSplash02.transform.GetChild(1).GetComponent<Image>().CrossFadeAlpha(0.0f, 1.0f, true);
        
        CollectionSplash.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(WaitAndMoveCollectionSplash(0));
    }

    IEnumerator WaitAndMoveCollectionSplash(float timer)
    {
        CollectionSplash.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        CurrentTimer = 5f;

        CardsAnimation.StartAnimation();

        // Counts down from 5 s frame by frame; AccelerateTimer can cut it short from outside.
        while (CurrentTimer >= 0f)
        {
            CurrentTimer -= Time.deltaTime;
            yield return null;
        }

        MenuObject.SetActive(true);
        CollectionSplash.SetTargetAndDestroy(new Vector2(-1500, -300));

        CanvasGroup group = CollectionSplash.GetComponent<CanvasGroup>();
        // Each frame keeps 90% of the alpha, so from 1 it takes 22 frames to fall below 0.1
        // (0.9^22 ≈ 0.098).
        while (group.alpha >= 0.1f)
        {
            group.alpha = Mathf.Lerp(group.alpha, 0f, 0.1f);
            yield return null;
        }

        // Keeps the splash object alive for 5 more seconds before destroying it.
        yield return new WaitForSeconds(5f);

        Destroy(SplashObject);
    }



    public void StartGame()
    {
        FirebaseEvents.Instance.StartAppGame();

        CardGameObject.SetActive(true);
        CardGameObject.GetComponent<TargetPosition>().SetTarget(Vector2.zero, TargetPosition.TargetReachedAction.Nothing);

        // The header's arrival is what ends the wait in StartGameCR.
        HeaderGame.SendCallBack = true;
        HeaderGame.SetTarget(new Vector2(0, 960), new Vector3(0, 1500, 0), TargetPosition.TargetReachedAction.Nothing);

        _waitingForLoadingPannel = true;

        ParticleSparkle.Stop();
        ParticleSparkle2.Stop();

        // StopGame clears this and stops the coroutine, so leaving a game before the header
        // arrives keeps the menu shown.
        _disableMenu = true;
        _startGameCR = StartCoroutine(StartGameCR());
    }

    IEnumerator StartGameCR()
    {
        CanvasGroup canvasGroup = MenuObject.GetComponent<CanvasGroup>();
        while (_waitingForLoadingPannel)
        {
            yield return new WaitForEndOfFrame();
        }

        if (_disableMenu)
        {
            MenuObject.SetActive(false);
        }        
    }

    public void StopGame()
    {
        // _startGameCR is set only in StartGame, so this expects a game to have been started.
        StopCoroutine(_startGameCR);
        _disableMenu = false;
        // The header's way back must not end the wait of a scene change started meanwhile.
        HeaderGame.SendCallBack = false;

        CardGameObject.GetComponent<TargetPosition>().SetTarget(new Vector2(2000, 0), TargetPosition.TargetReachedAction.Disable); 

        MenuObject.SetActive(true);

        ParticleSparkle.Play();
        ParticleSparkle2.Play();

        HeaderGame.SetTarget(new Vector2(0, 1000));

        foreach (TargetPosition t in MainMenuTargets)
        {
            MainMenuTargets[4].SendCallBack = false;
            t.LerpSpeed = TargetsLerp;
            // Replays each main menu target's start animation now that the menu is visible again.
            t.DoStartAnim();
        }
    }

    public void GoToCollection()
    {
        StartCoroutine(WaitAndLoadCollection());
    }

    IEnumerator WaitAndLoadCollection()
    {
        yield return StartCoroutine(CheckPermissionAndWait(SynapsePlugin.AndroidPermission.CAMERA));
        
        print("Coroutine has finished, result is : " + permissionGranted);
        // permissionGranted holds the result of the last check, which is why each step checks it
        // again right after the wait.
        if (!permissionGranted) yield break;


        // Target 3's arrival ends the wait, while target 4 slides down and is disabled.
        MainMenuTargets[3].SendCallBack = true;
        MainMenuTargets[3].SetTarget(new Vector2(1500, 0), TargetPosition.TargetReachedAction.Nothing);

        _waitingForLoadingPannel = true;
        MainMenuTargets[4].SetTarget(new Vector2(0, -1500), TargetPosition.TargetReachedAction.Disable);

        CollectionPanel.gameObject.SetActive(true);
        while (_waitingForLoadingPannel)
        {
            // Grows the panel by 5% of the remaining gap each frame until the wait ends.
            CollectionPanel.localScale = Vector3.Lerp(CollectionPanel.localScale, new Vector3(2, 150, 1), 0.05f);
            yield return new WaitForEndOfFrame();
        }

        print("Loading pannel in place !");

        SynapsePlugin.PermissionRequestCallback -= PermissionAnswered;
        TargetPosition.TargetReached -= LoadingPannelDone;
        SceneManager.LoadScene("collection_scene");
    }

    public void GoToAR()
    {
        StartCoroutine(CheckARPermissions());
    }

    IEnumerator CheckARPermissions()
    {
        yield return StartCoroutine(CheckPermissionAndWait(SynapsePlugin.AndroidPermission.CAMERA));

        print("Coroutine has finished, result is : " + permissionGranted);
        if (!permissionGranted) yield break;

        // The microphone is requested only after the camera was granted; a denial at either step
        // stops the move to AR.
        yield return StartCoroutine(CheckPermissionAndWait(SynapsePlugin.AndroidPermission.RECORD_AUDIO));

        print("Coroutine has finished, result is : " + permissionGranted);
        if (!permissionGranted) yield break;

        // Vuforia is started before the AR scene loads, and one frame passes before the menu
        // starts moving.
        VuforiaRuntime.Instance.InitVuforia();
        yield return new WaitForEndOfFrame();

        print("Go to ar !");
        ParticleSparkle.gameObject.SetActive(false);
        ParticleSparkle2.gameObject.SetActive(false);

        // Target 0 gets SendCallBack so its arrival ends the wait; indexing up to 5 needs at least
        // six entries.
        MainMenuTargets[0].SendCallBack = true;
        MainMenuTargets[0].SetTarget(new Vector2(3000, 0), TargetPosition.TargetReachedAction.Nothing);
        MainMenuTargets[1].SetTarget(new Vector2(1500, 0), TargetPosition.TargetReachedAction.Nothing);
        MainMenuTargets[2].SetTarget(new Vector2(1500, 0), TargetPosition.TargetReachedAction.Nothing);
        MainMenuTargets[3].SetTarget(new Vector2(0, 1500), TargetPosition.TargetReachedAction.Nothing);
        MainMenuTargets[4].SetTarget(new Vector2(0, -1500), TargetPosition.TargetReachedAction.Nothing);
        MainMenuTargets[5].SetTarget(new Vector2(0, 1500), TargetPosition.TargetReachedAction.Nothing);

        _waitingForLoadingPannel = true;

        StartCoroutine(WaitAndLoadScene("ar_scene"));
    }

    public void GoToCardScan()
    {
        StartCoroutine(CheckScanPermissions());
    }

    IEnumerator CheckScanPermissions()
    {
        yield return StartCoroutine(CheckPermissionAndWait(SynapsePlugin.AndroidPermission.CAMERA));

        print("Coroutine has finished, result is : " + permissionGranted);
        if (!permissionGranted) yield break;

        VuforiaRuntime.Instance.InitVuforia();


        // The menu is made visible and fully opaque so target 4's slide up is seen before the scan
        // scene loads.
        MenuObject.SetActive(true);
        ParticleSparkle.gameObject.SetActive(false);
        ParticleSparkle2.gameObject.SetActive(false);

        MenuObject.GetComponent<CanvasGroup>().alpha = 1f;



        MainMenuTargets[4].SendCallBack = true;
        MainMenuTargets[4].SetTarget(new Vector2(0, 2500), TargetPosition.TargetReachedAction.Nothing);

        _waitingForLoadingPannel = true;

        StartCoroutine(WaitAndLoadScene("ar_scan_scene"));
    }

    IEnumerator WaitAndLoadScene(string scene)
    {
        while (_waitingForLoadingPannel)
        {
            yield return new WaitForEndOfFrame();
        }

        SynapsePlugin.PermissionRequestCallback -= PermissionAnswered;
        TargetPosition.TargetReached -= LoadingPannelDone;
        SceneManager.LoadScene(scene);
    }

    IEnumerator CheckPermissionAndWait(SynapsePlugin.AndroidPermission permission)
    {
        // An already granted permission counts as granted.
        if (!SynapsePlugin.CheckPermission(permission))
        {
            // Cleared before the request so an answer to an earlier request cannot end this wait.
            permissionAnswered = false;

            SynapsePlugin.GrantPermission(permission);

            // Polls every frame until PermissionAnswered runs.
            while (!permissionAnswered) { yield return null; }

            print("permission granted :" + permissionGranted);
            if (!permissionGranted)
            {
                print("Denied " + permission.ToString());
                yield break;
            }
        }
        else
        {
            print("permission already granted, proceeding");
            // Set explicitly so a denial left from an earlier check does not carry over.
            permissionGranted = true;

        }
    }

    void PermissionAnswered(bool granted)
    {
        print("message received : " + granted);
        permissionAnswered = true;
        permissionGranted = granted;
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    void LoadingPannelDone(string name)
    {
        // The name is ignored, so any target reporting arrival ends the current wait.
        _waitingForLoadingPannel = false;
    }

    public void DebugDeleteCards()
    {
        DeleteStack++;
        // Every fourth call clears all PlayerPrefs, including "LowQuality" and every card record,
        // and restarts the count.
        if(DeleteStack >= 4)
        {
            DeleteStack = 0;
            ApplicationData.Instance.DeleteCards();
        }
    }
}
