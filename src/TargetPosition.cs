/*
 * Slides a UI element's anchored position toward a target each frame and, on arrival, can raise a
 * shared callback and hide, destroy or put the element to sleep. A SetTarget overload stores the
 * target and wakes the component, and Update eases the position until it is within
 * MagnitudeToReach. The same target is passed on to every TargetPosition in bounces so linked
 * elements move together. With GoToZeroOnStart set, enabling the object snaps it to StartOrigin
 * and, after Delay seconds, starts the move to TargetPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetPosition : MonoBehaviour
{
    /// <summary>
    /// Static, so one listener hears every instance; the moving object's name tells them apart.
    /// </summary>
    public static System.Action<string> TargetReached;
    private Vector2 _target;
    public float LerpSpeed = 0.1f;
    /// <summary>
    /// Starts true so nothing moves until a SetTarget call.
    /// </summary>
    private bool _targetReached = true;
    private RectTransform _RT;

    [SerializeField]
    private TargetReachedAction _targetReachedAction = TargetReachedAction.Nothing;

    public TargetPosition[] bounces;
    public bool EasyOut;
    public float EasyOutLerp = 0.01f;
    private float _currentLerp = 0f;
    public bool GoToZeroOnStart;
    public Vector2 StartOrigin;
    public Vector2 TargetPos = Vector2.zero;
    public float Delay;
    public bool SendCallBack;
    public bool PrintDone;
    private float _SpeedMultiplier = 1f;
    public float MagnitudeToReach = 0.8f;
    public bool StayAwake;
    public bool ConsumeStart;

    void OnEnable()
    {
        if (GoToZeroOnStart)
        {
            // ConsumeStart makes the start animation run once; later enables skip it.
            if (ConsumeStart)
                GoToZeroOnStart = false;
            GetComponent<RectTransform>().anchoredPosition = StartOrigin;
            StartCoroutine(WaitAndStart());
        }
    }

    private void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        _SpeedMultiplier = Application.platform == RuntimePlatform.Android ? 1f : 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!_targetReached)
        {
            // The per-frame step, in the range 0 to 0.5 after the clamp below.
            float currentLerp;
            if (EasyOut)
            {

                // Ramps the step up from 0 toward LerpSpeed, so the motion starts slowly: with
                // LerpSpeed 0.1 and EasyOutLerp 0.01, the first frame uses 0.001.
                _currentLerp = Mathf.Lerp(_currentLerp, LerpSpeed, EasyOutLerp);
                currentLerp = _currentLerp;
            }
            else
            {
                currentLerp = LerpSpeed;
            }
            currentLerp = Mathf.Clamp(currentLerp, 0f, 0.5f);
            // Multiplying by 60 and deltaTime keeps speed tied to time, not frame rate: with
            // LerpSpeed 0.1 at 60 fps the factor is about 0.1, covering a tenth of the remaining
            // gap per frame.
            _RT.anchoredPosition = Vector2.Lerp(_RT.anchoredPosition, _target, currentLerp * _SpeedMultiplier * 60f * Time.deltaTime);
            // Lerp only nears the target, so arrival is judged by distance; with the default 0.8
            // the move ends once within 0.8 units.
            if ((_RT.anchoredPosition - _target).magnitude <= MagnitudeToReach)
            {
                _targetReached = true;
                if (SendCallBack) {
                    if (PrintDone) print("end reached");
                    if( TargetReached != null)
                        TargetReached(name);
                }
                switch (_targetReachedAction)
                {
                    case TargetReachedAction.Nothing:
                        break;
                    case TargetReachedAction.Disable:
                        gameObject.SetActive(false);
                        break;
                    case TargetReachedAction.Destroy:
                        Destroy(gameObject);
                        break;
                }
                // Turning the component off stops Update until the next SetTarget sets enabled
                // again.
                if (!StayAwake) {
                    enabled = false;
                }
            }
        }


    }

    public void SetTarget(float target)
    {
        // Moves along x only, with y at 0 and the current position as the start.
        SetTarget(new Vector2(target, 0f));
    }

    public void SetTarget(Vector2 target, TargetReachedAction targetReachedAction = TargetReachedAction.Nothing, float origin = 0f)
    {
        _RT = GetComponent<RectTransform>();

        // An origin of 0 means keep the current position, so this overload cannot start the move
        // from x = 0.
        if (origin != 0f)
        {
            _RT.anchoredPosition = new Vector2(origin, 0f);
        }

        enabled = true;
        // Activating an inactive object runs OnEnable, which may also start the GoToZeroOnStart
        // sequence.
        gameObject.SetActive(true);
        _target = target;
        _targetReachedAction = targetReachedAction;
        _targetReached = false;
        if (bounces.Length > 0)
        {
            foreach (TargetPosition tp in bounces)
            {
                tp.SetTarget(target, targetReachedAction, origin);
            }
        }
        if (EasyOut)
        {
            _currentLerp = 0f;
        }
    }

    public void SetTarget(Vector2 target, Vector3 origin, TargetReachedAction targetReachedAction = TargetReachedAction.Nothing)
    {
        _RT = GetComponent<RectTransform>();

        // A zero-length origin means keep the current position; z is ignored.
        if (origin.magnitude > 0f)
        {
            _RT.anchoredPosition = new Vector2(origin.x, origin.y);
        }

        enabled = true;
        gameObject.SetActive(true);
        _target = target;
        _targetReachedAction = targetReachedAction;
        _targetReached = false;
        if (bounces.Length > 0)
        {
            foreach (TargetPosition tp in bounces)
            {
                tp.SetTarget(target, origin, targetReachedAction);
            }
        }
        if (EasyOut)
        {
            _currentLerp = 0f;
        }
    }



    /// <summary>
    /// Unlike the SetTarget overloads, this leaves bounces and the eased step untouched.
    /// </summary>
    public void SetTargetAndDestroy(Vector2 target)
    {
        _RT = GetComponent<RectTransform>();

        enabled = true;
        gameObject.SetActive(true);
        _target = target;
        _targetReachedAction = TargetReachedAction.Destroy;
        _targetReached = false;
    }

    public enum TargetReachedAction
    {
        Nothing,
        Disable,
        Destroy
    }

    IEnumerator WaitAndStart()
    {
        yield return new WaitForSeconds(Delay);
        // Uses whatever arrival action is set at this moment, which may come from an earlier
        // SetTarget call.
        SetTarget(TargetPos, StartOrigin, _targetReachedAction);
    }

    /// <summary>
    /// Repeats the start animation on demand, without consuming GoToZeroOnStart.
    /// </summary>
    public void DoStartAnim()
    {
        if (GoToZeroOnStart)
        {
            GetComponent<RectTransform>().anchoredPosition = StartOrigin;
            StartCoroutine(WaitAndStart());
        }
    }

    public void SetLerpSpeed(float lerpSpeed)
    {
        LerpSpeed = lerpSpeed;
    }

    public void SetSendCallBack(bool sendCallBack)
    {
        SendCallBack = sendCallBack;
    }


}
