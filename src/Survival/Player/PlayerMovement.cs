/*
 * Drives first-person movement for the owned player and smooths remote copies toward poses
 * received over the network. The owner turns body and camera from the mouse and jumps in Update,
 * and moves along the Horizontal and Vertical axes in FixedUpdate. OnPhotonSerializeView sends
 * position and rotation; on other clients it stores them as targets that SmoothNetworkMovement
 * lerps toward each frame. FPSDisplay, in the same file, draws a smoothed frame time and a
 * configuration value.
 */
using Photon;
using UnityEngine;

namespace Survival.Player
{
	public class PlayerMovement : Photon.MonoBehaviour
	{
		private Rigidbody PlayerRigidbody;

		public Camera MainCamera;

		#region Photon

		Vector3 SelfPosition;

		Quaternion SelfRotation;

		#endregion

		private readonly float JumpForce = 3.0f;

		private readonly float CameraRotationLimit = 65.0f;
		private readonly float R_MaxSpeed = 2;
		private readonly float R_MaxSpeedMultiplier = 1.5f;


		private float yaw = 0.0f;
		private float pitch = 0.0f;

		public float MouseSensitivity = 1f;

		private readonly float SmoothSpeed = 8.0f;

		/// <summary>
		/// Base speed is 2, multiplied by 1.5 to give 3 while Sprint is held.
		/// </summary>
		private float MaxSpeed {get{return R_MaxSpeed * (!Input.GetButton("Sprint") ? 1 : R_MaxSpeedMultiplier); }}
		
		private void Start()
		{
			// Remote copies never cache the Rigidbody or activate this camera; only the owner path
			// uses them.
			if (!photonView.isMine) return;
			PlayerRigidbody = GetComponent<Rigidbody>();
			MainCamera.gameObject.SetActive(true);
		}

		private void Update()
		{
			if (!photonView.isMine)
			{
				SmoothNetworkMovement();
			}
			else
				PlayerCameraRotation();
		}

		private void FixedUpdate()
		{
			if (!photonView.isMine) return;
			GlobalMovement();
		}


		private void GlobalMovement()
		{
			//Character Movement
			if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
			{
				if (!GetComponent<PlayerState>().IsLocked)
				{
					// Translate moves in local space, so forward follows the yaw, and inside
					// FixedUpdate Time.deltaTime returns the fixed step.
					transform.Translate(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * Time.deltaTime * MaxSpeed);
				}
			}
		}

		void SmoothNetworkMovement()
		{
			// Each frame closes a fraction of the gap, about 0.13 at 60 fps (8 × 1/60), so remote
			// players ease toward the target rather than snap to it.
			transform.position = Vector3.Lerp(transform.position, SelfPosition, Time.deltaTime * SmoothSpeed);
			transform.rotation = Quaternion.Lerp(transform.rotation, SelfRotation, Time.deltaTime * SmoothSpeed);
		}

		void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
		{
			if (stream.isWriting)
			{
				// The write order must match the read order below: position, then rotation.
				stream.SendNext(transform.position);
				stream.SendNext(transform.rotation);
			}
			else
			{
				SelfPosition = (Vector3)stream.ReceiveNext();
				SelfRotation = (Quaternion)stream.ReceiveNext();
			}
		}

		public bool IsGrounded()
		{
			RaycastHit hit;
			// Counts as grounded when anything lies within 0.45 units below the centre of the
			// first child collider's bounds.
			if (Physics.Raycast(GetComponentInChildren<Collider>().bounds.center, -Vector3.up, out hit, 0.45f))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		private void PlayerCameraRotation()
		{
			if (GetComponent<PlayerState>().IsLocked) return;
			yaw += MouseSensitivity * Input.GetAxis("Mouse X");
			pitch -= MouseSensitivity * Input.GetAxis("Mouse Y");
			// Pitch stays between -65 and 65 degrees; yaw is unbounded and turns the body, while
			// the camera takes both.
			pitch = Mathf.Clamp(pitch, -(CameraRotationLimit), CameraRotationLimit);

			transform.eulerAngles = new Vector3(0.0f, yaw, 0.0f);

			MainCamera.transform.eulerAngles = new Vector3(pitch, yaw, 0.0f);

			//Jumping
			if (Input.GetButtonDown("Jump") && IsGrounded())
			{
				PlayerRigidbody.AddForce(Vector3.up * JumpForce, ForceMode.Impulse);
			}
		}

	}

}

public class FPSDisplay : UnityEngine.MonoBehaviour
{
	float deltaTime = 0.0f;

	void Update()
	{
		// Exponential moving average that moves 10% toward the latest frame time each frame, e.g.
		// from 0.010 to 0.011 when a 0.020 s frame arrives.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();

		// Label height and font size are 2% of screen height in integer math, e.g. 21 pixels at a
		// height of 1080.
		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);

		Rect MaxFPSRect = new Rect(0, 20, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
		string MaxFPSText = string.Format("FPS Locked: " + GetComponent<Survival.Player.PlayerConfiguration>().Configuration[2].value);
		GUI.Label(MaxFPSRect, MaxFPSText, style);

	}
}
