using UnityEngine;
using UnityEngine.UI;

public class ScrollBehavior : MonoBehaviour
{

    private ScrollRect _scrollRect;
    // Use this for initialization
    void Start()
    {
        _scrollRect = GetComponent<ScrollRect>();

        // A normalized vertical position of 1 is the top, so the list opens scrolled to the top.
        _scrollRect.verticalNormalizedPosition = 1f;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
