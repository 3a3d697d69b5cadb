using UnityEngine;

/// <summary>
/// Receives native callbacks by method name. Both actions are invoked without a null check, so they
/// need subscribers first.
/// </summary>
public class IOSVoiceManager : MonoBehaviour
{
    public System.Action OniOSInitializedVoiceRecognition;
    public System.Action<string> OniOSKeyWordRecognized;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnInitializeSuccess()
    {
        OniOSInitializedVoiceRecognition();
    }

    public void OnResult(string hypothesis)
    {
        OniOSKeyWordRecognized(hypothesis);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
