/*
 * Counts the owned collectibles up from zero on screen next to the total number of collectibles.
 * Start fills both texts, and the count-up coroutine then moves the shown number toward the owned
 * count each frame. Update starts it once Delay has run out if AutoStart is set, or a caller can
 * start it with StartAnimation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LanguageDetails = LanguageManager.CollectibleDetail;

public class CardsOwnedManager : MonoBehaviour {
	#region PRIVATE_VARIABLES

	private int OwnedCards = 0;
	private float CardNumber = 0;
	#endregion
	
	#region PUBLIC_VARIABLES

	public Text TotalCardsText;
	public Text OwnedCardsText;

	public bool AutoStart;

	[Range(0, 1)]
	public float LerpSpeed = 0.1f;

	public float Delay = 1;
	
	#endregion
	

	#region MONOBEHAVIOUR_METHODS

	void Start ()
	{
		string totalCards = LanguageManager.CollectibleDetailList.Count.ToString();
        OwnedCards = ApplicationData.Instance.GetTotalCollected();

		TotalCardsText.text = "/" + totalCards;
		OwnedCardsText.text = "0";
	}

	private void Update()
	{
	    if (AutoStart)
	    {
	        Delay -= Time.deltaTime;
	        if (Delay <= 0)
	        {
	            StartAnimation();
	            AutoStart = false;
                // Disabling the component stops Update, so the countdown and the automatic start
                // happen only once.
                this.enabled = false;
	        }
	    }
	}

	#endregion
	
	#region PUBLIC_METHODS

	public void StartAnimation()
	{
		StartCoroutine( CardsAnimation() );
	}
	#endregion
	
	#region COROUTINE_METHODS
	
	IEnumerator CardsAnimation()
	{
		// Ceiling lets the shown value reach the target. With OwnedCards 10 and LerpSpeed 0.1,
		// CardNumber goes 1, 1.9, 2.71 and so on, and the loop ends once it passes 9. With
		// OwnedCards 0 it never runs.
		while( Mathf.CeilToInt(CardNumber) < OwnedCards )
		{
			CardNumber = Mathf.Lerp(CardNumber, OwnedCards, LerpSpeed);
			OwnedCardsText.text = Mathf.CeilToInt(CardNumber).ToString();
			
			yield return new WaitForEndOfFrame();	
		}
	}

	#endregion
	
}
