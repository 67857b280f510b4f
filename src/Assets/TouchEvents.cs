/*
 * Turns raw touch input into camera control and tap events. Each frame, Update first checks the
 * back key. With one finger it pans the camera once a drag passes minMoveDistance, hit-tests the
 * point where a touch ends, and raises the static OnTouch event; with two fingers it pinch-zooms
 * the orthographic size. Both paths push the camera back inside the CameraOffset bounds. The int
 * field touches records a pinch, so a following one-finger drag restarts its anchor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TouchEvents : MonoBehaviour {
	public 	GraphicRaycaster 	GR;

	/// <summary>
	/// Subscribers receive the touch, the collider under its end point, whether it dragged, and
	/// whether it may act as a tap.
	/// </summary>
	public delegate void TouchDetection (Touch touch, Collider2D hit, bool touchMoved, bool canTouch);
	public static event TouchDetection OnTouch;

	/// <summary>
	/// The threshold is in integer pixels: a 1080-pixel-wide screen gives 21.
	/// </summary>
	float 	minMoveDistance 	= Screen.width/50;
	public float 	orthoZoomSpeed 		= 1.0f;

	float 	cameraMinSize 		= 231.26f;
	float 	cameraMaxSize 		= 640.16f;

	public float CameraOffsetLEFT;
	public float CameraOffsetRIGHT;
	public float CameraOffsetUP;
	public float CameraOffsetDOWN;

	Vector3 cameraStartPoint;
    Vector3 cameraEndPoint;
    float	cameraDistance;
	bool 	cameraMoving;
	bool 	touchMoved;
    bool	canTouch;
    Vector2 lastWorldPosition;
    Vector2 lastCameraPosition;
    Vector2 lastTouchPosition;

	Vector3 	worldPoint;
	Vector2 	touchPosition;
	Collider2D	hit;

	float lastBackButton;

	/// <summary>
	/// A first Escape press records the time and shows a message; a second press within 2 seconds
	/// quits.
	/// </summary>
	void CheckBackExit(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (Time.time - lastBackButton < 2)
				Application.Quit ();
			else {
				lastBackButton = Time.time;
                StartCoroutine(Reactor.GUI.Instance.ShowMessage (StatsManager.languageManager.GetTextValue("STRING_OTHERS_EXIT").ToUpper ()));
			}
		}
	}

	Vector3 touchOnePrev, touchOne, touchTwoPrev, touchTwo;
	bool 	zooming = false;
	int 	touches = 0;

	void Update(){
		CheckBackExit ();

		// This local array shadows the int field, which is therefore written as this.touches.
		Touch[] touches;

		if (Input.touchCount == 1){
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
				cameraMoving = false;
				this.touches = 1;
			}
			if (touch.phase == TouchPhase.Began) {
				touchMoved = false;
				cameraStartPoint = touch.position;
				lastCameraPosition = cameraStartPoint;
				// A tap is disallowed when the EventSystem has a selected object without a
				// Building component.
				if (EventSystem.current != null
					&& EventSystem.current.currentSelectedGameObject != null
					&& EventSystem.current.currentSelectedGameObject.GetComponent<Building> () == null) {
					canTouch = false;
				} else {
					canTouch = true;
				}
			} else if (touch.phase == TouchPhase.Moved) {
				// After a pinch, the pan anchor is reset to this finger so the camera does not
				// jump.
				if (this.touches > 1) {
					this.touches = 1;
					cameraStartPoint = touch.position;
					lastCameraPosition = cameraStartPoint;
				}
				if (!cameraMoving && Vector2.Distance (cameraStartPoint, touch.position) > minMoveDistance)
					cameraMoving = touchMoved = true;
				if (cameraMoving && this.touches == 1) {
					if (!Reactor.GUI.Instance.buildPanelOpen 
						&& !Reactor.GUI.Instance.upgradePanelOpen 
						&& !Reactor.GUI.Instance.researchPanelOpen
						&& !Reactor.GUI.Instance.helpPanelOpen
						&& !Reactor.GUI.Instance.morePanelOpen
						&& !Reactor.GUI.Instance.statsPanelOpen
						&& !BuildingSystem.Instance.blockCamera) {
						Vector2 newPosition = touch.position;
						// Twice the orthographic size over the pixel height gives world units per
						// pixel: size 400 on 800 pixels gives 1, so a 10-pixel drag moves this
						// transform 10 units opposite the finger.
						transform.position += transform.TransformDirection ((lastCameraPosition - newPosition) * Camera.main.orthographicSize / Camera.main.pixelHeight * 2f);
						lastCameraPosition = newPosition;
					}
				}
			} else if (touch.phase == TouchPhase.Ended) {
				worldPoint = Camera.main.ScreenToWorldPoint (touch.position);
				touchPosition = new Vector2 (worldPoint.x, worldPoint.y);
				Collider2D[] hitArray = Physics2D.OverlapPointAll (touchPosition);
				// Only the first overlapping collider is reported, but a Cloud anywhere in the
				// stack cancels the tap.
				hit = hitArray.Length > 0 ? hitArray [0] : null;
				foreach (Collider2D hitTag in hitArray) {
					if (hitTag.CompareTag ("Cloud")) {
						this.canTouch = false;
					}
				}
			}

			// A camera at or past a bound is put 1 unit back inside it.
			if (Camera.main.transform.position.x >= CameraOffsetRIGHT) {
				Camera.main.transform.position = new Vector3 (CameraOffsetRIGHT - 1f, Camera.main.transform.position.y, Camera.main.transform.position.z);
			}
			if (Camera.main.transform.position.x <= CameraOffsetLEFT) {
				Camera.main.transform.position = new Vector3 (CameraOffsetLEFT + 1, Camera.main.transform.position.y, Camera.main.transform.position.z);
			}
			if (Camera.main.transform.position.y >= CameraOffsetUP) {
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, CameraOffsetUP - 1f, Camera.main.transform.position.z);
			}
			if (Camera.main.transform.position.y <= CameraOffsetDOWN) {
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, CameraOffsetDOWN + 1, Camera.main.transform.position.z);
			}

			// Raised on every single-touch frame; the plant scripts' handlers filter on the Ended
			// phase, and hit keeps its last value between touch ends.
			OnTouch (touch, hit, touchMoved, canTouch);
		}

		if (Input.touchCount == 2) {
			touches = Input.touches;
			if (!zooming) {
				// Positions are normalised by screen size, so distances are fractions of the
				// screen rather than pixels.
				this.touchOnePrev = this.touchOne = new Vector2 (touches [0].position.x / Screen.width, touches [0].position.y / Screen.height);
				this.touchTwoPrev = this.touchTwo = new Vector2 (touches [1].position.x / Screen.width, touches [1].position.y / Screen.height);
				zooming = true;
			} else {
				this.touches = 2;
				this.touchOne = new Vector2 (touches [0].position.x / Screen.width, touches [0].position.y / Screen.height);
				this.touchTwo = new Vector2 (touches [1].position.x / Screen.width, touches [1].position.y / Screen.height);
				Vector3 previousDifference = touchOnePrev - touchTwoPrev;
				float prevDistance = previousDifference.magnitude;
				float currentDistance = (touchOne - touchTwo).magnitude;
				// Fingers closing makes delta positive and enlarges the view: a previous distance
				// of 0.5, a current one of 0.4 and speed 1 add 0.1 to the size.
				float delta = prevDistance - currentDistance;
				Camera.main.orthographicSize += delta * orthoZoomSpeed;
				Camera.main.orthographicSize = (Mathf.Clamp (Camera.main.orthographicSize, cameraMinSize, cameraMaxSize) - 0.001f);
				this.touchOnePrev = touchOne;
				this.touchTwoPrev = touchTwo;
			}

			Camera.main.orthographicSize = Mathf.Clamp (Camera.main.orthographicSize, cameraMinSize, cameraMaxSize);

			if (Camera.main.transform.position.x >= CameraOffsetRIGHT) {
				Camera.main.transform.position = new Vector3 (CameraOffsetRIGHT - 1f, Camera.main.transform.position.y, Camera.main.transform.position.z);
			}
			if (Camera.main.transform.position.x <= CameraOffsetLEFT) {
				Camera.main.transform.position = new Vector3 (CameraOffsetLEFT + 1, Camera.main.transform.position.y, Camera.main.transform.position.z);
			}
			if (Camera.main.transform.position.y >= CameraOffsetUP) {
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, CameraOffsetUP - 1f, Camera.main.transform.position.z);
			}
			if (Camera.main.transform.position.y <= CameraOffsetDOWN) {
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, CameraOffsetDOWN + 1, Camera.main.transform.position.z);
			}
		}
		else {
			// Leaving two-finger mode means the next pinch reseeds its previous positions instead
			// of jumping.
			zooming = false;
		}
	}
}
