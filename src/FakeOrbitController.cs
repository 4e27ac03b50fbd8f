/*
 * Plays a turntable of pre-rendered frames: it loads a numbered texture sequence from Resources
 * and shows the frame matching the yaw of a rotating transform on a RawImage "screen" and its
 * blurred copy. MyOnDrag is the input entry point. A mouse or single-touch drag feeds
 * rotationForce, a drag with panEnabled moves the pan target, and a two-finger move computes a
 * pinch delta and calls MyOnZoom. dummyScreenTransform is the shared target position that zoom,
 * pan and FocusObjectNamedAtZoom write to. LateUpdate eases the screens toward that target, spins
 * dummyTransform by rotationForce, lets the spin decay and picks the texture from the smoothed
 * yaw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class FakeOrbitController : MonoBehaviour
{
	/// <summary>
	/// Filled by Start, so any list assigned in the inspector is replaced. Its count sets how many
	/// degrees each frame covers, for example 36 textures give 10 degrees each.
	/// </summary>
	public List<Texture> images;
	public string image_prefix;
	public bool simulateFakeRotation = true;
	public bool invertRotation;
	public bool nameCorrection = true;
	public GameObject screen;
	public GameObject blurScreen;
	public Camera cam;
	public float sensibility = 3f;
	public Transform NGUIcamParent;
	public Transform dummyTransform;
	public Transform dummyScreenTransform;
	/// <summary>
	/// Indexes below this value get the zero-padded name and later ones do not. With prefix "img",
	/// offset 0 and value 10 the names are "img00" to "img09", then "img10".
	/// </summary>
	public int nbNameTCorrect = 10;
	public Transform tagTransform;

	/// <summary>
	/// Index of the texture currently shown. LateUpdate only swaps textures when the computed index
	/// differs from it.
	/// </summary>
	public int currentMaterialIndex;
	public int textureIndexOffset;

	public bool disableContentOnZoom = true;
	public bool scaleZoom = true;
	/// <summary>
	/// Rescaled once in Start by the screen's aspect ratio. Afterwards it is the upper clamp for
	/// zoomRatio.
	/// </summary>
	public float maxzoom = 2f;

	public bool panEnabled = false;

	/// <summary>
	/// Set while FocusObjectNamedAtZoomCor runs. MyOnZoom and MyOnDrag ignore input while it is
	/// true.
	/// </summary>
	private bool blockcontrol;
	/// <summary>
	/// Lets a newer focus call tell a still-running focus coroutine that it no longer owns
	/// blockcontrol and lerpspeed.
	/// </summary>
	private bool bcontinue = false;

	private float image_width;
	private float image_height;
	private Vector2 touchCenter;
	private float ratio;
	private float touchDelta;
	/// <summary>
	/// Fraction of the remaining distance covered per frame by the screen easing in LateUpdate. It
	/// is 0.3 normally and 0.1 during a focus.
	/// </summary>
	private float lerpspeed = 0.3f;
	/// <summary>
	/// Degrees per frame, before multiplying by sensibility, that dummyTransform turns about the
	/// vertical axis. Drag input clamps it to ±3 and LateUpdate decays it.
	/// </summary>
	private float rotationForce;
	private float timeSinceLastInput;

	/// <summary>
	/// 1 means not zoomed. MyOnZoom clamps it to [1, maxzoom].
	/// </summary>
	private float zoomRatio = 1f;

	/// <summary>
	/// Reused buffer for GetWorldCorners, in Unity's order: bottom-left, top-left, top-right,
	/// bottom-right.
	/// </summary>
	private Vector3[] corners;

	// Use this for initialization
	void Start () 
	{
		// On 1080x1920 portrait with maxzoom 2 this gives 0.5 + 2·1.778 = 4.06. On 1920x1080
		// landscape it gives 0.5 + 2·0.5625 = 1.625.
		maxzoom = (maxzoom/4) + maxzoom * ((float)Screen.height/Screen.width);
		corners = new Vector3[4];
		images = new List<Texture>();
		int j = 0;
		string correction = "0";
		if (!nameCorrection)
			correction = string.Empty;
		string name = image_prefix+correction+(j+textureIndexOffset);
		Texture img = Resources.Load(name) as Texture;
		// Loading stops at the first name that does not resolve, so a gap in the numbering drops
		// every later frame.
		while (img != null)
		{
			images.Add(img);
			j++;
			if (j < nbNameTCorrect)
				name = image_prefix + correction + (j + textureIndexOffset);
			else
				name = image_prefix + (j + textureIndexOffset);
			img = Resources.Load(name) as Texture;
			
		}

		if (images.Count != 0)
		{
			// Multiplying both dimensions by the same factor leaves ratio unchanged. It makes the
			// Screen.width comparison below true for any texture of ordinary size.
			image_width = images[0].width * 10000;
			image_height = images[0].height * 10000;
			ratio = image_width/image_height;
			if (Screen.width < image_width)
			{
				image_width = Screen.width;
				image_height = image_width/ratio;
			}

			NGUIcamParent.transform.GetChild(0).transform.LookAt(NGUIcamParent.transform.position);
		}
	}
	public void MyOnZoom()
	{
		if (blockcontrol)
			return;

		// One wheel notch gives 0.1. When exactly two touches are down, the pinch distance change
		// stored by MyOnDrag replaces it.
		float delta = Input.mouseScrollDelta.y * 0.1f;
		if (Input.touchCount == 2)
			delta = touchDelta/100;


		// Blocks further zoom-in at the limit but still lets zoom-out through.
		if (zoomRatio >= maxzoom && delta > 0)
			return;

		//On récupère la distance en pixel entre le bord gauche et droit de l'image
		Vector3 pointLeft = new Vector3(0,0,0);
		RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,0), cam, out pointLeft);
		Vector3 pointRight = new Vector3(0,0,0);
		RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(Screen.width,0), cam, out pointRight);

		//On applique le delta pour l'effet de zoom
		delta = delta/300 * Mathf.Abs(pointLeft.x-pointRight.x);
		zoomRatio = Mathf.Clamp(zoomRatio + delta, 1f, maxzoom);

		
		// Any zoom above 1 plays the tweens forward and hides particle renderers. Because of the
		// clamp, zooming fully out lands exactly on 1, so the equality test below restores them.
		if (zoomRatio > 1 && disableContentOnZoom)
		{
			foreach (TweenAlpha t in FindObjectsOfType(typeof(TweenAlpha)) as TweenAlpha[])
				t.PlayForward();
			foreach (TweenScale t in FindObjectsOfType(typeof(TweenScale)) as TweenScale[])
				t.PlayForward();
			foreach (ParticleSystem t in FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[])
				t.renderer.enabled = false;
		}
		if (zoomRatio == 1 && disableContentOnZoom)
		{
			foreach (TweenAlpha t in FindObjectsOfType(typeof(TweenAlpha)) as TweenAlpha[])
				t.PlayReverse();
			foreach (TweenScale t in FindObjectsOfType(typeof(TweenScale)) as TweenScale[])
				t.PlayReverse();
			foreach (ParticleSystem t in FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[])
				t.renderer.enabled = true;
		}

		if (scaleZoom)
			screen.transform.localScale = Vector3.one * zoomRatio;
		else
		{

			if (Input.touchCount > 0)
			{ 	

				// Pinch centre relative to the screen centre, divided by 50. A touch at (1440,
				// 540) on 1920x1080 gives (9.6, 0).
				Vector2 offsetFromScreenCenter = new Vector2(-Screen.width/2,-Screen.height/2) + touchCenter;
				offsetFromScreenCenter /= 50;


				screen.GetComponent<RectTransform>().GetWorldCorners(corners);


				// Each of the four checks compares projected image edges with the screen borders
				// and zeroes one axis of the offset. For example, x is cleared when the left edge
				// is at or right of the screen's left border, the offset points right and the
				// right edge reaches the right border.
				if (RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x >= 0)
				{
					if (offsetFromScreenCenter.x > 0)
					{
						if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x >= Screen.width)
						{
							 offsetFromScreenCenter = new Vector2(0,offsetFromScreenCenter.y);
						}
					}

					
				}
				if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x <= Screen.width)
				{
					if (offsetFromScreenCenter.x < 0)
					{
						if (RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x <= 0)
						{
							offsetFromScreenCenter = new Vector2(0,offsetFromScreenCenter.y);
						}
					}
				}
				if (RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y <= Screen.height)
				{ 
					if (offsetFromScreenCenter.y < 0)
					{
						if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y <= 0)
						{
							offsetFromScreenCenter = new Vector2(offsetFromScreenCenter.x,0);
						}
					}
				}


				if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y >= 0)
				{
					if (offsetFromScreenCenter.y > 0)
					{
						if (RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y >= Screen.height)
						{
							offsetFromScreenCenter = new Vector2(offsetFromScreenCenter.x,0);
						}
					}
				}
				

				// Moves opposite the offset in proportion to delta. With offset (9.6, 0) and delta
				// 0.2 the target shifts by (-1.92, 0, 0).
				dummyScreenTransform.transform.position += new Vector3(offsetFromScreenCenter.x * -delta, offsetFromScreenCenter.y * -delta,0);
			}
			//z depth effect
			dummyScreenTransform.transform.localPosition = new Vector3(dummyScreenTransform.transform.localPosition.x, dummyScreenTransform.transform.localPosition.y, (zoomRatio - 1)*-500);
		}
	}

	public void MyOnDrag()
	{
		if (blockcontrol)
			return;

		float max = 3;
		// Mouse input only counts off Android and iPhone. This branch is tested before touch, so a
		// held left button takes precedence.
		if (Input.GetMouseButton(0) && !panEnabled && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
			rotationForce = Mathf.Clamp(Input.GetAxis("Mouse X"), -max, max);
		else if (Input.touchCount == 1 && !panEnabled)
			rotationForce = Mathf.Clamp(TouchExtend.FixedTouchDelta(Input.GetTouch(0)).x/8, -max, max);
		else if (Input.touchCount == 1 && panEnabled)
		{

			// Touch movement divided by 20 and scaled by sensibility. A (60, -20) pixel delta with
			// sensibility 3 gives (9, -3).
			Vector2 axis = new Vector2(TouchExtend.FixedTouchDelta(Input.GetTouch(0)).x/20 * sensibility, TouchExtend.FixedTouchDelta(Input.GetTouch(0)).y/20 * sensibility);
			screen.GetComponent<RectTransform>().GetWorldCorners(corners);
			

			if (RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x >= 0)
			{
				if (axis.x > 0)
				{
					if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x >= Screen.width)
					{
						axis = new Vector2(0,axis.y);
					}
				}
			}
			if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x <= Screen.width)
			{
				if (axis.x < 0)
				{
					if (RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x <= 0)
					{
						axis = new Vector2(0,axis.y);
					}
				}
			}

			 if (RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y <= Screen.height)
			{
				if (axis.y < 0)
				{
					if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y <= 0)
					{
						axis = new Vector2(axis.x,0);
					}
				}
			}
			
			if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y >= 0)
			{
				if (axis.y > 0)
				{
					if (RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y >= Screen.height)
					{
						axis = new Vector2(axis.x,0);
					}
				}
			}
			 

			//spéciale ratio écran...

			Vector3 pointLeft = new Vector3(0,0,0);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,0), cam, out pointLeft);
			Vector3 pointRight = new Vector3(0,0,0);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(Screen.width,0), cam, out pointRight);
			Vector3 pointUp = new Vector3(0,0,0);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,0), cam, out pointUp);
			Vector3 pointBottom = new Vector3(0,0,0);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,Screen.height), cam, out pointBottom);


			// Converts axis into world units using the visible world span, moving 1/200 of it per
			// unit of axis.
			dummyScreenTransform.transform.position += new Vector3(axis.x/200 * Mathf.Abs(pointLeft.x-pointRight.x), axis.y/200 * Mathf.Abs(pointUp.y-pointBottom.y),0);

			// Anchored position as a fraction of screen size, handed negated to the CamScript on
			// NGUIcamParent's first child.
			Vector2 viewportOffset = new Vector2(screen.GetComponent<RectTransform>().anchoredPosition.x/Screen.width , screen.GetComponent<RectTransform>().anchoredPosition.y/Screen.height);


			NGUIcamParent.transform.GetChild(0).GetComponent<CamScript>().viewportOffset = -viewportOffset;
		}

		else if (Input.GetMouseButton(0) && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && panEnabled)
		{


			Vector2 axis = new Vector2(Input.GetAxis("Mouse X") * sensibility, Input.GetAxis("Mouse Y") * sensibility);
			screen.GetComponent<RectTransform>().GetWorldCorners(corners);
			

			if (RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x >= 0)
			{
				if (axis.x > 0)
				{
					if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x >= Screen.width)
					{
						axis = new Vector2(0,axis.y);
					}
				}
			}
			if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x <= Screen.width)
			{
				if (axis.x < 0)
				{
					if (RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x <= 0)
					{
						axis = new Vector2(0,axis.y);
					}
				}
			}

			 if (RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y <= Screen.height)
			{
				if (axis.y < 0)
				{
					if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y <= 0)
					{
						axis = new Vector2(axis.x,0);
					}
				}
			}
			
			if (RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y >= 0)
			{
				if (axis.y > 0)
				{
					if (RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y >= Screen.height)
					{
						axis = new Vector2(axis.x,0);
					}
				}
			}
			 
			 

			//spéciale ratio écran...

			Vector3 pointLeft = new Vector3(0,0,0);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,0), cam, out pointLeft);
			Vector3 pointRight = new Vector3(0,0,0);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(Screen.width,0), cam, out pointRight);
			Vector3 pointUp = new Vector3(0,0,0);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,0), cam, out pointUp);
			Vector3 pointBottom = new Vector3(0,0,0);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,Screen.height), cam, out pointBottom);


			dummyScreenTransform.transform.position += new Vector3(axis.x/200 * Mathf.Abs(pointLeft.x-pointRight.x), axis.y/200 * Mathf.Abs(pointUp.y-pointBottom.y),0);

			Vector2 viewportOffset = new Vector2(screen.GetComponent<RectTransform>().anchoredPosition.x/Screen.width , screen.GetComponent<RectTransform>().anchoredPosition.y/Screen.height);


			NGUIcamParent.transform.GetChild(0).GetComponent<CamScript>().viewportOffset = -viewportOffset;
	
		}

		
		// This runs after the branches above, so with two touches it only computes zoom and leaves
		// rotationForce untouched.
		if (Input.touchCount == 2)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				Vector2 currentDelta = Input.GetTouch(0).position - Input.GetTouch(1).position;
				// Estimates the earlier finger separation by stepping each touch back by half its
				// FixedTouchDelta. touchDelta is positive when the fingers spread.
				Vector2 previousDelta = Input.GetTouch(0).position - TouchExtend.FixedTouchDelta(Input.GetTouch(0))/2 - (Input.GetTouch(1).position - TouchExtend.FixedTouchDelta(Input.GetTouch(1))/2);
				touchDelta = currentDelta.magnitude - previousDelta.magnitude;
				touchCenter = (Input.GetTouch(0).position + Input.GetTouch(1).position)/2;
				MyOnZoom();
			}
		}
	}

	IEnumerator FocusObjectNamedAtZoomCor()
	{ 
		// Waits a frame before claiming control. This is also the frame in which a previous run
		// can notice that bcontinue was cleared.
		yield return null;
		lerpspeed = 0.1f;
		blockcontrol = true;
		bcontinue = true;
		float timer = Time.time;
		while (Time.time - timer < 0.75f && bcontinue)
			yield return null;
		// Only the run that still sees bcontinue set gives control back and restores the normal
		// lerp speed, which stops an outdated run from unblocking input early.
		if (bcontinue)
		{ 
			blockcontrol = false;
			lerpspeed = 0.3f;
		}
	}


	public void FocusObjectNamedAtZoom(string name, float zoom)
	{
		GameObject go = GameObject.Find(name);
		if (!go)
			return;
		bcontinue = false;
		StartCoroutine(FocusObjectNamedAtZoomCor());

		// Sets zoomRatio directly without passing through MyOnZoom's tween and particle handling.
		// zoom 0.5 with maxzoom 4 gives 2, so z = -500 below.
		zoomRatio = maxzoom * zoom;
		// Offsets the target by the object's negated local position. LateUpdate then eases the
		// screen there at the slower focus lerp speed.
		dummyScreenTransform.transform.localPosition = new Vector3(-go.GetComponent<RectTransform>().localPosition.x, -go.GetComponent<RectTransform>().localPosition.y, dummyScreenTransform.transform.localPosition.z);
		dummyScreenTransform.transform.localPosition = new Vector3(dummyScreenTransform.transform.localPosition.x, dummyScreenTransform.transform.localPosition.y, (zoomRatio - 1)*-500);
	}


	void LateUpdate()
	{
		if (dummyScreenTransform)
		{
			// A fixed fraction per frame, so how fast the easing settles depends on frame rate.
			screen.transform.position = Vector3.Lerp(screen.transform.position, dummyScreenTransform.position, lerpspeed);
			// The blur starts 5 units behind the screen's just-updated position and eases toward
			// the same target.
			blurScreen.transform.position = Vector3.Lerp(screen.transform.position + new Vector3(0,0,5), dummyScreenTransform.position, lerpspeed);
		}
		dummyTransform.RotateAround(transform.position, Vector3.up, rotationForce * sensibility);
		// Records the time each frame that a single touch or held mouse button is active. Decay
		// below waits until input has stopped for 0.1 s.
		if (Input.touchCount == 1 || (Input.GetMouseButton(0) && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer))
			timeSinceLastInput = Time.time;

		// Shrinks the spin by 4 per second toward zero, then snaps it to 0 below 0.1. A force of 3
		// stops after about 0.73 s.
		if (Time.time - timeSinceLastInput > 0.1f && Mathf.Abs(rotationForce) > 0.1f)
			rotationForce -= Time.deltaTime * 4 * Mathf.Sign(rotationForce);
		if (Mathf.Abs(rotationForce) <= 0.1f)
			rotationForce = 0f;
		
		// Smooths the raw rotation by moving 20% of the way each frame. The frame index is read
		// from this smoothed yaw.
		tagTransform.rotation = Quaternion.Lerp(tagTransform.rotation, dummyTransform.rotation, 0.2f);
		NGUIcamParent.rotation = tagTransform.rotation;
		

		if (images.Count != 0)
		{
			// With 36 frames, a yaw of 95° gives floor(9.5) = 9. The clamp keeps a yaw of exactly
			// 360 from indexing past the end.
			int id = Mathf.Clamp((int)Mathf.Floor(tagTransform.eulerAngles.y /360f * images.Count), 0, images.Count-1);

			if (simulateFakeRotation)
				NGUIcamParent.eulerAngles = new Vector3(NGUIcamParent.eulerAngles.x, (float)id/images.Count * 360, NGUIcamParent.eulerAngles.z);

			if (invertRotation)
				id = Mathf.Abs(id - images.Count+1);

			if (currentMaterialIndex != id)
			{
				currentMaterialIndex = id;

				screen.GetComponent<RawImage>().texture = images[currentMaterialIndex];
				blurScreen.GetComponent<RawImage>().texture = images[currentMaterialIndex];

			}
		}
	}
}
