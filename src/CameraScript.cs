/*
 * Moves the scene camera. A two-finger pinch zooms, either by orthographic size or by z position,
 * and a one-button drag pans and turns it within fixed bounds. Input is ignored unless
 * GameManager.IsMovable is set and the game is neither paused nor playing music. Drags are also
 * ignored while the egg or bird is pressed. LastPos, TalkPos and ReView let AudioScript save the
 * view, jump to a fixed talking pose and restore it; ResetView returns to a default view.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{

	Vector3 lastPosition;

	public float mouseSensitivity = 1.0F;
	public float perspectiveZoomSpeed = 0.05f;
	public float orthoZoomSpeed = 0.5f;

	private Camera Cam;
	public Transform target;
	private Vector3 LastVector;
	Quaternion LastQuart;
	float LastView;

	void Start()
	{
		Cam = GetComponent<Camera>();
		// GameManager.STPlayers must hold an entry at the index GameLevel.
		target = GameManager.STPlayers[GameManager.GameLevel].transform;
	}
	void Update()
	{
		if (GameManager.IsMovable && !GameManager.IsPaused && !GameManager.IsPlayingMusic)
		{
			if (Input.touchCount == 2)
			{
				Touch touchZero = Input.GetTouch(0);
				Touch touchOne = Input.GetTouch(1);

				Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
				Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

				float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

				// Positive when the fingers close: a distance of 200 falling to 150 gives (200 -
				// 150) * 0.1 = 5.
				float deltaMagnitudeDiff = (prevTouchDeltaMag - touchDeltaMag) * 0.1f;

				if (Cam.orthographic)
				{
					Cam.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
					Cam.orthographicSize = Mathf.Max(Cam.orthographicSize, 0.1f);
				}
				else
				{
					// With a difference of 5 and speed 0.05, z drops by 0.25. Once z leaves
					// -15..15, that frame only snaps it back to the limit.
					if (Cam.transform.position.z <= 15 && Cam.transform.position.z >= -15)
					{
						Cam.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - deltaMagnitudeDiff * perspectiveZoomSpeed);

					}
					else
					{
						if (Cam.transform.position.z > 15)
						{
							Cam.transform.position = new Vector3(transform.position.x, transform.position.y, 15);
						}
						if (Cam.transform.position.z < -15)
						{
							Cam.transform.position = new Vector3(transform.position.x, transform.position.y, -15);
						}
					}
				}
			}
			else
			{
				if (!EggScript.IsEggTouch && !BirdScript.IsBirdTouch)
				{

					if (Input.GetMouseButtonDown(0))
					{
						lastPosition = Input.mousePosition;
					}

					if (Input.GetMouseButton(0))
					{
						// The drag only moves the camera inside y 2..13 and x -15..15; outside,
						// the next drag frame snaps it back to the edge at z = -8.
						if (transform.position.y >= 2 && transform.position.y <= 13 && transform.position.x >= -15 && transform.position.x <= 15)
						{
							Vector3 delta = Input.mousePosition - lastPosition;
							transform.Translate(delta.x * mouseSensitivity, delta.y * mouseSensitivity, 0);
							// The delta is measured since the last frame. A 10-pixel drag right at
							// sensitivity 1 moves 10 local units right and yaws 10 degrees left.
							transform.Rotate(new Vector3(delta.y * mouseSensitivity, -1 * delta.x * mouseSensitivity, 0));
							lastPosition = Input.mousePosition;
						}
						else
						{
							if (transform.position.y < 2)
							{
								transform.position = new Vector3(transform.position.x, 2, -8);
							}
							if (transform.position.y > 13)
							{
								transform.position = new Vector3(transform.position.x, 13, -8);
							}
							if (transform.position.x < -15)
							{
								transform.position = new Vector3(-15, transform.position.y, -8);
							}
							if (transform.position.x > 15)
							{
								transform.position = new Vector3(15, transform.position.y, -8);
							}
							// Resetting lastPosition here stops the drag gathered during the
							// snap-back from being applied on the next frame.
							lastPosition = Input.mousePosition;
						}
					}
				}
			}


		}
	}
	public void ResetView()
	{
		transform.rotation = Quaternion.identity;
		transform.position = new Vector3(0, 5, -8);
		Cam.fieldOfView = 90;
	}
	public void TalkPos()
	{
		transform.rotation = new Quaternion(-0.2f, 0, 0, 1);
		transform.position = new Vector3(0, 6.43f, -4.75f);
		Cam.fieldOfView = 90;
	}
	public void LastPos()
	{
		// Only one snapshot is kept; each LastPos call overwrites it, so ReView returns to the
		// latest save.
		LastVector = transform.position;
		LastQuart = transform.rotation;
		LastView = Cam.fieldOfView;
	}
	public void ReView()
	{
		transform.rotation = LastQuart;
		transform.position = LastVector;
		Cam.fieldOfView = LastView;
	}
}
