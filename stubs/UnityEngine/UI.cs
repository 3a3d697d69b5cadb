// Stand-in for UnityEngine.UI: graphics keep their state; CrossFadeAlpha brings the CanvasRenderer's
// alpha to the goal over its duration. A graphic brings its RectTransform and CanvasRenderer.
using System.Collections;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Coroutine _fade;
        public Color color { get; set; } = Color.white;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
        public RectTransform rectTransform => GetComponent<RectTransform>();

        /// <summary>
        /// ignoreTimeScale is ignored: the fade always steps by Time.deltaTime. Unity uses unscaled
        /// time when the flag is true.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (_fade != null) StopCoroutine(_fade);
            if (duration <= 0 || !gameObject.activeInHierarchy) canvasRenderer.SetAlpha(alpha);
            else _fade = StartCoroutine(Fade(canvasRenderer.GetAlpha(), alpha, duration));
        }

        IEnumerator Fade(float from, float to, float duration)
        {
            for (float elapsed = 0; elapsed < duration;)
            {
                yield return null;
                elapsed += Time.deltaTime;
                canvasRenderer.SetAlpha(Mathf.Lerp(from, to, elapsed / duration));
            }
        }
    }

    public class Image : Graphic
    {
        float _fillAmount = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic { public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1); }
    public class Text : Graphic { public string text { get; set; } = ""; }
    public class Button : MonoBehaviour { public bool interactable { get; set; } = true; }

    public class ScrollRect : MonoBehaviour
    {
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
        public Vector2 velocity { get; set; }
    }
}
