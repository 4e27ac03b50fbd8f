/*
 * Orbit camera around target, driven by the mouse, by touches and by Check1 touch data. MyDrag,
 * MyZoom and MyScroll change x, y, distance and the target position. UpdateCam turns these into a
 * pose on Dummy, and LateUpdate eases the camera toward Dummy. Start records the values that
 * ResetPosition restores. LongClickDown, LongClickCor, LongClickUp and the drag methods share
 * isDragging, isPointerUp and longClickState. A long press shows a loader, then switches
 * CamManager and places FP at the last UI hit.
 */
using UnityEngine;
using System.Collections;

public class MouseOrbitCS : MonoBehaviour {
	
	public Transform target; 
	public float distance = 10.0f;
	public float distanceMinLimit = 50;
	public float distanceMaxLimit = 100;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public float yMinLimit = -20;
	public float yMaxLimit = 80;
	/// <summary>
	/// Captured in Start after the first UpdateCam, and restored by ResetPosition.
	/// </summary>
	private float basedistance;
	public float touchDelta = 0;
	public float x = 0.0f;
	public float y = 0.0f;
	private float basex;
	private float basey;
	private float xscroll;
	private float yscroll;

	public Transform Dummy;
		
	private Vector3 startTargetPos;
	private Check1 touchInfo;

	public bool IsUIBlocker = false;
	private Vector2 oldTouchPos = Vector2.zero;
	private Vector2 deltaTouchPos = Vector2.zero;
	private bool isTouching = false;

	public float timeBeforeStartLongClick = 1;
	public float timeBeforeConfirmLongClick = 1;
	public float minDragForCancelLongClick = 1;

	public GameObject LoaderParent;
	public GameObject Loader; 
	public GameObject CurrentLoader;
	public bool isDragging = false;
	public bool isPointerUp = true;
	public float LongClickTimer = 0;
	public LongClickState longClickState = 0; 
	public CamManager cammanager;
	public GameObject FP;

	public enum LongClickState {
		Sleep,
		Ready,
		Counting
	}

	void Update () {
		// While Check1 reports touches, deltaTouchPos is the frame change of its position divided
		// by 12000, zero on a touch's first frame. Otherwise it is zero, and Check1 is searched for
		// again every frame.
		if(touchInfo && touchInfo.m_Initialised && touchInfo.touchCount > 0)
		{
			deltaTouchPos = isTouching ? oldTouchPos - new Vector2( touchInfo.TouchData.m_x / 12000, touchInfo.TouchData.m_y / 12000 ) : Vector2.zero;
			oldTouchPos = new Vector2( touchInfo.TouchData.m_x / 12000, touchInfo.TouchData.m_y / 12000 );
			isTouching = true;
			print( deltaTouchPos );
		}
		else
		{
			deltaTouchPos = Vector2.zero;
			isTouching = false;
			 touchInfo = (Check1) FindObjectOfType(typeof(Check1));
		}
	}

	Vector3 baseDummyPos;
	Vector3 baseDummyRot;
	/// <summary>
	/// Restores the target position, angles, Dummy pose and distance captured in Start.
	/// </summary>
	public void ResetPosition () {
		target.position = startTargetPos;
		x = basex;
		y = basey;
		Dummy.localPosition = baseDummyPos;
		Dummy.localEulerAngles = baseDummyRot;
		distance = basedistance;
		UpdateCam();
	}

