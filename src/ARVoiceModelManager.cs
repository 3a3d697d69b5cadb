/*
 * Animates a tracked model in response to voice commands and keeps its position anchors in step
 * with the animation. VoiceCommand turns a command into an animator trigger through SetDirection,
 * which also updates the grid position Pos and the last direction; LateUpdate then reads that
 * direction to shift the R2D2 decoy so walking animations move the model, or, for the humanoid
 * types, follows the hips. Update plays a random clip from clips every 10 to 15 seconds.
 */
using System;
using UnityEngine;

public class ARVoiceModelManager : MonoBehaviour
{
	public enum ModelType { TwoOneB, BattleDroid, BB8, C3P0, Droideka, R2D2, Stormtrooper}
	public ModelType model;

	public Animator Controller;
	public Transform PointToFollow;
	public Transform PointLerp;
	public Transform Model;
	public Transform ModelRotation;
	public Transform PointPosition;
	public Transform RotationPoint;
	public Transform FreezeR2;
	public Transform BodyRotationR2;
	public Transform DecoyRotation;
	public Transform DecoyRotationCorrected;
	public Transform DecoyPosition;
	public Transform HipsBD;
	public ParticleSystem Blaster01;
	public ParticleSystem Blaster02;
	/// <summary>
	/// Grid cell relative to the start; SetDirection keeps x and y each within -1 to 1, and
	/// ARManager resets it to zero when the target is found.
	/// </summary>
	public Vector2Int Pos = new Vector2Int (0, 0);

	private Vector3 _oldPosition;
	private Vector3 _oldRotation;
	private string _direction;

	public AudioClip[] clips;
	private float _delayBeforeNextSound = 10f;

	private void Update()
	{
		// The first sound plays after 10 seconds; each later wait is drawn from 10 to 15 seconds.
		_delayBeforeNextSound -= Time.deltaTime;
		if (_delayBeforeNextSound <= 0f) {
			if (clips.Length > 0) {
				// The integer Random.Range excludes its upper bound, so the index stays within
				// clips.
				GetComponent<AudioSource> ().clip = clips [UnityEngine.Random.Range (0, clips.Length)];
				GetComponent<AudioSource> ().Play ();
			}
			_delayBeforeNextSound = UnityEngine.Random.Range (10f, 15f);
		}
	}

	public void FreezePosition()
	{
		// Folds the point's offset into the object: with the object at (1, 0, 0) and the point at
		// (0.2, 0, 0.1), the object moves to (0.8, 0, -0.1) and the point to zero.
		transform.localPosition -= PointPosition.localPosition;
		PointPosition.localPosition = Vector3.zero;
	}

	private void LateUpdate()
	{
		if(model == ModelType.BattleDroid || model == ModelType.C3P0 || model == ModelType.TwoOneB)
		{
			// Follows the hips on the ground plane only, dropping their height.
			PointPosition.localPosition = new Vector3 (HipsBD.localPosition.x, 0f, HipsBD.localPosition.z);
		}

		else if(model == ModelType.R2D2)
		{
			// With t = 1 the lerp returns its target outright, so no smoothing happens here.
			PointLerp.localPosition = Vector3.Lerp (PointLerp.localPosition, PointToFollow.position, 1f);
			Vector3 offSet = PointLerp.localPosition - _oldPosition;


			DecoyRotation.rotation = FreezeR2.rotation;
			DecoyRotation.localEulerAngles = new Vector3 (BodyRotationR2.localEulerAngles.x, DecoyRotation.localEulerAngles.y, DecoyRotation.localEulerAngles.z);

			// Compared with last frame's angles to tell whether the decoy's yaw changed this
			// frame.
			Vector3 rotationOffset = _oldRotation - DecoyRotation.localEulerAngles;

			// A jump above 0.3 units in one frame, including the first frame when _oldPosition is
			// still zero, moves nothing.
			if(offSet.magnitude > 0.3f)
			{
				print ("reset offset");
			}
			else
			{
				if(Mathf.Abs(rotationOffset.y) <= 0.01f){
					if (_direction == "right") {
						// Only motion with the current direction's sign counts: for "right",
						// offSet.x of 0.05 translates by -0.05 along local y, while -0.05 gives
						// Max(0, -0.05) = 0 and no move. Sideways moves also need the yaw change
						// to be within 0.01 degrees.
						DecoyPosition.Translate (new Vector3 (0f, -Mathf.Max (0f, offSet.x), 0f)); 
					} else if (_direction == "left") {
						DecoyPosition.Translate (new Vector3 (0f, -Mathf.Min (0f, offSet.x), 0f));
					}
				}
				else
				{
				}

				// Front uses only negative z offsets and back only positive ones, each negated
				// before translating.
				if (_direction == "front") {
					DecoyPosition.Translate (new Vector3 (0f, 0f, -Mathf.Min(0f, offSet.z)));
				} else if (_direction == "back") {
					DecoyPosition.Translate (new Vector3 (0f, 0f, -Mathf.Max(0f, offSet.z)));
				}
			}

			FreezeR2.localPosition = DecoyPosition.localPosition;
			FreezeR2.rotation = Quaternion.identity;

			ModelRotation.localPosition = new Vector3 (0f, 0.17f, 0.36f);
			ModelRotation.rotation = DecoyRotationCorrected.rotation;

			// Stored last so the next frame's offsets cover exactly one frame.
			_oldPosition = PointLerp.localPosition;
			_oldRotation = DecoyRotation.localEulerAngles;
		}
	}

