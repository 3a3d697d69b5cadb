/*
 * When enabled with HoloAnim set, the model grows from zero to its recorded scale while its
 * renderers switch to HoloMat and fade in. The model then brightens toward GoalEmissive, swaps to
 * ClassicMat, and lets a white emission decay to black. FadeIn starts Transition itself after a
 * half-second pause, so the two material phases run in that order, with the scale animation
 * running beside them. Properties are written on the HoloMat and ClassicMat objects themselves
 * rather than on per-renderer copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ARModelBehavior : MonoBehaviour
{
    [Range(1f, 10f)]
    public float GoalEmissive = 10;

    [Range(0.01f, 0.05f)]
    public float LerpSpeed = 0.03f;

    [HideInInspector]
    public Material HoloMat;

    public Material ClassicMat;

    [HideInInspector]
    public Renderer[] Renderers;

    private float _emissive;

    [Range(1f, 10f)]
    public float GoalAlpha;

    private float _alpha;

    private bool _InTransition;

    private float _fullScale;

    [Tooltip("Shoudl the model start with a holo anim")]
    public bool HoloAnim = false;

    private IEnumerator AnimModel()
    {
        float scale = 0;
        // Each frame closes 5% of the gap, e.g. with full scale 1: 0, 0.05, 0.0975 and so on. The
        // loop stops once the scale passes 99%, and the assignment after it snaps to the exact
        // size. Only the x axis is recorded, so all three axes end at that value.
        while (scale <= 0.99f * _fullScale)
        {
            transform.localScale = new Vector3(scale, scale, scale);
            scale = Mathf.Lerp(scale, _fullScale, 0.05f);

            yield return new WaitForEndOfFrame();
        }
        transform.localScale = Vector3.one * _fullScale;
    }

    private void Awake()
    {
        // Kept once, so a model disabled mid-animation grows back to its own scale.
        _fullScale = transform.localScale.x;
    }

    private void OnEnable()
    {
        if (HoloAnim)
        {
            StartCoroutine(FadeIn());
            StartCoroutine(AnimModel());
        }
    }

    private IEnumerator FadeIn()
    {
        foreach (Renderer renderer in Renderers)
        {
            renderer.material = HoloMat;
        }
        HoloMat.SetFloat("_Alpha", 0);
        HoloMat.SetFloat("_Emissive", 0);
        _alpha = 0;
        while (_alpha <= 0.9f)
        {
            // Scaling by deltaTime * 60 keeps the pace near that of 60 fps, where LerpSpeed 0.03
            // closes 3% of the gap per frame.
            _alpha = Mathf.Lerp(_alpha, 1, LerpSpeed * Time.deltaTime * 60);
            HoloMat.SetFloat("_Alpha", _alpha);
            yield return new WaitForEndOfFrame();
        }
        HoloMat.SetFloat("_Alpha", 1f);
        _alpha = 1;
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(Transition());
    }

    private IEnumerator Transition()
    {
        _emissive = 0;
        _alpha = 1;
        // The loop ends at 40% of the goal, e.g. above 4 for GoalEmissive 10, while alpha eases
        // toward GoalAlpha over the same frames.
        while (_emissive <= 0.4f * GoalEmissive)
        {
            _emissive = Mathf.Lerp(_emissive, GoalEmissive, LerpSpeed * Time.deltaTime * 60);
            _alpha = Mathf.Lerp(_alpha, GoalAlpha, LerpSpeed * Time.deltaTime * 60);
            HoloMat.SetFloat("_Emissive", _emissive);
            HoloMat.SetFloat("_Alpha", _alpha);
            yield return new WaitForEndOfFrame();
        }
        foreach (Renderer renderer in Renderers)
        {
            renderer.material = ClassicMat;
        }

        // Emission starts at full white (1) and eases down to below 0.01 before being set to
        // black.
        ClassicMat.SetColor("_EmissionColor", Color.white);
        _emissive = 1;
        while (_emissive >= 0.01f)
        {
            _emissive = Mathf.Lerp(_emissive, 0f, LerpSpeed * Time.deltaTime * 60);
            ClassicMat.SetColor("_EmissionColor", new Color(_emissive, _emissive, _emissive, 1));
            yield return new WaitForEndOfFrame();
        }
        ClassicMat.SetColor("_EmissionColor", Color.black);

        // This leaves HoloMat opaque with no emission once the renderers have moved to ClassicMat.
        HoloMat.SetFloat("_Emissive", 0
            );
        HoloMat.SetFloat("_Alpha", 1
            );
    }
}
