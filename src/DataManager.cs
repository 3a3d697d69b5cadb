using UnityEngine;

/// <summary>
/// Component with empty Start and Update; it holds no state and does nothing each frame.
/// </summary>
public class DataManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