	void Start () 
	{
		oldTouchPos = Vector2.zero;
		startTargetPos = target.transform.position;
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		basex = x;
		basey = y;
		baseDummyPos = Dummy.localPosition;
		baseDummyRot = Dummy.localEulerAngles;

		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().freezeRotation = true;
		}  
		UpdateCam ();
		basedistance = distance;
	}

	void LateUpdate () 
	{

		// The remaining gap shrinks by a factor of 0.8 each frame, so about 11 percent is left
		// after 10 frames.
		transform.position = Vector3.Lerp( transform.position, Dummy.position, 0.2f );
		transform.rotation = Quaternion.Lerp( transform.rotation, Dummy.rotation, 0.2f );
	}

	public void MyDrag () {

		if(!gameObject.activeInHierarchy)return;
		// With IsUIBlocker set, drags over a UI collider tagged "UIBLOCKER" are ignored.
		if(IsUIBlocker && UICamera.hoveredObject != null && UICamera.hoveredObject.collider != null && UICamera.hoveredObject.tag == "UIBLOCKER")return;

		if (target)
		{	

			if(Input.touchCount == 1 )
			{
				// One touch rotates the camera, with a much smaller factor than the mouse (0.0005
				// against 0.02).
				x += TouchExtend.FixedTouchDelta( Input.GetTouch(0) ).x * xSpeed * 0.0005f ;
				y -= TouchExtend.FixedTouchDelta( Input.GetTouch(0) ).y * ySpeed * 0.0005f ;			
			}
			else if (Input.GetMouseButton(0) && Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
			{
				x += Input.GetAxis("Mouse X") * xSpeed * 0.02f ;
				y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f ;
				// When the mouse did not move this frame, Check1 deltas drive the rotation. The x
				// sign is flipped because deltaTouchPos is the old position minus the new one.
				if( Input.GetAxis ("Mouse Y") == 0 && Input.GetAxis ("Mouse X") == 0 ) {
					x -= deltaTouchPos.x * xSpeed * 0.02f;
					y -= deltaTouchPos.y * ySpeed * 0.02f;	
				}

			}	
			// déplacement
			else if (Input.GetMouseButton(1) && Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
			{
				// Panning scales with distance. For example, one axis unit at distance 100 with
				// xSpeed 250 gives 250 * 0.01 / 200 * 100 = 1.25 units.
				xscroll = Input.GetAxis("Mouse X") * xSpeed * 0.01f / 200 * distance;
				yscroll = Input.GetAxis("Mouse Y") * ySpeed * 0.01f / 200 * distance;	
				if( Input.GetAxis ("Mouse Y") == 0 && Input.GetAxis ("Mouse X") == 0 ) {
					xscroll = deltaTouchPos.x * xSpeed * 0.01f;
					yscroll = deltaTouchPos.y * ySpeed * 0.01f ;	
				}

				// The target takes only the camera's yaw, so the translation below moves across
				// the horizontal plane.
				target.rotation = transform.rotation;
				target.rotation = Quaternion.Euler(0,  target.rotation.eulerAngles.y, 0);
				target.Translate( new Vector3(-xscroll, 0, -yscroll) );


				// Keeps the target at local height 0 after the translation.
				target.localPosition = new Vector3(target.localPosition.x, 0, target.localPosition.z);
			}

			if(Input.touchCount == 2 ) {
				Vector2 currentDelta = Input.GetTouch(0).position - Input.GetTouch(1).position;
				// Each touch's previous position is rebuilt by subtracting its delta. touchDelta
				// is positive when the fingers spread apart.
				Vector2 previousDelta = Input.GetTouch(0).position - TouchExtend.FixedTouchDelta( Input.GetTouch(0) ) - ( Input.GetTouch(1).position - TouchExtend.FixedTouchDelta( Input.GetTouch(1) ) ) ;
				touchDelta = currentDelta.magnitude - previousDelta.magnitude;
				MyZoom();
				MyScroll();
			}
			else
			{
				UpdateCam();
			}

			


		}
	}

	public void MyZoom () {

		if(!gameObject.activeInHierarchy)return;
		// Each wheel step counts 0.75. With two touches, touchDelta / 12 is used instead. For
		// example, touchDelta 24 gives 2, which Android ignores as below 2.5, while other
		// platforms pull distance in by 2.
		float wheel = Input.mouseScrollDelta.y * 0.75f;
		if(Input.touchCount == 2 ) {
			wheel = touchDelta/12;
			print(wheel);
			if(Mathf.Abs(wheel) < 2.5f && Application.platform == RuntimePlatform.Android) return;
		}
		distance -= wheel;
		
		// The default distance of 10 lies below distanceMinLimit of 50, so the first zoom clamps
		// it up to 50.
		distance = Mathf.Clamp(distance, distanceMinLimit, distanceMaxLimit);
		
		UpdateCam();
	}

	public void MyScroll () {

		if(!gameObject.activeInHierarchy)return;
		// Called from MyDrag only when two touches are present. It pans like the right mouse
		// button, with the first touch's delta and a smaller factor.
		xscroll = TouchExtend.FixedTouchDelta( Input.GetTouch(0) ).x * xSpeed * 0.00025f / 200 * distance;
		yscroll = TouchExtend.FixedTouchDelta( Input.GetTouch(0) ).y * ySpeed * 0.00025f / 200 * distance;	
		target.rotation = transform.rotation;
		target.rotation = Quaternion.Euler(0,  target.rotation.eulerAngles.y, 0);
		target.Translate( new Vector3(-xscroll, 0, -yscroll) );
		target.localPosition = new Vector3(target.localPosition.x, 0, target.localPosition.z);
		UpdateCam();

	}

	void UpdateCam () {
		y = ClampAngle(y, yMinLimit, yMaxLimit);
		
		// perspective
	

		if(y == 90)
		{
			camera.orthographicSize = distance/2;
			camera.isOrthoGraphic = true;
			x = 0;

		} else {
			camera.isOrthoGraphic = false;
		}
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		// Places Dummy distance units behind the target along the rotated view. For example, x 0,
		// y 0 and distance 50 put it 50 units toward minus z from the target.
		Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
		Dummy.rotation = rotation;
		Dummy.position = position;
	}
	
	/// <summary>
	/// Wraps the angle by one turn at most, then clamps it. For example, 370 becomes 10, and -400
	/// becomes -40, which is clamped to -20 with the defaults.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
		if (angle < -360) 
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}

	public void ConfirmLongClick () {

		cammanager.SetPietonCam(false);
		// Places FP one unit above the point of the last UI raycast hit.
		FP.transform.position = UICamera.lastHit.point + new Vector3(0, 1, 0);
	}


	public void LongClickDown () {

		// Long presses count only in Orbital camera mode.
		if(cammanager.cameraMode != CamManager.CameraMode.Orbital)return;

		if(CurrentLoader) {
			Destroy ( CurrentLoader );
			CurrentLoader = null;
		}

		
		isPointerUp = false;
		LongClickTimer = 0;
		longClickState = LongClickState.Ready; 

		// Stopped and started by name, so a new press restarts the timer instead of running a
		// second loop.
		StopCoroutine("LongClickCor");
		StartCoroutine("LongClickCor");

	}

	IEnumerator LongClickCor () {

		// The loop runs until a drag starts or the pointer is released. After
		// timeBeforeStartLongClick seconds it spawns the loader once. After both delays (2 seconds
		// by default) it confirms and sets isPointerUp, which ends the loop.
		while(!isDragging && !isPointerUp) {
			LongClickTimer += Time.deltaTime;
			if(LongClickTimer > timeBeforeStartLongClick && longClickState != LongClickState.Counting) {
				longClickState = LongClickState.Counting;
				CurrentLoader = Instantiate(Loader) as GameObject;
				CurrentLoader.transform.parent = LoaderParent.transform ;
			}
			
			if(LongClickTimer > timeBeforeConfirmLongClick + timeBeforeStartLongClick && longClickState == LongClickState.Counting) {
				ConfirmLongClick();
				isPointerUp = true;
			}
			yield return null;
		}

		yield return null;

	}

	public void LongClickUp () {

		if(CurrentLoader) {
			Destroy( CurrentLoader );
			CurrentLoader = null;
		}
		longClickState = LongClickState.Sleep;
		// The running coroutine sees this flag on its next frame and exits.
		isPointerUp = true;
	}

	public void LongClickDragBegin () {
		
		if(CurrentLoader) {
			Destroy( CurrentLoader );
			CurrentLoader = null;
		}
		longClickState = LongClickState.Sleep; 
		// The flag stays true until LongClickDragEnd. While it is set, a started long-click loop
		// exits at once.
		isDragging = true;

	}
	
	public void LongClickDragEnd () {
		
		isDragging = false;
	}

}
