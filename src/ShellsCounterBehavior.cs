/*
 * Animates the owned-collectibles counter up to the collected total and shows the collectible
 * count beside it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShellsCounterBehavior : MonoBehaviour
{
    public Text OwnedCollectibles;
    public Text TotalCollectibles;

    private float lerpedValue;
    private int _owned;

    void Start()
    {
        lerpedValue = 0;
        _owned = ApplicationData.Instance.GetTotalCollected();

        string counterString = string.Empty;

        // Pads single digits, e.g. 7 shows "07", though Update rewrites the text unpadded.
        if(_owned<10)
          counterString = "0" + _owned.ToString();
        else
          counterString = _owned.ToString();
        
        OwnedCollectibles.text = counterString;
        TotalCollectibles.text = "/" + LanguageManager.CollectibleDetailList.Count.ToString();
    }

    void Update()
    {
        // Moves 2% of the gap per frame: with 20 owned the first frame reaches 0.4 and shows 1,
        // and it stops at 19.8 or more.
        lerpedValue = Mathf.Lerp(lerpedValue, _owned, 0.02f);
        OwnedCollectibles.text = Mathf.CeilToInt(lerpedValue).ToString();

        if (lerpedValue >= 0.99f * _owned)
        {
            this.enabled = false;
        }
    }
}
