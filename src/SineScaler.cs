using UnityEngine;

/// <summary>
/// Scales a UI element with its horizontal distance from the parent's origin.
/// </summary>
public class SineScaler : MonoBehaviour
{
    /// <summary>
    /// The m power
    /// </summary>
    public float m_Pow;
    private RectTransform _parentTransform;
    private RectTransform _thisTransform;

    // Use this for initialization
    void Start ()
	{
	    // Requires a parent with a RectTransform.
	    _parentTransform = transform.parent.GetComponent<RectTransform>();
	    _thisTransform = this.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
	    float position = (_parentTransform.anchoredPosition.x + _thisTransform.anchoredPosition.x) / 500;
        // Scale stays between 0.5 and 1: 1 at position 0, and 0.5 at about 785 px (500 times
        // pi/2). m_Pow sharpens the falloff.
        float result = Mathf.Pow(Mathf.Abs(Mathf.Cos(position)), m_Pow) * 0.5f + 0.5f;
	    _thisTransform.localScale = new Vector3(result, result, 1);
    }
}
