/*
 * Rolls the object along with its ball: each frame the change in the ball's Euler angles becomes a
 * smoothed translation, and the keyword methods show text in textOutput.
 */
using UnityEngine;

public class BB8Behavior : MonoBehaviour {

    public Transform BallTransform;
    private Vector3 _previousRot;
    private Vector3 _translateLerp;

    [Range(0, 1)]
    public float MoveMultiplier = 0.005f;
    [Range(0, 1)]
    public float LerpSpeed = 0.5f;
    public TextMesh textOutput;

    void Start()
    {
        _previousRot = BallTransform.localEulerAngles;
        _translateLerp = Vector3.zero;
    }

    void Update()
    {
        Vector3 rot = BallTransform.localEulerAngles - _previousRot;
        Quaternion rotQuat = BallTransform.localRotation;
        // Changes of 5 degrees or more, such as an angle wrapping from 359 to 0, keep the previous
        // translation.
        if(rot.magnitude < 5f)
        {
            // |w| below 0.7 means the ball has turned past about 91 degrees, where the x term's
            // sign flips; a change of (2, 0, 1) with MoveMultiplier 0.005 targets (-0.005, 0,
            // -0.01) here.
            if (rotQuat.w < 0.7f && rotQuat.w > -0.7f)
            {
                _translateLerp = Vector3.Lerp(_translateLerp, new Vector3(-rot.z, 0, -rot.x) * MoveMultiplier, LerpSpeed);
            }
            else
            {
                _translateLerp = Vector3.Lerp(_translateLerp, new Vector3(-rot.z, 0, rot.x) * MoveMultiplier, LerpSpeed);
            }
        }

        // Translate works in the object's local space and applies the smoothed value every frame,
        // even when the ball has not turned.
        transform.Translate(_translateLerp);

        _previousRot = BallTransform.localEulerAngles;
    }



    public void KeywordReceived(string s)
    {
        print("hello");
        print(s);
        this.textOutput.text = s;
    }
    
    public void Initbb8voice(string request, System.Action OnAndroidInitializedVoiceRecognition)
    {
        print("init voice bb8");
        this.textOutput.text = request;
    }
}
