/*
 * Drives the AR scene's overlay: it reacts to Vuforia tracking events by moving the help, tutorial
 * and voice notification UI, passes recognised voice keywords to the found target's
 * ARVoiceModelManager, and manages camera focus. OnEnable and OnDisable pair the event
 * subscriptions, and Leave removes the tracking ones early, before the base class's exit coroutine
 * runs. The static ModelActive and ModelName fields carry the current tracking state for other
 * code to read.
 */
using UnityEngine;
using UnityEngine.Analytics;
using Vuforia;

public class ARManager : RenroroSceneManager
{
    public TargetPosition HomeButton;
    public TargetPosition HelpButton;
    bool _hasAutoFocus;
    bool _hasVoiceController;
    bool _tutoPassed;
    public TargetPosition TutoButton;

    public ARVoiceModelManager voiceManager;

    /// <summary>
    /// Static, so the value is shared across instances and outlives this object; set true on found
    /// and false on lost.
    /// </summary>
    public static bool ModelActive;
    public static string ModelName;

    protected override void Start()
    {
        base.Start();

        // Continuous autofocus is the default; Update switches to a one-shot trigger focus on each
        // new touch.
        _hasAutoFocus = CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
		UnityEngine.XR.XRSettings.enabled = true;
    }

    private void OnEnable()
    {
        DefaultTrackableEventHandler.OnFound += TrackingStarted;
        DefaultTrackableEventHandler.OnLost += TrackingLost;

        VoiceRecognizer.OnKeyWordRecognized += Command;
    }

    private void OnDisable()
    {
        DefaultTrackableEventHandler.OnFound -= TrackingStarted;
        DefaultTrackableEventHandler.OnLost -= TrackingLost;

        VoiceRecognizer.OnKeyWordRecognized -= Command;
    }

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch's Began phase counts, so a held finger triggers focus once.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
                CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
        }
    }

    void Command(VoiceRecognizer.VoiceCommand command)
    {
        print(command);
        // voiceManager stays null until a model with an ARVoiceModelManager has been found, so
        // commands heard before that are dropped.
        if (voiceManager != null)
        {
            voiceManager.VoiceCommand(command);
        }
    }

    protected override void Leave(bool displayLoading = false)
    {
        TextLoading.SetActive(displayLoading);

        LoadingPannel.SendCallBack = true;
        LoadingPannel.LerpSpeed = lerpOut;
        LoadingPannel.EasyOut = easyOut;
        LoadingPannel.SetTarget(new Vector2(0, 0), new Vector2(2000, 0), TargetPosition.TargetReachedAction.Nothing);
        HomeButton.SetTarget(new Vector2(-1000, 0));
        HelpButton.SetTarget(new Vector2(1000, -960));
        _waitingForLoadingPannel = true;

        // Unsubscribing here, before the exit coroutine, stops tracking events during the exit
        // animation from moving the help button back or toggling the recognizer; OnDisable
        // removing them again is a no-op for delegates no longer attached.
        DefaultTrackableEventHandler.OnFound -= TrackingStarted;
        DefaultTrackableEventHandler.OnLost -= TrackingLost;

        StartCoroutine(WaitAndLeave());
    }

    void TrackingStarted(GameObject tracker)
    {
        print("--Found : " + tracker.name);
        HelpButton.SetTarget(new Vector2(1500, -960));

        ModelActive = true;

        // Expects the tracker to have a parent; the parent's name identifies the scanned target
        // both here and in ModelName.
        FirebaseEvents.Instance.ScanedARIcon(tracker.transform.parent.name);

        voiceManager = tracker.GetComponent<ARVoiceModelManager>();
        if(voiceManager != null)
        {
            // Recentres the model's grid position, since SetDirection keeps each axis within -1 to
            // 1 of this point.
            voiceManager.Pos.x = 0;
            voiceManager.Pos.y = 0;
            voiceManager.PointPosition.localPosition = Vector3.zero;
            VoiceRecognizer.INSTANCE.Toggle(true);
            print("Model has voice manager");
            _hasVoiceController = true;

            ModelName = tracker.transform.parent.name;

            // Notification 5 is sent to 0 for models with voice and to 1000 otherwise;
            // TrackingLost also sends it to 1000.
            VoiceRecognizer.INSTANCE.RecoNotification[5].GetComponent<TargetPosition>().SetTarget(0);
        }
        else
        {
            print("Model no voice");
            VoiceRecognizer.INSTANCE.RecoNotification[5].GetComponent<TargetPosition>().SetTarget(1000);
        }

        // The tutorial is hidden automatically only on the first found target; after that only
        // DisplayHelp moves it.
        if (!_tutoPassed)
        {
            _tutoPassed = true;
            TutoButton.SetTarget(new Vector2(0, -2000));
        }
    }

    void TrackingLost()
    {
        print("--Lost");
        HelpButton.SetTarget(new Vector2(0, -960));
        VoiceRecognizer.INSTANCE.RecoNotification[5].GetComponent<TargetPosition>().SetTarget(1000);

        ModelActive = false;
        // The recognizer is switched off only if TrackingStarted switched it on for the found
        // model.
        if (_hasVoiceController)
        {
            VoiceRecognizer.INSTANCE.Toggle(false);
            _hasVoiceController = false;
        }
    }

    public void DisplayHelp(bool display)
    {
        if (display)
        {
            TutoButton.SetTarget(new Vector2(0, 0));
        }
        else
        {
            TutoButton.SetTarget(new Vector2(0, -2000));
        }
        
    }
}