	public void Action()
	{
		print ("blah blah0");
		if(model == ModelType.BattleDroid)
		{
			Blaster01.Play ();
		}
	}

	public void TriggerSound()
	{
		GetComponent<AudioSource> ().Play ();
	}

	public void VoiceCommand(VoiceRecognizer.VoiceCommand command)
	{
		print (command.ToString ());
		int dir = -1;
		// Commands arriving while the base layer is in transition are ignored; clearing every
		// trigger first keeps an unused one from firing later.
		if (!Controller.IsInTransition (0)) {
			Controller.ResetTrigger ("left");
			Controller.ResetTrigger ("right");
			Controller.ResetTrigger ("front");
			Controller.ResetTrigger ("back");

			Controller.ResetTrigger ("action");
			switch (command) {

			case VoiceRecognizer.VoiceCommand.left :

			case VoiceRecognizer.VoiceCommand.right :

			case VoiceRecognizer.VoiceCommand.front :

			case VoiceRecognizer.VoiceCommand.back :
				// SetDirection's cases 0 to 3 are left, right, front and back, so these enum
				// values must cast to 0 to 3 in that order.
				dir = (int)command;
				break;

			case VoiceRecognizer.VoiceCommand.hello :
				// 4 falls into SetDirection's default, which clears the direction.
				dir = 4;
				if (GetComponent<AudioSource> () != null) {
					GetComponent<AudioSource> ().Play ();
				}
				break;

			case VoiceRecognizer.VoiceCommand.attack :
				if (model == ModelType.BattleDroid) {
					GetComponent<AudioSource> ().Play ();
					Controller.SetTrigger ("action");
					Blaster01.Play ();
				}
				break;
			}

			if (dir > -1)
				SetDirection (dir);
		}
	}

	public void SetDirection(int i)
	{
		print (i.ToString());

		switch(i)
		{
			//Left
		case 0 :
			// At the edge of the range the move is skipped and _direction keeps its previous
			// value; with Pos.x at -1, "left" does nothing.
			if (Pos.x > -1) {
				_direction = "left";
				Pos.x--;
				Controller.SetTrigger (_direction);
			}
			break;
            //Right
		case 1 :
			if (Pos.x < 1) {
				_direction = "right";
				Pos.x++;
				Controller.SetTrigger (_direction);
			}
			break;
            //Front
		case 2 :
			if (Pos.y < 1) {
				_direction = "front";
				Pos.y++;
				Controller.SetTrigger (_direction);
			}
			break;
            //Back
		case 3 :
			if (Pos.y > -1) {

				_direction = "back";
				Pos.y--;
				Controller.SetTrigger (_direction);
			}
			break;
		default:
			_direction = string.Empty;
			break;
		}
	}
}
