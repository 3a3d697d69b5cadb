/*
 * Runs an AR card-scanning screen. When the tracker reports a card, it plays a timed scan
 * animation and records the card in saved data. It then branches on the returned bool: one branch
 * flies the card to the camera and shows a scanned panel, the other shows an already-added prompt.
 * A pause flag blocks new scans from the start of a scan until ResumeScanning clears it. Update
 * eases the 3D card each frame toward the camera rectangle or its card slot, depending on a second
 * flag set by the success animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;
using UnityEngine.UI;

public class ARScanManager : RenroroSceneManager {

	public Camera ARCam;
	public Camera ModelCam;

	public TargetPosition HomeButton;
	public TargetPosition HelpButton;
	public TargetPosition AlreadyAddedButton;
	public TargetPosition Tuto;
	public TargetPosition CardCorners;

	public Material HoloMat;
	public TargetPosition ScannedPanel;
	public RectTransform Scan;

	public RectTransform Card3D;
	public Image CardImage;
	public RectTransform TargetCamera;
	public Transform TargetCard;

	public Canvas ARCanvas;

	private bool TutoPassed = false;
	private bool _hasAutoFocus;
	private bool _pauseScanning = false;
	private bool _translateCardToCamera = false;

	public ParticleSystem ParticleSuccess;

	public Image FillCard;

	protected override void Start()
	{
		base.Start();

		_hasAutoFocus = CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
		// Removed again in Leave, so found events stop starting scans once the screen is being
		// left.
		CardTrackable.OnFound += TrackingStarted;

		UnityEngine.XR.XRSettings.enabled = true;
	}

	void Update()
	{
		if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
			}
        }

		// The Lerp factor is per frame and not scaled by time. Each frame closes 5% of the
		// remaining gap, or 20% when returning, so the card approaches its target without landing
		// on it exactly.
		if(_translateCardToCamera)
		{
			Card3D.position = Vector3.Lerp(Card3D.position, TargetCamera.position, 0.05f);
			Card3D.sizeDelta = Vector2.Lerp(Card3D.sizeDelta, TargetCamera.sizeDelta, 0.05f);
			Card3D.rotation = Quaternion.Lerp(Card3D.rotation, TargetCamera.rotation, 0.05f);
		}
		else
		{
			Card3D.position = Vector3.Lerp(Card3D.position, TargetCard.position, 0.2f);
			Card3D.sizeDelta = Vector2.Lerp(Card3D.sizeDelta, new Vector2(34, 53), 0.2f);
			Card3D.rotation = Quaternion.Lerp(Card3D.rotation, TargetCard.rotation, 0.2f);
		}
	}

	public void PassTuto()
	{
		// Guarded so the tutorial and corner guides are only moved the first time.
		if(!TutoPassed)
		{
			TutoPassed = true;
			Tuto.SetTarget(-2000);
			CardCorners.SetTarget(0);
		}
	}

	IEnumerator CardScannedAnim()
	{
		CardCorners.SetTarget(-1500);
		_pauseScanning = true;
		FillCard.gameObject.SetActive(false);
		CardImage.enabled = true;
		// Alpha is forced to 0 first, so CrossFadeAlpha fades the card image in from invisible
		// over one second, ignoring time scale.
		CardImage.canvasRenderer.SetColor(new Color(1,1,1,0));
		CardImage.CrossFadeAlpha(1, 1, true);
		// Stopping before Play restarts the burst even if the previous one is still playing.
		ParticleSuccess.Stop();
		ParticleSuccess.Play();
		yield return new WaitForSeconds(1);
		// After one second Update starts easing the card to the camera rectangle; two seconds
		// later the canvas switches to overlay and the panel slides in.
		_translateCardToCamera = true;
		yield return new WaitForSeconds(2);
		ARCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
		ScannedPanel.SetTarget(0);
	}

	/// <summary>
	/// Undoes what CardScannedAnim and the already-added branch of FadeIn set, so the next found
	/// event can start a scan.
	/// </summary>
	public void ResumeScanning()
	{
		ScannedPanel.SetTarget(-1500);
		AlreadyAddedButton.SetTarget(-1500);
		CardCorners.SetTarget(0);
		_pauseScanning = false;
		ModelCam.enabled = true;
		ARCanvas.renderMode = RenderMode.ScreenSpaceCamera;
		_translateCardToCamera = false;
		CardImage.enabled = false;
		FillCard.gameObject.SetActive(true);
	}

	protected override void Leave(bool displayLoading = false)
	{
		TextLoading.SetActive(displayLoading);
		print("Go Home AR SCAN test");
		LoadingPannel.SendCallBack = true;
		LoadingPannel.LerpSpeed = lerpOut;
		LoadingPannel.EasyOut = easyOut;
		LoadingPannel.SetTarget(new Vector2(0,0), new Vector2(0, 2800), TargetPosition.TargetReachedAction.Nothing);
		HomeButton.SetTarget(new Vector2(-1000,0), TargetPosition.TargetReachedAction.Nothing);
		HelpButton.SetTarget(new Vector2(1000,0), TargetPosition.TargetReachedAction.Nothing);
		_waitingForLoadingPannel = true;

		CardTrackable.OnFound -= TrackingStarted;

		StartCoroutine(WaitAndLeave());
	}

	void TrackingStarted(string name)
	{
		print("--Found : " + name);
		// Runs even while paused, keeping the model camera's field of view matched to the AR
		// camera.
		ModelCam.fieldOfView = ARCam.fieldOfView;

		if (!_pauseScanning)
		{
			StartCoroutine (FadeIn (name));
		}
	}

	void TrackingLost()
	{
		print("--Lost");
	}

	IEnumerator CardAnim()
	{
		print("fade in ");
		yield return new WaitForSeconds(2);
	}

	IEnumerator FadeIn(string name)
	{
		bool result = ApplicationData.Instance.SetCardUnlocked(name);
		// Set before the first yield, so found events arriving during this coroutine do nothing.
		_pauseScanning = true;
		FirebaseEvents.Instance.IDScannedCard(name);
		print("fade in  : " + result);
		Scan.GetComponent<Image>().CrossFadeAlpha(1, 0.5f, true);
		if(result)
			HoloMat.SetColor("_MainColor", Color.green);
		else
			HoloMat.SetColor("_MainColor", Color.red);
		HoloMat.SetFloat("_Alpha", 0.5f);
		HoloMat.SetFloat("_Emissive", 0);
		float _alpha = 0;
		FillCard.fillAmount = _alpha;
		// Alpha rises 0.5 per second, so the sweep takes about two seconds. At alpha 0.5, Scan
		// sits at y = 0.5 × 1920 × 1.015 = 974.4.
		while(_alpha <= 0.99f)
		{
			_alpha += Time.deltaTime * 0.5f;
			FillCard.fillAmount = _alpha;
			Scan.anchoredPosition = new Vector2(0,_alpha * 1920 * 1.015f);
			yield return new WaitForEndOfFrame();
		}
		Scan.GetComponent<Image>().CrossFadeAlpha(0, 1, true);
		// The loop exits just above 0.99, so the fill is pinned to exactly 1.
		_alpha = 1;
		FillCard.fillAmount = _alpha;
		yield return new WaitForSeconds(1);

		//If card is found
		//If Card is not already scanned
		if (result)
		{
			// For name "12" this loads "Collectibles/Card12_Front".
			CardImage.sprite = Resources.Load<Sprite>("Collectibles/Card" + name + "_Front");
			FirebaseEvents.Instance.AddScanedCard(name);
			StartCoroutine(CardScannedAnim());
			
			_alpha = 0.5f;
			// Each frame keeps 90% of the alpha, so starting from 0.5 it takes 38 frames to fall
			// below 0.01. This runs alongside CardScannedAnim.
			while(_alpha >= 0.01f)
			{
				_alpha = Mathf.Lerp(_alpha, 0, 0.1f);
				HoloMat.SetFloat("_Alpha", _alpha);
				yield return new WaitForEndOfFrame();
			}
			HoloMat.SetFloat("_Alpha", 0);
		}
		else
		{
			// Scanning stays paused here until ResumeScanning is called.
			ModelCam.enabled = false;
			AlreadyAddedButton.SetTarget(0);
			CardCorners.SetTarget(-1500);
		}

		//On trace le log pour la carte scannée
		FirebaseEvents.Instance.ScanedARTotal();
	}

	public void FadeOutCard()
	{
		Card3D.GetComponent<Image>().CrossFadeAlpha(0, 0.15f, true);
	}
}
