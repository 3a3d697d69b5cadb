/*
 * Spin starts a card spin and picks one of two card types at random. Update then eases the card's
 * rotation and drives the fill gauge with a growing cosine swing until it crosses a threshold.
 * That crossing starts Reveal, which shows the chosen card, settles the gauge and re-enables the
 * spin button, so only one spin runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public RectTransform CardTransform;
    public float LerpSpeed = 0.1f;
    private float AngleAim;
    private float _currentAngle;

    private enum CardType {Courage, Power};

    private int RedOrBlue = 1;

    public Image FillCard;
    private float timeSpin;
    private bool _IsSpinning;
    private bool _IsFilling;
    private float valueFill = 0.5f;

    private bool _LastSpin = false;

    public GameObject CardCourage;
    public GameObject CardPower;

    private bool _FirstSpin = true;

    public Button ButtonSpin;

    public GameObject[] Particles;

    public float Coeff1 = 0.3f;
    public float Coeff2 = 0.3f;

    public float CoeffTime = 2f;
    // Start is called before the first frame update
    void Start()
    {
        AngleAim = 0;
        _currentAngle = 0;
        valueFill = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        if (_IsSpinning)
        {
            _currentAngle = Mathf.Lerp(_currentAngle, AngleAim, LerpSpeed * Time.deltaTime * 60);
            CardTransform.localEulerAngles = new Vector3(0, _currentAngle, 0);
            // _LastSpin turns true once within 90 degrees of the target, which lets the gauge
            // finish at the top.
            if (_currentAngle >= AngleAim - 90 && !_LastSpin)
            {
                _LastSpin = true;
            }
            // For a target of 1800 degrees, the snap happens at 1799.82 or more.
            if (_currentAngle >= 0.9999f * AngleAim)
            {
                _currentAngle = AngleAim;
                CardTransform.localEulerAngles = new Vector3(0, 0, _currentAngle);

                _IsSpinning = false;
            }
        }

        if (_IsFilling)
        {
            timeSpin += Time.deltaTime * CoeffTime;
            if (RedOrBlue == 0)
            {
                // With the defaults this is 0.5 + 0.09 * t * (cos t + 1), e.g. t = 1 gives about
                // 0.639, and the other branch mirrors it to about 0.361.
                valueFill = (Mathf.Cos(timeSpin) + 1) * Coeff1 * timeSpin * Coeff2 + 0.5f;
            }
            else
            {
                valueFill = 1-((Mathf.Cos(timeSpin) + 1) * Coeff1 * timeSpin * Coeff2 + 0.5f);
            }
            
            FillCard.fillAmount = valueFill;
            // Type 0 never drops below 0.5, so it ends only above 0.88 once _LastSpin is set. Type
            // 1 never exceeds 0.5, so it ends below 0.12 whatever the rotation.
            if (valueFill < 0.12f || (valueFill > 0.88f && _LastSpin))
            {
                // Génération de la carte
                _IsFilling = false;
                if (RedOrBlue == 0)
                {
                    StartCoroutine(Reveal(CardType.Courage));
                }
                else
                {
                    StartCoroutine(Reveal(CardType.Power));
                }

            }
        }
    }

    public void Spin()
    {
        FirebaseEvents.Instance.SpinCard();
        ButtonSpin.interactable = false;
        _LastSpin = false;
        foreach(GameObject go in Particles)
        {
            go.SetActive(false);
        }
        if (_FirstSpin)
        {
            _FirstSpin = false;
        }

        _IsSpinning = true;
        _IsFilling = true;
        _currentAngle = 0;
        timeSpin = 0;
        CardTransform.localEulerAngles = new Vector3(0, 0, 0);

        // The integer Random.Range excludes its maximum, giving 5 to 9 turns, i.e. 1800 to 3240
        // degrees.
        int rand = Random.Range(5, 10);
        AngleAim = 360 * rand;

        RedOrBlue = Random.Range(0, 2);


        CardCourage.SetActive(false);
        CardPower.SetActive(false);

    }

    private IEnumerator Reveal(CardType type)
    {
        foreach (GameObject go in Particles)
        {
            go.SetActive(true);
        }
        float targetFill = 0;

        switch (type)
        {
            case CardType.Courage:
                CardCourage.SetActive(true);
                targetFill = 1;
                break;

            case CardType.Power:

                CardPower.SetActive(true);
                targetFill = 0;
                break;


        }
        // Courage eases up to 1 and Power down to 0. Each pass closes 10% of the gap, regardless
        // of frame time, until the value leaves the range (0.01, 0.99].
        while(valueFill > 0.01f && valueFill <= 0.99)
        {
            valueFill = Mathf.Lerp(valueFill, targetFill, 0.1f);
            FillCard.fillAmount = valueFill;
                yield return new WaitForEndOfFrame();
        }

        valueFill = targetFill;
        ButtonSpin.interactable = true;
    }

    /// <summary>
    /// The last card is reported by whether the fill ended above half.
    /// </summary>
    private IEnumerator ResetCard()
    {
        yield return new WaitForEndOfFrame();

        if (valueFill > 0.5)
        {
            print("was courage");
        }
        else
        {
            print("was power");
        }
    }
}
