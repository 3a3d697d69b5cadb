using UnityEngine;

/// <summary>
/// Removes its GameObject after a fixed delay.
/// </summary>
public class FadeOutBehavior : MonoBehaviour
{
    private float timer = 0;
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        timer += Time.deltaTime;
        // About two seconds of scaled time after the first Update.
        if (timer >= 2)
        {
            Destroy(gameObject);
        }
    }
}
